/*
 * Displays one card: its frame by rarity, its name and text labels, its level stars and its
 * artwork. InitCard copies a CardData into the fields and calls Reset, which redraws everything
 * from those fields. Awake also calls Reset, so a new node shows its default values. CloseAction
 * plays tween group 0, and OnCloseEnd redraws the card and plays group 1. setLock and the two
 * static helpers gray out a card and show its lock icon for deck selection.
 */
using UnityEngine;
public class ItemCard : MonoBehaviour
{

    public UILabel textLabel;
    public UILabel nameLabel;
    public UIPlayTween playtween;
    public CardManager.CardData cardData;
    public GameObject lockIcon;
    public int level;
    public string cardname;
    public string text;
    public int cardId;
    public bool isLock;
    public bool isDeckLock;
    public int rarity = 1;
    public UI2DSprite image;
    public UIGrid levelStars;
    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {
        Reset();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Reset()
    {
        // Rarity 1, and any value outside 2 to 4, uses the rarity 1 frame.
        switch (rarity)
        {
            default:
                // rarity 1
                GetComponent<UITexture>().mainTexture = Resources.Load("UI/Image/Card/card_frame_1") as Texture;
                break;
            case 2:
                GetComponent<UITexture>().mainTexture = Resources.Load("UI/Image/Card/card_frame_2") as Texture;
                break;
            case 3:
                GetComponent<UITexture>().mainTexture = Resources.Load("UI/Image/Card/card_frame_3") as Texture;
                break;
            case 4:
                GetComponent<UITexture>().mainTexture = Resources.Load("UI/Image/Card/card_frame_4") as Texture;
                break;
        }
        textLabel.text = text;
        nameLabel.text = cardname;
        if (levelStars)
        {
            for (int i = 0; i < levelStars.transform.childCount; i++)
            {
                GameObject star = levelStars.transform.GetChild(i).gameObject;
                // Stars 0 through level are shown, so level 0 shows one star and level 3 shows
                // four.
                if (i <= level)
                {
                    star.SetActive(true);
                }
                else
                {
                    star.SetActive(false);
                }
            }
            levelStars.Reposition();
        }
        if (image)
        {
            image.gameObject.SetActive(true);
            Sprite card = CardManager.getCardImage(cardId);
            // If there is no sprite for cardId, the image keeps the sprite it already had.
            if (card)
            {
                image.sprite2D = card;
            }
        }
    }

    public void OnClose()
    {

    }
    public void CloseAction()
    {
        // Group 0 plays forward on close. OnCloseEnd then redraws the card and plays group 1.
        playtween.tweenGroup = 0;
        playtween.Play(true);
    }

    public void OnCloseEnd()
    {
        Reset();
        playtween.tweenGroup = 1;
        playtween.Play(true);
    }

    public void InitCard(CardManager.CardData card)
    {
        cardname = card.name;
        text = card.text;
        cardId = card.cardid;
        rarity = card.rarity;
        level = card.getLevel();
        cardData = card;
        Reset();
    }

    public void setLock()
    {
        // While GameReadyPanel.isDeckSelectLock is set, taps leave the lock state unchanged.
        if (!GameReadyPanel.isDeckSelectLock)
        {
            isLock = !isLock;
            Debug.Log("ItemCard:isLocks = " + isLock);
            if (isLock)
            {
                // A locked card is tinted half gray in every button state.
                gameObject.GetComponent<UIButton>().defaultColor = new Color(0.5f, 0.5f, 0.5f);
                gameObject.GetComponent<UIButton>().hover = new Color(0.5f, 0.5f, 0.5f);
                gameObject.GetComponent<UIButton>().pressed = new Color(0.5f, 0.5f, 0.5f);
                lockIcon.SetActive(true);
            }
            else
            {
                gameObject.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1);
                gameObject.GetComponent<UIButton>().hover = new Color(1, 1, 1);
                gameObject.GetComponent<UIButton>().pressed = new Color(1, 1, 1);
                lockIcon.SetActive(false);
                // UIButton.name is the GameObject's name, so the names Card1 to Card3 choose which
                // GameReadyPanel slot is cleared to 0 when the card is unlocked.
                if (this.GetComponent<UIButton>().name == "Card1")
                {
                    GameReadyPanel.card1 = 0;
                    Debug.Log("nameリセット1");
                }
                else if (this.GetComponent<UIButton>().name == "Card2")
                {
                    GameReadyPanel.card2 = 0;
                    Debug.Log("nameリセット2");
                }
                else if (this.GetComponent<UIButton>().name == "Card3")
                {
                    GameReadyPanel.card3 = 0;

                    Debug.Log("nameリセット3");
                }
            }
        }
    }

    /// <summary>
    /// Only the default color and the lock icon are reset. isLock and the hover and pressed colors
    /// are left unchanged.
    /// </summary>
    public static void ResetIcon(ItemCard card)
    {
        card.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1);
        card.lockIcon.SetActive(false);
    }

    /// <summary>
    /// This gives the locked look of setLock without changing isLock or the hover and pressed
    /// colors.
    /// </summary>
    public static void AllLockIcon(ItemCard card)
    {
        card.GetComponent<UIButton>().defaultColor = new Color(0.5f, 0.5f, 0.5f);
        card.lockIcon.SetActive(true);
    }
}
