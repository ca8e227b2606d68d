/*
 * Shows the reward popup for a coin or card gain. Start builds a card view from the CardNode
 * prefab that cannot be clicked, and assigns it to the card field. OnOpen then reads the reward
 * flags on GameMenuPanel.Instance to set the labels, switch between the coin and card visuals and
 * start the pop-in animation. CardListPanel.OnDetail calls setCard to change the card shown.
 * OnOpen and setCard both use the card field that Start assigns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardDetailPanel : SingletonMonoBehaviour<CardDetailPanel>
{

    public ItemCard card;
    public int CoinAmount;
    public GameObject CoinObject;
    public GameObject EffectObject;
    public UILabel Label_object;
    public UILabel Label_get;
    public UIPlayTween playTween;
    public GameObject tweenObject;

    void Start()
    {

        // The copy goes under tweenObject when one is set, so it animates with the tween, and
        // under the panel itself otherwise. This local variable shadows the card field, which is
        // assigned from it below.
        GameObject card = NGUITools.AddChild(tweenObject != null ? tweenObject : gameObject, Resources.Load("Prefab/Menu/CardNode") as GameObject);
        card.GetComponent<UIWidget>().depth = 55;
        // With its button and collider removed, the card in the popup cannot be clicked, unlike
        // the copies in the card list.
        Destroy(card.GetComponent<UIButton>());
        Destroy(card.GetComponent<BoxCollider>());
        card.transform.localScale = new Vector3(1f, 1f, 1f);
        card.transform.localPosition = new Vector3(0, 0, 0);
        this.card = card.GetComponent<ItemCard>();
        // Child widgets get depth 56, one above the frame's 55, so the name, text, image and stars
        // draw over the frame.
        this.card.nameLabel.depth = 56;
        this.card.textLabel.depth = 56;
        this.card.image.depth = 56;
        for (int i = 0; i < this.card.levelStars.transform.childCount; i++)
        {
            GameObject star = this.card.levelStars.transform.GetChild(i).gameObject;
            star.GetComponent<UITexture>().depth = 56;
        }
    }

    /// <summary>
    /// Does nothing if no playTween is assigned. GameMenuPanel.Instance.getCard is read only for a
    /// card reward; a coin reward hides the card and leaves it as it is.
    /// </summary>
    public void OnOpen()
    {
        if (playTween)
        {
            if (GameMenuPanel.Instance.getCoin)
            {
                Label_object.text = GameMenuPanel.Instance.getCoinAmount.ToString() + " COIN";
                Label_get.text = "GET!!";
                CoinObject.SetActive(true);
                EffectObject.SetActive(false);
                card.gameObject.SetActive(false);
            }
            else
            {
                Label_object.text = "CARD";
                if (GameMenuPanel.Instance.isLevelUp && Label_get != null)
                {
                    Label_get.text = "LEVEL UP!!";
                }
                else
                {
                    Label_get.text = "GET!!";
                }
                CoinObject.SetActive(false);
                EffectObject.SetActive(true);
                card.gameObject.SetActive(true);
                setCard(GameMenuPanel.Instance.getCard);
            }
            StartCoroutine(PlayAnime());
        }
    }

    IEnumerator PlayAnime()
    {
        // The scale stays at zero for one frame, so the panel is not seen at full size before
        // playTween begins.
        transform.localScale = new Vector3(0f, 0f, 0f);
        yield return true;
        transform.localScale = new Vector3(1f, 1f, 1f);

        playTween.Play(true);
    }

    public void OnClose()
    {
    }

    void Awake()
    {
    }

    public void setCard(CardManager.CardData c)
    {
        // ItemCard.InitCard copies the data into the card and redraws the frame, labels, stars and
        // image.
        card.InitCard(c);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
