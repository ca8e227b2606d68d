using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuSceneManager : MonoBehaviour {
	List<string> page_list = new List<string>{
		"Prefab/UIScene/Common/header_panel",
		"Prefab/UIScene/AriaSelect/aria_select_panel",
		"Prefab/UIScene/AriaSelect/quest_select_panel",
		"Prefab/UIScene/AriaSelect/test_option_menu"
	};

	GameObject activePage;

	public GameObject baseUIRoot;
	List<GameObject> back_history = new List<GameObject>();
	Dictionary<string, GameObject> page_instance = new Dictionary<string, GameObject>();

	private static MenuSceneManager _thiz { get; set; }
	
	public static MenuSceneManager SharedMenuSceneManager()
	{
		return _thiz;
	}

	void Start() {
		// The shared instance is set in Start, after Awake, so SharedMenuSceneManager returns null
		// to any caller during another object's Awake.
		_thiz = this;
	}

	void Awake () {
		foreach(string page_path in page_list){
			GameObject page = NGUITools.AddChild (baseUIRoot, (GameObject)Resources.Load (page_path));
			// Strips the "(Clone)" suffix so the dictionary key matches the prefab name; a second
			// load of the same prefab throws on Add.
			page.name = page.name.Replace("(Clone)", string.Empty);
			if(page.name.IndexOf("header_panel") == -1 && page.name.IndexOf("Panel_Footer") == -1){
				page.SetActive(false);
			}

			page_instance.Add(page.name , page);
		}

		// Looks up the key in page_instance with the indexer, so the first page must be among the
		// loaded prefab names or this throws.
		OnMenuChange ("test_option_menu");
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void LoadPage(string path){
		GameObject page = NGUITools.AddChild (baseUIRoot, (GameObject)Resources.Load(path));
		page.name = page.name.Replace("(Clone)", string.Empty);
		if(page.name.IndexOf("header_panel") == -1){
			page.SetActive(false);
		}
		
		page_instance.Add(page.name , page);
	}

	public void ActiveMenu(string menuName,  bool value, bool isChaneActive){
		// The indexer throws KeyNotFoundException for an unknown name, so the null check below
		// covers only a destroyed panel.
		GameObject page = page_instance [menuName];
		if (page) {
			// Currently enabled one must be off when we want to turn something on.
			// Otherwise we do not want to lock the user out of a certai page.
			if(isChaneActive && activePage && value){
				activePage.SetActive (false);
			}
			// Turns the page on or off.
			page.SetActive (value);
			
			if(isChaneActive){
				// Settings the new page as the active page, and keeping track in the history
				activePage = page;
				back_history.Add (activePage);
			}
		} else {
		}
	}
	
	public void OnMenuChange(string menuName){
		ActiveMenu (menuName, true, true);
	}

	public void OnMenuBack(){
		// If there is a page in the history to go back to; the first page stays.
		if (back_history.Count > 1) {

			// Jump back one in history. 
			int current = back_history.Count - 1;
			int jumpBack = current-1;

			// Get the current item in the list.
			GameObject currentBack = back_history[current];
			
			// If the current item exists.
			if(currentBack){
				currentBack.SetActive(false);
				
				if(jumpBack >= 0){
					GameObject jumpBackObj = back_history [jumpBack];
					jumpBackObj.SetActive (true);
					activePage = jumpBackObj;
				}
				
				back_history.RemoveAt(current);
			}
		} else {
			// DO NOT LOAD ANY DEFAULT PAGE!
		}
	}
	
	public void OnMenuClear(){
		// Clears the history but leaves activePage set.
		foreach(GameObject backItem in back_history){
			if(backItem){
				backItem.SetActive(false);
			}
		}
		
		back_history.Clear ();
	}
	
	public void onLoadingQuest () {
		Application.LoadLevel ("BattleScene");
	}
}
