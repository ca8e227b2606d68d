/**
 * ゲームオーバーパネル
 */
using UnityEngine;

public class GameOverPanel : MonoBehaviour
{
    /// <summary>
    /// When set, Start plays the tween toward the state opposite to isHide, right after snapping to
    /// isHide.
    /// </summary>
    public bool autoStart;
    public bool isHide = true;
    public GameObject up;
    public GameObject down;
    public UIPlayTween playTween;
    public Vector2 upStartPosition;
    public Vector2 downStartPosition;
    private void Start()
    {
        ResetHide(this.isHide);
        if (autoStart)
        {
            RunHide(!isHide);
        }
    }
    private void Awake()
    {
    }
    private void Update()
    {
    }
    /// <summary>
    /// Hiding puts both parts at the local origin, and showing puts them back at their stored start
    /// positions; nothing is animated here.
    /// </summary>
    public void ResetHide(bool hide)
    {
        if (hide)
        {
            this.up.transform.localPosition = new Vector2(0f, 0f);
            this.down.transform.localPosition = new Vector2(0f, 0f);
        }
        else
        {
            this.up.transform.localPosition = upStartPosition;
            this.down.transform.localPosition = downStartPosition;
        }
    }
    /// <summary>
    /// Chooses which tween group the UIPlayTween plays: 901 for hiding and 900 for showing, always
    /// played forward.
    /// </summary>
    public void RunHide(bool hide)
    {
        if (hide)
        {
            this.playTween.tweenGroup = 901;
            this.playTween.Play(true);
        }
        else
        {
            this.playTween.tweenGroup = 900;
            this.playTween.Play(true);
        }
    }
    public void OnClose()
    {
    }
}
