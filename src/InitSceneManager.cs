/*
 * Runs the loading scene: on start it shows one tip window, then each frame copies InitManager's
 * progress to the slider and loads the menu scene once InitManager reports it is done.
 */
using UnityEngine;

public class InitSceneManager : MonoBehaviour {

	enum STEP {
		INIT,
		END,
	}
	private STEP step;

	public InitManager initManager;

	public UISlider progress;

	void Start() {
		// Replaces any inspector value with the InitManager on this same GameObject, so both
		// components must sit on one object.
		initManager = gameObject.GetComponent<InitManager>();

		// On first run the stored flag is not 1, so tip 0 is shown and the flag is set. Afterwards
		// Random.Range(1, Length) picks from index 1 to the last tip, so tip 0 is never shown
		// again.
		int tipsSet = 0;
		if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getStartTips () == 1) {
			tipsSet = Random.Range(1, tips.Length);
		}else{
			SingletonMonoBehaviour<ShootUpUserData>.Instance.setStartTips(1);
		}
		MessageWindow mw = MessageWindow.Instantiate (gameObject, tips [tipsSet],false);
		if (mw != null) {
			mw.Open(false);
		}
	}

	void Update() {
		//プログレスバーの更新
		switch (step) {
		case STEP.INIT:
			if(initManager.isInited) {
				Application.LoadLevel("MenuScene");
				// Moving to END stops LoadLevel from being called again on the frames before the
				// scene actually switches.
				step = STEP.END;
			}
			progress.value = initManager.getProgress ();
			break;
		case STEP.END:
			break;
		}

	}
	private static string[] tips = 
	{
			"ルールは簡単！\nタップで弾撃ちブロック壊して\nアイテムゲットで宇宙を探索！\n弾切れやスクロールにおいつかれたら\nゲームオーバーだ！" ,
			"準備画面の機体をタップしてみよう！\n機体の数は１１種類！\n色んな条件をクリアすると手に入るぞ\nきみのお気に入りは見つかるかな？" ,
			"コインを貯めて弾数を増やそう！\n弾は最大２００発まで\n撃てるようになるぞ" ,
			"カードは全部で６９種類！\n色んなカードを使ってみよう" ,
			"特定のカードで探索したいときは\nデッキを組んで有利に進めよう！" ,
			"欲しいカードが出てこなかったら\nシャッフル機能が便利だ！\nシャッフルは5回まで可能だぞ" ,
			"弾倉ブロックを破壊すると\n機体の弾数が補給されるぞ！" ,
			"宝石ブロックと★ブロックは\nコインになるぞ！\nがっぽり稼いで機体集めや\n弾の増強に使おう！" ,
			"真っ黒い隕石ブロックは要注意！\n弾を撃ってもブロックが壊れないぞ\n救援や惑星が爆発しても\nびくともしないんだ" ,
			"レーザーは試してみたかい？\n前方を照らす光となって\n我々の探索を助けてくれるぞ",
			"SOSは救援の証！\n我々の仲間が探索を助けてくれるぞ" ,
			"惑星ブロックは周囲を巻込むレベルの\n爆発を巻き起こし新たな道を記すぞ！\n見つけたら弾を当ててみよう！" ,
			"背景が緑のブロックは回復の証！\nアイテムが手に入る上に\n弾数が増えるぞ\nこれで長旅でも安心だね！" ,
			"背景が緑のブロックは回復の証！\nアイテムが手に入る上に\n弾数が増えるぞ\nこれで長旅でも安心だね！" ,
			"背景が赤のブロックは爆発の証！\nアイテムが手に入る上に\nブロック周囲が爆発するぞ\nこれでがっつり探索だ" ,
			"背景が赤と緑のブロックは\n回復と爆発両方を兼ね備えてるぞ！\nこれでサクサク探索だ" ,
			"カプセルブロックは見つけたかい？\nあれは宇宙人の落し物なんだ\n壊してみるといいことがあるかも？" ,
			"ミッションをクリアすると宝箱が\n手に入るぞ！\n手に入れた宝箱の中から資金やカードが手に入るんだ"
	};
}
