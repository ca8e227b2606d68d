// SplashScene's successors up to the menu's door: TitleScene, InitScene and MaintenanceScene, and the
// prefabs the title scenes instantiate.
using UnityEngine;

public static partial class Scenes
{
	static partial void TitlePrefabs()
	{
		Engine.RegisterPrefab("Prefab/GameConfig", Make.Obj("GameConfig").Add<GameConfigObject>().gameObject);
		Engine.RegisterPrefab("Prefab/Extra/SoundManager", Make.Obj("SoundManager").Add<SoundManager>().gameObject);
		GameObject window = Make.Obj("MessageWindow");
		window.Add<UIPanel>();
		MessageWindow mw = window.Add<MessageWindow>(m =>
		{
			m.openTweeener = Make.Obj("openTween", window).Add<TweenScale>(t => { t.from = Vector3.zero; t.duration = 0.2f; t.enabled = false; });
			m.CloseButton = Make.Obj("CloseButton", window);
		});
		mw.CloseButton.Add<UIButton>(u => u.onClick.Add(new EventDelegate(mw, "Close")));
		Engine.RegisterPrefab("Prefab/Menu/MessageWindow", window);
	}
}
