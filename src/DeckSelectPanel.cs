/*
 * Edits one three-card deck. OnOpen copies the owned card list, builds a clickable node per card
 * in cardListView and loads the saved deck at deckNumber into the draft array setCards. Each click
 * calls SelectCard with that card, and UnsetCard_0-2 remove slots. setDeck and resetItemCard
 * mirror setCards into the setItemCards views. SaveDeck writes the draft through ShootUpUserData
 * only when all three slots are filled, and OnClose destroys the nodes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DeckSelectPanel : SingletonMonoBehaviour<DeckSelectPanel> {
    public int deckNumber;
    public ItemCard[] setItemCards = new ItemCard[3];
    /// <summary>
    /// The draft is kept packed from slot 0: SelectCard fills the first empty slot and UnsetCard
    /// shifts later cards left.
    /// </summary>
    public CardManager.CardData[] setCards = new CardManager.CardData[3];
    public UIScrollView cardListView;
    public int nowIndex = 0;

    public void OnClose() {
        // Destroys every node OnOpen added, so reopening does not stack a second copy of the list.
        tmp_haveCards.Clear();
        for (int i = cardListView.transform.childCount - 1; i >= 0; i--) {
            Destroy(cardListView.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Working copy of CardManager's owned cards, so sorting it leaves the manager's list order
    /// alone.
    /// </summary>
    private List<CardManager.CardData> tmp_haveCards = new List<CardManager.CardData>();

    public void OnOpen() {
        this.nowIndex = 0;
        for (int i = 0; i < this.setCards.Length; i++) {
            this.setCards[i] = null;
        }
        tmp_haveCards = new List<CardManager.CardData>(CardManager.GetInstanse().haveCards);
        foreach (var card in tmp_haveCards) {
            GameObject go  = NGUITools.AddChild(cardListView.gameObject, (GameObject)Resources.Load("Prefab/Menu/CardNode"));
            go.transform.localScale = new Vector3 (0.39f, 0.39f, 1);
            ItemCard itemCard = go.GetComponent<ItemCard>();
            itemCard.InitCard(card);
            // The node is stored on the shared card data, which Sort_Rarety later uses to rename
            // it.
            card.gameObject = go;
            UIButton button = card.gameObject.AddComponent<UIButton>();
            // Zero duration and white pressed and hover colours keep the button from tinting the
            // card art on touch.
            button.duration = 0;
            button.pressed = Color.white;
            button.hover = Color.white;
            button.disabledColor = Color.gray;
            EventDelegate @delegate = new EventDelegate();
            @delegate.target = this;
            @delegate.methodName = "SelectCard";
            // The first delegate parameter is bound to a CardObj holding this card and its node.
            // NGUI passes it to SelectCard on click.
            EventDelegate.Parameter @param = @delegate.parameters[0];
            CardManager.CardObj cardObj = new CardManager.CardObj();
            cardObj.card = card;
            cardObj.gameobject = go;
            @param.obj = cardObj;
            EventDelegate.Add(button.onClick, @delegate);
            // Zero-padded index names make alphabetical order match list order: 7 becomes "000007"
            // and sorts before "000012".
            go.name = tmp_haveCards.IndexOf(card).ToString("D6");
            itemCard.Reset();
        }
        this.cardListView.ResetPosition();
        cardListView.gameObject.GetComponent<UIGrid>().Reposition();
        this.setDeck(this.deckNumber, SingletonMonoBehaviour<ShootUpUserData>.Instance.LoadDeck(deckNumber));
        // Nodes are renamed by rarity rank after the saved deck is loaded. The coroutine resets
        // the scroll position once more a frame later.
        Sort_Rarety();
        StartCoroutine(this.ResetPosition());
    }

    public void Sort_Rarety() {
        tmp_haveCards = sortByRarety(tmp_haveCards);
        foreach (var card in tmp_haveCards) {
            card.gameObject.name = tmp_haveCards.IndexOf(card).ToString("D6");
        }
        this.cardListView.ResetPosition();
        cardListView.gameObject.GetComponent<UIGrid>().Reposition();
    }

    private static List<CardManager.CardData> sortByRarety(List<CardManager.CardData> nlist) {
        List<CardManager.CardData> tmp_nlist = new List<CardManager.CardData> (nlist);
        // Sorts ascending by rarity, lowest value first, on a new list. List.Sort is unstable, so
        // cards of equal rarity may swap order.
        tmp_nlist.Sort(delegate (CardManager.CardData c1, CardManager.CardData c2) { return c1.rarity - c2.rarity; });
        return tmp_nlist;
    }

    private IEnumerator ResetPosition() {
        // Waits one frame so this frame's grid layout is in place before the scroll view is reset.
        yield return true;
        this.cardListView.ResetPosition();
    }

    public void setDeck(int deckNumber, CardManager.CardData[] deck) {
        this.deckNumber = deckNumber;
        // A missing saved deck becomes three empty slots, which clears the draft.
        if (deck == null) { deck =  new CardManager.CardData[3];}
        for (int i = 0; i < this.setCards.Length; i++) {
            // Copies element by element, so the caller's array is not kept. SelectCard passes
            // setCards itself, which copies onto itself.
            if(this.setCards != null && deck != null) this.setCards[i] = deck[i];
        }
        for (int i = 0; i < this.setCards.Length; i++) {
            if (this.setCards[i] != null) {
                setItemCards[i].gameObject.SetActive(true);
                setItemCards[i].InitCard(setCards[i]);
            } else {
                setItemCards[i].gameObject.SetActive(false);
            }
        }
    }

    public void SelectCard(CardManager.CardObj card) {
        foreach (CardManager.CardData c in setCards) {
            // A card whose cardType is already in the draft is ignored, so a deck never holds two
            // cards of one type.
            if (c != null && c.cardType == card.card.cardType) {
                return; // 同じカードは選ばれない
            }
        }
        // When all three slots are full, the card is dropped and nowIndex stays unchanged.
        for (int i = 0; i < this.setCards.Length; i++) {
            if (this.setCards[i] == null) {
                this.setCards[i] = card.card;
                this.nowIndex = i;
                break;
            }
        }
        this.setDeck(this.deckNumber, setCards);
    }

    public void SaveDeck() {
        foreach (CardManager.CardData c in setCards) {
            // Leaves without saving or navigating if any slot is empty.
            if (c == null) { return; }
        }
        SingletonMonoBehaviour<ShootUpUserData>.Instance.SaveDeck(deckNumber, setCards);
        SingletonMonoBehaviour<ShootUpUserData>.Instance.ServerSaveDeck(deckNumber);
        SingletonMonoBehaviour<MenuManager>.Instance.SendMessage(OnMenuListener._MenuEvent.HistoryBack.ToString());
    }

    public void UnsetCard_0 () {
        this.UnsetCard(0);
    }

    public void UnsetCard_1 () {
        this.UnsetCard(1);
    }

    public void UnsetCard_2 () {
        this.UnsetCard(2);
    }

    /// <summary>
    /// Removing slot 0 from [A, B, C] gives [B, C, empty]. An already empty slot is left as it is.
    /// </summary>
    public void UnsetCard(int index) {
        if (setCards[index] != null) {
            for (int i = index; i < this.setCards.Length; ++i)
            {
                if (i + 1 >= this.setCards.Length) 
                {
                    this.setCards[i] = null;
                } 
                else 
                {
                    this.setCards[i] = this.setCards[i + 1];
                }
            }
            this.resetItemCard();
        }
    }

    public void resetItemCard() {
        for (int i = 0; i < this.setItemCards.Length; ++i) {
            // Unity's object check skips slot views that are unassigned or destroyed.
            if (this.setItemCards[i]) {
                if (this.setCards[i] == null) {
                    this.setItemCards[i].gameObject.SetActive(false);
                } else {
                    this.setItemCards[i].gameObject.SetActive(true);
                    this.setItemCards[i].InitCard(this.setCards[i]);
                    this.setItemCards[i].Reset();
                }
            }
        }
    }
}
