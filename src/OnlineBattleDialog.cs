/*
 * Shows the post-match result dialog and awards points for it. Show clears the double-point state
 * and runs the Init method for the given type. That method fills the texts and adds points to the
 * save data. For win, lose or draw it also shows the coach with a random voice line. If any points
 * were granted, the frame appears and the matching panel pops in 0.3 s later. Closing shrinks the
 * panel and hides the character, then after 0.3 s hides every panel and opens the reward dialog. A
 * completed video ad adds the base points a second time and counts the shown total up to double.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineBattleDialog : MonoBehaviour
{
    [SerializeField]
    private Scene_Online sceneOnline;

    //対戦結果ダイアログ
    public DIALOG_TYPE dialogType = DIALOG_TYPE.BATTLE_LEFT;
    public enum DIALOG_TYPE
    {
        BATTLE_WIN,
        BATTLE_LOSE,
        BATTLE_DRAW,
        BATTLE_LEFT,
    }

    /// <summary>
    /// Indexed by (int)DIALOG_TYPE, so the order must follow the enum: WIN, LOSE, DRAW, LEFT.
    /// </summary>
    [SerializeField]
    private GameObject[] dialog;

    //結果テキスト
    [SerializeField]
    private Text battleLeftNum;
    [SerializeField]
    private Text battleLeftResult;
    [SerializeField]
    private Text battleLeftReward;

    [SerializeField]
    private Text battleWinResult;
    [SerializeField]
    private Text battleWinReward;

    [SerializeField]
    private Text battleLoseResult;
    [SerializeField]
    private Text battleLoseReward;

    [SerializeField]
    private Text battleDrawResult;
    [SerializeField]
    private Text battleDrawReward;

    [SerializeField]
    private GameObject Frame;

    //報酬ダイアログ
    [SerializeField]
    private OnlineRewardManager mRewardManager;

    [SerializeField]
    private Transform charaAnchor;

    //倍獲得ボタン
    [SerializeField]
    private tk2dSprite[] doublePointButton;
    /// <summary>
    /// Points granted by the last win, lose or draw init, which a completed video adds once more.
    /// Show resets it to 0 and InitBattleLeft never sets it, so for BATTLE_LEFT the video adds
    /// nothing.
    /// </summary>
    private int getPointNum = 0;
    private const int WIN_POINT_NUM = 150;
    private const int LOSE_POINT_NUM = 50;
    private const int DRAW_POINT_NUM = 70;
    /// <summary>
    /// Points per result earned while away. InitBattleLeft caps each result count at 20 before
    /// applying them.
    /// </summary>
    private const int ABSENCE_WIN_POINT = 50;
    private const int ABSENCE_LOSE_POINT = 10;
    private const int ABSENCE_DRAW_POINT = 20;

    /// <summary>
    /// Set once the video bonus is granted, so further ClickDoublePoint taps are ignored until the
    /// next Show.
    /// </summary>
    private bool isGetDoublePoint = false;

    /// <summary>
    /// Number of consecutive voice clips after each *_0 entry. Random.Range has an exclusive upper
    /// bound, so a win picks offset 0 to 5.
    /// </summary>
    private readonly int VOICE_NUM_WIN = 6;
    private readonly int VOICE_NUM_LOSE = 5;
    private readonly int VOICE_NUM_DRAW = 4;


    // Start is called before the first frame update
    void Start()
    {
    }


    public void Show(DIALOG_TYPE type)
    {
        // Stays true unless the Init method grants no points. In that case neither the frame nor
        // the panel is shown.
        bool show = true;
        getPointNum = 0;

        isGetDoublePoint = false;
        // Returns the buttons to full opacity after a previous video reward faded them to half
        // alpha.
        for (int i = 0; i < doublePointButton.Length; i++)
        {
            doublePointButton[i].color = new Color(1, 1, 1, 1);
        }


        dialogType = type;

        //いないとき
        if (dialogType == DIALOG_TYPE.BATTLE_LEFT)
        {
            show = InitBattleLeft();
        }

        //勝利
        if (dialogType == DIALOG_TYPE.BATTLE_WIN)
        {
            show = InitBattleWin();
        }

        //敗北
        if (dialogType == DIALOG_TYPE.BATTLE_LOSE)
        {
            show = InitBattleLose();
        }

        //引き分け
        if (dialogType == DIALOG_TYPE.BATTLE_DRAW)
        {
            show = InitBattleDraw();
        }

        if (show)
        {
            //だんだんとフレームを暗くする！
            Frame.SetActive(true);

            // The frame appears at once and the result panel pops in 0.3 s later.
            Invoke("ShowInvoke", 0.3f);
        }
    }

    public void ShowFrame()
    {
        Frame.SetActive(true);
    }

    public bool IsShowDialog()
    {
        return Frame.activeSelf;
    }

    public void ShowInvoke()
    {
        //結果ダイアログを表示テキストを表示
        dialog[(int)dialogType].SetActive(true);
        dialog[(int)dialogType].transform.localScale = new Vector3(0, 0, dialog[(int)dialogType].transform.localScale.z);
        iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    }


    //ダイアログを隠す
    public void ClickHide()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        Hide();

        // The review prompt opens only while DEFINE_BATTLE_RESULT is 0, which is also its value
        // when unset.
        if (PlayerPrefs.GetInt("DEFINE_BATTLE_RESULT", 0) == 0)
        {
            ReviewDialog.Show();
            Debug.Log("review");
        }
    }

    //ダイアログを隠す
    public void Hide()
    {
        iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        // The frame goes off immediately, while the panel keeps shrinking for 0.2 s. HideInvoke
        // then fires at 0.3 s, after that shrink ends.
        Frame.SetActive(false);
        Invoke("HideInvoke", 0.3f);

        SingletonCustom<CharacterManager>.Instance.Hide();

    }

    //ダイアログを隠す
    public void HideInvoke()
    {
        //ウィンドウを完全に消す
        for (int i = 0; i < dialog.Length; i++)
        {
            dialog[i].SetActive(false);
        }
        // Stops tweens on this object, such as the point count-up, so they stop writing reward
        // text once the dialog is closed.
        iTween.Stop(gameObject);
        // The reward dialog opens only after all result panels are off.
        mRewardManager.ShowRewardDialog();
    }

    //いないとき
    public bool InitBattleLeft()
    {
        bool show = true;

        // Baselines saved in PlayerPrefs. Subtracting them from the current totals gives the
        // results since the baselines were saved.
        int beforeWin = PlayerPrefs.GetInt("DEFINE_BEFORE_WIN", 0);
        int beforeLose = PlayerPrefs.GetInt("DEFINE_BEFORE_LOSE", 0);
        int beforeDraw = PlayerPrefs.GetInt("DEFINE_BEFORE_DRAW", 0);

        int nowWin = sceneOnline.myData.totalWin;
        int nowLose = sceneOnline.myData.totalLose;
        int nowDraw = sceneOnline.myData.totalDraw;

        int winNum = nowWin - beforeWin;
        int loseNum = nowLose - beforeLose;
        int drawNum = nowDraw - beforeDraw;

        // Summed before the caps, so the opponent count shows every match. Example: 25 wins, 2
        // losses and 0 draws give num 27, but winNum is capped to 20, so points are 20*50 + 2*10 =
        // 1020.
        int num = winNum + loseNum + drawNum;

        if(winNum > 20)
        {
            winNum = 20;
        }
        if (loseNum > 20)
        {
            loseNum = 20;
        }
        if (drawNum > 20)
        {
            drawNum = 20;
        }

        //獲得ポイント
        int getPoint = winNum * ABSENCE_WIN_POINT + loseNum * ABSENCE_LOSE_POINT + drawNum * ABSENCE_DRAW_POINT;

        //獲得ポイントがない
        if (getPoint <= 0)
        {
            // No results since the baseline (or only negative differences) means zero points and
            // no dialog.
            show = false;
        }
        else
        {
            //ポイント加算
            GameSaveData.AddHavePoint(getPoint);
            Debug.Log("いないとき獲得ポイント " + getPoint);
        }

        string num_Text = "<color=#FF8282FF>" + num + "人</color>と対戦して\n";
        string result_Text = winNum + "勝" + loseNum + "敗";
        string reward_Text = "<color=#FF8282FF>" + getPoint + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";

        battleLeftNum.text = num_Text;
        battleLeftResult.text = result_Text;
        battleLeftReward.text = reward_Text;

        AchieveEraser(winNum);

        return show;
    }


    //勝利
    public bool InitBattleWin()
    {
        bool show = true;

        // The texts show the weekly record, not the totals used by InitBattleLeft.
        int nowWin = sceneOnline.myData.weeklyWin;
        int nowLose = sceneOnline.myData.weeklyLose;

        // With the constants as set (150, 50, 70), the win, lose and draw inits always grant
        // points and return true.
        int getPoint = WIN_POINT_NUM;

        //獲得ポイントがない
        if (getPoint <= 0)
        {
            show = false;
        }
        else
        {
            //ポイント加算
            GameSaveData.AddHavePoint(getPoint);
            Debug.Log("勝利獲得ポイント " + getPoint);
            getPointNum = getPoint;
        }

        string result_Text = "<size=45>週の戦績</size> " + nowWin + "勝" + nowLose + "敗";
        string reward_Text = "<color=#FF8282FF>" + getPoint + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";

        battleWinResult.text = result_Text;
        battleWinReward.text = reward_Text;

        AchieveEraser(1);

        SingletonCustom<CharacterManager>.Instance.Show((int)CharacterManager.UnityCharacterType.COACH, charaAnchor.position, CharacterManager.FaceType.SP_1, 1.0f);
        // Assumes the six win clips sit consecutively in VOICE_GIRL_INDEX, starting at
        // ONLINE_RESULT_WIN_0.
        int voicenNum = (int)AudioManager.VOICE_GIRL_INDEX.ONLINE_RESULT_WIN_0;
        voicenNum += Random.Range(0, VOICE_NUM_WIN);
        SingletonCustom<AudioManager>.Instance.VoicePlay((AudioManager.VOICE_GIRL_INDEX)voicenNum);

        return show;
    }


    //敗北
    public bool InitBattleLose()
    {
        bool show = true;

        int nowWin = sceneOnline.myData.weeklyWin;
        int nowLose = sceneOnline.myData.weeklyLose;

        int getPoint = LOSE_POINT_NUM;

        //獲得ポイントがない
        if (getPoint <= 0)
        {
            show = false;
        }
        else
        {
            //ポイント加算
            GameSaveData.AddHavePoint(getPoint);
            Debug.Log("負け獲得ポイント " + getPoint);
            getPointNum = getPoint;
        }

        string result_Text = "<size=45>週の戦績</size> " + nowWin + "勝" + nowLose + "敗";
        string reward_Text = "<color=#FF8282FF>" + getPoint + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";

        battleLoseResult.text = result_Text;
        battleLoseReward.text = reward_Text;

        SingletonCustom<CharacterManager>.Instance.Show((int)CharacterManager.UnityCharacterType.COACH, charaAnchor.position, CharacterManager.FaceType.SP_3, 1.0f);
        int voicenNum = (int)AudioManager.VOICE_GIRL_INDEX.ONLINE_RESULT_LOSE_0;
        voicenNum += Random.Range(0, VOICE_NUM_LOSE);
        SingletonCustom<AudioManager>.Instance.VoicePlay((AudioManager.VOICE_GIRL_INDEX)voicenNum);

        return show;
    }

    public bool InitBattleDraw()
    {
        bool show = true;

        int nowWin = sceneOnline.myData.weeklyWin;
        int nowLose = sceneOnline.myData.weeklyLose;

        int getPoint = DRAW_POINT_NUM;

        //獲得ポイントがない
        if (getPoint <= 0)
        {
            show = false;
        }
        else
        {
            //ポイント加算
            GameSaveData.AddHavePoint(getPoint);
            Debug.Log("引き分け獲得ポイント " + getPoint);
            getPointNum = getPoint;
        }

        string result_Text = "<size=45>週の戦績</size> " + nowWin + "勝" + nowLose + "敗";
        string reward_Text = "<color=#FF8282FF>" + getPoint + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";

        battleDrawResult.text = result_Text;
        battleDrawReward.text = reward_Text;

        SingletonCustom<CharacterManager>.Instance.Show((int)CharacterManager.UnityCharacterType.COACH, charaAnchor.position, CharacterManager.FaceType.SP_2, 1.0f);
        int voicenNum = (int)AudioManager.VOICE_GIRL_INDEX.ONLINE_RESULT_DRAW_0;
        voicenNum += Random.Range(0, VOICE_NUM_DRAW);
        SingletonCustom<AudioManager>.Instance.VoicePlay((AudioManager.VOICE_GIRL_INDEX)voicenNum);

        return show;
    }

    public void ClickDoublePoint()
    {
        if (isGetDoublePoint)
        {
            return;
        }

        // BGM is stopped while the video plays. CompleteVideoAd restarts it whether the video
        // succeeded or failed.
        if (AdManager.Instance.IsCanPlayVideoAds())
        {
            if (SingletonCustom<AudioManager>.Instance != null)
            {
                //BGM停止
                SingletonCustom<AudioManager>.Instance.BgmStop();
            }

            // CompleteVideoAd receives the success flag when the ad ends.
            AdManager.Instance.PlayVideoAds(CompleteVideoAd);
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        }
        else
        {
            SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "現在動画が視聴" + System.Environment.NewLine + "できません" + System.Environment.NewLine + "しばらくしてから" + System.Environment.NewLine + "お試しください",
                DM.PARAM_LIST.SHOW_BACK_FADE, true
                );
        }
    }

    //動画視聴完了
    private void CompleteVideoAd(bool _success)
    {
        if (_success)
        {
            //ポイント加算
            GameSaveData.AddHavePoint(getPointNum);
            isGetDoublePoint = true;
            for (int i = 0; i < doublePointButton.Length; i++)
            {
                // Half alpha and unit scale, with ObjectStress turned off, mark the bonus as used
                // for this dialog.
                doublePointButton[i].color = new Color(1, 1, 1, 0.5f);
                doublePointButton[i].transform.SetLocalScale(1f, 1f, 1f);
                doublePointButton[i].gameObject.GetComponent<ObjectStress>().enabled = false;
            }

            DoublePointDirection();
        }
        else
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "視聴に失敗" + System.Environment.NewLine + "しました",
                DM.PARAM_LIST.SHOW_BACK_FADE, true
                );
        }

        // BGM resumes only if the audio manager exists and its BGM flag is on.
        if (SingletonCustom<AudioManager>.Instance != null && SingletonCustom<AudioManager>.Instance.IsBgmFlg())
        {
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE_BATTLE, true, 0.0f, 0.75f, 1.0f, 0.0f);
        }
    }


    //獲得ポイントの演出
    private void DoublePointDirection()
    {
        // Counts the displayed points from base up to double over 1 s; the onupdate name must
        // match the float handler below.
        iTween.ValueTo(gameObject, iTween.Hash("from", (float)getPointNum, "to", (float)(getPointNum * 2), "time", 1.0f, "onupdate", "OnUpdateDoublePointValue"));
    }
    private void OnUpdateDoublePointValue(float _value)
    {
        // iTween passes floats. Rounding makes the text count whole points, for example 150 up to
        // 300 over one second.
        OnUpdateDoublePoint(Mathf.RoundToInt(_value));
    }
    /// <summary>
    /// Only the win, lose and draw reward texts are rewritten. The BATTLE_LEFT panel has no doubled
    /// text.
    /// </summary>
    private void OnUpdateDoublePoint(int _point)
    {

        //勝利
        if (dialogType == DIALOG_TYPE.BATTLE_WIN)
        {
            battleWinReward.text = "<color=#FF8282FF>" + _point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
        }

        //敗北
        if (dialogType == DIALOG_TYPE.BATTLE_LOSE)
        {
            battleLoseReward.text = "<color=#FF8282FF>" + _point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
        }

        //引き分け
        if (dialogType == DIALOG_TYPE.BATTLE_DRAW)
        {
            battleDrawReward.text = "<color=#FF8282FF>" + _point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
        }

    }

    //消しゴム
    private void AchieveEraser(int win)
    {
    }
}
