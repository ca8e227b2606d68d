/*
 * Holds the bullet level table parsed from a JSON array and answers lookups by level. InitJSON is
 * a coroutine that fills bulletList and reports progress through LoadingRate, so callers must step
 * it to the end before BulletAtLevel can find anything. The single instance is reached through the
 * static Instanse field, which the private constructor assigns and the finalizer clears. The
 * static helpers load the bullet art for a level from Resources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class BulletExpManager
{
    /// <summary>
	/// 自分をシングルトンにする
	/// </summary>
	public static BulletExpManager Instanse = null;

    /// <summary>
    /// シングルトンオブジェクトを取得する
    /// なければ生成する
    /// </summary>
    /// <returns>シングルトンオブジェクト</returns>
    public static BulletExpManager GetInstanse()
    {
        if (Instanse == null)
        {
            return new BulletExpManager();
        }
        return BulletExpManager.Instanse;
    }

    private BulletExpManager()
    {
        BulletExpManager.Instanse = this;
    }

    /// <summary>
    /// Holds the fraction loaded while parsing, 10 once every entry is in, and -10 when the JSON
    /// did not give a list.
    /// </summary>
    public float LoadingRate = 0;

    public List<BulletData> bulletList = new List<BulletData>();

    public IEnumerator InitJSON(string jsonstring)
    {
        IList jsonArray = (IList)Json.Deserialize(jsonstring);
        if (jsonArray != null)
        {
            foreach (IDictionary jsonArray_value in jsonArray)
            {
                // レベル
                long sLevel = (long)jsonArray_value["level"];

                // 該当レベルで開放される弾の数
                long sShootCount = (long)jsonArray_value["shoot_count"];

                // 次のレベルに到達するのに必要な弾の数
                long sNextShootCount = (long)jsonArray_value["next_shoot_count"];

                // 次のレベルに到達するのに必要なコイン数
                long sNextGold = (long)jsonArray_value["next_gold"];

                bulletList.Add(new BulletData((int)sLevel,(int)sShootCount,(int)sNextShootCount, (int)sNextGold));


                // Pauses the coroutine once per 55 entries; for example, at 110 of 220 entries
                // LoadingRate is 0.5.
                if (bulletList.Count % 55 == 0)
                {
                    LoadingRate = (float)bulletList.Count/(float)jsonArray.Count;
                    Debug.Log("LoadingRate = " + LoadingRate.ToString());
                    yield return true;
                }
            }
            LoadingRate = 10.0f;
        }else{
            LoadingRate = -10.0f;
        }
    }

    /// <summary>
    /// Linear search; returns the first entry whose level matches, or null when none does.
    /// </summary>
    public BulletData BulletAtLevel(int level)
    {
        foreach (BulletData data in bulletList)
        {
            if (data.level == level)
            {
                return data;
            }
        }
        return null;
    }

    public static Texture BulletTextureAtLevel(int level)
    {
        // Level 7 is padded to three digits, so the path becomes "Sprite/Bullet/007".
        Texture t = Resources.Load<Texture>(System.IO.Path.Combine("Sprite/Bullet/", level.ToString("D3")));
        // Besides loading the texture, this records the level as the user's bullet type, so every
        // caller changes that value.
        SingletonMonoBehaviour<ShootUpUserData>.Instance.setBulletType(level);
        return t;
    }

    public static Sprite BulletSpriteAtLevel(int level)
    {
        return Resources.Load<Sprite>(System.IO.Path.Combine("Sprite/Bullet/", level.ToString("D3")));
    }

    /// <summary>
    /// デストラクタ
    /// Instanseを初期化する
    /// </summary>
    ~BulletExpManager()
    {
        // Only clears the static field when it still points at this object, so a newer instance is
        // not unset.
        if (BulletExpManager.Instanse == this)
        {
            BulletExpManager.Instanse = null;
        }
    }

    public class BulletData
    {
        //弾のレベル
        public int level;
        
        //該当レベルで開放される弾の数
        public int shoot_count;

        //次のレベルに到達するのに必要な弾の数
        public int next_shoot_count;

        //次のレベルに到達するのに必要なコイン数
        public int next_gold;


        public BulletData(int level, int shoot_count, int next_shoot_count, int next_gold)
        {
            this.level = level;
            this.shoot_count = shoot_count;
            this.next_shoot_count = next_shoot_count;
            this.next_gold = next_gold;
        }
    }

}
