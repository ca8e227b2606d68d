/*
 * Starts the title BGM, shows the app version, and from Update waits for InitManager before
 * opening title_3 for a user already set up or title_1 otherwise.
 */
using UnityEngine;

public class Title0Panel : MonoBehaviour {
	public InitManager initmanager;

	public UILabel versionLabel;

	// Use this for initialization
	public void Start () {
		// The SoundManager prefab is created only when the singleton is absent, so returning here
		// adds no second one.
		if(!SingletonMonoBehaviour<SoundManager>.Instance){
			//サウンドを鳴らす準備
			Object soundManagerPrefab = Resources.Load("Prefab/Extra/SoundManager");
			Instantiate(soundManagerPrefab);
		}

		//BGMを開始させる
			SingletonMonoBehaviour<SoundManager>.Instance.startBGM (SoundManager.BGM_KIND.TITLE);

		versionLabel.text = "Version:"+SingletonMonoBehaviour<ShootUpUserData>.Instance.getAppVersion();
	}
	
	// Update is called once per frame
	public void Update () {
		if(initmanager!=null){
			if(initmanager.enabled){
				if(initmanager.isInited){
					CheckNextPage();
				}
			}else{
				// While the manager is disabled, an empty display ID enables it, and later frames
				// then wait on isInited in the first branch.
				if(string.IsNullOrEmpty(SingletonMonoBehaviour<ShootUpUserData>.Instance.getDisplay_id())){
					initmanager.enabled = true;
				}else{
					CheckNextPage();
				}
			}
		}else{
		}
	}
	
	public void CheckNextPage(){
		if(SingletonMonoBehaviour<ShootUpUserData>.Instance.getInitedUser()){
			SingletonMonoBehaviour<MenuManager>.Instance.OpenPanel("title_3",true);
		}else{
			SingletonMonoBehaviour<MenuManager>.Instance.OpenPanel("title_1",true);
		}
		// Destroying and nulling the manager sends Update into its empty branch, so the next panel
		// is opened only once.
		Destroy(initmanager);
		initmanager = null;
	}

	public void OnOpen()
	{
	}
	public void OpenPanelNoAnime()
	{
		OnOpen();
	}
	public void OnOpenFront()
	{
	}
	public void OnClose()
	{
	}
	
}
