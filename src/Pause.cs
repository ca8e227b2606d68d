/*
 * Toggles pause on Escape or a click, but only during the READY, GOING and GAME steps. It flips
 * Time.timeScale and the shared GameConfigObject.isPause flag together, and pauses or resumes the
 * BGM and sound effects. When the app loses focus in those steps, it pauses through the same
 * OnClick path.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	public GameObject centerPauseIcon; 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is ignored while a message window is open.
		if ( Input.GetKeyDown(KeyCode.Escape) &&  !MessageWindow.isWindowOpenNow  ){
			OnClick();	
		}
		
		// Keeps the BGM and effects silent if the BGM starts playing while the pause flag is set.
		if (GameConfigObject.isPause
		&& SoundManager.Instance.BGMSource.isPlaying )
		{
			SoundManager.Instance.BGMSource.Pause();
			SoundManager.Instance.PauseSE();
		}	

	}
	
	public void OnClick(){
		switch( ShootUpManager.Instance.nowStep ){
			case ShootUpManager.STEP.READY:
			case ShootUpManager.STEP.GOING:
			case ShootUpManager.STEP.GAME:				
			  // Time.timeScale = 0 or Time.timeScale = 1 にすることでゲーム内の時間を止めたりすることが出来る
		    	Time.timeScale = GameConfigObject.isPause ? 1 : 0;
		   		GameConfigObject.isPause = !GameConfigObject.isPause;
		   		
				if (GameConfigObject.isPause)
				{
		  			centerPauseIcon.gameObject.SetActive(true);
					SoundManager.Instance.BGMSource.Pause();
					SoundManager.Instance.PauseSE();
				}
				else
				{
				    centerPauseIcon.gameObject.SetActive(false);
	 				SoundManager.Instance.BGMSource.Play();
					SoundManager.Instance.ResumeSE();
		       	}
				break;
			default:
				break;
			}	
	}
    
    void OnApplicationPause(bool pauseStatus){
 // ゲーム起動時にpauseボタンをおすと onApplicationResignActive → on →　onApplicationResumeActive → off の順で発火する。
 
		switch( ShootUpManager.Instance.nowStep ){
			case ShootUpManager.STEP.READY:
			case ShootUpManager.STEP.GOING:
			case ShootUpManager.STEP.GAME:
		        // This only pauses, never unpauses, so regaining focus leaves the game paused
		        // until the player taps.
		        if(pauseStatus){
		            Debug.Log("applicationWillResignActive or onPause");
		            if ( !GameConfigObject.isPause )
		            {
		            	OnClick();
		            }
		        }
		        else{
		            Debug.Log("applicationDidBecomeActive or onResume");
		        }
				break;
			default:
				break;
			}
    }
    
}
