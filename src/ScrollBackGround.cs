/*
 * Scrolls a background sprite downward at scrollspeed units per second while scrollEnable is set.
 * Once it passes -loopPoint, it moves back up by twice loopPoint and swaps the sprites of bg and
 * its child bg_next to the next numbered images from Resources. Awake takes loopPoint from half
 * the texture height through GameConfigObject and caches both renderers, so it must run before
 * Update uses them.
 */
using UnityEngine;

public class ScrollBackGround : MonoBehaviour
{
	
	public float loopPoint = -1;	// 終点位置
	public float scrollspeed = 0.5f; // スクロールの速さ
	public  float textureHeight;
	public int scrollCount = 0;
	public bool scrollEnable =  false;
	
	public SpriteRenderer bg;
	public SpriteRenderer bgNext;
	public GameObject StartObject;

	void Start (){
		
	}
	void Awake(){
		Sprite sprite = this.GetComponent< SpriteRenderer >().sprite;
		
		// テクスチャの縦の長さを得る
		textureHeight = sprite.texture.height;
		// 開始、終点位置のセット
		loopPoint = GameConfigObject.Instance._gamePx(new Vector3(
		                                                          0,
		                                                          textureHeight/2,
		                                                          0)).y;
		bg = this.GetComponent<SpriteRenderer>();
		bgNext =this.gameObject.transform.FindChild("bg_next").GetComponent< SpriteRenderer >();

	}
	// Update is called once per frame

	void Update (){
		if(scrollEnable==true){
			// 座標加算
			Vector3 pos = this.transform.localPosition;
			// Scaling by deltaTime keeps the speed the same at any frame rate.
			pos += new Vector3(
				0,
				scrollspeed * -1.0f * Time.deltaTime,
				0f);
			// 位置が終点だったら開始点に戻す
			// (ついで: 座標の保持に微妙なずれがあると困るので代入してやる)
			
			if(pos.y < loopPoint * -1.0f){
				scrollCount++;
				int nextscrollCount = scrollCount+1;
				// Counts above 36 drop by 30, so after the first pass the images cycle through
				// 07–36: at count 36 the images are m_36 and m_07, and the next wrap turns 37 into
				// 7.
				if (scrollCount>36) {
					scrollCount = scrollCount-30;
				}
				if (nextscrollCount>36) {
					nextscrollCount = nextscrollCount-30;
				}
				// "D2" pads to two digits, so 7 becomes m_07.
				string  spriteNameScrollCount = "Sprite/bg/m_"+ scrollCount.ToString("D2");
				string  spriteNameNextScrollCount = "Sprite/bg/m_"+ nextscrollCount.ToString("D2");

				// The shift keeps the distance already past the end point, so the motion stays
				// continuous after the wrap.
				pos += new Vector3(0f, loopPoint * 2, 0f);
				bg.sprite = Resources.Load<Sprite>(spriteNameScrollCount);
				bgNext.sprite =Resources.Load<Sprite>(spriteNameNextScrollCount);
				if(StartObject!=null)
					StartObject.SetActive(false);

			}
			
			// 座標設定
			this.transform.localPosition = pos;
		}
	}
}
