/*
 * Runs the pre-game panel that deals item cards from the user's owned cards into fixed slots.
 * Slots can be locked, and a paid reshuffle redraws the rest. The deal comes from getRandArray, a
 * random order of indices into CardManager's haveCards, and every slot's card is written back to
 * CardManager with SetCard. ShaffleCount drives the rising cost from getShuffleCost, and a
 * ShaffleCostLabel text of "-" marks that the paid reshuffles are used up. Choosing a saved deck
 * through SetCards locks every slot and hides the shuffle button until OnOpenFront resets the
 * panel.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


public class GameReadyPanel : SingletonMonoBehaviour<GameReadyPanel>
{
    // と、こう書けば、外から参照できる
    public static int card1 = 0;
    /// <summary>
    /// Reset to 0 in Start. In this class they are only written to the log.
    /// </summary>
    public static int card2 = 0;
    public static int card3 = 0;

    /// <summary>
    /// Static flag set once a deck fills all slots and cleared on OnOpenFront.
    /// </summary>
    public static bool isDeckSelectLock = false;
    private const int SHUFFLE_COST = 5;
    private const int SHUFFLE_COUNT_MAX = 5;
    /// <summary>
    /// Becomes true on the first frame where CardManager.GetInstanse() returns an object; nothing
    /// else here reads it.
    /// </summary>
    private bool isInited = false;

    /// <summary>
    /// ミッションブロックの数
    /// </summary>
    public UILabel MissionCount;

    /// <summary>
    /// ミッションブロックの報酬額
    /// </summary>
    public UILabel MissionRewardCount;

    /// <summary>
    /// ミッションブロックのテクスチャ
    /// </summary>
    public UITexture MissionBoxTexture;

    /// <summary>
    /// デッキパネルのオブジェクト
    /// </summary>
    public DeckPanel DeckPanelObject;

    public ItemCard[] cards;

    /// <summary>
    /// Deals skip a slot when its ItemCard has isLock or isDeckLock set.
    /// </summary>
    public int[] lockedCardId;

    /// <summary>
    /// シャッフルボタン
    /// </summary>
    public GameObject shuffleButton;
    /// <summary>
    /// Counts the paid reshuffles in this visit. It is reset by OpenDeckSelectPage and OnOpenFront
    /// and capped at SHUFFLE_COUNT_MAX.
    /// </summary>
    private int ShaffleCount = 0;

    /// <summary>
    /// シャッフルコスト
    /// </summary>
    public UILabel ShaffleCostLabel;

    void Start()
    {

        card1 = 0;
        card2 = 0;
        card3 = 0;
    }

    void Update()
    {
        if (!isInited && CardManager.GetInstanse() != null)
        {
            isInited = true;
        }
    }

    /// <summary>
    /// OnOpen
    /// </summary>
    private void OnOpen()
    {
        //シャッフルコストを表示
        if (ShaffleCostLabel && !ShaffleCostLabel.text.Equals("-"))
        {
            ShaffleCostLabel.text = getShuffleCost().ToString();
        }
    }

    /// <summary>
    /// デッキ選択ページを開く
    /// </summary>
    public void OpenDeckSelectPage()
    {
        ShaffleCount = 0;

        //シャッフルコストを表示: the count starts again, so "-" goes too
        if (ShaffleCostLabel)
        {
            ShaffleCostLabel.text = getShuffleCost().ToString();
        }

        foreach (ItemCard card in cards)
        {
            // Clears only the player's locks; deck locks stay set here.
            if (card.isLock)
            {
                card.isLock = false;
                ItemCard.ResetIcon(card);
            }
        }
    }

    private void OnOpenFront()
    {
        isDeckSelectLock = false;
        // Shows the shuffle button again, which SetCards hides when a deck is chosen.
        shuffleButton.transform.parent.gameObject.SetActive(true);

        ShaffleCount = 0;//カード全ロック解除

        foreach (ItemCard card in cards)
        {
            if (card.isLock)
            {
                card.isLock = false;
                ItemCard.ResetIcon(card);
            }

            if (card.isDeckLock)
            {
                card.isDeckLock = false;
                card.enabled = true;
                ItemCard.ResetIcon(card);
            }
        }

        //シャッフルコストを表示
        if (ShaffleCostLabel)
        {
            ShaffleCostLabel.text = getShuffleCost().ToString();
        }

        //カードのリセット
        ShuffleCards(false);

        //リセット
        if (DeckPanelObject)
        {
            DeckPanelObject.SelectDeckNo = -1;   
        }
        // Picks a new mission and then shows its block count, reward, and a block texture named
        // after its block type.
        GameConfigObject.Instance.ResetMission();
        if (MissionCount)
        {
            MissionCount.text = GameConfigObject.Instance.missionData.blockCount.ToString();
            MissionRewardCount.text = GameConfigObject.Instance.missionData.reward.ToString();
            MissionBoxTexture.mainTexture = Resources.Load<Texture>("Sprite/block_hex_"+ GameConfigObject.Instance.missionData.blockType);
        }
    }


    /// <summary>
    /// カードのシャッフルを行う
    /// </summary>
    public void ShuffleCard()
    {
        // Refuses once the allowance is used up. This coin check runs before ShuffleCards checks
        // the count and the coins again.
        if (!ShaffleCostLabel.text.Equals("-"))
        {
            if (ShootUpUserData.Instance.getCoin() >= getShuffleCost())
            {
                ShuffleCards(true);
            }
            else
            {
                MessageWindow message = MessageWindow.Instantiate(gameObject, "コインが足りないよ！\nゲーム中に出てくるアイテムを拾って\nコインを貯めよう！", true);
                if (message != null)
                {
                    message.Open(true);
                }
            }
        }
    }

    /// <summary>
    /// カードのシャッフルを行う
    /// </summary>
    /// <param name="isReShuffle">リシャッフルか否か(リシャッフル時はコスト計算を行う)</param>
    public void ShuffleCards(bool isReShuffle, bool action = true, int[] exclude = null)
    {
        bool isDeckSelect = false;

        int deckSelectCount = 0;

        // ランダム取りに行く分はロック具合で計算
        int[] randIndexes = getRandArray(0, CardManager.GetInstanse().haveCards.Count, null);
        int cCount = 0;

        //ロックカードを取得
        List<ItemCard> cCards = new List<ItemCard>();
        foreach (ItemCard ivnetory in cards)
        {
            if (ivnetory.isLock || ivnetory.isDeckLock)
            {
                // Counts locked slots so that a hand with three locked slots is not charged.
                deckSelectCount++;
                cCards.Add(ivnetory);
            }
        }

        for (int i = 0; i < cards.Length; i++)
        {
            ItemCard card = cards[i];
            if (cards[i].isLock || cards[i].isDeckLock)
            {
                continue;
            }
            else
            {
                Debug.Log("card1" + card1);
                Debug.Log("card2" + card2);
                Debug.Log("card3" + card3);
                int ri = randIndexes[cCount];
                CardManager.CardData ranCardData = CardManager.GetInstanse().haveCards[ri];

                cCount++;

                {//ロック中のカードと同じなら引き直す
                    bool isCanIn = false;
                    Debug.Log("hoge");
                    foreach (ItemCard res in cCards)
                    {
                        if (ranCardData.cardid == res.cardId)
                        {
                            Debug.Log("hogehoge");
                            isCanIn = true;
                            break;
                        }
                    }
                    if (isCanIn)
                    {
                        // The drawn card matches a locked card, so the same slot is tried again
                        // with the next random index.
                        i--;
                        continue;
                    }
                }

                CardManager.GetInstanse().SetCard(i, ranCardData);
                card.InitCard(ranCardData);
            }
        }

        if (action)
        {
            StartCoroutine(ShuffleAction(isReShuffle));
        }
        else
        {
            foreach (ItemCard card in cards)
            {
                card.Reset();
            }
        }

        // With three locked slots, a reshuffle costs nothing.
        if (deckSelectCount == 3)
        {
            isDeckSelect = true;
        }

        //リシャッフル(コスト料)なら
        if (isReShuffle && !isDeckSelect)
        {
            int cost = getShuffleCost();
            // Charges the cost now. For example, after 2 paid reshuffles the cost is 15 coins.
            if (ShaffleCount < SHUFFLE_COUNT_MAX && ShootUpUserData.Instance.getCoin() >= cost)
            {

                // シャッフル音
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(1);

                //							プレイヤーのコインを消費
                ShootUpUserData.Instance.setCoin(-cost, false);
                SingletonMonoBehaviour<MenuHeader>.Instance.UpdateCoinLabel();

                //							シャッフルカウントをあげる
                ShaffleCount++;

                //シャッフルコストを表示
                if (ShaffleCostLabel)
                {
                    // Once the fifth paid reshuffle is done, the label turns to "-", which blocks
                    // ShuffleCard and OnOpen.
                    if (ShaffleCount < SHUFFLE_COUNT_MAX)
                    {
                        ShaffleCostLabel.text = "" + getShuffleCost();
                    }
                    else
                    {
                        ShaffleCostLabel.text = "-";
                    }
                }
            }
            else
            {
                //リシャッフルしない
                for (int i = 0; i < cards.Length; i++)
                {
                    CardManager.GetInstanse().SetCard(i, cards[i].cardData);
                }

                return;
            }
        }

        for (int i = 0; i < cards.Length; i++)
        {
            CardManager.GetInstanse().SetCard(i, cards[i].cardData);
        }
    }

    /// <summary>
    /// 指定のカードをセットする
    /// </summary>
    /// <param name="setCards">セットするカード</param>
    public void SetCards(CardManager.CardData[] setCards, bool isDeckDicide = false)
    {
        for (int i = 0; i < cards.Length; i++)
        {
            if (setCards[i] != null)
            {
                cards[i].InitCard(setCards[i]);
            }
            else
            {
                cards[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < cards.Length; i++)
        {
            CardManager.GetInstanse().SetCard(i, setCards[i]);

            //リセットを入れないとアイテムカードがおかしい
            if (isDeckDicide)
            {
                cards[i].isDeckLock = true;
                cards[i].enabled = false;
            }

            cards[i].Reset();
        }

        if (isDeckDicide)
        {
            isDeckSelectLock = true;
            shuffleButton.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// デッキ選択ページを開く
    /// </summary>
    public void OpenSelectDeck()
    {
        // Deck slots 0, 1 and 2 are checked. Only when all three are empty is the user told to
        // build one.
        if (ShootUpUserData.Instance.LoadDeck(0) == null
            && ShootUpUserData.Instance.LoadDeck(1) == null
            && ShootUpUserData.Instance.LoadDeck(2) == null)
        {
            MessageWindow message = MessageWindow.Instantiate(gameObject, "まだデッキが作られてないよ！\nカード一覧から、デッキを編成してみよう！", true);
            if (message != null)
            {
                message.Open(true);
            }
        }
        else
        {
            // Puts the deck panel in select mode before opening it, so a choice there comes back
            // as a deck.
            SingletonMonoBehaviour<DeckPanel>.Instance.isSelectMode = true;
            SingletonMonoBehaviour<DeckPanel>.Instance.PrintLabelSelect();
            
            MenuManager.Instance.SendMessage(OnMenuListener._MenuEvent.OpenPanel.ToString(), "card_deck");
        }
    }

    /// <summary>
    /// シャッフル演出を行う
    /// </summary>
    private IEnumerator ShuffleAction(bool isReShuffle)
    {
        foreach (ItemCard card in cards)
        {

            if (!card.isLock && !card.isDeckLock)
            {
                card.CloseAction();
                yield return new WaitForSeconds(0.125f);

                if (isReShuffle)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.startSE(4);
                }
                else
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.startSE(4);
                }
            }
        }
    }

    /// <summary>
    /// 閉じる時の
    /// </summary>
    public void OnClose()
    {
    }

    /// <summary>
    /// Returns the integers from start up to end (excluding end), minus any listed in exclude, in
    /// random order. Each value is inserted at a random position from 0 to Count, since
    /// Random.Range with ints excludes its top value. For example, start 0 and end 3 gives an order
    /// such as [2,0,1]. If end is not above start, the array is empty.
    /// </summary>
    public static int[] getRandArray(int start, int end, int[] exclude = null)
    {
        List<int> numbers = new List<int>();

        for (int i = start; i < end; i++)
        {
            //除外するか否かのチェック
            bool isExclue = false;

            //除外配列があり、現在の値と同じなら除外
            if (exclude != null)
            {
                foreach (int exNum in exclude)
                {
                    if (exNum == i)
                    {
                        isExclue = true;
                        break;
                    }
                }
            }

            //isExclueがfalseならIntリストへ追加
            if(!isExclue)
            {
                if (numbers.Count == 0)
                {
                    numbers.Add(i);
                }
                else
                {
                    numbers.Insert(UnityEngine.Random.Range(0, numbers.Count + 1), i);
                }
            }
        }
        return numbers.ToArray();
    }

    // 消費計算する
    int getShuffleCost()
    {
        // Integer division raises the cost step by step. Counts 0 to 4 give 5, 10, 15, 20 and 30
        // coins.
        return (ShaffleCount / 4 + 1) * SHUFFLE_COST + (ShaffleCount * SHUFFLE_COST);
    }
}
