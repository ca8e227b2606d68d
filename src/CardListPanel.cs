/*
 * Builds and orders the scrollable list of owned cards. OnOpen copies CardManager's haveCards and
 * creates one clickable CardNode per card under the scroll view. Each click opens the card_detail
 * popup and also calls OnDetail, which shows that card in CardDetailPanel. The Sort_ methods
 * reorder the copy, rename each card object by its new index, reposition the grid and highlight
 * the chosen sort button. OnClose clears the copy and destroys the nodes, so the next OnOpen
 * rebuilds the list from current data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardListPanel : MonoBehaviour
{

    public UIScrollView cardListView;
    public GameObject sortRaretyButton;
    public GameObject sortLevelButton;
    public GameObject sortIDButton;

    /// <summary>
    /// This is the working copy of the owned cards. While it is non-empty, the list counts as
    /// already built.
    /// </summary>
    private List<CardManager.CardData> tmp_haveCards = new List<CardManager.CardData>();

    // Use this for initialization
    void Awake()
    {

    }

    public void OnClose()
    {
        tmp_haveCards.Clear();
        for (int i = cardListView.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(cardListView.transform.GetChild(i).gameObject);
        }
    }

    public void OnOpen()
    {
        // Opening again without an OnClose in between keeps the existing nodes and their current
        // sort order.
        if (tmp_haveCards.Count > 0)
        {
            return;
        }
        // The new list holds the same CardData objects as haveCards, so the gameObject assigned
        // below is also written onto the cards in haveCards.
        tmp_haveCards = new List<CardManager.CardData>(CardManager.GetInstanse().haveCards);

        foreach (var item in tmp_haveCards)
        {
            GameObject card = NGUITools.AddChild(cardListView.gameObject, Resources.Load("Prefab/Menu/CardNode") as GameObject);
            // A scale of 0.39 shrinks the full-size CardNode prefab to thumbnail size for the
            // list.
            card.transform.localScale = new Vector3(0.39f, 0.39f, 1f);
            ItemCard itemCard = card.GetComponent<ItemCard>();
            itemCard.InitCard(item);
            item.gameObject = card;
            OnMenuListener menu = item.gameObject.AddComponent<OnMenuListener>();
            menu.eventName = OnMenuListener._MenuEvent.PopupPanel;
            menu.value = "card_detail";
            UIButton b = item.gameObject.AddComponent<UIButton>();
            b.duration = 0;
            b.pressed = Color.white;
            b.hover = Color.white;
            b.disabledColor = Color.gray;
            EventDelegate ev = new EventDelegate();
            ev.target = this;
            ev.methodName = "OnDetail";
            // Once target and methodName are set, the delegate takes its parameter list from
            // OnDetail's signature. Slot 0 is OnDetail's CardObj argument.
            EventDelegate.Parameter pa = ev.parameters[0];
            CardManager.CardObj co = new CardManager.CardObj();
            co.card = item;
            pa.obj = co;
            EventDelegate.Add(b.onClick, ev);
            // Six zero-padded digits make name order follow list order. For example, index 7
            // becomes 000007 and index 12 becomes 000012, and they sort in that order.
            card.name = string.Format("{0:D6}", tmp_haveCards.IndexOf(item));
        }
        cardListView.ResetPosition();
        cardListView.gameObject.GetComponent<UIGrid>().Reposition();
        // Each time the list is built, it starts in rarity order.
        Sort_Rarety();
        // The scroll view is reset again one frame later, after this frame's layout changes have
        // taken effect.
        StartCoroutine(ResetPosition());
    }

    IEnumerator ResetPosition()
    {
        yield return true;
        cardListView.ResetPosition();
    }

    public void OnDetail(CardManager.CardObj card)
    {
        // This puts the tapped card into the shared detail panel. The node's OnMenuListener opens
        // the popup itself.
        CardDetailPanel.Instance.setCard(card.card);
    }

    public void OnOpenFront()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    //   -----------------　レアリティ 降順　-----------------   //
    public void Sort_Rarety()
    {
        // List.Sort is not stable, so cards of equal rarity can end up in any order relative to
        // each other.
        tmp_haveCards = sortByRarety(tmp_haveCards);

        foreach (var item in tmp_haveCards)
        {
            // Renaming each node by its new index is what carries the sort into the on-screen
            // order. IndexOf scans the whole list once for every card.
            item.gameObject.name = string.Format("{0:D6}", tmp_haveCards.IndexOf(item));
        }
        cardListView.ResetPosition();
        cardListView.gameObject.GetComponent<UIGrid>().Reposition();
        ButtonSetEnable(sortRaretyButton, true);
        ButtonSetEnable(sortLevelButton, false);
        ButtonSetEnable(sortIDButton, false);
    }
    /// <summary>
    /// Sorts a copy and leaves the argument list untouched. Comparing c2 against c1 puts the
    /// highest rarity first, so rarity 4 comes before rarity 1.
    /// </summary>
    private static List<CardManager.CardData> sortByRarety(List<CardManager.CardData> nlist)
    {
        List<CardManager.CardData> ml = new List<CardManager.CardData>(nlist);
        ml.Sort((c1, c2) => (c2.rarity - c1.rarity));
        return ml;
    }
    //   -----------------　レベル 降順  -----------------   //
    public void Sort_Level()
    {
        tmp_haveCards = sortByLevel(tmp_haveCards);

        foreach (var item in tmp_haveCards)
        {
            item.gameObject.name = string.Format("{0:D6}", tmp_haveCards.IndexOf(item));
        }
        cardListView.ResetPosition();
        cardListView.gameObject.GetComponent<UIGrid>().Reposition();
        ButtonSetEnable(sortRaretyButton, false);
        ButtonSetEnable(sortLevelButton, true);
        ButtonSetEnable(sortIDButton, false);
    }
    private static List<CardManager.CardData> sortByLevel(List<CardManager.CardData> nlist)
    {
        List<CardManager.CardData> ml = new List<CardManager.CardData>(nlist);
        // The level is the last digit of cardid, so cardid 1209 (level 9) sorts before cardid 1203
        // (level 3).
        ml.Sort((c1, c2) => (c2.getLevel() - c1.getLevel()));
        return ml;
    }
    //    -----------------　ID 昇順   -----------------   //
    public void Sort_ID()
    {
        tmp_haveCards = sortByID(tmp_haveCards);

        foreach (var item in tmp_haveCards)
        {
            item.gameObject.name = string.Format("{0:D6}", tmp_haveCards.IndexOf(item));
        }
        cardListView.ResetPosition();
        cardListView.gameObject.GetComponent<UIGrid>().Reposition();
        ButtonSetEnable(sortRaretyButton, false);
        ButtonSetEnable(sortLevelButton, false);
        ButtonSetEnable(sortIDButton, true);
    }
    private static List<CardManager.CardData> sortByID(List<CardManager.CardData> nlist)
    {
        List<CardManager.CardData> ml = new List<CardManager.CardData>(nlist);
        // This sorts by cardid in ascending order, so 1203 comes before 1209.
        ml.Sort((c1, c2) => (c1.cardid - c2.cardid));
        return ml;
    }
    //    -----------------　ここまで  -----------------   //

    //ボタンの連打防止
    private void ButtonSetEnable(GameObject button, bool value)
    {
        // When value is true, this button belongs to the active sort: it gets the yellow sprite
        // and its UIButton is disabled. The other sort buttons get the dark sprite and stay
        // tappable.
        string spriteName = value ? "btn_ye" : "btn_bk";

        button.GetComponent<UISprite>().spriteName = spriteName;
        button.GetComponent<UIButton>().normalSprite = spriteName;
        button.GetComponent<UIButton>().enabled = !value;

        // The label tint follows the same state. A button without a child named Label only gets
        // the sprite change.
        Transform label = button.transform.FindChild("Label");
        if (label != null)
        {
            Color gradientBottom = value ? new Color(1f, 1f, .4f) : new Color(.4f, .4f, .4f);
            Color outlineColor = value ? new Color(104f / 255f, 81f / 255f, 20f / 255f) : new Color(0f, 0f, 0f);
            label.GetComponent<UILabel>().gradientBottom = gradientBottom;
            label.GetComponent<UILabel>().effectColor = outlineColor;
        }
    }
    //勝手にカードのセットに移る対策
    public void OpenSelectDeck()
    {
        // isAlreadyTap is set here and not cleared here, so only the first tap sends the OpenPanel
        // message until other code resets the flag.
        if (!MenuManager.Instance.isAlreadyTap)
        {
            MenuManager.Instance.isAlreadyTap = true;
            // DeckPanel's select mode is turned off before the card_deck panel opens.
            DeckPanel.Instance.isSelectMode = false;
            MenuManager.Instance.SendMessage(OnMenuListener._MenuEvent.OpenPanel.ToString(), "card_deck");
        }
    }
}
