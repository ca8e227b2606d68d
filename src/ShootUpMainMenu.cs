/*
 * Runs the home menu: it shows fuel, coin, level and bronze box counts from the ShootUpUserData
 * singleton, and it shows or hides the header and footer panels through MenuManager according to
 * which panel is opening or being returned to. Fuel refills on a clock. Each second Update
 * refreshes the gauge and calls checkLife. checkLife turns every full 900 seconds since the stored
 * timestamp into a setFuel call, then moves the timestamp forward so the leftover seconds carry
 * over. Awake makes sure GameConfig and SoundManager exist before BGM starts, and Start then
 * prints the labels and runs PrintExp.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using CommonErrorCode;

/// <summary>
/// スクーターズホームメニュー
/// </summary>
public class ShootUpMainMenu : MonoBehaviour
{
	/// <summary>
	/// Label holders: PrintLabel and checkLife write text only when the object has a UILabel
	/// component.
	/// </summary>
	public GameObject					fuel;
	public GameObject					coin;
	public GameObject					level;
	public UISlider						ExpProgressbar;

	public GameObject					nowBullet;
	public GameObject					increasePoint;
	public GameObject					nextGold;
	public GameObject					LabelBox_bronz;
	public GameObject					headerPanel;
	public GameObject					footerPanel;

	/// <summary>
	/// The gauge holds elapsed seconds over 900, and fuelRecoverTime shows the countdown until that
	/// reaches 900.
	/// </summary>
	public UISlider						fuelGuage;
	public UILabel						fuelRecoverTime;
	public double						second;
	/// <summary>
	/// Holds the whole seconds from the last ComparerTime call.
	/// </summary>
	public long							second_msec;


	/// <summary>
	/// Starts at 1 so the first Update runs the fuel check at once instead of waiting a second.
	/// </summary>
	private float intervalTime = 1.0f;
	
	//===========================================================
	//パネルアニメ重複防止対応
	//スクリプトをインスペクタにアタッチ
	//Top階層に指定することで使用可能
	//パネルの開閉(呼び出し元は[ OnOpenPanel ]のみ)
	/// <summary>
	/// パネルの開閉(呼び出し元は[ OnOpenPanel ]のみ)
	/// </summary>
	/// <param name="panelName">Panel name.</param>
	public void OnOpenPanel(string panelName)
	{
		// "game_pr" shows only the header, the card and airplane screens hide both panels, and any
		// other name shows both.
		if (panelName.Equals("game_pr"))
		{
			SetOnHeaderFooter(true, false);
		}
		else if(panelName.Equals("card_main") ||
				panelName.Equals("card_detail") || 
				panelName.Equals("card_deck") || 
				panelName.Equals("card_select") || 
				panelName.Equals("airplane_select"))
		{
			SetOnHeaderFooter(false, false);
		}
		else
		{
			SetOnHeaderFooter(true, true);
		}

	}


	/// <summary>
	/// Animation plays only when a panel moves from its other position. For the header, "shown"
	/// means x within 0.001 of zero. For the footer, and for hiding the header, it means x
	/// truncates to 0 as an int. Otherwise the same call is made with animation off.
	/// </summary>
	private void SetOnHeaderFooter(bool header, bool footer, bool revarse = false, bool Anime = true)
	{
		if (header)
		{
			if (headerPanel.transform.position.x < -0.001f ||
				0.001f < headerPanel.transform.position.x)
			{
				SingletonMonoBehaviour<MenuManager>.Instance.RunPanelOpenCloseAction(headerPanel, header, revarse, Anime);
			}
			else
			{
				SingletonMonoBehaviour<MenuManager>.Instance.RunPanelOpenCloseAction(headerPanel, header, revarse, false);
			}
		}
		else
		{
			if ((int)headerPanel.transform.position.x == 0)
			{
				SingletonMonoBehaviour<MenuManager>.Instance.RunPanelOpenCloseAction(headerPanel, header, revarse, Anime);
			}
			else
			{
				SingletonMonoBehaviour<MenuManager>.Instance.RunPanelOpenCloseAction(headerPanel, header, revarse, false);
			}
		}

		if (footer)
		{
			if ((int)footerPanel.transform.position.x != 0)
			{
				SingletonMonoBehaviour<MenuManager>.Instance.RunPanelOpenCloseAction(footerPanel, footer, revarse, Anime);
			}
			else
			{
				SingletonMonoBehaviour<MenuManager>.Instance.RunPanelOpenCloseAction(footerPanel, footer, revarse, false);
			}
		}	
		else
		{
			if ((int)footerPanel.transform.position.x == 0)
			{
				SingletonMonoBehaviour<MenuManager>.Instance.RunPanelOpenCloseAction(footerPanel, footer, revarse, Anime);
			}
			else
			{
				SingletonMonoBehaviour<MenuManager>.Instance.RunPanelOpenCloseAction(footerPanel, footer, revarse, false);
			}
		}
	}

///
///パネルアニメの挙動変更用常時呼び出し
///
	public void OnOpenPanelNoAnime(string panelName)
	{
		// Uses the same panel mapping as OnOpenPanel, with animation always off.
		if (panelName.Equals("game_pr"))
		{
			SetOnHeaderFooter(true, false, false, false);
		}
		else if(panelName.Equals("card_main") || 
				panelName.Equals("card_detail") || 
				panelName.Equals("card_deck") || 
				panelName.Equals("card_select") || 
				panelName.Equals("airplane_select"))
		{
			SetOnHeaderFooter(false, false, false, false);
		}
		else
		{
			SetOnHeaderFooter(true, true, false, false);
		}
	}
///
///パネルの反転
///
	public void OnHistoryBack(string panelName)
	{
		// Uses the same mapping with the reverse flag set, for going back.
		if(panelName.Equals("game_pr"))
		{
			SetOnHeaderFooter(true, false, true, true);
		}
		else if(panelName.Equals("card_main") ||
				panelName.Equals("card_detail") || 
				panelName.Equals("card_deck") || 
				panelName.Equals("card_select") || 
				panelName.Equals("airplane_select"))
		{
			SetOnHeaderFooter(false, false, true, true);
		}
		else
		{
			SetOnHeaderFooter(true, true, true, true);
		}
	}
//====================================================

	//===========================
	//ホームボタン関連
///
///初めに呼び出される
///
	void Awake()
	{
		ActivationCheck();  // 機能判定
		
		// ゲームコンフィグ
		if(!FindObjectOfType<GameConfigObject>() )
		{
			// The prefab is created only when no GameConfigObject is in the scene, so a second one
			// is never added.
			Instantiate(Resources.Load("Prefab/GameConfig"));
		}
		
		// サウンドマネージャー
		if(!SingletonMonoBehaviour<SoundManager>.Instance)
		{
			// SoundManager must exist before startBGM is called on it below.
			Instantiate(Resources.Load("Prefab/Extra/SoundManager"));
		}
		// BGM再生
		SingletonMonoBehaviour<SoundManager>.Instance.startBGM(0);
	}
	
///
///Updateより先に呼ばれる
///	
	void Start()
	{
		SingletonMonoBehaviour<MenuManager>.Instance.isTitle = false;		
		
		// パラメーター表示
		PrintLabel();
		StartCoroutine(PrintExp());
	}

	// Update is called once per frame
	void Update ()
	{
		intervalTime += Time.deltaTime;
		if(intervalTime >= 1.0f)
		{
			if (fuelGuage)
			{
				// Elapsed seconds over 900 fill the gauge, so 450 seconds gives 0.5.
				fuelGuage.value = ComparerTime() / 900f;
				fuelGuage.ForceUpdate();
			}
			intervalTime = 0;

			checkLife();
		}
	}

	public static void SetLastGamePlayTime(long nowTime)
	{
		SingletonMonoBehaviour<ShootUpUserData>.Instance.setLastGamePlayTime_msec(nowTime);
	}

	/// <summary>
	/// The stored time is compared directly with DateTime.Now.Ticks, so it holds ticks. At 100 ns
	/// each, dividing by 10,000,000 gives whole seconds.
	/// </summary>
	public long ComparerTime()
	{
		Debug.Log("保存されている時間= "+SingletonMonoBehaviour<ShootUpUserData>.Instance.getLastGamePlayTime_msec()/10000000);
		Debug.Log("比較する時間= "+System.DateTime.Now.Ticks/10000000);
		second_msec = (System.DateTime.Now.Ticks - SingletonMonoBehaviour<ShootUpUserData>.Instance.getLastGamePlayTime_msec())/10000000;
		return second_msec;
	}

	public void checkLife()
	{
		// Take 2000 seconds elapsed: div is 2 and 200 seconds are left over. setFuel gets 2, and
		// the timestamp goes back 200 seconds from now, so the next refill comes 700 seconds
		// later.
		long newTime = ComparerTime();

		//900秒(15分)を経過しているか確認
		if(900 <= newTime)
		{		
			//900で何回割れるか
			int div = (int)System.Math.Abs(newTime / 900);

			//示している残り秒数から何周しているか: the clock restarts that many seconds before now
			SetLastGamePlayTime(System.DateTime.Now.Ticks - (newTime-900*div)*10000000);

			//燃料タンクに加算
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setFuel(div, false);

			if(fuel != null)
			{
				UILabel label = fuel.GetComponent("UILabel") as UILabel;
				if(label != null)
				{
					label.text = SingletonMonoBehaviour<ShootUpUserData>.Instance.getFuel().ToString();
				}
			}
			Debug.Log("現在のライフ数 = "+SingletonMonoBehaviour<ShootUpUserData>.Instance.getFuel());
		}

		// At the limit the timestamp is reset to now, so no refill periods pile up while the tank
		// is full. The gauge shows full and the countdown is hidden.
		if(SingletonMonoBehaviour<ShootUpUserData>.Instance.getFuelLimit() == SingletonMonoBehaviour<ShootUpUserData>.Instance.getFuel())
		{
			SetLastGamePlayTime(System.DateTime.Now.Ticks);
			fuelGuage.value = 1.0f;
			fuelGuage.ForceUpdate();
			fuelRecoverTime.enabled = false;
		}
		else
		{
			fuelRecoverTime.enabled = true;
			// Reads the time again after any rebase above, so the remainder is below 900.
			System.Int64 remainder = System.Convert.ToInt64(ComparerTime());
			// Countdown to the next refill. With 125 seconds elapsed 775 are left, shown as
			// "12 : 55"; with none elapsed "15 : 00".
			int changeMinute = (900 - (int)(remainder))/60;
			int changetimeSecond = (900 - (int)(remainder))%60;
			fuelRecoverTime.text = ( changeMinute + " : " + changetimeSecond.ToString("00"));
		}

		
	}

	
	/// <summary>
	/// 機能判定
	/// </summary>
	private void ActivationCheck()
	{
	}
	
/***********************************************************
 * ラベル表示
 */
	public void PrintLabel() 
	{
		// The level label gets an "Lv " prefix, and the other labels show the raw number.
		if(fuel != null) {
			UILabel label = fuel.GetComponent("UILabel") as UILabel;
			if(label != null) {
				label.text = SingletonMonoBehaviour<ShootUpUserData>.Instance.getFuel().ToString();
			}
		}
		
		if(coin != null) {
			UILabel label = coin.GetComponent("UILabel") as UILabel;
			if(label != null) {
				label.text = SingletonMonoBehaviour<ShootUpUserData>.Instance.getCoin().ToString();
			}
		}
		
		if(level != null) {
			UILabel label = level.GetComponent("UILabel") as UILabel;
			if(label != null) {
				label.text = "Lv " + SingletonMonoBehaviour<ShootUpUserData>.Instance.getLevel().ToString();
			}
		}
		
		if(LabelBox_bronz != null)
		{
			var label = LabelBox_bronz.GetComponent("UILabel") as UILabel;
			if(label != null)
			{
				label.text = SingletonMonoBehaviour<ShootUpUserData>.Instance.getBoxBronze().ToString();
			}
		}
	}
	
	public IEnumerator PrintExp()
	{
		if(level != null) {
			UILabel label = level.GetComponent("UILabel") as UILabel;
			if(label != null) {
				label.text = "Lv " + SingletonMonoBehaviour<ShootUpUserData>.Instance.getLevel().ToString();
			}
		}
		float nowValue = 0.0f;
		int nowExp = SingletonMonoBehaviour<ShootUpUserData>.Instance.getExperiencePoint();
		int nowLevel = SingletonMonoBehaviour<ShootUpUserData>.Instance.getLevel();
		
		UserExpManager.ExpData expData = null;
		// The levelList entry for the current level supplies to_exp. SingleOrDefault throws if
		// that level appears more than once.
		expData = UserExpManager.levelList.Where(le => le.level == nowLevel).SingleOrDefault();
		
		// Yielding a non-null value makes Unity resume the coroutine on the next frame.
		yield return true;
		
		Debug.Log ("expData = " + expData);
		
		// The bar fills with experience over the level's to_exp, so 30 out of 120 gives 0.25.
		nowValue = (float)nowExp / (float)expData.to_exp; 
		
		ExpProgressbar.value = nowValue;
		ExpProgressbar.ForceUpdate();
		yield return true;
	}
	
	void OnClose()
	{		
	}
}
