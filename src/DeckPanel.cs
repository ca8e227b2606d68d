/*
 * Drives the three-deck menu panel in two modes: editing, where tapping a deck opens the card
 * picker for it, and selecting, where tapping a saved deck hands its cards to GameReadyPanel.
 * SelectDeck1-3 route each tap. An unlocked deck goes through OpenDeck_N to OpenDeck, while a
 * locked one can be bought with coins in edit mode only. LabelDeck1-3 repaint each button from
 * ShootUpUserData's unlock flags, coins and saved decks, and from the isUseDeck cooldown flags.
 * Start seeds those flags, and PrintDeckCount clears them once thirty minutes have passed.
 * isSelected lets OpenDeck act once per OnOpen.
 */
using UnityEngine;
using System;

public class DeckPanel : SingletonMonoBehaviour<DeckPanel> {
    public UITexture deckLockIcon_1;
    public UITexture deckLockIcon_2;
    public UITexture deckLockIcon_3;
    public UISprite deck_1_btn;
    public UISprite deck_2_btn;
    public UISprite deck_3_btn;
    public UILabel deck_1_btn_label;
    public UILabel deck_2_btn_label;
    public UILabel deck_3_btn_label;
    /// <summary>
    /// True while the matching deck's stored last-use time is nonzero, meaning its 30-minute reuse
    /// countdown is running. In select mode a deck with this set cannot be opened and its button is
    /// greyed.
    /// </summary>
    public bool isUseDeck0 = false;
    public bool isUseDeck1 = false;
    public bool isUseDeck2 = false;
    /// <summary>
    /// Countdown labels, one per deck. PrintDeckCount enables them only in select mode and writes
    /// the remaining minutes and seconds into them.
    /// </summary>
    public UILabel UseDeck0_count;
    public UILabel UseDeck1_count;
    public UILabel UseDeck2_count;
    
    private TimeSpan deck1_TimeSpan;
    private TimeSpan deck2_TimeSpan;
    private TimeSpan deck3_TimeSpan;
    
    public UILabel HintLabel;

    /// <summary>
    /// True means picking a deck for play and false means editing decks. PrintLabel resets it to
    /// false.
    /// </summary>
    public bool isSelectMode;
    /// <summary>
    /// Deck index 0-2 picked in select mode. It stays -1 until OpenDeck accepts a saved deck.
    /// </summary>
    public int SelectDeckNo = -1;
    /// <summary>
    /// Seconds accumulated since the last countdown refresh.
    /// </summary>
    private float intervalTime = 0;

    /// <summary>
    /// Set by OpenDeck and cleared by OnOpen, so repeated taps before the panel reopens cannot open
    /// a second deck or send HistoryBack twice.
    /// </summary>
    private bool isSelected = false;

    // Use this for initialization
    void Start () {
        // PrintLabel forces edit mode, so the cooldown flags set below do not affect the buttons
        // it draws. They only matter once select mode is on.
        PrintLabel();

        // A stored time of 0 means no cooldown. Any other value marks the deck as recently used.
        if (SingletonMonoBehaviour<ShootUpUserData>.Instance.GetLastUseTime_Deck0() != 0){
            isUseDeck0 = true;
        }
        if (SingletonMonoBehaviour<ShootUpUserData>.Instance.GetLastUseTime_Deck1() != 0){
            isUseDeck1 = true;
        }
        if (SingletonMonoBehaviour<ShootUpUserData>.Instance.GetLastUseTime_Deck2() != 0){
            isUseDeck2 = true;
        }
        
    }
    
    // Update is called once per frame
	void Update () {
        // Throttles PrintDeckCount to about once per second. The excess over one second is dropped
        // when resetting to 0, so a 1.02 s pass restarts at 0, not 0.02.
        intervalTime += Time.deltaTime;

        if (intervalTime >= 1) {
            PrintDeckCount();
            intervalTime = 0;
        }
    }

    /// <summary>
    /// Three display slots per deck, filled by OnOpen from the saved deck in slot order.
    /// </summary>
    public ItemCard[] itemCards1 = new ItemCard[3];
    public ItemCard[] itemCards2 = new ItemCard[3];
    public ItemCard[] itemCards3 = new ItemCard[3];

    public void OnOpen() {
        if (this.isSelectMode) {
            HintLabel.text = "使うデッキを選択しよう！";
        } else {
            HintLabel.text = "カードを選択して\nデッキを編成しよう！";
        }
        // Deck index i maps to itemCards1..3. A deck that was never saved loads as null and is
        // replaced by three empty entries, which hides all three slots.
        for (int i = 0; i < 3; i++) {
            ItemCard[] itemCards = null;
            switch (i) {
                case 0: itemCards = this.itemCards1; break;
                case 1: itemCards = this.itemCards2; break;
                case 2: itemCards = this.itemCards3; break;
            }
            if (itemCards == null) continue;
            CardManager.CardData[] deck = SingletonMonoBehaviour<ShootUpUserData>.Instance.LoadDeck(i);
            if (deck == null) { deck = new CardManager.CardData[3]; }
            for (int j = 0; j < 3; j++) {
                ItemCard itemCard = itemCards[j];
                CardManager.CardData card = deck[j];
                if (itemCard != null && card != null) {
                    itemCard.InitCard(card);
                    itemCard.gameObject.SetActive(true);
                } else if (itemCard != null) {
                    itemCard.gameObject.SetActive(false);
                }
            }
        }
        // Re-arms OpenDeck for this visit to the panel.
        this.isSelected = false;
    }

    public void OnClose() {
    }

    public void OnOpenFront() {
    }

    /// <summary>
    /// Deck index 0 pairs with getIsOpenDeck1, index 1 with getIsOpenDeck2 and index 2 with
    /// getIsOpenDeck3. In edit mode the deck opens whatever that flag holds; in select mode it
    /// opens only when the flag equals 1.
    /// </summary>
    public void OpenDeck_0() {
        if (!this.isSelectMode) {
            this.OpenDeck(0);
        } else if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getIsOpenDeck1() == 1) {
            this.OpenDeck(0);
        }
    }

    public void OpenDeck_1() {
        if (!this.isSelectMode) {
            this.OpenDeck(1);
        } else if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getIsOpenDeck2() == 1) {
            this.OpenDeck(1);
        }
    }

    public void OpenDeck_2() {
        if (!this.isSelectMode) {
            this.OpenDeck(2);
        } else if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getIsOpenDeck3() == 1) {
            this.OpenDeck(2);
        }
    }

    public void OpenDeck(int deckNumber) {
        // Ignored after the first accepted tap until OnOpen clears isSelected.
        if (this.isSelected) return;

        if (this.isSelectMode) {
            // Select mode needs a saved deck. With one, it records the index, passes the loaded
            // cards to GameReadyPanel.SetCards, sends HistoryBack to MenuManager and then opens
            // GameReadyPanel's deck select page. Without one, it only shows a message window.
            if (SingletonMonoBehaviour<ShootUpUserData>.Instance.LoadDeck(deckNumber) != null)
            {
                this.SelectDeckNo = deckNumber;
                this.isSelected = true;
                SingletonMonoBehaviour<GameReadyPanel>.Instance.SetCards(SingletonMonoBehaviour<ShootUpUserData>.Instance.LoadDeck(deckNumber),true);
                SingletonMonoBehaviour<MenuManager>.Instance.SendMessage(OnMenuListener._MenuEvent.HistoryBack.ToString());
                SingletonMonoBehaviour<GameReadyPanel>.Instance.OpenDeckSelectPage();
            }
            else
            {
                MessageWindow window = MessageWindow.Instantiate(this.gameObject, "まだデッキが作られてないよ！\nカード一覧から、デッキを編成してみよう！", true);
                if (window != null) window.Open(true);
            }
        } else {
            this.isSelected = true;
            // DeckSelectPanel.OnOpen loads the deck at its deckNumber, so the index is written
            // before the open request is sent.
            SingletonMonoBehaviour<DeckSelectPanel>.Instance.deckNumber = deckNumber;
            SingletonMonoBehaviour<MenuManager>.Instance.SendMessage(OnMenuListener._MenuEvent.OpenPanel.ToString(), "card_select");
        }
    }

    /// <summary>
    /// An unlocked deck (flag 1) opens deck 0 unless select mode is on and the deck is cooling
    /// down. A locked deck in edit mode is bought when coins are at least 1000: for example, 1200
    /// coins passes and setCoin receives -1000, while fewer coins open a message window. A locked
    /// deck in select mode only opens a message window. LabelDeck1 runs on every path to repaint
    /// the button.
    /// </summary>
    public void SelectDeck1() {
        if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getIsOpenDeck1() == 1) /* 開放済 */ {
            if (!isUseDeck0 || !isSelectMode)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(3);
                SingletonMonoBehaviour<DeckPanel>.Instance.OpenDeck_0();
            }
        } else if (!SingletonMonoBehaviour<DeckPanel>.Instance.isSelectMode) {
            int coin = SingletonMonoBehaviour<ShootUpUserData>.Instance.getCoin();
            if (1000 <= coin) {
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(1);
                // The unlock flag is set before the coin change and the server save of deck 0.
                // PrintLabel then repaints all three buttons, which makes the second deck's button
                // visible.
                SingletonMonoBehaviour<ShootUpUserData>.Instance.setIsOpenDeck1(1);
                SingletonMonoBehaviour<ShootUpUserData>.Instance.setCoin(-1000, false);
                SingletonMonoBehaviour<ShootUpUserData>.Instance.ServerSaveDeck(0);
                PrintLabel();
            } else {
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(3);
                MessageWindow window = MessageWindow.Instantiate(this.gameObject, "コインが足りないよ！\nゲーム中に出てくるアイテムを拾って\nコインを貯めよう！", true);
                if (window != null) window.Open(true);
            }
        } else {
            SingletonMonoBehaviour<SoundManager>.Instance.startSE(3);
            MessageWindow window = MessageWindow.Instantiate(this.gameObject, "ここでは購入できないよ！\nカード一覧から、デッキを購入してみよう！", true);
            if (window != null) window.Open(true);
        }
        LabelDeck1();
    }

    /// <summary>
    /// Same flow as SelectDeck1 for deck index 1 at 2500 coins, except that PrintLabel runs before
    /// ServerSaveDeck(1).
    /// </summary>
    public void SelectDeck2() {
        if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getIsOpenDeck2() == 1) /* 開放済 */ {
            if (!isUseDeck1 || !isSelectMode)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(3);
                SingletonMonoBehaviour<DeckPanel>.Instance.OpenDeck_1();
            }
        } else if (!SingletonMonoBehaviour<DeckPanel>.Instance.isSelectMode) {
            int coin = SingletonMonoBehaviour<ShootUpUserData>.Instance.getCoin();
            if (2500 <= coin) {
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(1);
                SingletonMonoBehaviour<ShootUpUserData>.Instance.setIsOpenDeck2(1);
                SingletonMonoBehaviour<ShootUpUserData>.Instance.setCoin(-2500, false);
                PrintLabel();
                SingletonMonoBehaviour<ShootUpUserData>.Instance.ServerSaveDeck(1);
            } else {
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(3);
                MessageWindow window = MessageWindow.Instantiate(this.gameObject, "コインが足りないよ！\nゲーム中に出てくるアイテムを拾って\nコインを貯めよう！", true);
                if (window != null) window.Open(true);
            }
        } else {
            SingletonMonoBehaviour<SoundManager>.Instance.startSE(3);
            MessageWindow window = MessageWindow.Instantiate(this.gameObject, "ここでは購入できないよ！\nカード一覧から、デッキを購入してみよう！", true);
            if (window != null) window.Open(true);
        }
        LabelDeck2();
    }

    /// <summary>
    /// Same flow for deck index 2 at 5000 coins.
    /// </summary>
    public void SelectDeck3() {
        if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getIsOpenDeck3() == 1) /* 開放済 */ {
            if (!isUseDeck2 || !isSelectMode)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(3);
                SingletonMonoBehaviour<DeckPanel>.Instance.OpenDeck_2();
            }
        } else if (!SingletonMonoBehaviour<DeckPanel>.Instance.isSelectMode) {
            int coin = SingletonMonoBehaviour<ShootUpUserData>.Instance.getCoin();
            if (5000 <= coin) {
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(1);
                SingletonMonoBehaviour<ShootUpUserData>.Instance.setIsOpenDeck3(1);
                SingletonMonoBehaviour<ShootUpUserData>.Instance.setCoin(-5000, false);
                PrintLabel();
                SingletonMonoBehaviour<ShootUpUserData>.Instance.ServerSaveDeck(2);
            } else {
                SingletonMonoBehaviour<SoundManager>.Instance.startSE(3);
                MessageWindow window = MessageWindow.Instantiate(this.gameObject, "コインが足りないよ！\nゲーム中に出てくるアイテムを拾って\nコインを貯めよう！", true);
                if (window != null) window.Open(true);
            }
        } else {
            SingletonMonoBehaviour<SoundManager>.Instance.startSE(3);
            MessageWindow window = MessageWindow.Instantiate(this.gameObject, "ここでは購入できないよ！\nカード一覧から、デッキを購入してみよう！", true);
            if (window != null) window.Open(true);
        }
        LabelDeck3();
    }

    /// <summary>
    /// Deck 3's button stays hidden until deck 2 is unlocked, so decks unlock in sequence. While
    /// locked, it shows the unlock text and lock icon, and it is greyed in select mode or below
    /// 5000 coins. Once unlocked, it shows the select text and is greyed in select mode when deck
    /// index 2 has no saved deck or is cooling down.
    /// </summary>
    public void LabelDeck3() {
        if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getIsOpenDeck2() == 1) /* 開放済 */ {
            this.deck_3_btn.parent.gameObject.SetActive(true);
            if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getIsOpenDeck3() == 0) /* 未開放 */ {
                this.deck_3_btn_label.text = "開放\nする";
                this.deckLockIcon_3.gameObject.SetActive(true);
                if(isSelectMode || SingletonMonoBehaviour<ShootUpUserData>.Instance.getCoin()< 5000){
                    // Greying changes only colours. Taps still reach SelectDeck3, which makes its
                    // own checks.
                    this.deck_3_btn.GetComponent <UIButton> ().defaultColor = new Color(0.5f,0.5f,0.5f);
                    this.deck_3_btn_label.color = new Color(0.5f,0.5f,0.5f);
                }
                else {
                    this.deck_3_btn.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1);
                    this.deck_3_btn_label.color = new Color(1, 1, 1);
                    this.deck_3_btn.GetComponent<UIButton>().enabled = true;
                }
            } else {
                this.deck_3_btn_label.text = "デッキ\n選択";
                this.deckLockIcon_3.gameObject.SetActive(false);
                if ((SingletonMonoBehaviour<ShootUpUserData>.Instance.LoadDeck(2) == null && isSelectMode) || (isUseDeck2 && isSelectMode))
                {
                    this.deck_3_btn.GetComponent<UIButton>().defaultColor = new Color(0.5f, 0.5f, 0.5f);
                    this.deck_3_btn_label.color = new Color(0.5f, 0.5f, 0.5f);
                }
                else
                {
                    this.deck_3_btn.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1);
                    this.deck_3_btn_label.color = new Color(1, 1, 1);
                    this.deck_3_btn.GetComponent<UIButton>().enabled = true;

                }
            }
        } else {
            this.deck_3_btn.parent.gameObject.SetActive(false);
            this.deckLockIcon_3.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mirrors LabelDeck3 for the second button. It becomes visible once deck 1 is unlocked, checks
    /// the price against 2500, and checks the saved deck and cooldown of deck index 1.
    /// </summary>
    public void LabelDeck2() {
        if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getIsOpenDeck1() == 1) /* 開放済 */ {
            this.deck_2_btn.parent.gameObject.SetActive(true);
            if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getIsOpenDeck2() == 0) /* 未開放 */ {
                this.deck_2_btn_label.text = "開放\nする";
                this.deckLockIcon_2.gameObject.SetActive(true);
                if(isSelectMode || SingletonMonoBehaviour<ShootUpUserData>.Instance.getCoin()< 2500){
                    this.deck_2_btn.GetComponent <UIButton> ().defaultColor = new Color(0.5f,0.5f,0.5f);
                    this.deck_2_btn_label.color = new Color(0.5f,0.5f,0.5f);
                }
                else {
                    this.deck_2_btn.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1);
                    this.deck_2_btn_label.color = new Color(1, 1, 1);
                    this.deck_2_btn.GetComponent<UIButton>().enabled = true;
                }
            } else {
                this.deck_2_btn_label.text = "デッキ\n選択";
                this.deckLockIcon_2.gameObject.SetActive(false);
                if ((SingletonMonoBehaviour<ShootUpUserData>.Instance.LoadDeck(1) == null && isSelectMode) || (isUseDeck1 && isSelectMode))
                {
                    this.deck_2_btn.GetComponent<UIButton>().defaultColor = new Color(0.5f, 0.5f, 0.5f);
                    this.deck_2_btn_label.color = new Color(0.5f, 0.5f, 0.5f);

                }
                else
                {
                    this.deck_2_btn.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1);
                    this.deck_2_btn_label.color = new Color(1, 1, 1);
                    this.deck_2_btn.GetComponent<UIButton>().enabled = true;

                }
            }
        } else {
            this.deck_2_btn.parent.gameObject.SetActive(false);
            this.deckLockIcon_2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The first button has no visibility gate and is always shown. Otherwise it follows the same
    /// rules for deck index 0, comparing coins against 2500.
    /// </summary>
    public void LabelDeck1() {
        if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getIsOpenDeck1() == 0) /* 未開放 */ {
            this.deck_1_btn_label.text = "開放\nする";
            this.deckLockIcon_1.gameObject.SetActive(true);
            if(isSelectMode || SingletonMonoBehaviour<ShootUpUserData>.Instance.getCoin()< 2500){
                this.deck_1_btn.GetComponent <UIButton> ().defaultColor = new Color(0.5f,0.5f,0.5f);
                this.deck_1_btn_label.color = new Color(0.5f,0.5f,0.5f);
            }
            else {
                this.deck_1_btn.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1);
                this.deck_1_btn_label.color = new Color(1, 1, 1);
                this.deck_1_btn.GetComponent<UIButton>().enabled = true;
            }
        } else {
            this.deck_1_btn_label.text = "デッキ\n選択";
            this.deckLockIcon_1.gameObject.SetActive(false);
            if ((SingletonMonoBehaviour<ShootUpUserData>.Instance.LoadDeck(0) == null && isSelectMode) || (isUseDeck0 && isSelectMode))
            {
                this.deck_1_btn.GetComponent<UIButton>().defaultColor = new Color(0.5f, 0.5f, 0.5f);
                this.deck_1_btn_label.color = new Color(0.5f, 0.5f, 0.5f);

            }
            else
            {
                this.deck_1_btn.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1);
                this.deck_1_btn_label.color = new Color(1, 1, 1);
                this.deck_1_btn.GetComponent<UIButton>().enabled = true;

            }
        }
    }

    /// <summary>
    /// Forces edit mode before repainting, which suits the edit screen and Start.
    /// </summary>
    public void PrintLabel() {
        this.isSelectMode = false;
        this.LabelDeck1();
        this.LabelDeck2();
        this.LabelDeck3();
    }
    /// <summary>
    /// Repaints with whatever isSelectMode currently holds. It is used after a cooldown ends, so
    /// select-mode greying is recomputed without leaving select mode.
    /// </summary>
    public void PrintLabelSelect() {
        this.LabelDeck1();
        this.LabelDeck2();
        this.LabelDeck3();
    }

    public void PrintDeckCount()
    {
        // Outside select mode this method only disables the three countdown labels.
        if (this.isSelectMode) {
            UseDeck0_count.GetComponent<UILabel> ().enabled = true;
            UseDeck1_count.GetComponent<UILabel> ().enabled = true;
            UseDeck2_count.GetComponent<UILabel> ().enabled = true;

            if (isUseDeck0) {
                UseDeck0_count.gameObject.SetActive (true); 
                // DateTime ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole
                // elapsed seconds. The stored last-use value is subtracted directly, so it must be
                // in the same tick units.
                Int64 resultTime = System.Convert.ToInt64 ((DateTime.Now.Ticks - SingletonMonoBehaviour<ShootUpUserData>.Instance.GetLastUseTime_Deck0 ()) / 10000000);
                // Counts down from 30:00: after 75 s it shows 28 : 45, and after 60 s 29 : 00.
                int resultTimeMinute = (1800 - (int)resultTime) / 60;
                int resultTimeSecond = (1800 - (int)resultTime) % 60;
                UseDeck0_count.text = "デッキ再使用可能まで " + (resultTimeMinute + " : " + resultTimeSecond.ToString ("00"));
                // At 1800 s the cooldown ends. The flag and stored time are cleared and the label
                // is hidden. PrintDeckCount then reruns, now skipping this deck, and the buttons
                // are repainted so the deck becomes selectable again.
                if (resultTime >= 1800) { //30分
                    isUseDeck0 = false;
                    SingletonMonoBehaviour<ShootUpUserData>.Instance.SetLastUseTime_Deck0 (0);
                    UseDeck0_count.gameObject.SetActive (false);
                    PrintDeckCount ();
                    PrintLabelSelect ();
                }
            }

            // Same countdown and expiry for deck index 1.
            if (isUseDeck1) {
                UseDeck1_count.gameObject.SetActive (true); 
                Int64 resultTime = System.Convert.ToInt64 ((DateTime.Now.Ticks - SingletonMonoBehaviour<ShootUpUserData>.Instance.GetLastUseTime_Deck1 ()) / 10000000);
                int resultTimeMinute = (1800 - (int)resultTime) / 60;
                int resultTimeSecond = (1800 - (int)resultTime) % 60;
                UseDeck1_count.text = "デッキ再使用可能まで " + (resultTimeMinute + " : " + resultTimeSecond.ToString ("00"));
                if (resultTime >= 1800) { //30分
                    isUseDeck1 = false;
                    SingletonMonoBehaviour<ShootUpUserData>.Instance.SetLastUseTime_Deck1 (0);
                    UseDeck1_count.gameObject.SetActive (false);
                    PrintDeckCount ();
                    PrintLabelSelect ();
                }
            }

            // Same countdown and expiry for deck index 2.
            if (isUseDeck2) {
                UseDeck2_count.gameObject.SetActive (true); 
                Int64 resultTime = System.Convert.ToInt64 ((DateTime.Now.Ticks - SingletonMonoBehaviour<ShootUpUserData>.Instance.GetLastUseTime_Deck2 ()) / 10000000);
                int resultTimeMinute = (1800 - (int)resultTime) / 60;
                int resultTimeSecond = (1800 - (int)resultTime) % 60;
                UseDeck2_count.text = "デッキ再使用可能まで " + (resultTimeMinute + " : " + resultTimeSecond.ToString ("00"));
                if (resultTime >= 1800) { //30分
                    isUseDeck2 = false;
                    SingletonMonoBehaviour<ShootUpUserData>.Instance.SetLastUseTime_Deck2 (0);
                    UseDeck2_count.gameObject.SetActive (false);
                    PrintDeckCount ();
                    PrintLabelSelect ();
                }
            }

        } else {
            // Only the UILabel components are disabled. The label objects keep their active state.
            UseDeck0_count.GetComponent<UILabel> ().enabled = false;
            UseDeck1_count.GetComponent<UILabel> ().enabled = false;
            UseDeck2_count.GetComponent<UILabel> ().enabled = false;
        }
    }

}
