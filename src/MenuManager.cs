/*
 * Drives the menu screens as panels under _UIRoot: on the first Update every child is registered
 * by name and hidden, then StartPanelName opens. OpenPanel, PopupPanel and ClosePanel show or hide
 * panels and keep _history, a stack whose last entry is the panel on top. HistoryBack and
 * HistoryBack_Android pop that stack and bring the previous entry back. RunPanelOpenCloseAction
 * places or slides each panel and sends it OnOpen, OnOpenFront or OnClose. Update also handles the
 * back key, the finish dialog and isAlreadyTap, a short tap lock that OnMenuListener sets; Execute
 * starts the game with the chosen deck through the LoadGame coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//メニュー全画面の親クラス
public class MenuManager : SingletonMonoBehaviour<MenuManager>
{
	/// <summary>
	/// The start panel name.
	/// </summary>
	public string StartPanelName;

	/// <summary>
	/// _step starts at INIT, the enum's default, so the first Update registers the panels and then
	/// switches to DEFAULT, which does nothing.
	/// </summary>
	private enum STEP
	{
		INIT,
		DEFAULT,
	}

	private STEP _step;
	
	public GameObject DebugBtn;
	public bool isDebugMode;
	public bool isTitle;


	public GameObject dialog;

	/// <summary>
	/// Tap lock: while it is true, OnMenuListener ignores clicks. Update counts intervalTime only
	/// while it is set and clears both once more than 0.5 seconds have passed.
	/// </summary>
	public bool isAlreadyTap;
	private float intervalTime;

	public DeckPanel DeckPanelObject;

	void Start()
	{
		// Refreshes hit points on the server and clears the static message-window flag, which can
		// still be set when no window exists; left set, it would block the back key in Update.
		isTitle = true;

		//ヒットポイントを更新する
		ShootUpUserData.Instance.ServerSaveHitPoint(true,true,true);

		if(MessageWindow.isWindowOpenNow)
		{
			MessageWindow.isWindowOpenNow = false;
		}

		if(this.DebugBtn!=null)
		{
			DebugBtn.SetActive(false);
		}

		if(Debug.IsEnable())
		{
			DebugBtn.SetActive(true);
			isDebugMode = true;
		}



	}

	void Update()
	{
		if(isAlreadyTap)
		{
			intervalTime += Time.deltaTime;
		}

		// Escape opens FinishDialog only when no OptionDialog, rogout or Config_Dialog object is
		// active, since GameObject.Find only returns active objects. The next Escape closes it
		// again.
		Transform finishDialogObject = this.transform.FindChild("Panels/FinishDialog") ;
		if(finishDialogObject != null)
		{
			if(finishDialogObject.gameObject.activeSelf == false)
			{
				if(GameObject.Find("OptionDialog") == null &&
				   GameObject.Find("rogout") == null &&
				   GameObject.Find("Config_Dialog") == null &&
				   Input.GetKeyDown(KeyCode.Escape) == true)
				{
					finishDialogObject.gameObject.SetActive(true);
				}
			}
			else
			{
				if(Input.GetKeyDown(KeyCode.Escape) == true)
				{
					finishDialogObject.gameObject.SetActive(false);
				}
			}
		}

		// A second finger touching down (touch index 1) sets the tap lock, so clicks sent through
		// OnMenuListener are ignored until it clears.
		if(Input.touchCount > 1 && !isAlreadyTap)
		{
			Touch touch1 = Input.GetTouch(1);
			{
				if(touch1.phase == TouchPhase.Began && !isAlreadyTap)
				{
					isAlreadyTap = true;
				}
			}
		}

		// The lock is set after this frame's increment, so counting starts on the next frame. At
		// 60 fps, intervalTime first exceeds 0.5 after 31 frames, about 0.517 s.
		if(isAlreadyTap && intervalTime > 0.5f)
		{
			isAlreadyTap = false;
			intervalTime = 0 ;
		}

		// With isTitle false, Escape steps back through history when no message window or box is
		// open. This runs in the same frame as the FinishDialog check above.
		if(isTitle == false && 
		   Input.GetKeyDown(KeyCode.Escape) == true &&
		   MessageWindow.isWindowOpenNow == false &&
		   GameMenuPanel.isBoxOpenNow == false)
		{
			HistoryBack_Android();

		}


		switch (_step)
		{
		// Runs once: each direct child of _UIRoot is stored under its name and deactivated, then
		// the start panel opens without sliding. Child names must be unique, because
		// Dictionary.Add throws on a duplicate key.
		case STEP.INIT:
			//パネル登録
			_panels.Clear();
			
			int cnt = _UIRoot.transform.childCount;
			
			for (int i = 0; i < cnt; i++)
			{
				GameObject panel = _UIRoot.transform.GetChild(i).gameObject;					
				_panels.Add(panel.name, panel);
				
				panel.SetActive(false);
			}

			//スタートパネル			
			OpenPanel	(StartPanelName , false);

			_step = STEP.DEFAULT;
			break;
			
		case STEP.DEFAULT:

			break;
		}
	}

	/// <summary>
	/// Any later panel call reaches these null fields and throws.
	/// </summary>
	public void Destroy()
	{
		_panels = null;
		_history = null;
		_UIRoot = null;
	}

	/// <summary>
	/// Maps panel names to objects; filled by the INIT step and by GetPanel.
	/// </summary>
	private Dictionary<string,GameObject> _panels = new Dictionary<string,GameObject>();

	public GameObject _UIRoot;

	/// <summary>
	/// Panels in the order they were opened, the last entry being on top. OpenPanel does not check
	/// for duplicates, so one panel can appear more than once.
	/// </summary>
	private List<GameObject> _history = new List<GameObject>();

	#region Listから探す
	/// <summary>
	/// Checks the _panels cache first, then falls back to a Transform.Find path under _UIRoot and
	/// caches the result, so the next lookup skips the search.
	/// </summary>
	private GameObject GetPanel(string panelName)
	{
		GameObject panel;
		
		if (_panels.ContainsKey(panelName))
		{
			panel = _panels[panelName];
		}
		else
		{
			panel = _UIRoot.transform.Find(panelName).gameObject;
			
			if (panel)
			{
				_panels.Add(panelName, panel);
			}
		}

		return panel;
	}
	#endregion

	#region オープン

	#region パネルを開く
	/// <summary>
	/// Opens the panel.
	/// </summary>
	/// <param name="panelName">Panel name.</param>
	public void OpenPanel(string panelName)
	{
		OpenPanel(panelName,true);
	}
	#endregion

	#region パネルを開く(アニメなし)
	/// <summary>
	/// Opens the panel no anime.
	/// </summary>
	/// <param name="panelName">Panel name.</param>
	public void OpenPanelNoAnime(string panelName)
	{
		OpenPanel(panelName,false);
	}
	#endregion
	
	#region オープンパネル
	/// <summary>
	/// Every earlier history entry is hidden: the top one slides off to the left and stays active
	/// off-screen, and the rest are deactivated. The new panel is then pushed, activated and
	/// opened, sliding in from the right when isAnime is true. Finally this object gets OnOpenPanel
	/// or OnOpenPanelNoAnime with the panel name.
	/// </summary>
	public void OpenPanel (string panelName , bool isAnime = true)
	{
		GameObject panel = GetPanel(panelName);
		
		if (panel)
		{
			foreach (GameObject p in _history)
			{
				if(_history.IndexOf(p) == (_history.Count-1))
				{
					RunPanelOpenCloseAction(p,false,false,true);
				}
				else
				{
					p.SetActive(false);
				}
			}
			
			_history.Add(panel);
			panel.SetActive(true);
			
			RunPanelOpenCloseAction(panel,true,false,isAnime);

			if(isAnime)
				gameObject.SendMessage("OnOpenPanel", panel.name);
			else
				gameObject.SendMessage("OnOpenPanelNoAnime", panel.name);
		}	
	}
	
	/// <summary>
	/// These empty receivers give the SendMessage calls in OpenPanel a method on this object;
	/// Unity's SendMessage logs an error when no receiver exists.
	/// </summary>
	private void OnOpenPanel()
	{
	}

	private void OnOpenPanelNoAnime()
	{
	}

	void OnClose()
	{
	}
	#endregion

	#endregion

	#region ポップアップ

	/// <summary>
	/// Shows the panel over the current one without animation and without hiding earlier entries,
	/// then pushes it, so HistoryBack closes it first.
	/// </summary>
	public void PopupPanel(string panelName)
	{
		GameObject panel = GetPanel(panelName);
		
		if (panel)
		{	
			panel.SetActive(true);
			
			RunPanelOpenCloseAction(panel,true,false,false);
			
			_history.Add(panel);
		}		
	}
	
	#endregion

	#region クローズ
	
	/// <summary>
	/// Hides the panel at once and removes its first occurrence from history. No OnClose is sent
	/// and no other panel is shown again.
	/// </summary>
	public void ClosePanel	(string panelName)
	{
		GameObject panel = GetPanel(panelName);
		
		if (panel)
		{
			panel.SetActive(false);
			
			_history.Remove(panel);
		}			
	}
	#endregion

	#region 履歴ボタン
	/// <summary>
	/// Example with history [A, B]: B gets OnClose and moves from x 1 to 768. A is reactivated,
	/// this object gets OnHistoryBack with A's name, and A moves from -768 to 0, leaving [A]. With
	/// a single entry, that panel only slides out and history becomes empty.
	/// </summary>
	public void HistoryBack()
	{
		//戻る
		if (_history.Count > 0)
		{
			GameObject curPanel = null;
			GameObject prePanel = null;
			
			
			curPanel = _history[_history.Count - 1];	//現在のパネルを閉じる

			if (_history.Count > 1)
			{
				prePanel = _history[_history.Count - 2];	//1つ前のパネルを表示する
			}
			
			if (curPanel)
			{
				RunPanelOpenCloseAction(curPanel,false,true);
			}			

			if (prePanel) 
			{
				prePanel.SetActive(true);
				gameObject.SendMessage("OnHistoryBack", prePanel.name);	
				
				RunPanelOpenCloseAction(prePanel,true,true);
			}

			_history.RemoveAt(_history.Count - 1);
		}
	}

	/// <summary>
	/// With more than one entry this pops like HistoryBack. With exactly one, it toggles the
	/// confirmation dialog instead, so the back key never closes the last panel.
	/// </summary>
	public void HistoryBack_Android()
	{
		//戻る

		if(_history.Count == 1 )
		{
			//確認ダイアローグ
			if(dialog.activeSelf == true)
			{
				dialog.SetActive(false);
			}
			else
			{
				dialog.SetActive (true);
			}

		} 
		
		if (_history.Count > 1)
		{
			Debug.Log("11");
			
			GameObject curPanel = null;
			GameObject prePanel = null;
			
			var index = _history.Count-1;
			
			if(index>0)
				curPanel = _history[index];	//現在のパネルを閉じる
			
			if (_history.Count > 1)
			{
				Debug.Log("22");
				prePanel = _history[_history.Count - 2];	//1つ前のパネルを表示する
			}
			
			if (curPanel)
			{
				Debug.Log("33");
				RunPanelOpenCloseAction(curPanel,false,true);
			}			
			
			if (prePanel) 
			{
				Debug.Log("44");
				prePanel.SetActive(true);

				gameObject.SendMessage("OnHistoryBack", prePanel.name);	
				
				RunPanelOpenCloseAction(prePanel,true,true);
			}
			
			if(_history.Count == 0)
				return;
			
			_history.RemoveAt(_history.Count - 1);
		}
	}

	#endregion

	#region 走る人
	/// <summary>
	/// The data argument is not used; the call only starts LoadGame.
	/// </summary>
	public void Execute(string data)
	{
		StartCoroutine(LoadGame());

	}

	IEnumerator LoadGame()
	{
		// With fuel left, this copies the bullet limit and the selected plane's effect values into
		// GameConfigObject.planeData and starts the fade. It then saves the deck and hit points
		// and loads the game scene after one second. With no fuel, it only opens a message window
		// on this object.
		if(ShootUpUserData.Instance.getFuel() > 0)
		{
			GameConfigObject.Instance.planeData.fullBullet = ShootUpUserData.Instance.getBulletShotLimit();
			

			PlaneManager.PlaneData pld = PlaneManager.Instance.getPlaneDateAtId(ShootUpUserData.Instance.getAirPlaneType());
			if(pld != null)
			{
				GameConfigObject.Instance.planeData.effectId = pld.effectId;
				GameConfigObject.Instance.planeData.effectValue_1 = pld.effectValue_1;
				GameConfigObject.Instance.planeData.effectValue_2 = pld.effectValue_2;
			}

			Camera.main.GetComponent<ScreenManager>().StartFade(false);
			// This runs before setFuel, so the last play time is stamped only when fuel equals its
			// limit at the start.
			if(ShootUpUserData.Instance.getFuelLimit() == ShootUpUserData.Instance.getFuel())
			{
				ShootUpMainMenu.SetLastGamePlayTime(System.DateTime.Now.Ticks);
			}
			ShootUpUserData.Instance.setFuel(-1, false);
			
			// Only deck numbers 0 to 2 get a last-use time; any other number is still sent to the
			// server, which keeps only 0 to 2.
			switch(DeckPanelObject.SelectDeckNo)
			{
			case 0:
				ShootUpUserData.Instance.SetLastUseTime_Deck0(System.DateTime.Now.Ticks);
				break;
			case 1:
				ShootUpUserData.Instance.SetLastUseTime_Deck1(System.DateTime.Now.Ticks);
				break;
			case 2:
				ShootUpUserData.Instance.SetLastUseTime_Deck2(System.DateTime.Now.Ticks);
				break;
			}
			
			ShootUpUserData.Instance.ServerSaveDeck(DeckPanelObject.SelectDeckNo);

			//HP0なら、プレイ時追加費用無しで回復させる
			ShootUpUserData.Instance.ServerSaveHitPoint(true,true,true);

			// Sleep 1 second.
			yield return new WaitForSeconds(1);
			Application.LoadLevel("hocofugu");
		}
		else
		{
			MessageWindow mw = MessageWindow.Instantiate(this.gameObject, "燃料が足りないよ！\n燃料が溜まるまで待ってね！");
			if(mw != null)
			{
				mw.Open();
			}
		}
	}
	#endregion
	#region 指定パネルをオープンクローズするか
	///
	///<summary> 
	///パネルを空けるか閉じるか。
	///isRevarseがtrueならパネルは右から開く又は、右に閉じる。
	#endregion
	public void RunPanelOpenCloseAction(GameObject panel,bool isOpen = true,bool isRevarse = false,bool isAnime = true)
	{
		// Without animation the panel is activated and placed at once: x 0 on open, x -768 on
		// close, keeping y and setting z to 0. A closed panel therefore stays active off-screen.
		// OnOpen or OnClose is sent right away.
		if(isAnime == false)
		{
			panel.SetActive(true);
			float posY = panel.transform.localPosition.y;

			if(isOpen == true)	//開くとき
			{
				panel.transform.localPosition = new Vector3(0,posY,0);
				panel.SendMessage("OnOpen");
			}
			else				//閉じる時
			{
				panel.transform.localPosition = new Vector3(-768,posY,0);
				panel.SendMessage("OnClose");
			}



			return;
		}

		// Animated moves are 0.25 s tweens. Start and end x are 768 to 0 for a forward open, -768
		// to 0 for a reverse open, -1 to -768 for a forward close and 1 to 768 for a reverse
		// close.
		const float speed = 0.25f;
		const float RIGHT = 768f;
		const float LEFT = -768f;
		const float CENTER = 0f;
		float start = 0;
		float end = 0;

		//パネルを右に開く＆右閉じ。
		start = 0;
		if(isOpen == true)
		{
			if(isRevarse == true)
			{
				start = LEFT;
				end = CENTER;
			}
			else
			{
				start = RIGHT;
				end = CENTER;
			}
		}
		else
		{
			if(isRevarse == true)
			{
				start = 1;
				end = RIGHT;
			}
			else
			{
				start = -1;
				end = LEFT;
			}
		}

		// The panel jumps to the start x, keeping y and z, and is activated before iTween moves
		// its local x to the end value with an ease-out curve.
		panel.transform.localPosition = new Vector3(start,panel.transform.localPosition.y,panel.transform.localPosition.z);
		panel.SetActive(true);

		iTween.MoveTo(	panel, 
		              iTween.Hash("time",speed,
		            "x", end,
		            "islocal",true,
		            "easetype",iTween.EaseType.easeOutQuad));
		
		// Messages are sent when the tween begins, not when it ends. OnOpenFront goes only to
		// forward opens, so panels brought back by HistoryBack never get it.
		if(isOpen == true)
		{
			panel.SendMessage("OnOpen");
			if(isRevarse == false)
				panel.SendMessage("OnOpenFront");
		}
		else
			panel.SendMessage("OnClose");
	}


}
