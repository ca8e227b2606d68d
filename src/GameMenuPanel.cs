/*
 * Runs the in-game menu panel: it shows fuel, level, coin and treasure box counts, opens treasure
 * boxes, and upgrades the bullet level. OpenBox spends one box, draws a card type through
 * getLotCardTypeForBoxType, and then grants a new card, a level-up of an owned card, or coins. The
 * results are left in getCard, getCoin, getCoinAmount and isLevelUp, and the "result_getCard"
 * popup is opened to show them. UpgradeBullet and SetBulletLabelAtLevel read BulletExpManager data
 * for the current and next bullet level. Both taps are guarded by
 * MenuManager.Instance.isAlreadyTap, which they set and never clear here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ゲーム中メニュー.
/// </summary>
public class GameMenuPanel : SingletonMonoBehaviour<GameMenuPanel>
{
    /// <summary>
    /// ブロンズ宝箱表記ラベル
    /// </summary>
    public UILabel boxBronzeLabel;
    /// <summary>
    /// シルバー宝箱表記ラベル
    /// </summary>
    public UILabel boxSilverLabel;
    /// <summary>
    /// ゴールド宝箱表記ラベル
    /// </summary>
    public UILabel boxGoldLabel;
    /// <summary>
    /// ダイヤモンド宝箱表記ラベル
    /// </summary>
    public UILabel boxDiamondLabel;
    /// <summary>
    /// 獲得カード情報
    /// </summary>
    public CardManager.CardData getCard;
    /// <summary>
    /// 獲得見込みのカードの種類
    /// </summary>
    public CardManager.CardData getCardType;
    /// <summary>
    /// カードの代わりにコインを獲得したか
    /// </summary>
    public bool getCoin;
    /// <summary>
    /// Holds the coins granted by the last box that gave no card; it is read only when getCoin is
    /// true.
    /// </summary>
    public int getCoinAmount;
    /// <summary>
    /// カードレベルアップ
    /// </summary>
    public bool isLevelUp;
    private int stringCount;

    /// <summary>
    /// 燃料表記ラベル
    /// </summary>
    public UILabel fuel;
    /// <summary>
    /// レベル表記ラベル
    /// </summary>
    public UILabel level;
    /// <summary>
    /// コイン表記ラベル
    /// </summary>
    public UILabel coin;
    public string reId = string.Empty;

    /// <summary>
    /// Static, so it is shared by every panel and outlives scene reloads; OpenBox sets it and Start
    /// clears it.
    /// </summary>
    public static bool isBoxOpenNow = false;
    
    // Use this for initialization
    void Start()
    {
        if (isBoxOpenNow)
        {
            isBoxOpenNow = false;
        }
    }

    /// <summary>
    /// 開くとき（NGUI）.
    /// </summary>
    public void OnOpen()
    {
        ResetBoxLavel();

        // Pushes the shot limit for the stored bullet level to the user data before the labels are
        // drawn. A level missing from the table leaves bData null.
        int bulletLevel = ShootUpUserData.Instance.getBulletLevel();
        BulletExpManager.BulletData bData = BulletExpManager.Instanse.BulletAtLevel(bulletLevel);
        ShootUpUserData.Instance.setBulletShotLimit(bData.shoot_count);

        SetBulletLabelAtLevel(bulletLevel);

        if (ShootUpUserData.Instance != null)
        {
            if (fuel != null)
            {
                fuel.text = ShootUpUserData.Instance.getFuel().ToString();
            }
            if (level != null)
            {
                level.text = ShootUpUserData.Instance.getLevel().ToString();
            }
            if (coin != null)
            {
                coin.text = ShootUpUserData.Instance.getCoin().ToString();
            }
        }
    }
    /// <summary>
    /// 次レベル　開放ブロック
    /// </summary>
    public UILabel bulletMaximLabel;
    /// <summary>
    /// 次レベルアップ増量
    /// </summary>
    public UILabel bulletIncreaseLabel;
    /// <summary>
    /// 次レベルアップ必要ゴールド
    /// </summary>
    public UILabel bulletNextGoldLabel;
    /// <summary>
    /// バレットの画像
    /// </summary>
    public UITexture bulletImage;
    /// <summary>
    /// バレットをタップした時に出すエフェクトのポイント
    /// </summary>
    public GameObject bulletEffectPoint;

    /// <summary>
    /// Fills the next-level labels from the table entry for this level and sets the plane's full
    /// bullet count. The texture is swapped even when the table has no entry.
    /// </summary>
    public void SetBulletLabelAtLevel(int level)
    {
        BulletExpManager.BulletData data = BulletExpManager.GetInstanse().BulletAtLevel(level);

        if (data != null)
        {
            bulletMaximLabel.text = data.shoot_count.ToString();
            GameConfigObject.Instance.planeData.fullBullet = data.shoot_count;

            bulletNextGoldLabel.text = data.next_gold.ToString();

            // A next_shoot_count of 0 marks the last level. Otherwise the label shows the gain;
            // for example, shoot_count 20 and next_shoot_count 30 give "+ 10".
            if (data.next_shoot_count == 0)
                bulletIncreaseLabel.text = "MAX";
            else
                bulletIncreaseLabel.text = "+ " + (data.next_shoot_count - data.shoot_count).ToString();
        }

        //バレットをレベルに合わせて入れ替え
        if (bulletImage)
        {
            // This call also stores the level as the bullet type on the user data.
            Texture t = BulletExpManager.BulletTextureAtLevel(level);
            if (t)
            {
                bulletImage.mainTexture = t;
            }
        }
    }


    /// <summary>
    /// 宝箱の所持数ラベルを更新
    /// </summary>
    public void ResetBoxLavel()
    {
        if (boxBronzeLabel)
        {
            boxBronzeLabel.text = "" + ShootUpUserData.Instance.getBoxBronze();
        }
        if (boxSilverLabel)
        {
            boxSilverLabel.text = "" + ShootUpUserData.Instance.getBoxSilver();
        }
        if (boxGoldLabel)
        {
            boxGoldLabel.text = "" + ShootUpUserData.Instance.getBoxGold();
        }
        if (boxDiamondLabel)
        {
            boxDiamondLabel.text = "" + ShootUpUserData.Instance.getBoxDiamond();
        }
    }

    /// <summary>
    /// 閉じるとき
    /// </summary>
    public void OnClose()
    {
        getCoin = false;
    }


    /// <summary>
    /// ブロンズボックスを開ける
    /// </summary>
    public void OpenBox_0()
    {
        OpenBox(0);
    }
    /// <summary>
    ///　シルバーボックスを開ける
    /// </summary>
    public void OpenBox_1()
    {
        OpenBox(1);
    }
    /// <summary>
    ///　ゴールドボックスを開ける
    /// </summary>
    public void OpenBox_2()
    {
        OpenBox(2);
    }
    /// <summary>
    ///　ダイヤモンドボックスを開ける
    /// </summary>
    public void OpenBox_3()
    {
        OpenBox(3);
    }
    /// <summary>
    /// 宝箱を開ける
    /// </summary>
    public void OpenBox(int type)
    {
        // Ignores the tap when another tap is already being handled, and claims the flag before
        // doing any work.
        if(!MenuManager.Instance.isAlreadyTap)
        {
            MenuManager.Instance.isAlreadyTap = true;
            isBoxOpenNow = true;
            
            //獲得カードID
            int getCardId;
            //獲得カード不可の場合はコイン渡すので、そのコイン
            int getGoldValue;
            //ボックスの種類(0:bronce 1:silver 2:gold 3:diamond )

            int boxTypeValue = 0;
            // Reads how many boxes of the chosen kind the user owns; an unknown type keeps 0, so
            // nothing is opened.
            switch (type)
            {
                case 0:
                    boxTypeValue = ShootUpUserData.Instance.getBoxBronze();
                    break;
                case 1:
                    boxTypeValue = ShootUpUserData.Instance.getBoxSilver();
                    break;
                case 2:
                    boxTypeValue = ShootUpUserData.Instance.getBoxGold();
                    break;
                case 3:
                    boxTypeValue = ShootUpUserData.Instance.getBoxDiamond();
                    break;
            }

            //ボックス持っていたら開錠できるよ
            if (boxTypeValue > 0)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(40);
                getCardId = -1;
                getGoldValue = 0;
                int cardTypeDecide = -1;

                switch (type)
                {
                    case 0:
                        ShootUpUserData.Instance.setBoxBronze(boxTypeValue - 1);
                        // The two numbers are percentages. The first is the chance of the first
                        // rarity list in getLotCardTypeForBoxType, and the rest of the roll goes
                        // to the other branch.
                        cardTypeDecide = getLotCardTypeForBoxType(0, 50, 50);
                        break;
                    case 1:
                        ShootUpUserData.Instance.setBoxSilver(boxTypeValue - 1);
                        cardTypeDecide = getLotCardTypeForBoxType(1, 70, 30);
                        break;
                    case 2:
                        ShootUpUserData.Instance.setBoxGold(boxTypeValue - 1);
                        cardTypeDecide = getLotCardTypeForBoxType(2, 80, 20);
                        break;
                    case 3:
                        ShootUpUserData.Instance.setBoxDiamond(boxTypeValue - 1);
                        cardTypeDecide = getLotCardTypeForBoxType(3, 100, 0);
                        break;
                }

                // Removes the first entry from the promise lists on GameConfigObject and
                // MenuFooter once a box is spent.
                GameConfigObject.Instance.promise[0].remove();
                MenuFooter.promise[0].remove();

                // Saves the lowered box count to the server before the reward is decided.
                ShootUpUserData.Instance.ServerSaveTreasurebox();

                if (cardTypeDecide != -1)
                {
                    // Looks up the table row for the drawn type. SingleOrDefault throws if two
                    // rows share the type.
                    CardManager.CardTypeData datas = CardManager.cardTypeList.Where(typeData => typeData.cardType == cardTypeDecide).SingleOrDefault();


                    int type_num = datas.cardType;
                    
                    //カードIDセットした
                    isLevelUp = false;
                    // Looks for an owned card of this type; null means the user does not have one
                    // yet.
                    CardManager.CardData _cardData = CardManager.GetInstanse().SeachCard(type_num, true);

                    //持ってない場合はLv1なのでレベル足さず
                    if (_cardData == null)
                    {
                        // Card ids are type times 10 plus a level part. An unowned type 3 gives id
                        // 30.
                        getCardId = type_num * 10;
                    }
                    else
                    {
                        // The next level's id for an owned card. For example, type 3 at level 2
                        // gives 3*10 + 3 = 33.
                        getCardId = type_num * 10 + (_cardData.getLevel()+1);

                        // If that next-level card exists, the old card is discarded and the new id
                        // is granted as a level-up. Otherwise the card cannot go higher, and coins
                        // worth its rarity are given instead.
                        if (CardManager.GetInstanse().CardExist(getCardId))//所持していた場合はレベルアップ
                        {
                            CardManager.GetInstanse().disCardId(_cardData.cardid, false);
                            isLevelUp = true;
                        }
                        else
                        {
                            getGoldValue = CardManager.CardBuyRate(datas.rarity);
                            getCardId = -1;
                        }
                    }
                }
                else
                {
                    // A draw that returns -1 (the losing half of a bronze roll) pays a flat 100
                    // coins.
                    getGoldValue = 100;
                    getCardId = -1;
                }

                //獲得カードを入れる
                if (getCardId == -1)
                {//カード取得不可

                    Debug.Log("カード取得不可（ここでゴールド付与）");
                    
                    getCoin = true;
                    getCoinAmount = getGoldValue;

                    // The amount is passed as a positive value to add coins, and it is also added
                    // to the lifetime total.
                    ShootUpUserData.Instance.setCoin(getCoinAmount, false);
                    ShootUpUserData.Instance.setTotalCoin(getCoinAmount);
                    MenuManager.Instance.SendMessage(OnMenuListener._MenuEvent.PopupPanel.ToString(), "result_getCard");

                    ResetBoxLavel();
                }
                else
                {//カード取得可

                    getCoin = false;
                    CardManager.GetInstanse().AddCard(getCardId, true);

                    getCard = CardManager.GetInstanse().SeachCard(getCardId, false);

                    MenuManager.Instance.SendMessage(OnMenuListener._MenuEvent.PopupPanel.ToString(), "result_getCard");

                    ResetBoxLavel();
                }
            }

            // Refreshes the coin label after any accepted tap, even when the user owned no box of
            // that kind.
            coin.text = "" + ShootUpUserData.Instance.getCoin();
        }
    }

    /// <summary>
    /// バレットレベル上げるの
    /// </summary>
    public void UpgradeBullet()
    {
        // Uses the same tap guard as OpenBox and leaves it set.
        if (!MenuManager.Instance.isAlreadyTap)
        {
            MenuManager.Instance.isAlreadyTap = true;

            //コイン情報を取得
            int coin = ShootUpUserData.Instance.getCoin();
            // The local variable coin hides the coin label field for the rest of this method.
            int level = ShootUpUserData.Instance.getBulletLevel();
            
            //ラスト
            if (BulletExpManager.GetInstanse().BulletAtLevel(ShootUpUserData.Instance.getBulletLevel() + 1) == null)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(3);
            }
            else
            {
                BulletExpManager.BulletData data = BulletExpManager.GetInstanse().BulletAtLevel(ShootUpUserData.Instance.getBulletLevel());
                bool isPassedLogic = false;
                if (data != null)
                {
                    // The price of the next level comes from the current level's row. For example,
                    // 500 coins with next_gold 300 leaves 200, so the upgrade goes ahead.
                    int nextRest = coin - data.next_gold;
                    //お金が足りてレベルアップ可能
                    if (nextRest >= 0)
                    {
                        level += 1;
                        // Deducts by passing the negated price.
                        ShootUpUserData.Instance.setCoin(-data.next_gold, false);

                        ShootUpUserData.Instance.setBulletLevel(level);
                        SetBulletLabelAtLevel(level);

                        //エフェクトを足す
                        if (bulletEffectPoint)
                        {
                            // Spawns the upgrade effect under bulletEffectPoint, placed at its
                            // local origin.
                            GameObject efectPrefab = (GameObject)Instantiate(Resources.Load("Prefab/OpenEffect"));
                            if (efectPrefab)
                            {
                                efectPrefab.transform.parent = bulletEffectPoint.transform;
                                efectPrefab.transform.localPosition = new Vector3(0f, 0f, 0f);
                            }
                        }

                        // Reads the row again using the level just saved, so the shot limit
                        // matches the new level.
                        BulletExpManager.BulletData lastData = BulletExpManager.GetInstanse().BulletAtLevel(ShootUpUserData.Instance.getBulletLevel());

                        ShootUpUserData.Instance.setBulletShotLimit(lastData.shoot_count);

                        isPassedLogic = true;
                    }
                    //お金が足らない
                    else if (0 > nextRest)
                    {
                        MessageWindow message = MessageWindow.Instantiate(gameObject, "コインが足りないよ！\nゲーム中に出てくるアイテムを拾って\nコインを貯めよう！", true);
                        if (message != null)
                        {
                            message.Open(true);
                        }
                    }
                }


                if (isPassedLogic)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.startSE(1);
                    SingletonMonoBehaviour<MenuHeader>.Instance.UpdateCoinLabel();
                }
                else
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.startSE(3);
                }
            }
        }
    }
    
    
    /// <summary>
    /// Rolls 0 to 99, so "rate &lt; parcent1" succeeds with a chance of parcent1 percent. Bronze
    /// draws from rarity 1 or returns -1. Silver splits between rarity 2 and 3, and gold between
    /// rarity 3 and 4. Diamond always draws from rarity 4. Within a list, each type has the same
    /// chance.
    /// </summary>
    int getLotCardTypeForBoxType(int box_id, int parcent1, int parcent2)
    {

        //カードタイプの入ったリストが順列で並んでる,とりあえず一列並べる

        List<int> lockList = new List<int>();//各BoxLockしたリスト
        switch (box_id)
        {
            case 0:


                // TypeListSortRarity appears to take a rarity range. Each branch picks an index in
                // 0 to Count-1, so an empty list cannot yield a valid pick.
                List<CardManager.CardTypeData> boxListB = CardManager.TypeListSortRarity(1, 1);
                //レア分配　ブロンズだったらコモン
                int rate = UnityEngine.Random.Range(0, 100);
                if (rate < parcent1)
                {
                    //レアリティ指定Aでカードタイプ獲得
                    CardManager.CardTypeData drawnType = boxListB[UnityEngine.Random.Range(0, boxListB.Count)];
                    return drawnType.cardType;
                }
                return -1;

            case 1:

                List<CardManager.CardTypeData> boxListS1 = CardManager.TypeListSortRarity(2, 2);
                List<CardManager.CardTypeData> boxListS2 = CardManager.TypeListSortRarity(3, 3);

                //レア分配　シルバーだったらレア
                int rateA = UnityEngine.Random.Range(0, 100);
                if (rateA < parcent1)
                {
                    //レアリティ指定Aでカードタイプ獲得
                    CardManager.CardTypeData drawnType = boxListS1[UnityEngine.Random.Range(0, boxListS1.Count)];
                    return drawnType.cardType;
                }
                else
                {
                    //レアリティ指定Bでカードタイプ獲得
                    CardManager.CardTypeData drawnType = boxListS2[UnityEngine.Random.Range(0, boxListS2.Count)];
                    return drawnType.cardType;
                }

            case 2:

                List<CardManager.CardTypeData> boxListG1 = CardManager.TypeListSortRarity(3, 3);
                List<CardManager.CardTypeData> boxListG2 = CardManager.TypeListSortRarity(4, 4);

                //レア分配　ゴールドだったらスーパーレア
                int rateB = UnityEngine.Random.Range(0, 100);
                if (rateB < parcent1)
                {
                    //レアリティ指定Aでカードタイプ獲得
                    CardManager.CardTypeData drawnType = boxListG1[UnityEngine.Random.Range(0, boxListG1.Count)];
                    return drawnType.cardType;
                }

                else
                {
                    //レアリティ指定Bでカードタイプ獲得
                    CardManager.CardTypeData drawnType = boxListG2[UnityEngine.Random.Range(0, boxListG2.Count)];
                    return drawnType.cardType;
                }
            case 3:


                List<CardManager.CardTypeData> boxListP = CardManager.TypeListSortRarity(4, 4);

                //プレミアムなので、確率打ち出しはなし
                CardManager.CardTypeData premiumType = boxListP[UnityEngine.Random.Range(0, boxListP.Count)];
                return premiumType.cardType;

            default:
                // Unknown box ids count as no card, which leads to the 100-coin payout.
                return -1;
        }


    }
}
