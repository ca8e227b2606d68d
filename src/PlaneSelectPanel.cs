/*
 * Drives the airframe selection screen. OnOpen builds one node per catalogue entry under the
 * scroll view, indexes them by id in planeDic, and centres on the current plane. Arrow clicks
 * (through ResetPosition) and PlaneSelecter triggers both reach ChangePlaneData, which updates the
 * preview, the labels and the unlock button. Arrow clicks disable the arrows and scrolling; Update
 * re-enables them after 0.25 s and hides the arrow at id 1 or id 11. SavePlane stores an owned
 * choice, and OnUnlockButton grants or buys the shown plane.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlaneSelectPanel : SingletonMonoBehaviour<PlaneSelectPanel> {

	public class PlaneSelectId : Object{
		public PlaneManager.PlaneData data;
		public GameObject obj;
	}

	public UITexture nowPlaneTexture;
	public UILabel nowPlaneNameLabel;
	public UILabel nowPlaneTextLabel;
	public UILabel nowPlaneEffectLabel;
	public UIScrollView scrollView;
	public UIGrid gridView;
	public GameObject openButtonObject;
	public UIButton openButton;
	public UILabel openButtonLabel;

	/// <summary>
	/// The plane shown in the preview. It is null until OnOpen, and Update skips the arrow logic
	/// while it is null.
	/// </summary>
	private PlaneManager.PlaneData nowSelectPlane;

	public UIButton rightButton;
	public UIButton leftButton;
	public GameObject plData;

	/// <summary>
	/// Records that Update hid an arrow, so the arrow is shown again once the selection leaves the
	/// end id.
	/// </summary>
	bool isRightDis = false;
	bool isLeftDis = false;

	/// <summary>
	/// Set by ClickRight or ClickLeft; while either is set, Update adds frame time to intervalTime.
	/// </summary>
	bool isRightBtnTap = false;
	bool isLeftBtnTap = false;

	float intervalTime = 0;

	/// <summary>
	/// Maps airframe id to its node. It is cleared on each OnOpen, and Add throws if the catalogue
	/// repeats an id.
	/// </summary>
	public static Dictionary<int, GameObject> planeDic = new Dictionary<int, GameObject>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if ( nowSelectPlane != null )
		{
			// Ids 1 and 11 are treated as the ends of the list.
			if ( nowSelectPlane.airFrameId == 1 )
			{
				leftButton.gameObject.SetActive(false);
				isLeftDis = true;
			}
			if ( nowSelectPlane.airFrameId == 11 )
			{
				rightButton.gameObject.SetActive(false);
				isRightDis = true;
			}
			if ( isRightDis &&  (nowSelectPlane.airFrameId != 11) )
			{
				rightButton.gameObject.SetActive(true);
				isRightDis = false;	
			}
			if ( isLeftDis &&  (nowSelectPlane.airFrameId != 1) )
			{
				leftButton.gameObject.SetActive(true);
				isLeftDis = false;	
			}
		}
		
		if ( isRightBtnTap || isLeftBtnTap )
		{
			intervalTime += Time.deltaTime;
		}
		
		// After 0.25 s of frames, the arrows and scrolling come back and the timer resets, so
		// arrow clicks are at least 0.25 s apart.
		if ( isRightBtnTap && intervalTime >= 0.25f )
		{
			rightButton.enabled = true;
			leftButton.enabled = true;
			scrollView.gameObject.GetComponent<UIScrollView>().enabled = true;
			isRightBtnTap = false;
			intervalTime = 0;
		}
		
		if ( isLeftBtnTap && intervalTime >= 0.25f )
		{
			rightButton.enabled = true;
			leftButton.enabled = true;
			scrollView.gameObject.GetComponent<UIScrollView>().enabled = true;
			isLeftBtnTap = false;
			intervalTime = 0;
		}
		
	}
	
	public void OnOpen(){
		planeDic.Clear();
		
		// Starts from the GameConfigObject plane, the same object SavePlane later writes fields
		// into.
		nowSelectPlane = GameConfigObject.Instance.planeData;
		foreach( PlaneManager.PlaneData p in PlaneManager.airFrameList ){
			GameObject n = NGUITools.AddChild( scrollView.gameObject, (GameObject)Resources.Load("Prefab/Menu/PlaneSelectNode") );
			n.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			// These names lack "dummy", so OnClose destroys these nodes.
			n.name = p.airFrameId.ToString("D3");
			n.GetComponent<SelectPlane>().planeData = p;
			n.GetComponent<UITexture>().mainTexture = PlaneManager.LoadPlaneSprite( p.airFrameId ).texture;
			
			planeDic.Add(p.airFrameId, n);	
			if( p.airFrameId == nowSelectPlane.airFrameId ){
				// Centring waits one frame inside ResetPosition, which is after the Reposition
				// below. A null planeData leaves the labels to the lines below instead of
				// ChangePlaneData.
				StartCoroutine(ResetPosition( n.transform, null ));
				
			}
		}
		scrollView.ResetPosition();
		gridView.Reposition();
		nowPlaneTexture.mainTexture = PlaneManager.LoadPlaneSprite( nowSelectPlane.airFrameId ).texture;
		// Each label comes from the catalogue entry with the same id, or is blank if there is
		// none.
		nowPlaneNameLabel.text = PlaneManager.GetInstance().getPlaneDateAtId( nowSelectPlane.airFrameId ).airFrameName;
		nowPlaneTextLabel.text = PlaneManager.GetInstance().getPlaneDateAtId( nowSelectPlane.airFrameId ).airFrameText;
		nowPlaneEffectLabel.text = PlaneManager.GetInstance().getPlaneDateAtId( nowSelectPlane.airFrameId ).effectText;
		nowPlaneTexture.color = Color.white;
		// The unlock button starts hidden even for a locked plane; only ChangePlaneData shows it.
		openButtonObject.SetActive(false);
		openButton.isEnabled = false;
		
	}
	
	#region コルーチンにローカルスコープ
	private IEnumerator ResetPosition( Transform obj, PlaneManager.PlaneData planeData = null ){
		// Yields one frame so the new nodes are laid out before centring. A UICenterOnChild is
		// added if missing.
		yield return true;
		UICenterOnChild UIcoc = scrollView.gameObject.GetComponent<UICenterOnChild>();
		
		if ( UIcoc == null) {
			UIcoc = scrollView.gameObject.AddComponent<UICenterOnChild>();
		}
		
		UIcoc.CenterOn( obj );
		
		if ( planeData != null )
		{
			ChangePlaneData( planeData );
		}
	}
	#endregion
	
	public void OnClose(){
		for ( int i = 0; i < scrollView.transform.childCount; i++ ){
			Transform childObj = scrollView.transform.GetChild(i);
			if ( childObj ) {
				// Children whose name contains "dummy" survive across reopenings; every node
				// OnOpen built is destroyed.
				if ( childObj.name.IndexOf("dummy") == -1 )
				{
					Destroy(childObj.gameObject);
				}
			}
			
		}
		
		if ( scrollView.GetComponent<UICenterOnChild>() != null ){
			// The next ResetPosition adds a fresh UICenterOnChild.
			Destroy(scrollView.GetComponent<UICenterOnChild>());	
		}
		
	}
	
	public void SavePlane(){
		// isAlreadyTap blocks repeated taps and is not reset in this method.
		if ( !MenuManager.Instance.isAlreadyTap ) {
			MenuManager.Instance.isAlreadyTap = true;
		
			if ( PlaneManager.GetInstance().isHavePlane( nowSelectPlane.airFrameId ) ){
				// Copies id, name and effect fields into the configured plane rather than
				// replacing the object; the texts are not copied.
				GameConfigObject.Instance.planeData.airFrameId = nowSelectPlane.airFrameId;
				GameConfigObject.Instance.planeData.airFrameName = nowSelectPlane.airFrameName;
				GameConfigObject.Instance.planeData.effectId = nowSelectPlane.effectId;
				GameConfigObject.Instance.planeData.effectValue_1 = nowSelectPlane.effectValue_1;
				GameConfigObject.Instance.planeData.effectValue_2 = nowSelectPlane.effectValue_2;
				ShootUpUserData.Instance.setAirPlaneType( nowSelectPlane.airFrameId );
				MenuManager.Instance.SendMessage( OnMenuListener._MenuEvent.HistoryBack.ToString() );
			} else {
				MessageWindow msg = MessageWindow.Instantiate(transform.parent.gameObject, "まだ機体が解放されてないよ！\n条件をクリアして解放しよう！", true);
				if ( msg != null ) {
					msg.Open(true);	
				}
			}
		}
	}
	
	public void ChangePlane( PlaneSelectId select ){
		nowSelectPlane = select.data;
		nowPlaneTexture.mainTexture = PlaneManager.LoadPlaneSprite( nowSelectPlane.airFrameId ).texture;
		nowPlaneNameLabel.text = nowSelectPlane.airFrameName;
	}
	
	public void ChangePlaneData( PlaneManager.PlaneData select ){
		nowSelectPlane = select;
		nowPlaneTexture.mainTexture = PlaneManager.LoadPlaneSprite( nowSelectPlane.airFrameId ).texture;
		nowPlaneNameLabel.text = nowSelectPlane.airFrameName;
		nowPlaneTextLabel.text = nowSelectPlane.airFrameText;
		nowPlaneEffectLabel.text = nowSelectPlane.effectText;
		// unLock 0 means no condition. Owned planes also get no button and a white texture.
		if ( nowSelectPlane.unLock != 0 &&
			 !PlaneManager.GetInstance().isHavePlane( nowSelectPlane.airFrameId ) )
		{
			bool openCheck = false;
			string text = "解放条件不明";
			// Type 1 is coins spent, 2 is best mileage and 4 is level reached; any other type
			// keeps the default text.
			switch( nowSelectPlane.unLock ){
				case 1:
					text = nowSelectPlane.unLockValue.ToString() + " コイン消費";
					break;
				case 2:
					text = "最高 " + nowSelectPlane.unLockValue.ToString() + " マイル達成";
					break;
				case 4:
					text = "Lv " + nowSelectPlane.unLockValue.ToString() + " 到達";
					break;
			}
			
			// openCheck is true when the condition is not met, which shows the button disabled.
			// For example, unLock 1 with value 500 and 300 coins gives false from isUnlockCase, so
			// openCheck is true and the button is greyed.
			if ( !isUnlockCase( nowSelectPlane.unLock, nowSelectPlane.unLockValue ) ){
				openCheck = true;
			} else {
				openCheck = false;
			}
			
			if ( !openCheck ){
				openButtonObject.SetActive(true);
				openButton.isEnabled = true;
				
				openButtonLabel.text = text;
				nowPlaneTexture.color = Color.gray;
			} else {
				openButtonObject.SetActive(true);
				openButton.isEnabled = false;
				
				openButtonLabel.text = text;
				nowPlaneTexture.color = Color.gray;
			}
		}else{
			openButtonObject.SetActive(false);
			openButton.isEnabled = false;
			nowPlaneTexture.color = Color.white;
		}
	}
	
	private bool isUnlockCase( int unlockId, int unlockValue )
	{
		switch(unlockId){
			case 1:
				return ShootUpUserData.Instance.getCoin() >= unlockValue;
			case 2:
				return ShootUpUserData.Instance.getMile_HiScore() >= unlockValue;
			case 4:
				return ShootUpUserData.Instance.getLevel() >= unlockValue;
		}
		
		// Unknown unlock types count as met.
		return true;
	}
	
	public void OnUnlockButton(){
		if ( !PlaneManager.GetInstance().isHavePlane( nowSelectPlane.airFrameId ) )
		{
			// Only coin unlocks spend anything: a value of 500 passes -500 to setCoin. Every type
			// then adds the plane and saves ownership.
			if ( nowSelectPlane.unLock == 1 )
			{
				ShootUpUserData.Instance.setCoin( -nowSelectPlane.unLockValue, false );
			}
			
			PlaneManager.GetInstance().AddPlane(nowSelectPlane.airFrameId, true);
			
			openButtonObject.SetActive(false);
			openButton.isEnabled = false;
			nowPlaneTexture.color = Color.white;
		}
	}
	
	#region コルーチンに引数
	public void ClickRight(){
		leftButton.enabled = false;
		rightButton.enabled = false;
		scrollView.gameObject.GetComponent<UIScrollView>().enabled = false;
		// Takes the next id, capped at 11. Scans the catalogue and planeDic for its node;
		// ResetPosition centres that node and then applies its data.
		int index = nowSelectPlane.airFrameId + 1;
		
		if( index > 11 ){
			index = 11;	
		}
		
		foreach( PlaneManager.PlaneData p in PlaneManager.airFrameList ){
			if ( p.airFrameId == index ) {
				foreach ( KeyValuePair<int, GameObject> d in PlaneSelectPanel.planeDic ){
					if ( d.Key == p.airFrameId )
					{
						plData = d.Value;
						StartCoroutine(ResetPosition( plData.transform, p ));
					}
				}
			}
		}
		// The arrows stay disabled until Update sees 0.25 s pass, even if no node matched.
		isRightBtnTap = true;
	}

	public void ClickLeft(){
		leftButton.enabled = false;
		rightButton.enabled = false;
		scrollView.gameObject.GetComponent<UIScrollView>().enabled = false;
		int index = nowSelectPlane.airFrameId - 1;
		
		// From id 1 the index becomes 0; with no entry of id 0, nothing is centred and the
		// selection stays.
		if( index < 0 ){
			index = 0;	
		}
		
		foreach( PlaneManager.PlaneData p in PlaneManager.airFrameList ){
			if ( p.airFrameId == index ) {
				foreach ( KeyValuePair<int, GameObject> d in PlaneSelectPanel.planeDic ){
					if ( d.Key == p.airFrameId )
					{
						plData = d.Value;
						StartCoroutine(ResetPosition( plData.transform, p ));
					}
				}
			}
		}
		isLeftBtnTap = true;
	}
		
	#endregion	
		
	public void OnOpenFront(){
	}
}
