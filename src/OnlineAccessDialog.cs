/*
 * Drives the opponent-search dialog. Show picks the searching panel or the found panel, restarts
 * the AccessAnimation and may show a native ad. Hide closes both panels, hides that ad and ends
 * the animation. Update runs on its own, counting showTime and cycling the searching text through
 * zero to three trailing dots with matching dot sprites.
 */
using UnityEngine;

public class OnlineAccessDialog : MonoBehaviour
{
    [SerializeField]
    private GameObject dialog;
    [SerializeField]
    private GameObject frame;

    /// <summary>テキスト表示用のドット</summary>
    [SerializeField]
    private SpriteRenderer[] loadingDot;

    /// <summary>テキスト</summary>
    [SerializeField]
    private TextMesh text2;

    /// <summary>テキスト表示用のアニメーションナンバー</summary>
    int textAnimeNum = 0;

    /// <summary>テキスト表示用のアニメーションのインターバルタイム</summary>
    float textAnimeInterval = 0;

    /// <summary>アニメ</summary>
    [SerializeField]
    private AccessAnimation accessAnimation;

    /// <summary>表示時間</summary>
    private float showTime = 0;

    /// <summary>見つかった際のテキスト</summary>
    [SerializeField]
    private GameObject findDialog;

    void Update()
    {
        // Counts on every frame this component updates, whether or not a panel is visible; only
        // Show resets it.
        showTime += Time.deltaTime;

        //インターバルを溜める
        if (textAnimeInterval < 0.3f)
        {
            textAnimeInterval += Time.deltaTime;
            return;
        }

        // A step happens on the frame after the interval reaches 0.3 s, and the excess is dropped,
        // so each step lasts slightly over 0.3 s; textAnimeNum runs 0, 1, 2, 3, 0, ...
        textAnimeInterval = 0;

        if (textAnimeNum < 3)
        {
            textAnimeNum++;
        }
        else
        {
            textAnimeNum = 0;
        }

        if (textAnimeNum == 0)
        {
            for (int i = 0; i < loadingDot.Length; i++)
            {
                loadingDot[i].gameObject.SetActive(false);
            }
            text2.text = "対戦相手を探しています";
        }
        if (textAnimeNum == 1)
        {
            // Steps 1 and 2 index dots 0 to 2 directly, so loadingDot needs at least three
            // entries.
            loadingDot[0].gameObject.SetActive(true);
            loadingDot[1].gameObject.SetActive(false);
            loadingDot[2].gameObject.SetActive(false);
            text2.text = "対戦相手を探しています.";
        }
        if (textAnimeNum == 2)
        {
            loadingDot[0].gameObject.SetActive(true);
            loadingDot[1].gameObject.SetActive(true);
            loadingDot[2].gameObject.SetActive(false);
            text2.text = "対戦相手を探しています..";
        }
        if (textAnimeNum == 3)
        {
            for (int i = 0; i < loadingDot.Length; i++)
            {
                loadingDot[i].gameObject.SetActive(true);
            }
            text2.text = "対戦相手を探しています...";
        }
    }

    /// <summary>表示</summary>
    /// <param name="find">見つかった時の表示にするかどうか</param>
    public void Show(bool find = false)
    {
        if (!find)
        {
            dialog.SetActive(true);
            if (findDialog != null)
            {
                findDialog.SetActive(false);
            }
        }
        else
        {
            //見つかった時のみのダイアログを表示
            dialog.SetActive(false);
            if (findDialog != null)
            {
                findDialog.SetActive(true);
            }
        }

        showTime = 0f;

        // StartAnimation is ignored while the animation is already running, so a repeated Show
        // without Hide keeps the current animation going.
        accessAnimation.Init();
        accessAnimation.StartAnimation();

        //ネイティブ広告を表示
        if (SingletonCustom<NiftyNetwork>.Instance.popNaiveAd)
        {
            // The native ad is shown only when popNaiveAd is set and an AdManager instance exists.
            if (AdManager.Instance != null)
            {
                AdManager.Instance.ShowNativeAd(1, true);
            }
        }
    }

    /// <summary>非表示</summary>
    public void Hide()
    {
        //ネイティブ広告を非表示にする
        if (AdManager.Instance != null)
        {
            // Hidden whenever an AdManager exists, even if Show never displayed the ad.
            AdManager.Instance.ShowNativeAd(1, false);
        }

        dialog.SetActive(false);
        if (findDialog != null)
        {
            findDialog.SetActive(false);
        }
        // EndAnimation clears the started flag, so the next Show can start the animation again.
        accessAnimation.EndAnimation();
    }

    /// <summary>表示中か</summary>
    /// <returns>表示中か</returns>
    public bool IsShow()
    {
        // Reflects only the searching panel; while the found panel alone is shown, this returns
        // false.
        return dialog.activeSelf;
    }

    /// <summary>表示時間を取得</summary>
    /// <returns>表示時間</returns>
    public float GetShowTime()
    {
        return showTime;
    }
}
