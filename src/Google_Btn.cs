using UnityEngine;

public class Google_Btn : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SignIn_Google()
	{
		//GoogleGameServicesを接続していなかったら接続の為のダイアログ表示
		if( !GoogleGamesBinding.GetIsSignedIn() ){
			GoogleGamesBinding.DoSignIn();
		}
	}
}
