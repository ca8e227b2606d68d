/*
 * Holds the player's card collection and the static card catalogs. CardManager is a lazily created
 * singleton whose haveCards list and three-slot setCards deck are read by the menu panels. The
 * static testcardlist is the catalog that AddCard, CardExist and createCardID look up by cardid.
 * AddCard runs CheckCardLevelUp first. A duplicate turns into the next level of that card, the old
 * levels are removed, and a fresh copy of the catalog entry is added. The last digit of a cardid
 * is the card's level.
 */
using UnityEngine;
using System.Collections.Generic;
// カード管理クラス
public class CardManager
{

    /// <summary>
    /// It derives from UnityEngine.Object, which lets CardListPanel pass it through the obj field
    /// of an EventDelegate parameter.
    /// </summary>
    public class CardObj : Object
    {

        public CardData card;
        public GameObject gameobject;
    }

    //ロード進捗用変数 増やす度に増やす
    public float LoadingRate;

    /// <summary>
    /// The constructor sets this and the finalizer clears it. GetInstanse creates a new CardManager
    /// whenever it is null.
    /// </summary>
    public static CardManager Instanse = null;
    public CardData[] setCards = new CardData[3];
    public List<CardData> haveCards = new List<CardData>();

    //cardのステータス情報、どのカードにどういう弾を持たせる、減速、跳ね返り、貫通、射程、速さ
    public class CardEffect
    {

        public CardEffect(int effect, int value1, int value2)
        {
            this.effect = effect;
            this.value1 = value1;
            this.value2 = value2;
        }

        public int effect;
        public int value1;
        public int value2;
    }

    private CardManager()
    {
        Instanse = this;
    }

    /// <summary>
    /// The static reference is cleared only when it still points at this object, so a newer
    /// instance is kept.
    /// </summary>
    ~CardManager()
    {
        if (Instanse == this)
        {
            Instanse = null;
        }
    }

    public void OnClose()
    {
    }

    /// <summary>
    /// The constructor stores itself in Instanse, so every call after the first returns that same
    /// object.
    /// </summary>
    public static CardManager GetInstanse()
    {
        if (Instanse == null)
        {
            return new CardManager();
        }
        return Instanse;
    }


    public class CardData
    {
        public string name; //カード名
        public string text; //カードの効果
        public int rarity; //レアリティ
        public int cardid; //カードid
        public int cardType; //カード種類
        public GameObject gameObject;

        public List<CardEffect> effect = new List<CardEffect>();
        public CardData(int cardid, string name, string text, int rarity, int cardType, List<CardEffect> effects)
        {
            this.cardid = cardid;
            this.name = name;
            this.text = text;
            this.rarity = rarity;
            this.cardType = cardType;
            this.effect = effects;
        }

        /// <summary>
        /// The last digit is the level, so levels run from 0 to 9. For example, cardid 1203 gives
        /// level 3.
        /// </summary>
        public int getLevel()
        {
            return cardid % 10;
        }

        /// <summary>
        /// Reorders the digit groups of cardid. For 123456: the ten-thousands digit gives 2, the
        /// hundreds pair gives 34 × 100 = 3400, and the last pair gives 56 × 10000 = 560000. The
        /// total is 563402.
        /// </summary>
        public int getSortID()
        {
            int sid = 0;
            sid = sid + ((cardid / 10000) % 10);
            sid = sid + (((cardid / 100) % 100) * 100);
            sid = sid + ((cardid % 100) * 10000);
            return sid;
        }
    }
    /// <summary>
    /// This is the catalog of card definitions. createCardID returns the catalog object itself, not
    /// a copy.
    /// </summary>
    public static List<CardData> testcardlist = new List<CardData>();

    public void SetCard(int index, CardData card)
    {
        // A null card is ignored and the slot keeps its old value. The index must be 0 to 2, or
        // the array access throws.
        if (card != null)
        {
            setCards[index] = card;
        }
    }



    /// <summary>
    /// Returns id unchanged when no owned card has a cardType equal to id. When one does, it
    /// returns id + 1 if the last digit is below 9 and the catalog has that id, and -1 otherwise.
    /// For example, 1203 gives 1204 if 1204 is in the catalog, and 1209 gives -1.
    /// </summary>
    public int CheckCardLevelUp(int id)
    {
        var card = SeachCard(id, true);
        if (card != null)
        {
            if ((id % 10) < 9)
            {
                if (CardExist(id + 1))
                {
                    return id + 1;
                }
                return -1;
            }
            return -1;
        }
        return id;
    }

    public bool CardExist(int id)
    {
        foreach (var item in testcardlist)
        {
            if (id == item.cardid)
            {
                return true;
            }
        }
        return false;
    }

    public CardData createCardID(int id)
    {
        foreach (var item in testcardlist)
        {
            if (id == item.cardid)
            {
                return item;
            }
        }
        return null;
    }

    public void disCardId(int id, bool noLevel = false)
    {
        // The loop runs over a copy because haveCards is changed inside it.
        List<CardData> copylist = new List<CardData>(haveCards);
        foreach (var item in copylist)
        {
            if (noLevel)
            {
                // With noLevel, every card that matches apart from the last digit is removed. For
                // example, 1203 removes any of 1200 to 1209.
                if (id / 10 == item.cardid / 10)
                {
                    haveCards.Remove(item);
                }
            }
            else
            {
                if (id == item.cardid)
                {
                    // Without noLevel, only the first exact match is removed.
                    haveCards.Remove(item);
                    return;
                }
            }
        }
    }

    public int AddCard(int id, bool isSave = false)
    {
        int exid = CheckCardLevelUp(id);
        Debug.Log("exid = " + exid.ToString());
        // -1 means the card is at level 9 or the next level is not in the catalog, and nothing is
        // added.
        if (exid == -1)
        {
            return -1;
        }
        if (exid != id)
        {
            // All levels of this card are removed before the upgraded one is added, so the
            // collection then holds only the new level.
            disCardId(id, true);
            id = exid;
        }

        // If id is not in the catalog, nothing is added, but exid is still returned.
        foreach (var item in testcardlist)
        {
            if (id == item.cardid)
            {
                // A new CardData is made so that fields such as gameObject are not shared with the
                // catalog entry. The effect list is still the catalog's own list object.
                var data = new CardData(item.cardid, item.name, item.text, item.rarity, item.cardType, item.effect);
                haveCards.Add(data);
                break;
            }
        }

        if (isSave)
        {
            ShootUpUserData.Instance.SaveHaveCards();
        }

        return exid;
    }

    public CardData SeachCard(int id, bool noLevel = false)
    {
        foreach (var item in haveCards)
        {
            if (noLevel)
            {
                // With noLevel, id is compared against cardType instead of cardid.
                if (id == item.cardType)
                {
                    return item;
                }
            }
            else
            {
                if (id == item.cardid)
                {
                    return item;
                }
            }
        }

        return null;
    }

    public static Sprite getCardImage(int id)
    {
        return Resources.Load<Sprite>("AssetsBundle/card/" + id.ToString());
    }

    // about card_icon
    public static Sprite getCardIcon(int id)
    {
        return Resources.Load<Sprite>("AssetsBundle/card_icon/" + id.ToString());
    }
    //ここからレア度リストソーティング
    public static List<CardData> RarityRang_List(int fromRariNum, int toRariNum)
    {
        List<CardData> rirityRang_List = new List<CardData>();

        for (int i = 0; i < testcardlist.Count; i++)
        {
            // Both bounds are inclusive. If fromRariNum is greater than toRariNum, the list comes
            // back empty.
            if (fromRariNum <= testcardlist[i].rarity && testcardlist[i].rarity <= toRariNum)
            {
                rirityRang_List.Add(testcardlist[i]);
            }
        }
        return rirityRang_List;
    }

    public static List<CardTypeData> TypeListSortRarity(int fromRariNum, int toRariNum)
    {
        List<CardTypeData> TypeSortRarity_List = new List<CardTypeData>();

        for (int i = 0; i < cardTypeList.Count; i++)
        {
            if (fromRariNum <= cardTypeList[i].rarity && cardTypeList[i].rarity <= toRariNum)
            {
                TypeSortRarity_List.Add(cardTypeList[i]); //リストをだんだん作っていく
            }
        }
        return TypeSortRarity_List;
    }

    //レアリティによってカードの値段を変える
    public static int CardBuyRate(int rarity)
    {
        // The price doubles with each rarity step, from 200 at rarity 1 to 1600 at rarity 4. Any
        // other rarity costs 1.
        switch (rarity)
        {
            case 1:
                return 200;
            case 2:
                return 400;
            case 3:
                return 800;
            case 4:
                return 1600;
            default:
                return 1;
        }
    }

    public static List<CardTypeData> cardTypeList = new List<CardTypeData>();
    public static List<CardData> cardRaritylist = new List<CardData>();


    public static List<CardTypeData> cardTypeRaritySortList = new List<CardTypeData>();


    //  カード種類とレアリティ数値を格納  //
    public class CardTypeData
    {

        public CardTypeData(int cardType, int rarity)
        {
            this.cardType = cardType;
            this.rarity = rarity;
        }

        public int cardType;
        public int rarity;

    }


}
