/*
 * Drives the weekly ranking dialog. Show(bool, users) chooses the current or previous period and
 * fills the list through onlineSetRanking. It opens the dialog and writes the player's own rank
 * from values set earlier by SetMyRankData. It also offsets the list, shades the tabs and prints
 * the seven-day range. Update does nothing while updateInterval runs down. After that, it freezes
 * scrolling whenever a user, help or reward-list dialog is open. The click handlers change
 * onlineRanking's period or ranking kind and request the ranking again. showOkFlg and deleteOkFlg
 * keep opens and closes from overlapping.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class OnlineDailyRanking : MonoBehaviour
{
    public Color[] RankingColor;

    public OnlineRanking onlineRanking;
    [SerializeField]
    private OnlineSetRanking onlineSetRanking;

    [SerializeField]
    public ScrollRect scrollRect;
    [SerializeField]
    public Scrollbar scrollbar;

    [SerializeField]
    private GameObject dialog;
    [SerializeField]
    private GameObject Frame;
    [SerializeField]
    public OnlineRankingUser user;
    private NiftyNetwork.UserData[] userList;

    [SerializeField]
    private tk2dSprite titleText;
    [SerializeField]
    private TextMeshPro dayText;

    [SerializeField]
    private GameObject winMessage;
    [SerializeField]
    private GameObject scoreMessage;

    [SerializeField]
    private Text numText;

    /// <summary>
    /// showOkFlg is false while the dialog is open, which blocks a second Show until Hide,
    /// HideInvoke or ClickReturn. deleteOkFlg turns true 0.2 s after opening, so Hide ignores taps
    /// during the pop-in.
    /// </summary>
    private bool showOkFlg = true;
    private bool deleteOkFlg = false;
    /// <summary>
    /// 0 for the current period and 1 for the previous one. It is only stored here.
    /// </summary>
    int add = 0;
    [SerializeField]
    private GameObject yesterdayBt;
    [SerializeField]
    private GameObject todayBt;

    [SerializeField]
    private Text[] tabText;

    /// <summary>
    /// 9999 or more means unranked. A negative value -N means N more battles are needed to rank.
    /// </summary>
    int myRank = 9999;
    double myScore = 0.0;

    /// <summary>
    /// Seconds left during which Update and the click handlers do nothing. Show(int) resets it to
    /// 0.8.
    /// </summary>
    float updateInterval = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        dialog.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        //しばらくは更新しない
        if (updateInterval > 0)
        {
            updateInterval -= Time.deltaTime;
            return;
        }
        // Held at 0 so the handlers' "> 0" checks let taps through.
        updateInterval = 0;


        //ユーザーダイアログが立ち上がっていたらスクロールバーを固定
        if (user.IsShowDialog() || IsShowHelp() || IsShowRankingRewardList())
        {
            scrollRect.enabled = false;
            scrollbar.enabled = false;
        }
        //立ち上がっていないので動かす
        else
        {
            scrollRect.enabled = true;
            scrollbar.enabled = true;
        }
    }

    public void Show(bool toDay, NiftyNetwork.UserData[] value)
    {
        if (toDay)
        {
            add = 0;
            titleText.SetSprite("text_this_ranking");
            yesterdayBt.SetActive(true);
            todayBt.SetActive(false);
        }
        else
        {
            add = 1;
            titleText.SetSprite("text_last_ranking");
            yesterdayBt.SetActive(false);
            todayBt.SetActive(true);
        }

        userList = value;
        for (int i = 0; i < value.Length; i++)
        {
            onlineSetRanking.SetData(value);
        }

        Show(add, 0.3f);

        onlineSetRanking.max = value.Length;
        onlineSetRanking.OnPostSetupItems();
        // After either the unranked case or the battles-needed case, myRank is forced to 1, so the
        // list offset below is 83.
        if (myRank >= 9999)
        {
            numText.text = "あなたの順位：ランク外";
            myRank = 1;
        }
        else if (myRank < 0)
        {
            // Flips the sign in place. Example: SetMyRankData(-3, …) shows "3 more battles".
            int remain = (myRank *= -1);
            numText.text = "ランクインにはあと" + remain + "戦必要です";
            myRank = 1;
        }
        else
        {
            string score = "";
            switch (onlineRanking.rankingType)
            {
                case NiftyNetwork.RANKING_KIND.WIN:
                    score = (int)myScore + "勝";
                    break;
                case NiftyNetwork.RANKING_KIND.SCORE_RATE:
                    // Formats to one decimal place, so 72.456 displays as 72.5.
                    score = string.Format("{0:f1}", myScore) + "点";
                    break;
            }

            numText.text = "あなたの順位：" + myRank + "位" + '\u3000' + score;
        }
        // The list y is set to myRank * 83. Rank 5 gives 415.
        onlineSetRanking.transform.localPosition = new Vector3(onlineSetRanking.transform.localPosition.x, myRank * 83, onlineSetRanking.transform.localPosition.z);
        scrollRect.decelerationRate = 0.135f;

        //タブ
        for (int i = 0; i < tabText.Length; i++)
        {
            // Tab i is highlighted when it equals (int)rankingType, so the tab order must match
            // RANKING_KIND. Other tabs are greyed.
            tabText[i].transform.parent.GetComponent<UnityEngine.UI.Image>().color = (int)onlineRanking.rankingType == i ? new Color(1, 1, 1, 1) : new Color(0.549f, 0.549f, 0.549f, 1);
            tabText[i].color = (int)onlineRanking.rankingType == i ? new Color(1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);
        }

        //日付
        dayText.text = "期間：" + onlineRanking.thisWeekStartData.ToString("yyyy年M月d日") + "〜" + onlineRanking.thisWeekStartData.AddDays(6.0f).ToString("M月d日");

        //戦績ランキング
        if (onlineRanking.rankingType == NiftyNetwork.RANKING_KIND.WIN)
        {
            winMessage.SetActive(true);
            scoreMessage.SetActive(false);
        }
        else
        {
            winMessage.SetActive(false);
            scoreMessage.SetActive(true);

        }
    }

    public void ShowUser(int index, int number)
    {
        Debug.Log("hoge_" + userList[index].schoolData.formationNo);
        user.Show(userList[index], number);

        // Stores the chosen user's school data as BATTLE_OPPONENT. ClickDetailButton later
        // requests that same data type.
        SchoolData.RestoreServerDatas(0, userList[index].schoolData.schoolName, userList[index].schoolData.uniformNo, userList[index].schoolData.formationNo, userList[index].schoolData.genderNo, userList[index].schoolData.teamData, userList[index].schoolData.foundationDay, userList[index].schoolData.address, userList[index].schoolData.tactics, userList[index].schoolData.totalWin, userList[index].schoolData.totalLose, userList[index].schoolData.totalDraw, SchoolData.DataType.BATTLE_OPPONENT);
    }

    //今日
    public void ClickToDayDaily()
    {
        if (updateInterval > 0)
        {
            return;
        }

        if (user.showFlg)
        {
            return;
        }

        onlineRanking.thisWeekFlg = true;
        onlineRanking.GetDairyRanking();
    }

    //前回
    public void ClickYesterdayDaily()
    {
        if (updateInterval > 0)
        {
            return;
        }

        if (user.showFlg)
        {
            return;
        }

        onlineRanking.thisWeekFlg = false;
        onlineRanking.GetDairyRanking();
    }

    //タブクリック
    public void ClickTab(int _type)
    {
        if (updateInterval > 0)
        {
            return;
        }

        if (user.showFlg)
        {
            return;
        }

        //すでに選択してるタブ
        if ((int)onlineRanking.rankingType == _type)
        {
            return;
        }


        // _type must be a valid RANKING_KIND value, because the tabs use its integer order.
        onlineRanking.rankingType = (NiftyNetwork.RANKING_KIND)_type;
        onlineRanking.GetDairyRanking();
    }

    public NiftyNetwork.RANKING_KIND GetRankType()
    {
        return onlineRanking.rankingType;
    }

    public void Show(int _add, float time = 0.0f)
    {
        if (!showOkFlg)
        {
            return;
        }

        Frame.SetActive(true);

        add = _add;

        deleteOkFlg = false;
        showOkFlg = false;

        // Locks the tabs, the period buttons and Update for 0.8 s after each open.
        updateInterval = 0.8f;

        // The dialog is active immediately. ShowInvoke then grows its x scale from 0 after the
        // given delay.
        Invoke("ShowInvoke", time);
        dialog.SetActive(true);
        Invoke("DeleteOk", 0.2f);
    }

    public void ShowInvoke()
    {
        dialog.transform.localScale = new Vector3(0, dialog.transform.localScale.y, dialog.transform.localScale.z);
        iTween.ScaleTo(dialog, iTween.Hash("x", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        dialog.SetActive(true);
        Invoke("DeleteOk", 0.2f);
    }

    private void DeleteOk()
    {
        deleteOkFlg = true;
    }

    public void Hide()
    {
        // Ignored until DeleteOk has run, and while a user dialog is open.
        if (!deleteOkFlg)
        {
            return;
        }

        if (user.showFlg)
        {
            return;
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        iTween.ScaleTo(dialog, iTween.Hash("x", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        Frame.SetActive(false);

        user.Hide();
        Invoke("HideInvoke", 0.3f);
        dialog.SetActive(false);

        showOkFlg = true;

        //スライドショー中に戻ってきたときにフレームが残るのを防ぐため
        scrollRect.StopMovement();

    }

    public void HideInvoke()
    {
        dialog.SetActive(false);

        showOkFlg = true;

        // Removes the whole dialog object, so it cannot be shown again afterwards.
        Destroy(this.gameObject);
    }

    public void ClickReturn()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        showOkFlg = true;
        // Destroy takes effect at the end of the frame, so the calls below still run.
        Destroy(this.gameObject);

        //オンラインランキング画面経由
        if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) == 0)
        {
            onlineRanking.ToMain();
        }
        //通常
        else
        {
            onlineRanking.ToTitle();
        }
    }

    public void ClickHelp()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        onlineRanking.ClickHelp();
    }

    public void ClickReward()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        onlineRanking.ClickReward();
    }

    //チーム詳細
    public void ClickDetailButton()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        CAC.SDD.OpenDialog(0, SchoolData.DataType.BATTLE_OPPONENT);
    }

    public bool IsShowHelp()
    {
        return onlineRanking.IsShowHelp();
    }

    public bool IsShowRankingRewardList()
    {
        return onlineRanking.IsShowRankingRewardList();
    }

    //プレポリ
    public void ClickPrivacyPolicy()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        // The page opens only while no network access is in progress.
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            return;
        }
        Application.OpenURL("https://mbaas.api.nifcloud.com/2013-09-01/applications/YOUR_APPLICATION_ID/publicFiles/agreement_all.html");
    }

    /// <summary>
    /// Must be called before Show(bool, …), which reads these values and may overwrite myRank.
    /// </summary>
    public void SetMyRankData(int _rank, double _score)
    {
        myRank = _rank;
        myScore = _score;
    }
}
