using UnityEngine;

public class MenuHeader : SingletonMonoBehaviour<MenuHeader> {

	public UILabel CoinLabel; 
	public UITexture planeTexture;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// OnOpen is sent by MenuManager whenever this panel opens, so the plane image and coin count
	/// are refreshed on every open.
	/// </summary>
	void OnOpen()
	{
		planeTexture.mainTexture = PlaneManager.LoadPlaneSprite(ShootUpUserData.Instance.getAirPlaneType()).texture;

		UpdateCoinLabel();
	}

	public void OnClose(){}

	public void UpdateCoinLabel()
	{
		CoinLabel.text = ShootUpUserData.Instance.getCoin().ToString();
	}
}
