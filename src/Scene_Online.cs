/*
 * Drives the online lobby. On start it checks the server time and status, shows a failure,
 * version, message or stop dialog when needed, and otherwise picks the first screen among profile,
 * main and ranking. Each ToX method shows its target screen and hides the others with a fade time.
 * StateType records the screen chosen at start and selects the page ClickHelp opens. The back
 * action goes through LayerEnd, registered on enable. ToBattle stores fixed match settings and a
 * CPU strength drawn from win-rate weight tables, then counts the battle in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// オンラインシーンを管理するクラス
/// </summary>
public class Scene_Online : StateBaseClass
{
    /// <summary>
    /// ダイアログの状態
    /// </summary>
    public enum STATE_TYPE
    {
        /// <summary>何もしない</summary>
        NONE = 0,

        /// <summary>プロフィール</summary>
        PROFILE,

        /// <summary>対戦処理</summary>
        MAIN,

        /// <summary>対戦相手を選択</summary>
        SELECT,

        /// <summary>ランキング表示</summary>
        RANKING,

        /// <summary>編集</summary>
        EDIT
    }

    /// <summary>
    /// 現在のオンライン状態
    /// </summary>
    public STATE_TYPE StateType = STATE_TYPE.NONE;

    /// <summary>
    /// 前回のオンライン状態
    /// </summary>
    public STATE_TYPE StateTypeBefore = STATE_TYPE.NONE;

    /// <summary>プロフィール画面</summary>
    [SerializeField] private OnlineProfile onlineProfile;


    /// <summary>メイン画面</summary>
    [SerializeField] private OnlineMain onlineMain;


    /// <summary>セレクト画面</summary>
    [SerializeField] private OnlineSelect onlineSelect;


    /// <summary>ランキング画面</summary>
    [SerializeField] private OnlineRanking onlineRanking;

    /// <summary>対戦数を保存するキー</summary>
    private string PREF_BATTLE_CNT = "PREF_BATTLE_CNT";

    /// <summary>選択済みステージのリスト</summary>
    private static List<int[]> saveSelectStage = new List<int[]>();

    /// <summary>チュートリアルを見たかどうか</summary>
    public const string DEFINE_FIRST_HELP_PROFILE = "DEFINE_FIRST_HELP_PROFILE";

    /// <summary>チュートリアルを見たかどうか</summary>
    public const string DEFINE_FIRST_HELP_MAIN = "DEFINE_FIRST_HELP_MAIN";

    /// <summary>チュートリアルを見たかどうか</summary>
    public const string DEFINE_FIRST_HELP_RANKING = "DEFINE_FIRST_HELP_RANKING";

    /// <summary>ランキングを開いた状態か</summary>
    public const string DEFINE_OPEN_RANKING = "DEFINE_OPEN_RANKING";

    /// <summary>通信用の自分自身のデータ</summary>
    public OnlineUserData myData;

    /// <summary>通信用の対戦相手のデータ</summary>
    public OnlineUserData rivalData;

    /// <summary>アクセスに失敗したダイアログ</summary>
    public OnlineAccessFailedDialog accessFailedDialog;

    /// <summary>対戦ダイアログ</summary>
    public OnlineBattleDialog battleDialog;

    /// <summary>ポイントダイアログ</summary>
    public OnlinePointDialog pointDialog;

    /// <summary>編集ダイアログ</summary>
    public OnlineEditableDialog editableDialog;

    /// <summary>遊び方ダイアログ</summary>
    public OnlineHelpDialog helpDialog;

    /// <summary>サーバー情報ダイアログ</summary>
    public OnlineServerDialog serverDialog;

    /// <summary>ランキングダイアログ</summary>
    public OnlineRankingDialog rankingDialog;

    /// <summary>デバッグ対応</summary>
    public OnlineDebugAccessFailed debugFailed;

    /// <summary>
    /// Requests the ONLINE_BATTLE scene transition first; the screen is chosen inside the CallTime
    /// callback.
    /// </summary>
    private void Start()
    {
        //シーン遷移をさせておく
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT,
            false);

        //通信データを受け取り、通信が成功したか失敗したかを確認する。
        SingletonCustom<NiftyNetwork>.Instance.CallTime(_data =>
        {
            //1回しか表示されない用のフラグを作成しておく
            bool isFalse = false;

            //データが失敗した場合
            if (_data.result == NiftyNetwork.RESULT.FALSE && isFalse == false)
            {
                // On a network failure the TITLE-type failure dialog is shown and ToStart is not
                // reached.
                Debug.Log("通信失敗");
                accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
                isFalse = true;
                return;
            }

            //データが失敗した場合
            if (_data.result == NiftyNetwork.RESULT.OLD_VERSION)
            {
                // Each server result checked here shows its own dialog and returns, so ToStart
                // runs only when none of them match.
                Debug.Log("アップデートが必要");
                serverDialog.Show(OnlineServerDialog.DIALOG_TYPE.SERVER_VERSION,"");
                return;
            }

            //データが失敗した場合
            if (_data.result == NiftyNetwork.RESULT.SERVER_INFO)
            {
                Debug.Log("メッセージを表示:"+_data.serverData.message);
                // SERVER_INFO and SERVER_STOP pass the server's message text to the dialog, while
                // the version dialog gets an empty string.
                serverDialog.Show(OnlineServerDialog.DIALOG_TYPE.SERVER_MESSAGE,_data.serverData.message);
                return;
            }

            //データが失敗した場合
            if (_data.result == NiftyNetwork.RESULT.SERVER_STOP)
            {
                Debug.Log("ログインさせたくない");
                serverDialog.Show(OnlineServerDialog.DIALOG_TYPE.SERVER_ERROR, _data.serverData.message);
                return;
            }


            //データが成功した場合
            if (isFalse == true)
            {
                return;
            }

            Debug.Log("通信成功");
            // Any result other than the four checked ones counts as success.
            ToStart();
        });
        // Runs right after CallTime is issued, whatever its result.
        OnlineUserData.DefaultOpenAchieve();
    }


    /// <summary>
    /// Runs on every enable: registers LayerEnd as the current close callback, sets the main game
    /// mode to NETWORK and shows a bottom banner.
    /// </summary>
    private void OnEnable()
    {
        //レイヤー終了用処理を記載
        OpenLayer();
        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.NETWORK);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
    }

    /// <summary>
    /// レイヤーを終了させる
    /// </summary>
    /// <param name="_closeType"></param>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // The back action is dropped while a network access or a scene fade is in progress.
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
        {
            return;
        }

        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }


        // Checks run in priority order, and only the first active screen handles the action:
        // profile, then select, then main, then ranking.
        if (onlineProfile.IsActive())
        {
            onlineProfile.ClickReturn();
            return;
        }

        if (onlineSelect.IsActive() == true)
        {
            // Back from select returns to profile.
            ToProfile();
            return;
        }

        if (onlineMain.IsActive() == true)
        {
            // On main, an open battle dialog is closed first; with no dialog open, leaving for the
            // title happens only while IsEndFindRival returns false.
            if (battleDialog.IsShowDialog() == false)
            {
                if (onlineMain.IsEndFindRival() == false)
                {
                    this.ToTitle();
                }
            }
            else
            {
                battleDialog.Hide();
            }
        }
        else if (onlineRanking.IsActive() == true)
        {
            onlineRanking.ClickReturn();
        }
    }

    /// <summary>
    /// レイヤーを開く
    /// </summary>
    private void OpenLayer()
    {
        // Registers LayerEnd with the scene manager; IsActive compares against this same method.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(this.LayerEnd);
    }

    /// <summary>
    /// レイヤーがアクティブ状態か便利
    /// </summary>
    /// <returns></returns>
    private bool IsActive()
    {
        //表示したいレイヤー関数を探す
        if (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() != new SceneManager.LayerClose(this.LayerEnd))
        {
            // Delegate equality compares target and method, so a fresh LayerEnd delegate equals
            // the current callback only when this instance's LayerEnd is on top.
            return false;
        }

        return true;
    }


    /// <summary>
    /// スタート
    /// </summary>
    public void ToStart()
    {
        //未設定だったらプロフィールに飛ばす
        if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0)
        {
            // Not signed up yet: goes to ranking when DEFINE_OPEN_RANKING is 1, otherwise to
            // profile, with a hide time of 0 so the other screens vanish at once.
            if (PlayerPrefs.GetInt(DEFINE_OPEN_RANKING, 0) != 1)
            {
                StateType = STATE_TYPE.PROFILE;
                StateTypeBefore = STATE_TYPE.PROFILE;
                ToProfile(0f);
            }
            else
            {
                StateType = STATE_TYPE.RANKING;
                StateTypeBefore = STATE_TYPE.RANKING;
                ToRanking(0f);
            }

            return;
        }

        //毎週編集制御してあるからチェックする
        if (PlayerPrefs.GetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 1) == 0)
        {
            // Reached only when DEFINE_CHANGE_WEEK_SIGN_UP is 0 (it defaults to 1) and
            // PREF_CHANGE_WEEK_FLG is 0 or unset; otherwise control falls through to the
            // previous-scene check.
            if (PlayerPrefs.GetInt("PREF_CHANGE_WEEK_FLG", 0) == 0)
            {
                if (PlayerPrefs.GetInt(DEFINE_OPEN_RANKING, 0) != 1)
                {
                    //1回表示されるように
                    bool isFalse = false;
                    // Profile is shown only after login succeeds; on FALSE the failure dialog
                    // appears and no screen is chosen.
                    SingletonCustom<NiftyNetwork>.Instance.CallLogin(_data =>
                    {
                        //データが失敗した場合
                        if (_data.result == NiftyNetwork.RESULT.FALSE && isFalse == false)
                        {
                            accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
                            isFalse = true;
                            return;
                        }

                        if (isFalse == true)
                        {
                            return;
                        }

                        StateType = STATE_TYPE.PROFILE;
                        StateTypeBefore = STATE_TYPE.PROFILE;
                        ToProfile(0f);
                    });
                }
                else
                {
                    StateType = STATE_TYPE.RANKING;
                    StateTypeBefore = STATE_TYPE.RANKING;
                    ToRanking(0f);
                }

                return;
            }
        }

        //いずれかに当てはまったらプロフィールに
        if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT) == true
            || SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT) == true
            || (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.ITEM_SELECT) == true
                && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE) ==
                true)
            || (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.UNIFORM_SELECT) == true &&
                SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE) ==
                true))
        {
            //1回だけ通信できるように
            bool isFalse = false;
            // Returning from school edit, or from item or uniform select entered from the online
            // battle scene, logs in again and refreshes myData before showing profile.
            SingletonCustom<NiftyNetwork>.Instance.CallLogin(_data =>
            {
                //データが失敗した場合
                if (_data.result == NiftyNetwork.RESULT.FALSE && isFalse == false)
                {
                    accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
                    isFalse = true;
                    return;
                }

                if (isFalse == true)
                {
                    return;
                }

                //データを保存しておく
                myData.name = SingletonCustom<NiftyNetwork>.Instance.myData.schoolName;
                // Weekly wins and losses come from myWeeklyData; every other field comes from
                // NiftyNetwork's myData.
                myData.address = SingletonCustom<NiftyNetwork>.Instance.myData.address;
                myData.uniformNo = SingletonCustom<NiftyNetwork>.Instance.myData.uniformNo;
                myData.formationNo = SingletonCustom<NiftyNetwork>.Instance.myData.formationNo;
                myData.genderNo = SingletonCustom<NiftyNetwork>.Instance.myData.genderNo;
                myData.foundationDay = SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay;
                myData.teamData = SingletonCustom<NiftyNetwork>.Instance.myData.teamData;
                myData.totalWin= SingletonCustom<NiftyNetwork>.Instance.myData.totalWin;
                myData.totalLose= SingletonCustom<NiftyNetwork>.Instance.myData.totalLose;
                myData.totalDraw= SingletonCustom<NiftyNetwork>.Instance.myData.totalDraw;
                myData.weeklyWin= SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyWin;
                myData.weeklyLose= SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyLose;
                myData.tactics = SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
                myData.achieve1 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
                myData.achieve2 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
                myData.achieveLink = SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;

                StateType = STATE_TYPE.PROFILE;
                StateTypeBefore = STATE_TYPE.PROFILE;
                ToProfile(0f);
            });
        }
        //終わったらメインが表示される
        else
        {
            // Every other route lands on main.
            StateType = STATE_TYPE.MAIN;
            StateTypeBefore = STATE_TYPE.MAIN;
            ToMain(0f);
        }
    }


    /// <summary>
    /// プロフィールに移行する
    /// </summary>
    public void ToProfile(float time = 0.5f)
    {
        //表示するのプロフィール
        onlineProfile.Show();
        // The target screen is shown at once; time is the hide duration for the others, 0.5 by
        // default and 0 from ToStart.
        onlineMain.Hide(time);
        onlineSelect.Hide(time);
        onlineRanking.Hide(time);
    }

    /// <summary>
    /// メインに移行する
    /// </summary>
    public void ToMain(float time = 0.5f)
    {
        onlineMain.Show();

        onlineProfile.Hide(time);

        onlineSelect.Hide(time);
        onlineRanking.Hide(time);
    }

    /// <summary>
    /// セレクトに移行する
    /// </summary>
    public void ToSelect(float time = 0.5f)
    {
        //表示するのセレクト
        onlineSelect.Show();

        onlineProfile.Hide(time);
        onlineMain.Hide(time);
        onlineRanking.Hide(time);
    }
    /// <summary>
    /// ランキングに移行する
    /// </summary>
    public void ToRanking(float time = 0.5f)
    {
        //表示するのランキング
        onlineRanking.Show();
        onlineSelect.Hide(time);
        onlineProfile.Hide(time);
        onlineMain.Hide(time);
    }



    /// <summary>
    /// 編集画面に移行する
    /// </summary>
    public void ToEdit(float time = 0.5f)
    {
       // Hides all four screens and shows none; StateType is left unchanged.
       onlineRanking.Hide(time);
       onlineSelect.Hide(time);
       onlineProfile.Hide(time);
       onlineMain.Hide(time);
    }


    /// <summary>
    /// 戻るボタンでタイトルに飛ばす
    /// </summary>
    public void ToTitle()
    {
        // Uses the same guards as LayerEnd: nothing happens during a network access or a fade.
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
        {
            return;
        }

        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        onlineSelect.Hide(0.5f);
        onlineProfile.Hide(0.5f);
        onlineMain.Hide(0.5f);
        // The title transition is deferred by 0.4 s through Invoke by method name, so renaming
        // InvkeToTitle must keep this nameof reference in step.
        Invoke(nameof(InvkeToTitle), 0.4f);
    }

    /// <summary>
    /// タイトルにシーン遷移
    /// </summary>
    private void InvkeToTitle()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT,
            false);
    }

    /// <summary>
    /// バトルシーンに遷移する
    /// </summary>
    public void ToBattle()
    {
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
        {
            return;
        }

        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // Fixed match settings are written under MainGameMode.MAX: index 1 for swimmer count, 4
        // for event, 0 for pool size and 1 for distance.
        GameSaveData.SetIsVsCpu(true);
        GameSaveData.SetSelectSwimmersNumIndex(1, GameSaveData.MainGameMode.MAX);
        GameSaveData.SetSelectEventIndex(4, GameSaveData.MainGameMode.MAX);
        GameSaveData.SetSelectPoolSizeIndex(0, GameSaveData.MainGameMode.MAX);
        GameSaveData.SetSelectSwimmingDistanceIndex(1, GameSaveData.MainGameMode.MAX);
        // The area is random from 0 to GetStageNum() - 1, because the int overload of Random.Range
        // excludes its upper bound.
        GameSaveData.SetSelectArea(UnityEngine.Random.Range(0, SingletonCustom<StageListManager>.Instance.GetStageNum()),
            GameSaveData.MainGameMode.MAX);
        // The scene change is requested before the CPU strength and battle count are stored; the
        // rest of this method still runs in the same call.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false);
        //AIの強さ
        //勝率に応じてCPUの強さを決める
        //対戦数と勝率取得
        float winResult = SchoolData.GetCommonWinningPercentage(1, GameSaveData.MainGameMode.MAX);

        // rand runs from 0 to 99 inclusive and is compared with running sums of the chosen table's
        // weights.
        int rand = UnityEngine.Random.Range(0, 100);
        // The stored setting holds four ':'-separated tables of five ','-separated weights; any
        // segment count other than four falls back to the built-in tables.
        string[] data =
            PlayerPrefs.GetString("DEFINE_DIFFICULTY_DATA", "10,10,30,40,10:0,20,30,40,10:0,0,30,50,20:0,0,20,60,20")
                .Split(':');
        if (data == null || data.Length !=4 )
        {
            data = new[] {"10,10,30,40,10", "0,20,30,40,10", "0,0,30,50,20", "0,0,20,60,20" };
        }


        // Each table falls back to its default on its own when it lacks exactly five entries.
        // Table 0 serves win rates below 0.25, table 1 below 0.5, table 2 below 0.75 and table 3
        // the rest.
        string[] differenceClassMax =
        data[0].Split(',');
        if (differenceClassMax == null || differenceClassMax.Length !=5)
        {
            differenceClassMax = new[] {
                "10",
                 "10",
                 "30",
                 "40",
                 "10"
             };
        }

        string[] differenceClassMaxFif = data[1].Split(',');
        if (differenceClassMaxFif == null || differenceClassMaxFif.Length != 5)
        {
            differenceClassMaxFif = new[] {
                "0",
                 "20",
                 "30",
                 "40",
                 "10"
             };
        }

        string[] differenceClassMin = data[2].Split(',');
        if (differenceClassMin == null || differenceClassMin.Length != 5)
        {
            differenceClassMin = new[] {
                "0",
                 "0",
                 "30",
                 "50",
                 "20"
             };
        }

        string[] differenceClassMinFif = data[3].Split(',');
        if (differenceClassMinFif == null || differenceClassMinFif.Length != 5)
        {
            differenceClassMinFif= new[] {
                "0",
                 "0",
                 "20",
                 "60",
                 "20"
             };
        }

        // count holds the running sum of weights as the table is walked.
        int count = 0;
        //最初の3戦は普通の強さ
        if (PlayerPrefs.GetInt(PREF_BATTLE_CNT, 0) < 3)
        {
            // With fewer than three previous battles (stored count 0, 1 or 2), strength is always
            // COMMON and no draw is made.
            GameSaveData.SetCpuStrength(GameDataParams.AiStrength.COMMON);
        }
        else
        {
            //勝率に応じた確率テーブルを選ぶ
            string[] strengthTable;
            // The bounds are exclusive: a win rate of exactly 0.25 uses table 1, and exactly 0.75
            // uses table 3.
            if (winResult < 0.25f)
            {
                strengthTable = differenceClassMax;
            }
            else if (winResult < 0.5f)
            {
                strengthTable = differenceClassMaxFif;
            }
            else if (winResult < 0.75f)
            {
                strengthTable = differenceClassMin;
            }
            else
            {
                strengthTable = differenceClassMinFif;
            }

            // Picks the first index whose running sum reaches rand. Example: table 0,0,30,50,20
            // with rand 55 skips both zeros, sums to 30 at index 2 (55 > 30), then 80 at index 3,
            // so strength 3 is set.
            for (int i = 0; i < strengthTable.Length; i++)
            {
                // Zero weights are skipped, so a weight-0 index is never chosen, even when rand is
                // 0.
                if (int.Parse(strengthTable[i]) != 0)
                {
                    count += int.Parse(strengthTable[i]);
                    // When the weights sum to 100, every rand from 0 to 99 finds an index; with a
                    // smaller sum a high rand matches none, and the stored strength stays as it
                    // was.
                    if (rand <= count)
                    {
                        // Table position i is cast straight to AiStrength, so the order of weights
                        // must follow the enum.
                        GameSaveData.SetCpuStrength((GameDataParams.AiStrength) i);
                        break;
                    }
                }
            }

            //5戦目までは強さを抑える
            if (PlayerPrefs.GetInt(PREF_BATTLE_CNT, 0) < 5 )
            {
                // With a stored count of 3 or 4, any drawn strength of 4 or more is lowered to
                // STRONG.
                if (GameSaveData.GetCpuStrength() >=4)
                {
                    GameSaveData.SetCpuStrength(GameDataParams.AiStrength.STRONG);
                }
            }
        }

        // The counter rises on every call that passes the guards, including the first three COMMON
        // battles.
        PlayerPrefs.SetInt(PREF_BATTLE_CNT, PlayerPrefs.GetInt(PREF_BATTLE_CNT, 0) + 1);
    }

    /// <summary>
    /// 選択済みのステージと同じか確認する
    /// </summary>
    /// <param name="_areaNo"></param>
    /// <param name="_holeNo"></param>
    private bool IsSameCountFive(int _areaNo, int _holeNo)
    {
        // Linear search of the static list shared by all instances; each entry holds the area at
        // index 0 and the hole at index 1, and a match on both returns true.
        for (int i = 0; i < saveSelectStage.Count; i++)
        {
            if (saveSelectStage[i][0] == _areaNo)
            {
                if (saveSelectStage[i][1] == _holeNo)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 遊び方を表示する
    /// </summary>
    public void ClickHelp()
    {
        //SE再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
        // The help page follows StateType; NONE and EDIT open nothing, though the button sound
        // still plays.
        if (StateType == STATE_TYPE.PROFILE)
        {
            helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_PROFILE);
            // Profile input is disabled while its help page is open.
            this.onlineProfile.Interactable(false);
        }

        if (StateType == STATE_TYPE.MAIN)
        {
            helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
        }


        if (StateType == STATE_TYPE.RANKING)
        {
            helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING);
        }

        // Select reuses the profile help page but leaves the profile screen interactable.
        if (StateType == STATE_TYPE.SELECT)
        {
            helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_PROFILE);
        }
    }
}
