/*
 * Runs the point dialog. It opens with a pop-in scale, and a button spends 100 saved points to cut
 * a day battle count and look for a new rival. When points run short, it offers to earn free
 * points instead. A rewarded video handler adds points and brings the battle BGM back. Show and
 * Hide rely on delayed calls invoked by method name, so renaming ShowInvoke or HideInvoke breaks
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// のるまポイントダイアログクラス
/// </summary>
public class OnlinePointDialog : MonoBehaviour
{
    [SerializeField]
    private OnlineMain onlineMain;
    [SerializeField]
    private GameObject dialog;
    [SerializeField]
    private Text pointText;
    [SerializeField]
    private GameObject Frame;

    // Start is called before the first frame update
    void Start()
    {
        dialog.SetActive(false);
        Frame.SetActive(false);
    }

    /// <summary>
    /// 表示
    /// </summary>
    public void Show()
    {
        Frame.SetActive(true);
        // The dialog appears 0.1 s after the frame and scales from 0 to 1 over 0.2 s.
        Invoke("ShowInvoke", 0.1f);
        pointText.text = GameSaveData.GetHavePoint() + " P";
    }

    public void ShowInvoke()
    {
        dialog.SetActive(true);
        dialog.transform.localScale = new Vector3(0, 0, dialog.transform.localScale.z);
        // Scale starts at zero on x and y, but z keeps its value.
        iTween.ScaleTo(
            dialog,
            iTween.Hash(
                "x", 1,
                "y", 1,
                "time", 0.2f,
                "islocal", true,
                "easetype", iTween.EaseType.easeOutQuad
                )
            );

    }

    public void ClickHide()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        Hide();
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public void Hide()
    {
        // The frame goes off at once, while the dialog shrinks over 0.2 s.
        iTween.ScaleTo(
           dialog,
           iTween.Hash(
               "x", 0,
               "y", 0,
               "time", 0.2f,
               "islocal", true,
               "easetype", iTween.EaseType.easeOutQuad
               )
           );
        Frame.SetActive(false);

        // The 0.3 s delay lets the 0.2 s shrink finish before the dialog is deactivated.
        Invoke("HideInvoke", 0.3f);

        // Resetting the state here means every close path, including a spend or a shortage, leaves
        // OnlineMain in NONE.
        onlineMain.StateType = OnlineMain.STATE_TYPE.NONE;
    }

    public void HideInvoke()
    {
        dialog.SetActive(false);
    }

    /// <summary>
    /// 100ポイント消費して更新するボタン
    /// </summary>
    private void ClickPoint()
    {
        // Below 100 points, nothing is deducted. This dialog closes and a general dialog opens,
        // and its callback leads to ClickPoingGet.
        if (GameSaveData.GetHavePoint() < 100)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
            Hide();
            SingletonCustom<DM>.Instance.OpenDialog(new object[] {
                DM.PARAM_LIST.DIALOG_TEXT,"ポイントが足りません" + System.Environment.NewLine + "無料でポイントを" + System.Environment.NewLine + "獲得しますか？",
                DM.PARAM_LIST.CALL_BACK,DM.List(ClickPoingGet, null)
            });
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
            // The points are deducted before MinusDayBattleNum and FindRival are called.
            GameSaveData.ReduceHavePoint(100);
            pointText.text = GameSaveData.GetHavePoint() + " P";
            onlineMain.MinusDayBattleNum();
            onlineMain.FindRival();
            Hide();
        }
    }

    /// <summary>
    /// ポイントゲットボタン
    /// </summary>
    public void ClickPoingGet()
    {
        // Presses are ignored while a scene fade is in progress.
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        SingletonRuntime<PointGetManager>.Instance.OpenDialog();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 広告視聴
    /// </summary>
    private void PlayVideoAd()
    {
        // BGM停止
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
        // 広告再生
        AdManager.Instance.PlayVideoAds(CompleteVideoAd);
    }

    /// <summary>
    /// 広告視聴終了
    /// </summary>
    private void CompleteVideoAd(bool _success)
    {
        // Points and the effect are given only when the ad reports success.
        if (_success)
        {
            // ポイント加算
            GameSaveData.AddHavePoint(AdManager.POINT_VIDEO_AD);
            pointText.text = GameSaveData.GetHavePoint() + " P";

            //演出再生
            SingletonRuntime<PointGetProduction>.Instance.Play(AdManager.POINT_VIDEO_AD);
        }

        // BGM resumes whether or not the ad succeeded, as long as sound is enabled.
        if (SingletonCustom<AudioManager>.Instance.IsSound())
        {
            // BGM再開
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE_BATTLE, true);
        }
    }

    private void ClickDebug()
    {
    }
}
