using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Fields are declared partly after the nested types and Awake. Awake must run before any Call
/// method, because it builds myData, the rival slots, the history lists and the two ranking caches
/// inside returnData that ShowDialog and GetWeeklyRankingAsync index into.
/// </summary>
public class NiftyNetwork : SingletonCustom<NiftyNetwork>
{
    /// <summary>
    /// There is one value per public Call method. AccessEnqueue expands each value into the
    /// ACCESS_KIND steps that actually run, and Retry expands again whichever value was last stored
    /// in NetworkKind. NONE has no case in AccessEnqueue and adds no step.
    /// </summary>
    public enum NETWORK_KIND
    {
        NONE,
        TIME,
        SIGN_UP,
        LOGIN,
        TAKE_OVER,
        UPDATE_USER_DATA,
        FIND_RIVAL,
        FIND_RIVAL_COMPETITION,
        BATTLE_RESULT,
        GET_PROFILE_RANKING,
        GET_WEEKLY_RANKING,
        REWARD_CHECK,
        NEW_USER_DATA,
    }

    /// <summary>
    /// The value is written as an int to the platform column and cast back by TeamData.Init. Awake
    /// picks it from Application.platform, and OTHER covers the editor and every runtime other than
    /// Android and iPhone.
    /// </summary>
    public enum PLATFORM
    {
        ANDROID = 0,
        iOS = 1,
        OTHER = 2,
    }

    /// <summary>
    /// WIN and SCORE_RATE also serve as indexes into the two-slot ranking caches of ReturnData, so
    /// only these two values may be passed to CallGetWeeklyRanking. MAX equals the slot count and
    /// would index past the end of both arrays.
    /// </summary>
    public enum RANKING_KIND
    {
        WIN = 0,
        SCORE_RATE = 1,

        MAX,
    }

    /// <summary>
    /// The callback receives a copy of the shared returnData once a request finishes. Its result
    /// field tells success apart from the different failure kinds, and the other fields hold
    /// whatever the steps of that request filled in.
    /// </summary>
    public delegate void CallBackData(NiftyNetwork.ReturnData value);

    /// <summary>
    /// AccessStart sets ACCESS while a request runs. FALSE is both the initial state and the
    /// failure state. While FALSE is set, AccessEnd returns at once, so a late network callback or
    /// a repeated timeout after a failure does nothing until the next AccessStart.
    /// </summary>
    public enum RESULT
    {
        ACCESS,
        FALSE,
        SUCCESS,
        OLD_VERSION,
        SERVER_INFO,
        SERVER_STOP,
        NOT_FOUND,
    }

    /// <summary>
    /// TimeAsync reads the status from the ServerData row as an int. OLD is also set locally there,
    /// when the server's version number is above NETWORK_VERSION.
    /// </summary>
    public enum SERVER_STATUS
    {
        NORMAL,
        INFO,
        STOP,
        OLD,
    }

    /// <summary>
    /// These are the steps AccessEnqueue can queue. A step stays at the head of the queue while its
    /// Async method runs, and AccessEnd removes it on SUCCESS or SERVER_INFO, so AccessPeek always
    /// shows the step in progress.
    /// </summary>
    public enum ACCESS_KIND
    {
        TIME,
        SIGN_UP,
        LOGIN,
        TAKE_OVER,
        UPDATE_USER_DATA,
        FIND_RIVAL,
        FIND_RIVAL_COMPETITION,
        BATTLE_WIN,
        BATTLE_LOSE,
        BATTLE_MY_RESULT,
        BATTLE_RIVAL_RESULT,
        SEND_PROFILE_RANKING,
        GET_PROFILE_RANKING,
        SEND_MY_WEEKLY_RANKING,
        SEND_RIVAL_WEEKLY_RANKING,
        GET_WEEKLY_RANKING,
        REWARD_CHECK,
        NEW_USER_DATA,
    }

    /// <summary>
    /// CallFindRivalCompetition stores this value in argData, but FindRivalCompetitionAsync
    /// branches on tournamentType, which TimeAsync reads from GameSaveData.
    /// </summary>
    public enum COMPETITION
    {
        PREFECTURAL,
        AREA,
        NATIONAL,
    }

    /// <summary>
    /// Holds the arguments of the pending request between a Call method and the Async step that
    /// reads them. Each Call method re-inits only its own sub-struct, so the others keep their last
    /// values; NewUserDataAsync, for one, reads updateUser as CallUpdateUserData last left it.
    /// </summary>
    private struct ArgData
    {
        public SignUp signUp;
        public TakeOver takeOver;
        public UpdateUser updateUser;
        public GetWeeklyRanking getWeeklyRanking;
        public FindRivalCompetition findRivalCompetition;
        public BattleResult battleResult;

        /// <summary>
        /// Awake calls this once. takeOver is not initialised here, so its string stays null until
        /// CallTakeOver runs takeOver.Init.
        /// </summary>
        public void Init()
        {
            signUp.Init();
            getWeeklyRanking.Init();
            updateUser.Init();
            findRivalCompetition.Init();
            battleResult.Init();
        }

        /// <summary>
        /// Mirrors the profile columns that SignUpAsync writes. noBattle goes only to the
        /// WeeklyData row; the UserData row always gets 0 for that column.
        /// </summary>
        public struct SignUp
        {
            public string schoolName;
            public int address;
            public int foundationDay;
            public string teamData;
            public int tactics;
            public int achieve1;
            public int achieve2;
            public int achieveLink;
            public int uniformNo;
            public int formationNo;
            public int genderNo;
            public int noBattle;

            public void Init()
            {
                schoolName = "";
                address = 0;
                foundationDay = 0;
                teamData = "";
                tactics = 0;
                achieve1 = 0;
                achieve2 = 0;
                achieveLink = 0;
                uniformNo = 0;
                formationNo = 0;
                genderNo = 0;
                noBattle = 0;
            }
        }

        public struct TakeOver
        {
            public string takeOverId;

            public void Init()
            {
                takeOverId = "";
            }
        }

        /// <summary>
        /// When editableTimeFlg is true (the Init default), UpdateUserDataAsync and
        /// NewUserDataAsync move the editable time to seven days after serverTime; when false, the
        /// stored time is left as it is.
        /// </summary>
        public struct UpdateUser
        {
            public bool editableTimeFlg;

            public void Init()
            {
                editableTimeFlg = true;
            }
        }

        /// <summary>
        /// nowData false selects the previous week. ShowDialog and GetWeeklyRankingAsync then use
        /// the Yesterday cache, and the score-rate ranking uses a fixed minimum of 21 battles.
        /// </summary>
        public struct GetWeeklyRanking
        {
            public bool nowData;
            public RANKING_KIND kind;

            public void Init()
            {
                nowData = true;
                kind = RANKING_KIND.WIN;
            }
        }

        public struct FindRivalCompetition
        {
            public COMPETITION compe;

            public void Init()
            {
                compe = COMPETITION.PREFECTURAL;
            }
        }

        /// <summary>
        /// result is seen from the caller's side; BattleRivalResultAsync swaps WIN and LOSE when it
        /// updates the rival's row. The two rate fields are only ever zeroed by Init, because
        /// CallBattleResult does not take them.
        /// </summary>
        public struct BattleResult
        {
            public BATTLE_RESULT result;
            public int myScore;
            public int myScoreRate;
            public int rivalScore;
            public int rivalScoreRate;

            public void Init()
            {
                result = global::NiftyNetwork.BATTLE_RESULT.WIN;
                myScore = 0;
                myScoreRate = 0;
                rivalScore = 0;
                rivalScoreRate = 0;
            }
        }
    }

    /// <summary>
    /// One entry of a ranking list; both halves are filled from the same WeeklyData row.
    /// </summary>
    public struct UserData
    {
        public TeamData schoolData;
        public WeeklyRankData weeklyData;

        public void Init(NCMB.NCMBObject _obj)
        {
            schoolData.Init(_obj);
            weeklyData.Init(_obj);
        }
    }

    /// <summary>
    /// Profile and lifetime totals of one school as read from a server row. myData, rivalData and
    /// the rivalDataList slots are reused and refreshed in place through Init, rather than rebuilt
    /// for each row.
    /// </summary>
    public struct TeamData
    {
        public string schoolId;
        public string schoolName;
        public int address;
        public int foundationDay;
        public string teamData;
        public int tactics;
        public int achieve1;
        public int achieve2;
        public int achieveLink;
        public int uniformNo;
        public int formationNo;
        public int genderNo;
        public int totalBattle;
        public int totalWin;
        public int totalLose;
        public int totalDraw;
        public System.DateTime editableTime;
        public System.DateTime loginTime;
        public PLATFORM platform;
        public int noBattle;
        public int ban;
        public float getPoint;
        public string takeoverId;
        public int battleChallenged;


        /// <summary>
        /// Copies only the columns that the row contains. A missing key leaves the field's previous
        /// value, so a reused slot can end up mixing data from two rows. takeoverId, getPoint and
        /// battleChallenged are not filled here. A present value that Convert cannot turn into the
        /// target type throws.
        /// </summary>
        public void Init(NCMB.NCMBObject _obj)
        {
            if (_obj.ContainsKey(FIELD_SCHOOL_ID)) schoolId = System.Convert.ToString(_obj[FIELD_SCHOOL_ID]);
            if (_obj.ContainsKey(FIELD_SCHOOL_NAME)) schoolName = System.Convert.ToString(_obj[FIELD_SCHOOL_NAME]);
            if (_obj.ContainsKey(FIELD_ADDRESS)) address = System.Convert.ToInt32(_obj[FIELD_ADDRESS]);
            if (_obj.ContainsKey(FIELD_FOUNDATION_DAY)) foundationDay = System.Convert.ToInt32(_obj[FIELD_FOUNDATION_DAY]);
            if (_obj.ContainsKey(FIELD_TEAM_DATA)) teamData = System.Convert.ToString(_obj[FIELD_TEAM_DATA]);
            if (_obj.ContainsKey(FIELD_TACTICS)) tactics = System.Convert.ToInt32(_obj[FIELD_TACTICS]);
            if (_obj.ContainsKey(FIELD_ACHIEVE1)) achieve1 = System.Convert.ToInt32(_obj[FIELD_ACHIEVE1]);
            if (_obj.ContainsKey(FIELD_ACHIEVE2)) achieve2 = System.Convert.ToInt32(_obj[FIELD_ACHIEVE2]);
            if (_obj.ContainsKey(FIELD_ACHIEVE_LINK)) achieveLink = System.Convert.ToInt32(_obj[FIELD_ACHIEVE_LINK]);
            if (_obj.ContainsKey(FIELD_UNIFORM_NO)) uniformNo = System.Convert.ToInt32(_obj[FIELD_UNIFORM_NO]);
            if (_obj.ContainsKey(FIELD_FORMATION_NO)) formationNo = System.Convert.ToInt32(_obj[FIELD_FORMATION_NO]);
            if (_obj.ContainsKey(FIELD_GENDER_NO)) genderNo = System.Convert.ToInt32(_obj[FIELD_GENDER_NO]);
            if (_obj.ContainsKey(FIELD_TOTAL_BATTLE)) totalBattle = System.Convert.ToInt32(_obj[FIELD_TOTAL_BATTLE]);
            if (_obj.ContainsKey(FIELD_TOTAL_WIN)) totalWin = System.Convert.ToInt32(_obj[FIELD_TOTAL_WIN]);
            if (_obj.ContainsKey(FIELD_TOTAL_LOSE)) totalLose = System.Convert.ToInt32(_obj[FIELD_TOTAL_LOSE]);
            if (_obj.ContainsKey(FIELD_TOTAL_DRAW)) totalDraw = System.Convert.ToInt32(_obj[FIELD_TOTAL_DRAW]);
            if (_obj.ContainsKey(FIELD_EDITABLE_TIME)) editableTime = System.Convert.ToDateTime(_obj[FIELD_EDITABLE_TIME]);
            if (_obj.ContainsKey(FIELD_LOGIN_TIME)) loginTime = System.Convert.ToDateTime(_obj[FIELD_LOGIN_TIME]);
            if (_obj.ContainsKey(FIELD_PLATFORM)) platform = (PLATFORM)System.Convert.ToInt32(_obj[FIELD_PLATFORM]);
            if (_obj.ContainsKey(FIELD_NO_BATTLE)) noBattle = System.Convert.ToInt32(_obj[FIELD_NO_BATTLE]);
            if (_obj.ContainsKey(FIELD_BAN)) ban = System.Convert.ToInt32(_obj[FIELD_BAN]);
        }
    }

    /// <summary>
    /// Weekly counters of one school for the week held in weeklyNum. oldData 1 marks a row that has
    /// been replaced by a row for a later week. Queries for live rows filter on oldData 0.
    /// </summary>
    public struct WeeklyRankData
    {
        public int weeklyNum;
        public int weeklyBattle;
        public int weeklyWin;
        public int weeklyLose;
        public int weeklyDraw;
        public int weeklyScore;
        public double weeklyScoreRate;
        public int weeklyBatterData;
        public int weeklyBattingNum;
        public int weeklyBattingAVG;
        public int oldData;
        /// <summary>
        /// Follows the same rule as TeamData.Init: only keys present in the row are copied. The
        /// three batter fields are not filled by this method.
        /// </summary>
        public void Init(NCMB.NCMBObject _obj)
        {
            if (_obj.ContainsKey(FIELD_WEEKLY_NUM)) weeklyNum = System.Convert.ToInt32(_obj[FIELD_WEEKLY_NUM]);
            if (_obj.ContainsKey(FIELD_WEEKLY_BATTLE)) weeklyBattle = System.Convert.ToInt32(_obj[FIELD_WEEKLY_BATTLE]);
            if (_obj.ContainsKey(FIELD_WEEKLY_WIN)) weeklyWin = System.Convert.ToInt32(_obj[FIELD_WEEKLY_WIN]);
            if (_obj.ContainsKey(FIELD_WEEKLY_LOSE)) weeklyLose = System.Convert.ToInt32(_obj[FIELD_WEEKLY_LOSE]);
            if (_obj.ContainsKey(FIELD_WEEKLY_DRAW)) weeklyDraw = System.Convert.ToInt32(_obj[FIELD_WEEKLY_DRAW]);
            if (_obj.ContainsKey(FIELD_WEEKLY_SCORE)) weeklyScore = System.Convert.ToInt32(_obj[FIELD_WEEKLY_SCORE]);
            if (_obj.ContainsKey(FIELD_WEEKLY_SCORE_RATE)) weeklyScoreRate = System.Convert.ToDouble(_obj[FIELD_WEEKLY_SCORE_RATE]);
            if (_obj.ContainsKey(FIELD_OLD_DATA)) oldData = System.Convert.ToInt32(_obj[FIELD_OLD_DATA]);
        }
    }

    /// <summary>
    /// Plain index/count pair; Init just stores both arguments.
    /// </summary>
    public struct ProfileData
    {
        public int index;
        public int count;

        public void Init(int _index, int _count)
        {
            index = _index;
            count = _count;
        }
    }

    /// <summary>
    /// The single result object shared by all requests. It lives in a field and reaches callbacks
    /// as a copy, but the arrays inside it (the ranking caches and rankArray) are references, so
    /// every copy points at the same array contents.
    /// </summary>
    public struct ReturnData
    {
        public RESULT result;

        // 各種データ
        public ServerData serverData;
        public ProfileRanking profileRanking;
        public DailyRanking dailyRanking;
        public DailyRanking[] dailyRankingBackUp;
        public DailyRanking[] dailyRankingBackUpYesterday;
        public Reward reward;

        /// <summary>
        /// Sets result to FALSE, which keeps AccessEnd inert until AccessStart marks an access.
        /// Each cache array has one slot per ranking kind, and enable false in a slot makes
        /// ShowDialog treat it as a miss.
        /// </summary>
        public void Init()
        {
            result = global::NiftyNetwork.RESULT.FALSE;
            serverData.Init();
            dailyRankingBackUp = new global::NiftyNetwork.ReturnData.DailyRanking[2];
            dailyRankingBackUpYesterday = new global::NiftyNetwork.ReturnData.DailyRanking[2];

            for (int i = 0; i < 2; i++)
            {
                dailyRankingBackUp[i].enable = false;
                dailyRankingBackUpYesterday[i].enable = false;
            }
        }

        public struct ServerData
        {
            public int version;
            public string message;
            public SERVER_STATUS status;

            public int appNum;
            public int appTextNum;
            public int nativeNum;
            public string showAppData;
            public string showNativeData;
            public string difficultyData;

            /// <summary>
            /// Baseline values. TimeAsync resets to these before it overwrites every field from the
            /// ServerData row on each TIME step.
            /// </summary>
            public void Init()
            {
                version = 1;
                message = "";
                status = SERVER_STATUS.NORMAL;

                appNum = 0;
                appTextNum = 0;
                nativeNum = 0;

                showAppData = "";
                showNativeData = "";

                difficultyData = "";
            }
        }

        /// <summary>
        /// addressRankArray is sized to the first dimension of NetworkFieldList.AddressList; Init
        /// leaves courseRankArray null.
        /// </summary>
        public struct ProfileRanking
        {
            public ProfileData[] addressRankArray;
            public ProfileData[] courseRankArray;
            public int addressRankAll;
            public int courseRankAll;

            public void Init()
            {
                addressRankArray = new global::NiftyNetwork.ProfileData[global::NetworkFieldList.AddressList.GetLength(0)];
                addressRankAll = 0;
                courseRankAll = 0;
            }
        }

        /// <summary>
        /// rankArray[0] holds rank 1. myRank 9999 means the own school was not found.
        /// GetWeeklyRankingAsync may later set myRank to a counted rank (rows ahead + 1) or to a
        /// negative battle shortfall.
        /// </summary>
        public struct DailyRanking
        {
            public UserData[] rankArray;
            public System.DateTime startDate;
            public System.DateTime endDate;
            public int myRank;
            public double myScore;
            public bool enable;

            public void Init(int _count)
            {
                rankArray = new global::NiftyNetwork.UserData[_count];
                startDate = new System.DateTime();
                endDate = new System.DateTime();
                myRank = 9999;
                myScore = 0;
                enable = false;
            }
        }

        /// <summary>
        /// 9999 in winNum or scoreNum means the school was not among the previous week's listed
        /// entries. RewardCheckAsync sets changeWeekly to true when it runs.
        /// </summary>
        public struct Reward
        {
            public bool changeWeekly;
            public int winNum;
            public int scoreNum;

            public void Init()
            {
                changeWeekly = false;
                winNum = 9999;
                scoreNum = 9999;
            }
        }
    }

    /// <summary>
    /// A clock anchored to server time. StartClock sets startClockTime from a row's update time and
    /// startRealTime from Time.time, and FixedUpdate derives clockTime from the real time that has
    /// passed since. Example: a clock started at 12:00:00 with Time.time 30 reads 12:01:05 when
    /// Time.time reaches 95.
    /// </summary>
    public struct Clock
    {
        public bool startClockFlg;

        public System.DateTime clockTime;
        public System.DateTime startClockTime;
        public float startRealTime;
        public System.DateTime clockTimeLast;

        public StaminaClock staminaClock;

        /// <summary>
        /// Until the first StartClock, clockTime is the device's local time at Awake and does not
        /// advance, because startClockFlg is false.
        /// </summary>
        public void Init()
        {
            startClockFlg = false;
            clockTime = System.DateTime.Now;
            startClockTime = new System.DateTime();
            startRealTime = 0;
            clockTimeLast = System.DateTime.Now;
            staminaClock.Init();
        }

        /// <summary>
        /// Tracks stamina healing against clockTime: one unit per 10-minute healTimeSpan since
        /// startHealTime. startHealFlg false means no healing is pending, and then StaminaHeal and
        /// StaminaHealed do nothing.
        /// </summary>
        public struct StaminaClock
        {
            public System.TimeSpan healTimeSpan;
            public System.DateTime startHealTime;
            public bool startHealFlg;

            public void Init()
            {
                healTimeSpan = new System.TimeSpan(0, 10, 0);
                startHealTime = new System.DateTime();
                startHealFlg = false;
            }
        }
    }

    /// <summary>
    /// Must run before any request. On first run it creates and stores a school id and a takeover
    /// code, and it then reads both back from PlayerPrefs. It also allocates the eight rival slots
    /// and the empty lists, sets up argData, returnData and the clock, and loads the three history
    /// lists from PlayerPrefs.
    /// </summary>
    public void Awake()
    {
        // An empty stored school id is the first-run test. An existing id is never regenerated
        // here; only DataReset and ChangeId replace it.
        if (PlayerPrefs.GetString(DEFINE_SCHOOL_ID, "") == "")
        {
            // CHALLENGED_MAX is 20, so the school id gets 20 characters, while the takeover code
            // gets 10.
            schoolId = GenerateId(CHALLENGED_MAX);
            takeoverId = GenerateId(10);

            PlayerPrefs.SetString(DEFINE_SCHOOL_ID, schoolId);
            PlayerPrefs.SetString(DEFINE_TAKEOVER_ID, takeoverId);
            PlayerPrefs.Save();
        }
        // Reading the ids back means the values in use are always the stored ones, whether they
        // were just written or came from an earlier run.
        schoolId = PlayerPrefs.GetString(DEFINE_SCHOOL_ID, "");
        takeoverId = PlayerPrefs.GetString(DEFINE_TAKEOVER_ID, "");

        myData = new TeamData();
        rivalData = new TeamData();
        // Eight slots hold tournament rivals. The shown search code fills at most seven of them,
        // except the prefectural branch, which fills all eight when it adds dummies.
        rivalDataList = new global::NiftyNetwork.TeamData[8];
        myObject = null;
        rivalObject = null;
        findStageObjectList = new List<NCMB.NCMBObject>();

        if (Application.platform == RuntimePlatform.Android)
        {
            myData.platform = PLATFORM.ANDROID;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            myData.platform = PLATFORM.iOS;
        }
        else
        {
            myData.platform = PLATFORM.OTHER;
        }
        argData.Init();
        returnData.Init();
        clock.Init();

        // Before a sign-up, login or take-over step runs TeamData.Init on a row, myData knows only
        // its school id, its cached address and its platform.
        myData.schoolId = schoolId;
        myData.address = PlayerPrefs.GetInt(DEFINE_SCHOOL_ADDRESS, 0);

        // battleIdList and battleTimeList are parallel lists: entry i of one belongs with entry i
        // of the other, and every add and prune in this class touches both lists together.
        battleIdList = PlayerPrefsUtility.LoadList<string>(DEFINE_BATTLE_ID_LIST);
        battleTimeList = PlayerPrefsUtility.LoadList<System.DateTime>(DEFINE_BATTLE_TIME_LIST);
        tournamentIdList = PlayerPrefsUtility.LoadList<string>(DEFINE_TOURNAMENT_ID_LIST);

        // The settings stay off between accesses; AccessStart turns them on before it dispatches a
        // step.
        ncmbSettings.enabled = false;
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Gives the device a new 20-character school id and keeps its takeover code. It also resets
    /// the stored heal start to the default-DateTime string, which StaminaDown reads as unset.
    /// DEFINE_SIGN_UP is written as 0 and then 1, so it ends at 1.
    /// </summary>
    public void DataReset()
    {
        PlayerPrefs.SetInt(DEFINE_SIGN_UP, 0);
        PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, new System.DateTime().ToString());
        schoolId = GenerateId(CHALLENGED_MAX);
        PlayerPrefs.SetString(DEFINE_SCHOOL_ID, schoolId);
        PlayerPrefs.SetInt(DEFINE_SIGN_UP, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// TimeAsync reports OLD_VERSION only when the server's version number is strictly greater than
    /// this value. Example: a server value of 7 against 6 stops the request, while 6 or lower lets
    /// it go on.
    /// </summary>
    private int NETWORK_VERSION = 6;
    /// <summary>
    /// Holds the steps of the current request, head first. On failure and suspension the queue is
    /// replaced by a new instance rather than cleared, so anything read from the old instance no
    /// longer reflects the pending steps.
    /// </summary>
    public Queue<ACCESS_KIND> AccessQueue = new Queue<ACCESS_KIND>();
    private string schoolId = "";
    private string takeoverId = "";
    /// <summary>
    /// MAX is the no-tournament value: while it is set, FindRivalCompetitionAsync reports success
    /// at once without touching rivalDataList. Each successful TIME step refreshes this field from
    /// GameSaveData.
    /// </summary>
    private GameSaveData.TournamentType tournamentType = GameSaveData.TournamentType.MAX;
    /// <summary>
    /// FindRivalAsync skips rival rows whose battleChallenged is 20 or more. The same constant also
    /// sets the length of the school ids made in Awake and DataReset.
    /// </summary>
    public const int CHALLENGED_MAX = 20;
    /// <summary>
    /// School ids of recent opponents. FindRivalAsync excludes them, and TimeAsync drops entries
    /// whose time is more than one hour before serverTime.
    /// </summary>
    private List<string> battleIdList = new List<string>();
    private List<System.DateTime> battleTimeList = new List<System.DateTime>();
    /// <summary>
    /// Ids of schools already drawn in the current tournament series. Only the prefectural branch
    /// clears the list; the regional and national branches append to it and exclude its ids, and
    /// every draw saves it to PlayerPrefs.
    /// </summary>
    private List<string> tournamentIdList = new List<string>();
    private const string DEFAULT_USER_ID = "none";
    /// <summary>
    /// PlayerPrefs keys. DEFINE_WEEK_NUM holds the last week that a sign-up or reward check
    /// acknowledged, and comparing it with CheckWeeklyNum detects a change of week.
    /// DEFINE_WEEKLY_NUM is rewritten by every call to CheckWeeklyNum.
    /// </summary>
    public const string DEFINE_SIGN_UP = "DEFINE_SIGN_UP";
    public const string DEFINE_SCHOOL_ID = "DEFINE_SCHOOL_ID";
    public const string DEFINE_TAKEOVER_ID = "DEFINE_TAKEOVER_ID";
    public const string DEFINE_SCHOOL_NAME = "DEFINE_SCHOOL_NAME";
    public const string DEFINE_SCHOOL_ADDRESS = "DEFINE_SCHOOL_ADDRESS";
    public const string DEFINE_WEEKLY_NUM = "DEFINE_WEEKLY_NUM";
    public const string DEFINE_WEEKLY_NUM_BEFORE = "DEFINE_WEEKLY_NUM_BEFORE";
    public const string DEFINE_START_HEAL_TIME = "DEFINE_START_HEAL_TIME";
    public const string DEFINE_BATTLE_ID_LIST = "DEFINE_BATTLE_ID_LIST";
    public const string DEFINE_BATTLE_TIME_LIST = "DEFINE_BATTLE_TIME_LIST";
    public const string DEFINE_TOURNAMENT_ID_LIST = "DEFINE_TOURNAMENT_ID_LIST";
    public const string DEFINE_WEEK_NUM = "DEFINE_WEEK_NUM";
    public const string DEFINE_MY_RANK_DATA = "DEFINE_MY_RANK_DATA";
    public const string DEFINE_CHANGE_WEEK_SIGN_UP = "DEFINE_CHANGE_WEEK_SIGN_UP";
    public const string DEFINE_DIFFICULTY_DATA = "DEFINE_DIFFICULTY_DATA";

    /// <summary>
    /// Column names shared by the server classes WeeklyData and UserData. Both classes carry the
    /// same set of columns, which lets LoginAsync copy a row from one class to the other key by
    /// key.
    /// </summary>
    public const string FIELD_OBJECT_ID = "objectId";
    public const string FIELD_SCHOOL_ID = "schoolId";
    public const string FIELD_SCHOOL_NAME = "schoolName";
    public const string FIELD_ADDRESS = "address";
    public const string FIELD_FOUNDATION_DAY = "foundationDay";
    public const string FIELD_TEAM_DATA = "teamData";
    public const string FIELD_BATTER_DATA = "batterData";
    public const string FIELD_BATTING_NUM = "battingNum";
    public const string FIELD_BATTING_AVG = "battingAVG";
    public const string FIELD_TACTICS = "tactics";
    public const string FIELD_ACHIEVE1 = "achieve1";
    public const string FIELD_ACHIEVE2 = "achieve2";
    public const string FIELD_ACHIEVE_LINK = "achieveLink";
    public const string FIELD_UNIFORM_NO = "uniformNo";
    public const string FIELD_FORMATION_NO = "formationNo";
    public const string FIELD_GENDER_NO = "genderNo";
    public const string FIELD_TOTAL_BATTLE = "totalBattle";
    public const string FIELD_TOTAL_WIN = "totalWin";
    public const string FIELD_TOTAL_LOSE = "totalLose";
    public const string FIELD_TOTAL_DRAW = "totalDraw";
    public const string FIELD_TOTAL_SCORE = "totalScore";
    public const string FIELD_EDITABLE_TIME = "editableTime";
    public const string FIELD_LOGIN_TIME = "loginTime";
    public const string FIELD_PLATFORM = "platform";
    public const string FIELD_NO_BATTLE = "noBattle";
    public const string FIELD_BAN = "ban";
    public const string FIELD_GEO_POINT = "geoPoint";
    public const string FIELD_TAKEOVER_ID = "takeoverId";
    public const string FIELD_BATTLE_CHALLENGED = "battleChallenged";

    public const string FIELD_WEEKLY_NUM = "weeklyNum";
    public const string FIELD_WEEKLY_BATTLE = "weeklyBattle";
    public const string FIELD_WEEKLY_WIN = "weeklyWin";
    public const string FIELD_WEEKLY_LOSE = "weeklyLose";
    public const string FIELD_WEEKLY_DRAW = "weeklyDraw";
    public const string FIELD_WEEKLY_SCORE = "weeklyScore";
    public const string FIELD_WEEKLY_SCORE_RATE = "weeklyScoreRate";
    public const string FIELD_OLD_DATA = "oldData";

    /// <summary>
    /// Tie-break columns. The ranking queries sort ascending on them after the main key, so of two
    /// equal scores the one reached earlier ranks higher.
    /// </summary>
    public const string FIELD_WEEKLY_WIN_TIME = "weeklyWinTime";
    public const string FIELD_WEEKLY_SCORE_TIME = "weeklyScoreTime";
    public const string FIELD_WEEKLY_SCORE_RATE_TIME = "weeklyScoreRateTime";
    public const string FIELD_DAY = "day";
    public const string FIELD_MONTH = "month";
    public const string FIELD_COUNTRY = "country";
    public const string FIELD_DIFFICULTY_DATA = "difficultyData";

    /// <summary>
    /// AccessInit sets this, and it stays after the access ends, so Retry can hand the same
    /// callback to the repeated request.
    /// </summary>
    private CallBackData callbackData;
    /// <summary>
    /// Seconds the current access has been running, advanced in FixedUpdate while accessFlg is set.
    /// Above 15 it forces a failure, and _CallbackData uses it to stretch very short accesses to at
    /// least 0.4 s.
    /// </summary>
    private float accessWaitTime;

    /// <summary>
    /// AccessStart passes the negated value to accessDialog.Show. Among the Call methods, only
    /// CallFindRival sets it false.
    /// </summary>
    public bool popNaiveAd;
    /// <summary>
    /// The own server row that updates and battle results are written to. Sign-up, login and
    /// take-over set it, and it is replaced when a new week's row is created. UpdateUserDataAsync,
    /// NewUserDataAsync and BattleMyResultAsync expect it to be set already.
    /// </summary>
    private NCMB.NCMBObject myObject;

    /// <summary>
    /// FindRivalAsync sets this, and BattleRivalResultAsync replaces it with the new week's row
    /// when it creates one; the rival's result is written to it.
    /// </summary>
    private NCMB.NCMBObject rivalObject;
    public List<NCMB.NCMBObject> findStageObjectList;
    /// <summary>
    /// True from AccessInit until just before the callback runs. A callback that starts another
    /// request sets it again, which keeps the dialog visible for that request.
    /// </summary>
    private bool accessFlg = false;

    /// <summary>
    /// Start of week 0. A week number counts whole seven-day blocks of clockTime from this date,
    /// and week n starts at this date plus 7·n days.
    /// </summary>
    private DateTime weeklyDefaultDate = new DateTime(2017, 6, 6);
    /// <summary>
    /// The last server time set by StartClock. Sign-up, login, take-over and profile updates stamp
    /// rows with it, so they need a TIME step earlier in the same request or session.
    /// </summary>
    private System.DateTime serverTime;
    private System.DateTime battleLastTime;
    /// <summary>
    /// CheckWeeklyNum rewrites this on every call from the current clockTime.
    /// </summary>
    public int weeklyNum = 0;
    public System.DateTime weeklyStartDate;
    /// <summary>
    /// TimeAsync and GetWeeklyRankingAsync set this when the week they compute differs from
    /// DEFINE_WEEK_NUM. A week change stops GetWeeklyRankingAsync from running its extra count
    /// query.
    /// </summary>
    private bool changeWeekly = false;
    /// <summary>
    /// Hours added to every server time in StartClock. The shift moves clockTime and therefore the
    /// week number as well.
    /// </summary>
    [SerializeField] private int debugAddHour;

    /// <summary>
    /// Addresses for the regional draw, rebuilt by SearchRivalList; entry k is the address searched
    /// for rival slot k.
    /// </summary>
    private List<int> searchList = new List<int>();
    /// <summary>
    /// Set false by the first AccessInit, so only the session's first access gets the extra second
    /// of allowance.
    /// </summary>
    private bool firstAccessFlg = true;

    /// <summary>
    /// Address codes grouped into the AREA regions, listed in AREA order. CheckArea searches the
    /// groups in that order and stops at the first hit, so an address belongs to one region only.
    /// CheckAreaAddress and SearchRivalList read the same arrays.
    /// </summary>
    private int[] touhoku = new[] { 0, 1, 2, 3, 4, 5, 6 };
    private int[] kantou = new[] { 7, 8, 9, 10, 11, 12, 13, 18 };
    private int[] hokusinetu = new[] { 15, 16, 17, 19, 14 };
    private int[] toukai = new[] { 22, 20, 23, 21 };
    private int[] kinki = new[] { 26, 25, 27, 28, 24, 29 };
    private int[] tyugoku = new[] { 30, 31, 32, 33, 34 };
    private int[] sikoku = new[] { 35, 36, 37, 38 };
    private int[] kyusyu = new[] { 39, 40, 41, 42, 43, 44, 45, 46 };

    /// <summary>
    /// One value per address group above, in the same order. CheckArea returns the first value,
    /// TOUHOKU, for an address that no group lists.
    /// </summary>
    public enum AREA
    {
        TOUHOKU,
        KANTOU,
        HOKUSINETU,
        TOUKAI,
        KINKI,
        TYUGOKU,
        SIKOKU,
        KYUSYU
    }

    /// <summary>
    /// Enabled only while a step is being dispatched; Awake and AccessEnd switch it off.
    /// </summary>
    [SerializeField] private NCMB.NCMBSettings ncmbSettings;
    /// <summary>
    /// When this serialized reference is null, ShowDialog and _CallbackData look the dialog up with
    /// FindObjectOfType.
    /// </summary>
    [SerializeField] private OnlineAccessDialog accessDialog;

    /// <summary>
    /// The outcome from the caller's side. BattleRivalResultAsync mirrors it for the rival: WIN
    /// counts as a loss for the rival, LOSE as a win, and DRAW stays DRAW.
    /// </summary>
    public enum BATTLE_RESULT
    {
        WIN,
        LOSE,
        DRAW,
    }

    /// <summary>
    /// Compares with a chain of Comparisons: the first one that returns non-zero decides, and 0
    /// results only when all of them tie or the chain is empty. Example: with (wins descending,
    /// time ascending), two entries with 5 wins each are ordered by time.
    /// </summary>
    private class MultiKeyComp<T> : IComparer<T>
    {
        private Comparison<T>[] comps;

        public MultiKeyComp(params Comparison<T>[] c)
        {
            comps = c;
        }
        /// <summary>
        /// c keeps the last comparison's value, so after a full tie the result is 0.
        /// </summary>
        public int Compare(T x, T y)
        {
            int c = 0;
            foreach (Comparison<T> comp in comps)
                if ((c = comp(x, y)) != 0) break;
            return c;
        }
    }

    /// <summary>
    /// The request kind last passed to AccessEnqueue. ShowDialog branches on it to detect cached
    /// rankings, and Retry queues it again.
    /// </summary>
    public NETWORK_KIND NetworkKind;
    private ArgData argData;
    public TeamData myData;
    public WeeklyRankData myWeeklyData;
    public TeamData rivalData;
    public WeeklyRankData rivalWeeklyData;
    /// <summary>
    /// Tournament rivals per slot. SetRivalDataCompetition copies one slot into rivalData, and
    /// DummyData checks the names in all slots, including entries left from earlier draws.
    /// </summary>
    public TeamData[] rivalDataList;
    private ReturnData returnData;
    /// <summary>
    /// See the Clock type: StartClock anchors it and FixedUpdate advances it.
    /// </summary>
    private Clock clock;
    /// <summary>
    /// Row limit of the ranking queries. It is also the size a current-week ranking must reach
    /// before GetWeeklyRankingAsync counts the rows ahead of a school outside the list.
    /// </summary>
    private int RANKING_DISP_MAX = 300;

    /// <summary>
    /// Advances clockTime from real elapsed time and enforces the access timeout. Inside
    /// FixedUpdate, Time.deltaTime is the fixed step. After a timeout the counter stays above 15
    /// until the next AccessInit, so AccessEnd(FALSE) is called each step but returns at once
    /// because result is already FALSE.
    /// </summary>
    private void FixedUpdate()
    {
        if (clock.startClockFlg)
        {
            clock.clockTime = clock.startClockTime.AddSeconds(Time.time - clock.startRealTime);
        }

        if (accessFlg)
        {
            accessWaitTime += Time.deltaTime;
        }

        // Example: a normal access fails after about 15 s of fixed steps, while the first access
        // of the session starts at -1 and fails after about 16 s.
        if (accessWaitTime > 15.0f)
        {
            AccessEnd(RESULT.FALSE);
        }
    }

    /// <summary>
    /// Appends the steps for kind to whatever is already queued and records kind in NetworkKind.
    /// Several kinds lead with TIME so that the server status, serverTime, the clock and the week
    /// number are fresh before the main step; the others rely on state left by earlier requests.
    /// </summary>
    private void AccessEnqueue(NETWORK_KIND kind)
    {
        NetworkKind = kind;

        switch (NetworkKind)
        {
            case (NETWORK_KIND.TIME):
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                break;
            case (NETWORK_KIND.SIGN_UP):
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                AccessQueue.Enqueue(ACCESS_KIND.SIGN_UP);
                break;
            case (NETWORK_KIND.LOGIN):
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                AccessQueue.Enqueue(ACCESS_KIND.LOGIN);
                break;
            case (NETWORK_KIND.TAKE_OVER):
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                AccessQueue.Enqueue(ACCESS_KIND.TAKE_OVER);
                break;
            case (NETWORK_KIND.UPDATE_USER_DATA):
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                AccessQueue.Enqueue(ACCESS_KIND.UPDATE_USER_DATA);
                break;
            case (NETWORK_KIND.FIND_RIVAL):
                AccessQueue.Enqueue(ACCESS_KIND.FIND_RIVAL);
                break;
            case (NETWORK_KIND.FIND_RIVAL_COMPETITION):
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                AccessQueue.Enqueue(ACCESS_KIND.FIND_RIVAL_COMPETITION);
                break;
            // The own row goes first, then the rival's. If the first step fails the queue is
            // cleared, so the rival's row is updated only after the own row was saved.
            case (NETWORK_KIND.BATTLE_RESULT):
                AccessQueue.Enqueue(ACCESS_KIND.BATTLE_MY_RESULT);
                AccessQueue.Enqueue(ACCESS_KIND.BATTLE_RIVAL_RESULT);
                break;
            case (NETWORK_KIND.GET_PROFILE_RANKING):
                AccessQueue.Enqueue(ACCESS_KIND.GET_PROFILE_RANKING);
                break;
            case (NETWORK_KIND.GET_WEEKLY_RANKING):
                AccessQueue.Enqueue(ACCESS_KIND.GET_WEEKLY_RANKING);
                break;
            case (NETWORK_KIND.REWARD_CHECK):
                AccessQueue.Enqueue(ACCESS_KIND.REWARD_CHECK);
                break;
            case (NETWORK_KIND.NEW_USER_DATA):
                AccessQueue.Enqueue(ACCESS_KIND.NEW_USER_DATA);
                break;
        }

        // Logs the queued steps, one per line, for the debug console.
        var arr = AccessQueue.ToArray();
        string str = "";
        for (int i = 0; i < AccessQueue.Count; i++)
        {
            str += arr[i] + "\n";
        }
        Debug.Log(str);
    }

    [SerializeField] private bool debugError;
    /// <summary>
    /// With debugError set, AccessStart skips the network, and this coroutine fails the access
    /// after one second so the failure path can be exercised.
    /// </summary>
    private IEnumerator _DebugError()
    {
        yield return new WaitForSeconds(1f);
        AccessEnd(RESULT.FALSE);
        yield break;
    }

    /// <summary>
    /// Marks returnData as in flight, which re-arms AccessEnd. It then either serves a cached
    /// ranking or starts the step at the head of the queue. AccessEnd also calls it to chain the
    /// next step.
    /// </summary>
    private void AccessStart()
    {
        returnData.result = RESULT.ACCESS;

        if (debugError)
        {
            StartCoroutine(_DebugError());
            return;
        }
        ncmbSettings.enabled = true;
        if (ShowDialog())
        {
            StartAccess();
        }
        else
        {
            // 完了
            AccessEnd(RESULT.SUCCESS);
        }
    }

    /// <summary>
    /// Returns false only for a weekly ranking request whose cache slot is enabled; it then copies
    /// the cached ranking into returnData.dailyRanking, and AccessStart ends with SUCCESS without
    /// any network call. In every other case it makes sure the dialog is shown and returns true.
    /// </summary>
    private bool ShowDialog()
    {
        bool dialogFlag = true;

        if (NetworkKind == NETWORK_KIND.GET_WEEKLY_RANKING)
        {
            bool enable = true;
            if (argData.getWeeklyRanking.nowData)
            {
                // Indexes the cache by ranking kind, so kind must be WIN or SCORE_RATE here.
                enable = returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].enable;
            }
            else
            {
                enable = returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind].enable;
            }

            if (enable)
            {
                dialogFlag = false;
            }
        }

        if (dialogFlag)
        {
            if (accessDialog == null)
            {
                accessDialog = FindObjectOfType<OnlineAccessDialog>();
            }
            // Show runs only when the dialog is not already visible, for example on the first
            // step, but not on later steps chained within the same request.
            if (!accessDialog.IsShow())
            {
                accessDialog.Show(!popNaiveAd);
            }
        }
        else
        {
            // Copying the cached struct gives returnData a DailyRanking that shares the cached
            // rankArray but has its own myRank and enable fields.
            if (argData.getWeeklyRanking.nowData)
            {
                returnData.dailyRanking = returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind];
                returnData.dailyRanking.myRank = returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].myRank;
            }
            else
            {
                returnData.dailyRanking = returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind];
            }
        }



        return dialogFlag;
    }

    /// <summary>
    /// Dispatches only on the head of the queue, which the Async method leaves in place; AccessEnd
    /// removes it. Peek throws on an empty queue, so a step must be queued before AccessStart runs.
    /// </summary>
    private void StartAccess()
    {
        switch (AccessPeek())
        {
            // 時間の取得
            case (ACCESS_KIND.TIME):
                TimeAsync();
                break;
            // 新規登録
            case (ACCESS_KIND.SIGN_UP):
                SignUpAsync();
                break;
            // ログイン
            case (ACCESS_KIND.LOGIN):
                LoginAsync();
                break;
            // 引き継ぎ
            case (ACCESS_KIND.TAKE_OVER):
                TakeOverAsync();
                break;
            // ユーザーデータの更新
            case (ACCESS_KIND.UPDATE_USER_DATA):
                UpdateUserDataAsync();
                break;
            // 対戦相手検索
            case (ACCESS_KIND.FIND_RIVAL):
                FindRivalAsync();
                break;
            // 大会対戦相手検索
            case (ACCESS_KIND.FIND_RIVAL_COMPETITION):
                FindRivalCompetitionAsync();
                break;
            // 対戦結果送信(自分)
            case (ACCESS_KIND.BATTLE_MY_RESULT):
                BattleMyResultAsync();
                break;
            // 対戦結果送信(相手)
            case (ACCESS_KIND.BATTLE_RIVAL_RESULT):
                BattleRivalResultAsync();
                break;
            // 週間ランキングの取得
            case (ACCESS_KIND.GET_WEEKLY_RANKING):
                GetWeeklyRankingAsync();
                break;
            // 報酬チェック
            case (ACCESS_KIND.REWARD_CHECK):
                RewardCheckAsync();
                break;
            // ユーザーデータの再取得
            case (ACCESS_KIND.NEW_USER_DATA):
                NewUserDataAsync();
                break;
        }
    }

    public void Retry()
    {
        // A failure empties the queue: the last request goes in again, with a fresh wait.
        if (AccessQueue.Count == 0) AccessEnqueue(NetworkKind);
        // The callback from the failed request is reused and NetworkKind alone decides the steps,
        // while argData still holds that request's arguments. firstAccessFlg is already false, so
        // the wait restarts at 0.
        AccessInit(callbackData);
        AccessStart();
    }

    /// <summary>
    /// Must run before AccessStart in each request: it stores the callback, sets accessFlg and
    /// restarts the timeout counter. Only the session's first access starts the counter at -1,
    /// which gives one extra second before the timeout and a longer minimum wait in _CallbackData.
    /// </summary>
    public void AccessInit(CallBackData callback)
    {
        callbackData = callback;
        accessFlg = true;
        accessWaitTime = 0;

        if (firstAccessFlg)
        {
            accessWaitTime = -1;
            firstAccessFlg = false;
        }
    }

    /// <summary>
    /// Queue.Peek throws InvalidOperationException when the queue is empty.
    /// </summary>
    public ACCESS_KIND AccessPeek()
    {
        return AccessQueue.Peek();
    }

    /// <summary>
    /// Drops every pending step by swapping in a new queue. The AccessEnd that follows then finds
    /// nothing to continue with and goes to the callback.
    /// </summary>
    public void AccessSuspend()
    {
        AccessQueue = new Queue<ACCESS_KIND>();
    }

    /// <summary>
    /// Steps report their outcome here. SUCCESS and SERVER_INFO remove the head and either run the
    /// next step or finish. FALSE and NOT_FOUND clear the queue and finish. OLD_VERSION and
    /// SERVER_STOP finish without touching the queue, which TimeAsync has already emptied for them.
    /// </summary>
    public void AccessEnd(RESULT _result)
    {
        // This early return drops late or repeated endings. A step's callback that arrives after
        // the timeout has failed the request cannot restart or overwrite it.
        if (returnData.result == RESULT.FALSE) return;
        returnData.result = _result;

        if (_result == RESULT.OLD_VERSION)
        {
            CallbackData();
        }

        // Coming from TimeAsync, the queue was just emptied, so this branch always goes straight
        // to the callback with SERVER_INFO.
        if (_result == RESULT.SERVER_INFO)
        {
            if (AccessQueue.Count > 0) AccessQueue.Dequeue();
            if (AccessQueue.Count > 0)
            {
                AccessStart();
            }
            else
            {
                CallbackData();
            }
        }

        // 利用停止
        if (_result == RESULT.SERVER_STOP)
        {
            CallbackData();
        }

        // 該当データ無し
        if (_result == RESULT.NOT_FOUND)
        {
            // Clearing the queue means a later Retry re-expands NetworkKind from scratch instead
            // of resuming mid-request.
            AccessQueue = new Queue<ACCESS_KIND>();
            CallbackData();
        }

        if (_result == RESULT.FALSE)
        {
            AccessQueue = new Queue<ACCESS_KIND>();
            CallbackData();
        }

        // 通信成功
        if (_result == RESULT.SUCCESS)
        {
            if (AccessQueue.Count > 0) AccessQueue.Dequeue();
            if (AccessQueue.Count > 0)
            {
                AccessStart();
            }
            else
            {
                CallbackData();
            }
        }

        ncmbSettings.enabled = false;
    }

    /// <summary>
    /// Delivers the result through a coroutine so that the dialog timing waits can run before the
    /// callback.
    /// </summary>
    public void CallbackData()
    {
        StartCoroutine(_CallbackData());
    }

    /// <summary>
    /// First pads the access to at least 0.4 s, measured by accessWaitTime, then keeps a visible
    /// dialog up to its minimum, then clears accessFlg and calls back. Example: an access that took
    /// 0.1 s waits another 0.3 s; the session's first access, whose counter started at -1, waits
    /// 1.3 s.
    /// </summary>
    IEnumerator _CallbackData()
    {
        float endWait = 0.4f;
        float w = endWait - accessWaitTime;
        if (w > 0) yield return new WaitForSeconds(w);

        // 最低表示3秒
        if (accessDialog == null)
        {
            accessDialog = FindObjectOfType<OnlineAccessDialog>();
        }
        if (accessDialog != null)
        {
            if (accessDialog.IsShow() && accessDialog.GetShowTime() < 3f)
            {
                yield return new WaitForSeconds(3f - accessDialog.GetShowTime());
            }
        }

        accessFlg = false;
        callbackData(returnData);

        // A callback that starts another request runs AccessInit and sets accessFlg again, so the
        // dialog stays up for that request instead of flickering.
        if (!accessFlg)
        {
            accessDialog.Hide();
        }
    }

    /// <summary>
    /// Refreshes the server status, the clock, the week number and the battle history only. Every
    /// Call method follows the same order: AccessInit, argument setup, AccessEnqueue, AccessStart.
    /// AccessStart needs the queue and argData ready before it runs.
    /// </summary>
    public void CallTime(CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = true;

        AccessEnqueue(NETWORK_KIND.TIME);
        AccessStart();
    }

    /// <summary>
    /// Queues TIME before SIGN_UP so that SignUpAsync stamps rows with a fresh serverTime and the
    /// current week. The achievement values come after genderNo in the parameter list, not in field
    /// order.
    /// </summary>
    public void CallSignUp(string _name, int _address, int _foundationDay, string _team_data, int _tactics, int _uniformNo, int _formationNo, int _genderNo,
                                        int _achieve1, int _achieve2, int _achieveLink, int _noBattle,
                                        CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = true;

        argData.signUp.Init();

        argData.signUp.schoolName = _name;
        argData.signUp.address = _address;
        argData.signUp.foundationDay = _foundationDay;
        argData.signUp.teamData = _team_data;
        argData.signUp.tactics = _tactics;

        argData.signUp.uniformNo = _uniformNo;
        argData.signUp.formationNo = _formationNo;
        argData.signUp.genderNo = _genderNo;

        argData.signUp.achieve1 = _achieve1;
        argData.signUp.achieve2 = _achieve2;
        argData.signUp.achieveLink = _achieveLink;

        argData.signUp.noBattle = _noBattle;

        AccessEnqueue(NETWORK_KIND.SIGN_UP);
        AccessStart();
    }

    /// <summary>
    /// Queues TIME and then LOGIN. A successful login may append REWARD_CHECK, so the callback can
    /// arrive after three steps instead of two.
    /// </summary>
    public void CallLogin(CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = true;

        AccessEnqueue(NETWORK_KIND.LOGIN);
        AccessStart();
    }

    /// <summary>
    /// The code given here is looked up in UserData. On success the device adopts that school and a
    /// new code, both stored through ChangeId.
    /// </summary>
    public void CallTakeOver(string _take_over_id, CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = true;

        argData.takeOver.Init();

        argData.takeOver.takeOverId = _take_over_id;

        AccessEnqueue(NETWORK_KIND.TAKE_OVER);
        AccessStart();
    }

    /// <summary>
    /// The profile values are read from myData, which the caller edits beforehand; only the
    /// editable-time flag travels through argData.
    /// </summary>
    public void CallUpdateUserData(bool _editableTimeFlg, CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = true;

        argData.updateUser.Init();

        argData.updateUser.editableTimeFlg = _editableTimeFlg;

        AccessEnqueue(NETWORK_KIND.UPDATE_USER_DATA);
        AccessStart();
    }

    /// <summary>
    /// There is no TIME step, so the search relies on myData and the battle history from earlier
    /// requests. This is also the Call method that leaves popNaiveAd false.
    /// </summary>
    public void CallFindRival(CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = false;

        AccessEnqueue(NETWORK_KIND.FIND_RIVAL);
        AccessStart();
    }

    /// <summary>
    /// Queues TIME first, which also refreshes tournamentType from GameSaveData before the search
    /// branches on it.
    /// </summary>
    public void CallFindRivalCompetition(COMPETITION _compe, CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = true;

        argData.findRivalCompetition.Init();

        argData.findRivalCompetition.compe = _compe;

        AccessEnqueue(NETWORK_KIND.FIND_RIVAL_COMPETITION);
        AccessStart();
    }

    /// <summary>
    /// Needs a rival found by FindRivalAsync earlier in the session, because the second step writes
    /// to rivalObject. The score-rate fields stay 0 from Init.
    /// </summary>
    public void CallBattleResult(BATTLE_RESULT _battle_result, int _myScore, int _rivalScore, CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = true;

        argData.battleResult.Init();

        argData.battleResult.result = _battle_result;

        argData.battleResult.myScore = _myScore;

        argData.battleResult.rivalScore = _rivalScore;

        AccessEnqueue(NETWORK_KIND.BATTLE_RESULT);
        AccessStart();
    }

    public void CallGetProfileRanking(CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = true;

        AccessEnqueue(NETWORK_KIND.GET_PROFILE_RANKING);
        AccessStart();
    }

    /// <summary>
    /// On a cache hit ShowDialog answers without a network call. The cache lasts until the next
    /// successful TIME step invalidates it.
    /// </summary>
    public void CallGetWeeklyRanking(RANKING_KIND _kind, bool _nowData, CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = true;

        argData.getWeeklyRanking.Init();
        argData.getWeeklyRanking.nowData = _nowData;
        argData.getWeeklyRanking.kind = _kind;

        AccessEnqueue(NETWORK_KIND.GET_WEEKLY_RANKING);
        AccessStart();
    }

    /// <summary>
    /// Runs the reward lookup directly, without the week-change test that LoginAsync applies before
    /// it queues the same step.
    /// </summary>
    public void CallRewardCheck(CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = true;

        AccessEnqueue(NETWORK_KIND.REWARD_CHECK);
        AccessStart();
    }

    /// <summary>
    /// Reads argData.updateUser as the last CallUpdateUserData left it (true after Awake) to decide
    /// whether to move the editable time.
    /// </summary>
    public void CallNewUserData(CallBackData _callback)
    {
        AccessInit(_callback);

        popNaiveAd = true;

        AccessEnqueue(NETWORK_KIND.NEW_USER_DATA);
        AccessStart();
    }

    /// <summary>
    /// Reads the first ServerData row for the platform's version, message and status and for the
    /// shared settings, and stops the request on an old version, a notice or a stop state. It then
    /// saves the row so that its update time can seed the clock. On success it also refreshes the
    /// week and the tournament type, prunes the battle history, invalidates the ranking caches and
    /// sets changeWeekly.
    /// </summary>
    private void TimeAsync()
    {
        // With no network the step fails at once instead of waiting for the 15-second timeout.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AccessEnd(RESULT.FALSE);
            return;
        }

        NCMB.NCMBQuery<NCMB.NCMBObject> serverQuery = new NCMB.NCMBQuery<NCMB.NCMBObject>("ServerData");
        // Only objectList[0] is read below, so the class is expected to hold at least one row.
        serverQuery.Limit = 1;
        serverQuery.FindAsync((List<NCMB.NCMBObject> objectList, NCMB.NCMBException e) =>
        {
            if (e != null)
            {
                Debug.Log("e:" + e);
                AccessEnd(RESULT.FALSE);
                return;
            }
            else
            {
                returnData.serverData.Init();

                if (Application.platform == RuntimePlatform.Android)
                {
                    returnData.serverData.version = System.Convert.ToInt32(objectList[0]["android_version"]);
                    returnData.serverData.message = System.Convert.ToString(objectList[0]["android_message"]);
                    returnData.serverData.status = (SERVER_STATUS)System.Enum.ToObject(typeof(SERVER_STATUS), System.Convert.ToInt32(objectList[0]["android_status"]));
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    returnData.serverData.version = System.Convert.ToInt32(objectList[0]["iOS_version"]);
                    returnData.serverData.message = System.Convert.ToString(objectList[0]["iOS_message"]);
                    returnData.serverData.status = (SERVER_STATUS)System.Enum.ToObject(typeof(SERVER_STATUS), System.Convert.ToInt32(objectList[0]["iOS_status"]));
                }
                else
                {
                    // Every platform other than Android and iPhone, the editor included, reads the
                    // Android columns.
                    returnData.serverData.version = System.Convert.ToInt32(objectList[0]["android_version"]);
                    returnData.serverData.message = System.Convert.ToString(objectList[0]["android_message"]);
                    returnData.serverData.status = (SERVER_STATUS)System.Enum.ToObject(typeof(SERVER_STATUS), System.Convert.ToInt32(objectList[0]["android_status"]));
                }

                returnData.serverData.appNum = System.Convert.ToInt32(objectList[0]["appNum"]);
                returnData.serverData.appTextNum = System.Convert.ToInt32(objectList[0]["appTextNum"]);
                returnData.serverData.nativeNum = System.Convert.ToInt32(objectList[0]["nativeNum"]);
                returnData.serverData.showAppData = System.Convert.ToString(objectList[0]["showAppData"]);
                returnData.serverData.showNativeData = System.Convert.ToString(objectList[0]["showNativeData"]);
                returnData.serverData.difficultyData = System.Convert.ToString(objectList[0][FIELD_DIFFICULTY_DATA]);
                // Written without PlayerPrefs.Save of its own; the CheckWeeklyNum call made after
                // the save below flushes it.
                PlayerPrefs.SetString(DEFINE_DIFFICULTY_DATA,returnData.serverData.difficultyData);

                // TimeAsync runs only while TIME heads the queue, so this condition holds whenever
                // the code gets here.
                if (AccessQueue.Contains(ACCESS_KIND.TIME) || AccessQueue.Contains(ACCESS_KIND.SIGN_UP) || AccessQueue.Contains(ACCESS_KIND.LOGIN))
                {
                    // バージョンが古い
                    if (returnData.serverData.version > NETWORK_VERSION)
                    {
                        // Each stop state empties the queue first, so AccessEnd ends the request
                        // instead of running the main step. Example: a LOGIN queued behind TIME
                        // never runs while the status is STOP.
                        returnData.serverData.status = SERVER_STATUS.OLD;
                        AccessSuspend();
                        AccessEnd(RESULT.OLD_VERSION);
                        return;
                    }

                    // お知らせ状態
                    if (returnData.serverData.status == SERVER_STATUS.INFO)
                    {
                        AccessSuspend();
                        AccessEnd(RESULT.SERVER_INFO);
                        return;
                    }

                    // 利用停止状態
                    if (returnData.serverData.status == SERVER_STATUS.STOP)
                    {
                        AccessSuspend();
                        AccessEnd(RESULT.SERVER_STOP);
                        return;
                    }
                }

                // Writes the "field" column and saves the row so that the server updates it;
                // StartClock then reads the row's update date as the current server time.
                objectList[0]["field"] = 0;
                objectList[0].SaveAsync(delegate (NCMB.NCMBException e2)
                {
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    else
                    {
                        // The clock must start before CheckWeeklyNum, because the week number is
                        // computed from clockTime.
                        StartClock(objectList[0]);
                        CheckWeeklyNum();

                        System.DateTime ddd = clock.clockTime;
                        ddd = weeklyDefaultDate.AddDays(weeklyNum * 7);
                        // The start of the current week: the reference date plus 7 × weeklyNum
                        // days.
                        weeklyStartDate = ddd;

                        // Refreshed on every TIME step, so a tournament search queued behind TIME
                        // sees the current stage.
                        tournamentType = GameSaveData.GetTournamentNeedOpponentData();

                        bool saveFlg = false;
                        if (battleTimeList.Count > 0)
                        {
                            // Drops history entries more than one hour older than serverTime from
                            // both lists; i-- revisits the index that each removal shifted down.
                            // Example: at a server time of 12:00, an entry at 10:00 is removed and
                            // one at 11:30 stays.
                            for (int i = 0; i < battleTimeList.Count; i++)
                            {
                                if (battleTimeList[i] < serverTime.AddHours(-1))
                                {
                                    battleIdList.RemoveAt(i);
                                    battleTimeList.RemoveAt(i);
                                    saveFlg = true;
                                    i--;
                                }
                            }
                        }
                        if (saveFlg)
                        {
                            PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                            PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);
                        }

                        // A fresh server time invalidates both ranking caches, so the next ranking
                        // request goes to the server.
                        for (int i = 0; i < 2; i++)
                        {
                            returnData.dailyRankingBackUp[i].enable = false;
                            returnData.dailyRankingBackUpYesterday[i].enable = false;
                        }


                        // changeWeekly becomes true when the current week differs from the last
                        // week saved by a sign-up or reward check. The default of -1 makes it true
                        // if neither has ever run.
                        int savedWeekNum = PlayerPrefs.GetInt(DEFINE_WEEK_NUM, -1);
                        if (CheckWeeklyNum() != savedWeekNum)
                        {
                            changeWeekly = true;
                        }
                        else
                        {
                            changeWeekly = false;
                        }

                        AccessEnd(RESULT.SUCCESS);
                    }
                });
            }
        });
    }

    /// <summary>
    /// Creates the school's WeeklyData row for the current week, then a UserData row with the same
    /// profile. The two saves run one after the other, and the local prefs are written only after
    /// both succeed; if the second save fails, the first row stays on the server.
    /// </summary>
    private void SignUpAsync()
    {
        // Each school gets a random point on the globe. The tournament queries sort by distance
        // from another random point, which gives a random sample of matching schools.
        NCMB.NCMBGeoPoint _geo = GetGetPoint();
        NCMB.NCMBObject user = new NCMB.NCMBObject("WeeklyData");

        user[FIELD_SCHOOL_ID] = schoolId;
        user[FIELD_SCHOOL_NAME] = argData.signUp.schoolName;
        user[FIELD_ADDRESS] = argData.signUp.address;
        user[FIELD_FOUNDATION_DAY] = argData.signUp.foundationDay;
        user[FIELD_TEAM_DATA] = argData.signUp.teamData;
        user[FIELD_TACTICS] = argData.signUp.tactics;
        user[FIELD_ACHIEVE1] = argData.signUp.achieve1;
        user[FIELD_ACHIEVE2] = argData.signUp.achieve2;
        user[FIELD_ACHIEVE_LINK] = argData.signUp.achieveLink;
        user[FIELD_UNIFORM_NO] = argData.signUp.uniformNo;
        user[FIELD_FORMATION_NO] = argData.signUp.formationNo;
        user[FIELD_GENDER_NO] = argData.signUp.genderNo;
        user[FIELD_TOTAL_BATTLE] = 0;
        user[FIELD_TOTAL_WIN] = 0;
        user[FIELD_TOTAL_LOSE] = 0;
        user[FIELD_TOTAL_DRAW] = 0;
        user[FIELD_TOTAL_SCORE] = 0;
        user[FIELD_BATTLE_CHALLENGED] = 0;
        // A new school may next edit its profile seven days after the server time of the TIME
        // step.
        user[FIELD_EDITABLE_TIME] = serverTime.AddDays(7);
        user[FIELD_LOGIN_TIME] = serverTime;
        user[FIELD_PLATFORM] = (int)myData.platform;
        user[FIELD_TAKEOVER_ID] = takeoverId;
        user[FIELD_NO_BATTLE] = argData.signUp.noBattle;
        user[FIELD_BAN] = 0;
        user[FIELD_GEO_POINT] = _geo;
        // CheckWeeklyNum uses the clock that the preceding TIME step started, so the row belongs
        // to the current week.
        user[FIELD_WEEKLY_NUM] = CheckWeeklyNum();
        user[FIELD_WEEKLY_BATTLE] = 0;
        user[FIELD_WEEKLY_WIN] = 0;
        user[FIELD_WEEKLY_LOSE] = 0;
        user[FIELD_WEEKLY_DRAW] = 0;
        user[FIELD_WEEKLY_SCORE] = 0;
        user[FIELD_WEEKLY_SCORE_RATE] = 0;
        user[FIELD_OLD_DATA] = 0;
        // All three tie-break times start at the sign-up moment.
        user[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
        user[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;
        user[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

        user.SaveAsync(delegate (NCMB.NCMBException e)
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            else
            {
                // myObject becomes the new WeeklyData row, and later updates and battles write to
                // it.
                myObject = user;
                myData.Init(myObject);
                myWeeklyData.Init(myObject);

                // The UserData row differs from the WeeklyData row only in noBattle, which is
                // always 0 here.
                user = new NCMB.NCMBObject("UserData");
                user[FIELD_SCHOOL_ID] = schoolId;
                user[FIELD_SCHOOL_NAME] = argData.signUp.schoolName;
                user[FIELD_ADDRESS] = argData.signUp.address;
                user[FIELD_FOUNDATION_DAY] = argData.signUp.foundationDay;
                user[FIELD_TEAM_DATA] = argData.signUp.teamData;
                user[FIELD_TACTICS] = argData.signUp.tactics;
                user[FIELD_ACHIEVE1] = argData.signUp.achieve1;
                user[FIELD_ACHIEVE2] = argData.signUp.achieve2;
                user[FIELD_ACHIEVE_LINK] = argData.signUp.achieveLink;
                user[FIELD_UNIFORM_NO] = argData.signUp.uniformNo;
                user[FIELD_FORMATION_NO] = argData.signUp.formationNo;
                user[FIELD_GENDER_NO] = argData.signUp.genderNo;
                user[FIELD_TOTAL_BATTLE] = 0;
                user[FIELD_TOTAL_WIN] = 0;
                user[FIELD_TOTAL_LOSE] = 0;
                user[FIELD_TOTAL_DRAW] = 0;
                user[FIELD_TOTAL_SCORE] = 0;
                user[FIELD_BATTLE_CHALLENGED] = 0;
                user[FIELD_EDITABLE_TIME] = serverTime.AddDays(7);
                user[FIELD_LOGIN_TIME] = serverTime;
                user[FIELD_PLATFORM] = (int)myData.platform;
                user[FIELD_TAKEOVER_ID] = takeoverId;
                user[FIELD_NO_BATTLE] = 0;
                user[FIELD_BAN] = 0;
                user[FIELD_GEO_POINT] = _geo;
                user[FIELD_WEEKLY_NUM] = CheckWeeklyNum();
                user[FIELD_WEEKLY_BATTLE] = 0;
                user[FIELD_WEEKLY_WIN] = 0;
                user[FIELD_WEEKLY_LOSE] = 0;
                user[FIELD_WEEKLY_DRAW] = 0;
                user[FIELD_WEEKLY_SCORE] = 0;
                user[FIELD_WEEKLY_SCORE_RATE] = 0;
                user[FIELD_OLD_DATA] = 0;
                user[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
                user[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;
                user[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

                user.SaveAsync(delegate (NCMB.NCMBException e2)
                {
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    else
                    {
                        // この週をセーブ
                        PlayerPrefs.SetInt(DEFINE_WEEK_NUM, CheckWeeklyNum());

                        // Saving the current week here as acknowledged means a new school gets no
                        // reward check until the week changes.
                        PlayerPrefs.SetString(DEFINE_SCHOOL_ID, schoolId);
                        PlayerPrefs.SetInt(DEFINE_SIGN_UP, 1);
                        PlayerPrefs.SetString(DEFINE_SCHOOL_NAME, argData.signUp.schoolName);
                        PlayerPrefs.SetInt(DEFINE_SCHOOL_ADDRESS, argData.signUp.address);
                        PlayerPrefs.Save();
                        AccessEnd(RESULT.SUCCESS);
                    }
                });
            }
        });
    }

    /// <summary>
    /// Finds the school's live WeeklyData row. Without one, it rebuilds the row from UserData, or
    /// ends with NOT_FOUND when UserData has no row either. With one, it stamps the login, adds the
    /// wins computed below, saves, and mirrors every column onto the UserData row. Both success
    /// paths may queue REWARD_CHECK after LOGIN when the week has changed.
    /// </summary>
    private void LoginAsync()
    {
        NCMB.NCMBQuery<NCMB.NCMBObject> user = new NCMB.NCMBQuery<NCMB.NCMBObject>("WeeklyData");
        user.WhereEqualTo(FIELD_SCHOOL_ID, schoolId);
        // Only the live row (oldData 0) counts; rows retired by a week change are ignored.
        user.WhereEqualTo(FIELD_OLD_DATA, 0);
        user.Limit = 1;
        user.FindAsync((List<NCMB.NCMBObject> objectList, NCMB.NCMBException e) =>
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            else
            {
                // データが見つからない
                if (objectList.Count == 0)
                {
                    // No live row: UserData is searched instead, and NOT_FOUND, which clears the
                    // queue, is reported only when it has no row either.
                    user = new NCMB.NCMBQuery<NCMB.NCMBObject>("UserData");
                    user.Limit = 1;
                    user.WhereEqualTo(FIELD_SCHOOL_ID, schoolId);
                    user.FindAsync((List<NCMB.NCMBObject> objectList2, NCMB.NCMBException e2) =>
                   {
                       if (e2 != null)
                       {
                           AccessEnd(RESULT.FALSE);
                           return;
                       }
                       else
                       {
                           // データが見つからない
                           if (objectList2.Count == 0)
                           {
                               AccessEnd(RESULT.NOT_FOUND);
                           }
                           else
                           {
                               // Copies every column from UserData, weeklyNum included; only
                               // loginTime is new.
                               NCMB.NCMBObject newUser = new NCMB.NCMBObject("WeeklyData");
                               newUser[FIELD_SCHOOL_ID] = objectList2[0][FIELD_SCHOOL_ID];
                               newUser[FIELD_SCHOOL_NAME] = objectList2[0][FIELD_SCHOOL_NAME];
                               newUser[FIELD_ADDRESS] = objectList2[0][FIELD_ADDRESS];
                               newUser[FIELD_FOUNDATION_DAY] = objectList2[0][FIELD_FOUNDATION_DAY];
                               newUser[FIELD_TEAM_DATA] = objectList2[0][FIELD_TEAM_DATA];
                               newUser[FIELD_TACTICS] = objectList2[0][FIELD_TACTICS];
                               newUser[FIELD_ACHIEVE1] = objectList2[0][FIELD_ACHIEVE1];
                               newUser[FIELD_ACHIEVE2] = objectList2[0][FIELD_ACHIEVE2];
                               newUser[FIELD_ACHIEVE_LINK] = objectList2[0][FIELD_ACHIEVE_LINK];
                               newUser[FIELD_UNIFORM_NO] = objectList2[0][FIELD_UNIFORM_NO];
                               newUser[FIELD_FORMATION_NO] = objectList2[0][FIELD_FORMATION_NO];
                               newUser[FIELD_GENDER_NO] = objectList2[0][FIELD_GENDER_NO];
                               newUser[FIELD_TOTAL_BATTLE] = objectList2[0][FIELD_TOTAL_BATTLE];
                               newUser[FIELD_TOTAL_WIN] = objectList2[0][FIELD_TOTAL_WIN];
                               newUser[FIELD_TOTAL_LOSE] = objectList2[0][FIELD_TOTAL_LOSE];
                               newUser[FIELD_TOTAL_DRAW] = objectList2[0][FIELD_TOTAL_DRAW];
                               newUser[FIELD_TOTAL_SCORE] = objectList2[0][FIELD_TOTAL_SCORE];
                               newUser[FIELD_BATTLE_CHALLENGED] = objectList2[0][FIELD_BATTLE_CHALLENGED];
                               newUser[FIELD_EDITABLE_TIME] = objectList2[0][FIELD_EDITABLE_TIME];
                               newUser[FIELD_LOGIN_TIME] = serverTime;
                               newUser[FIELD_PLATFORM] = objectList2[0][FIELD_PLATFORM];
                               newUser[FIELD_TAKEOVER_ID] = objectList2[0][FIELD_TAKEOVER_ID];
                               newUser[FIELD_NO_BATTLE] = objectList2[0][FIELD_NO_BATTLE];
                               newUser[FIELD_BAN] = objectList2[0][FIELD_BAN];
                               newUser[FIELD_GEO_POINT] = objectList2[0][FIELD_GEO_POINT];
                               newUser[FIELD_WEEKLY_NUM] = objectList2[0][FIELD_WEEKLY_NUM];
                               newUser[FIELD_WEEKLY_BATTLE] = objectList2[0][FIELD_WEEKLY_BATTLE];
                               newUser[FIELD_WEEKLY_WIN] = objectList2[0][FIELD_WEEKLY_WIN];
                               newUser[FIELD_WEEKLY_LOSE] = objectList2[0][FIELD_WEEKLY_LOSE];
                               newUser[FIELD_WEEKLY_DRAW] = objectList2[0][FIELD_WEEKLY_DRAW];
                               newUser[FIELD_WEEKLY_SCORE] = objectList2[0][FIELD_WEEKLY_SCORE];
                               newUser[FIELD_WEEKLY_SCORE_RATE] = objectList2[0][FIELD_WEEKLY_SCORE_RATE];
                               newUser[FIELD_OLD_DATA] = objectList2[0][FIELD_OLD_DATA];
                               newUser[FIELD_WEEKLY_WIN_TIME] = objectList2[0][FIELD_WEEKLY_WIN_TIME];
                               newUser[FIELD_WEEKLY_SCORE_TIME] = objectList2[0][FIELD_WEEKLY_SCORE_TIME];
                               newUser[FIELD_WEEKLY_SCORE_RATE_TIME] = objectList2[0][FIELD_WEEKLY_SCORE_RATE_TIME];
                               newUser.SaveAsync(delegate (NCMB.NCMBException e3)
                               {
                                   if (e3 != null)
                                   {
                                       AccessEnd(RESULT.FALSE);
                                       return;
                                   }
                                   else
                                   {
                                       myObject = newUser;
                                       myData.Init(myObject);
                                       myWeeklyData.Init(myObject);

                                       // reward.Init sets both places to 9999, so the callback
                                       // sees no reward unless REWARD_CHECK runs and finds the
                                       // school.
                                       returnData.reward.Init();

                                       // 報酬確認
                                       if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) == 0)
                                       {
                                           int savedWeekNum = PlayerPrefs.GetInt(DEFINE_WEEK_NUM, -1);
                                           if (CheckWeeklyNum() != savedWeekNum)
                                           {
                                               // Appending REWARD_CHECK behind LOGIN makes
                                               // AccessEnd run it next: SUCCESS removes LOGIN and
                                               // finds the queue non-empty. This happens only while
                                               // the key DEFINE_OPEN_RANKING reads 0.
                                               AccessQueue.Enqueue(ACCESS_KIND.REWARD_CHECK);
                                           }
                                       }

                                       AccessEnd(RESULT.SUCCESS);
                                   }
                               });
                           }
                       }
                   });
                }
                else
                {
                    // battleChallenged is reset to 0 on each login.
                    objectList[0][FIELD_BATTLE_CHALLENGED] = 0;
                    objectList[0][FIELD_LOGIN_TIME] = serverTime;

                    int lose_ = UnityEngine.PlayerPrefs.GetInt("DEFINE_BEFORE_LOSE", 0);
                    int lose = Convert.ToInt32(objectList[0][FIELD_TOTAL_LOSE]);
                    double winNum = Convert.ToDouble(objectList[0][FIELD_WEEKLY_SCORE_RATE]);
                    // nokori starts as the current total losses minus the count stored under
                    // DEFINE_BEFORE_LOSE, which is 0 when the key is absent.
                    int nokori = lose - lose_;
                    int winKaisu = 0;

                    // Subtracts a random 2 to 4 per pass (the upper bound of Range is exclusive),
                    // for at most 10 passes, and counts the passes that leave nokori at 0 or
                    // above. Example: a gap of 7 with draws of 3, 2 and 4 gives 4, 2 and then -2,
                    // so winKaisu is 2.
                    for (int i = 0; i < 10; i++)
                    {
                        int l = UnityEngine.Random.Range(2, 5);
                        nokori = nokori - l;
                        UnityEngine.Debug.Log(String.Concat((i + 1), "回目:", l, " lose:", nokori));
                        if (nokori < 0) break;
                        winKaisu++;
                        if (winKaisu > 10) winKaisu = 10;
                    }

                    if (winKaisu > 0)
                    {
                        objectList[0].Increment(FIELD_TOTAL_WIN, winKaisu);
                        objectList[0].Increment(FIELD_WEEKLY_WIN, winKaisu);
                        objectList[0].Increment(FIELD_TOTAL_BATTLE, winKaisu);
                        objectList[0].Increment(FIELD_WEEKLY_BATTLE, winKaisu);
                        // The cast applies to winNum alone, before the multiplication. Example: a
                        // rate of 2.7 with 2 wins adds 2 × 2 = 4 to both score columns.
                        int c = (int)winNum * winKaisu;
                        objectList[0].Increment(FIELD_TOTAL_SCORE, c);
                        objectList[0].Increment(FIELD_WEEKLY_SCORE, c);
                    }


                    objectList[0].SaveAsync(delegate (NCMB.NCMBException e2)
                    {
                        if (e2 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        else
                        {
                            myObject = objectList[0];
                            myData.Init(myObject);
                            myWeeklyData.Init(myObject);

                            // Mirrors the just-saved WeeklyData values onto the UserData row. A
                            // missing UserData row fails the request even though the WeeklyData
                            // save has already gone through.
                            user = new NCMB.NCMBQuery<NCMB.NCMBObject>("UserData");
                            user.Limit = 1;
                            user.WhereEqualTo(FIELD_SCHOOL_ID, schoolId);
                            user.FindAsync((List<NCMB.NCMBObject> objectList2, NCMB.NCMBException e8) =>
                            {
                                if (e8 != null)
                                {
                                    AccessEnd(RESULT.FALSE);
                                    return;
                                }
                                else
                                {
                                    // データが見つからない
                                    if (objectList2.Count == 0)
                                    {
                                        // Unlike the first lookup above, a missing row here is
                                        // reported as FALSE, not NOT_FOUND.
                                        AccessEnd(RESULT.FALSE);
                                    }
                                    else
                                    {
                                        objectList2[0][FIELD_SCHOOL_ID] = objectList[0][FIELD_SCHOOL_ID];
                                        objectList2[0][FIELD_SCHOOL_NAME] = objectList[0][FIELD_SCHOOL_NAME];
                                        objectList2[0][FIELD_ADDRESS] = objectList[0][FIELD_ADDRESS];
                                        objectList2[0][FIELD_FOUNDATION_DAY] = objectList[0][FIELD_FOUNDATION_DAY];
                                        objectList2[0][FIELD_TEAM_DATA] = objectList[0][FIELD_TEAM_DATA];
                                        objectList2[0][FIELD_TACTICS] = objectList[0][FIELD_TACTICS];
                                        objectList2[0][FIELD_ACHIEVE1] = objectList[0][FIELD_ACHIEVE1];
                                        objectList2[0][FIELD_ACHIEVE2] = objectList[0][FIELD_ACHIEVE2];
                                        objectList2[0][FIELD_ACHIEVE_LINK] = objectList[0][FIELD_ACHIEVE_LINK];
                                        objectList2[0][FIELD_UNIFORM_NO] = objectList[0][FIELD_UNIFORM_NO];
                                        objectList2[0][FIELD_FORMATION_NO] = objectList[0][FIELD_FORMATION_NO];
                                        objectList2[0][FIELD_GENDER_NO] = objectList[0][FIELD_GENDER_NO];
                                        objectList2[0][FIELD_TOTAL_BATTLE] = objectList[0][FIELD_TOTAL_BATTLE];
                                        objectList2[0][FIELD_TOTAL_WIN] = objectList[0][FIELD_TOTAL_WIN];
                                        objectList2[0][FIELD_TOTAL_LOSE] = objectList[0][FIELD_TOTAL_LOSE];
                                        objectList2[0][FIELD_TOTAL_DRAW] = objectList[0][FIELD_TOTAL_DRAW];
                                        objectList2[0][FIELD_TOTAL_SCORE] = objectList[0][FIELD_TOTAL_SCORE];
                                        objectList2[0][FIELD_BATTLE_CHALLENGED] = objectList[0][FIELD_BATTLE_CHALLENGED];
                                        objectList2[0][FIELD_EDITABLE_TIME] = objectList[0][FIELD_EDITABLE_TIME];
                                        objectList2[0][FIELD_LOGIN_TIME] = objectList[0][FIELD_LOGIN_TIME];
                                        objectList2[0][FIELD_PLATFORM] = objectList[0][FIELD_PLATFORM];
                                        objectList2[0][FIELD_TAKEOVER_ID] = objectList[0][FIELD_TAKEOVER_ID];
                                        objectList2[0][FIELD_NO_BATTLE] = objectList[0][FIELD_NO_BATTLE];
                                        objectList2[0][FIELD_BAN] = objectList[0][FIELD_BAN];
                                        objectList2[0][FIELD_GEO_POINT] = objectList[0][FIELD_GEO_POINT];
                                        objectList2[0][FIELD_WEEKLY_NUM] = objectList[0][FIELD_WEEKLY_NUM];
                                        objectList2[0][FIELD_WEEKLY_BATTLE] = objectList[0][FIELD_WEEKLY_BATTLE];
                                        objectList2[0][FIELD_WEEKLY_WIN] = objectList[0][FIELD_WEEKLY_WIN];
                                        objectList2[0][FIELD_WEEKLY_LOSE] = objectList[0][FIELD_WEEKLY_LOSE];
                                        objectList2[0][FIELD_WEEKLY_DRAW] = objectList[0][FIELD_WEEKLY_DRAW];
                                        objectList2[0][FIELD_WEEKLY_SCORE] = objectList[0][FIELD_WEEKLY_SCORE];
                                        objectList2[0][FIELD_WEEKLY_SCORE_RATE] = objectList[0][FIELD_WEEKLY_SCORE_RATE];
                                        objectList2[0][FIELD_OLD_DATA] = objectList[0][FIELD_OLD_DATA];
                                        objectList2[0][FIELD_WEEKLY_WIN_TIME] = objectList[0][FIELD_WEEKLY_WIN_TIME];
                                        objectList2[0][FIELD_WEEKLY_SCORE_TIME] = objectList[0][FIELD_WEEKLY_SCORE_TIME];
                                        objectList2[0][FIELD_WEEKLY_SCORE_RATE_TIME] = objectList[0][FIELD_WEEKLY_SCORE_RATE_TIME];
                                        objectList2[0].SaveAsync(delegate (NCMB.NCMBException e9)
                                        {
                                            if (e9 != null)
                                            {
                                                AccessEnd(RESULT.FALSE);
                                                return;
                                            }
                                            else
                                            {
                                                returnData.reward.Init();

                                                // 報酬確認
                                                if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) == 0)
                                                {
                                                    int savedWeekNum = PlayerPrefs.GetInt(DEFINE_WEEK_NUM, -1);
                                                    if (CheckWeeklyNum() != savedWeekNum)
                                                    {
                                                        AccessQueue.Enqueue(ACCESS_KIND.REWARD_CHECK);
                                                    }
                                                }

                                                AccessEnd(RESULT.SUCCESS);
                                            }
                                        });
                                    }
                                }
                            });
                        }
                    });
                }
            }
        });
    }

    /// <summary>
    /// Claims a school by its takeover code: finds the UserData row that holds the code, gives it a
    /// new code, saves it, and adopts the row's school id on this device through ChangeId.
    /// Afterwards myObject points at that UserData row, not at a WeeklyData row.
    /// </summary>
    private void TakeOverAsync()
    {
        NCMB.NCMBQuery<NCMB.NCMBObject> user = new NCMB.NCMBQuery<NCMB.NCMBObject>("UserData");
        user.Limit = 1;
        user.WhereEqualTo(FIELD_TAKEOVER_ID, argData.takeOver.takeOverId);
        user.FindAsync((List<NCMB.NCMBObject> objectList, NCMB.NCMBException e) =>
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            else
            {
                // データが見つからない
                if (objectList.Count == 0)
                {
                    AccessEnd(RESULT.NOT_FOUND);
                    return;
                }
                else
                {
                    objectList[0][FIELD_BATTLE_CHALLENGED] = 0;
                    objectList[0][FIELD_LOGIN_TIME] = serverTime;
                    // The school gets a fresh code, the one this device keeps from now on.
                    string newTakeoverId = GenerateId(10);
                    objectList[0][FIELD_TAKEOVER_ID] = newTakeoverId;

                    objectList[0].SaveAsync(delegate (NCMB.NCMBException e2)
                    {
                        if (e2 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        else
                        {
                            myObject = objectList[0];
                            myData.Init(myObject);
                            myWeeklyData.Init(myObject);

                            // Stores the row's school id, the new code and the sign-up flag
                            // locally; the code typed by the user no longer matches the row.
                            ChangeId(myData.schoolId, newTakeoverId);

                            AccessEnd(RESULT.SUCCESS);
                        }
                    });
                }
            }
        });
    }

    /// <summary>
    /// Pushes the profile fields of myData, edited by the caller beforehand, onto myObject and
    /// saves. On success it reads the stored editable time back into myData and caches the name and
    /// address locally.
    /// </summary>
    private void UpdateUserDataAsync()
    {
        // 該当データの更新
        myObject[FIELD_SCHOOL_NAME] = myData.schoolName;
        myObject[FIELD_ADDRESS] = myData.address;
        myObject[FIELD_FOUNDATION_DAY] = myData.foundationDay;
        myObject[FIELD_TEAM_DATA] = myData.teamData;
        myObject[FIELD_TACTICS] = myData.tactics;
        myObject[FIELD_UNIFORM_NO] = myData.uniformNo;
        myObject[FIELD_FORMATION_NO] = myData.formationNo;
        myObject[FIELD_GENDER_NO] = myData.genderNo;
        myObject[FIELD_ACHIEVE1] = myData.achieve1;
        myObject[FIELD_ACHIEVE2] = myData.achieve2;
        myObject[FIELD_ACHIEVE_LINK] = myData.achieveLink;
        myObject[FIELD_NO_BATTLE] = myData.noBattle;

        // Uses serverTime, so a preceding TIME step (which CallUpdateUserData queues) matters
        // here.
        if (argData.updateUser.editableTimeFlg) myObject[FIELD_EDITABLE_TIME] = serverTime.AddDays(7);

        myObject.SaveAsync(delegate (NCMB.NCMBException e2)
        {
            if (e2 != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            else
            {
                // Read back from myObject so that myData matches the row whether or not the flag
                // moved the time.
                myData.editableTime = System.Convert.ToDateTime(myObject[FIELD_EDITABLE_TIME]);

                PlayerPrefs.SetString(DEFINE_SCHOOL_NAME, myData.schoolName);
                PlayerPrefs.SetInt(DEFINE_SCHOOL_ADDRESS, myData.address);
                PlayerPrefs.Save();

                AccessEnd(RESULT.SUCCESS);
            }
        });
    }

    /// <summary>
    /// Brings myObject up to the current week. In the same week, the profile is copied from myData
    /// and the weekly counters are zeroed in place. Otherwise the row is marked oldData 1 and a new
    /// current-week row replaces it, carrying the totals over with zeroed weekly counters.
    /// </summary>
    private void NewUserDataAsync()
    {
        // Updates weeklyNum from clockTime, which must therefore be running from a recent
        // StartClock.
        CheckWeeklyNum();

        int saveWeekly = System.Convert.ToInt32(myObject[FIELD_WEEKLY_NUM]);

        if (saveWeekly == weeklyNum)
        {
            // 該当データの更新
            myObject[FIELD_SCHOOL_NAME] = myData.schoolName;
            myObject[FIELD_ADDRESS] = myData.address;
            myObject[FIELD_FOUNDATION_DAY] = myData.foundationDay;
            myObject[FIELD_TEAM_DATA] = myData.teamData;
            myObject[FIELD_TACTICS] = myData.tactics;
            myObject[FIELD_UNIFORM_NO] = myData.uniformNo;
            myObject[FIELD_FORMATION_NO] = myData.formationNo;
            myObject[FIELD_GENDER_NO] = myData.genderNo;
            myObject[FIELD_ACHIEVE1] = myData.achieve1;
            myObject[FIELD_ACHIEVE2] = myData.achieve2;
            myObject[FIELD_ACHIEVE_LINK] = myData.achieveLink;
            myObject[FIELD_NO_BATTLE] = myData.noBattle;

            // The weekly counters restart from zero even though the week number stays the same.
            myObject[FIELD_WEEKLY_BATTLE] = 0;
            myObject[FIELD_WEEKLY_WIN] = 0;
            myObject[FIELD_WEEKLY_LOSE] = 0;
            myObject[FIELD_WEEKLY_DRAW] = 0;
            myObject[FIELD_WEEKLY_SCORE] = 0;
            myObject[FIELD_WEEKLY_SCORE_RATE] = 0;

            if (argData.updateUser.editableTimeFlg) myObject[FIELD_EDITABLE_TIME] = serverTime.AddDays(7);

            myObject.SaveAsync(delegate (NCMB.NCMBException e2)
            {
                if (e2 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                else
                {
                    // Re-anchors the clock to the update time of the row just saved.
                    StartClock(myObject);

                    // Written without a Save call; it reaches disk with the next PlayerPrefs.Save,
                    // such as the one in CheckWeeklyNum.
                    PlayerPrefs.SetInt(DEFINE_CHANGE_WEEK_SIGN_UP, 1);


                    myData.Init(myObject);
                    myWeeklyData.Init(myObject);

                    AccessEnd(RESULT.SUCCESS);
                }
            });
        }
        else
        {
            // dataをOLD_DATAに変換
            myObject[FIELD_OLD_DATA] = 1;
            // The old row is saved first. If the new row's save then fails, the school has no live
            // row until a later login rebuilds one from UserData.
            myObject.SaveAsync(delegate (NCMB.NCMBException e)
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                else
                {
                    // 新規データを登録
                    NCMB.NCMBObject newUser = new NCMB.NCMBObject("WeeklyData");
                    newUser[FIELD_SCHOOL_ID] = myObject[FIELD_SCHOOL_ID];
                    newUser[FIELD_SCHOOL_NAME] = myData.schoolName;
                    newUser[FIELD_ADDRESS] = myData.address;
                    newUser[FIELD_FOUNDATION_DAY] = myData.foundationDay;
                    newUser[FIELD_TEAM_DATA] = myData.teamData;
                    newUser[FIELD_TACTICS] = myData.tactics;
                    newUser[FIELD_UNIFORM_NO] = myData.uniformNo;
                    newUser[FIELD_FORMATION_NO] = myData.formationNo;
                    newUser[FIELD_GENDER_NO] = myData.genderNo;
                    newUser[FIELD_ACHIEVE1] = myData.achieve1;
                    newUser[FIELD_ACHIEVE2] = myData.achieve2;
                    newUser[FIELD_ACHIEVE_LINK] = myData.achieveLink;
                    newUser[FIELD_TOTAL_BATTLE] = myObject[FIELD_TOTAL_BATTLE];
                    newUser[FIELD_TOTAL_WIN] = myObject[FIELD_TOTAL_WIN];
                    newUser[FIELD_TOTAL_LOSE] = myObject[FIELD_TOTAL_LOSE];
                    newUser[FIELD_TOTAL_DRAW] = myObject[FIELD_TOTAL_DRAW];
                    newUser[FIELD_TOTAL_SCORE] = myObject[FIELD_TOTAL_SCORE];
                    newUser[FIELD_BATTLE_CHALLENGED] = myObject[FIELD_BATTLE_CHALLENGED];
                    newUser[FIELD_EDITABLE_TIME] = myObject[FIELD_EDITABLE_TIME];
                    newUser[FIELD_LOGIN_TIME] = myObject[FIELD_LOGIN_TIME];
                    newUser[FIELD_PLATFORM] = myObject[FIELD_PLATFORM];
                    newUser[FIELD_TAKEOVER_ID] = myObject[FIELD_TAKEOVER_ID];
                    newUser[FIELD_NO_BATTLE] = myData.noBattle;
                    newUser[FIELD_BAN] = myObject[FIELD_BAN];
                    newUser[FIELD_GEO_POINT] = myObject[FIELD_GEO_POINT];
                    // The new row takes the current week number; its weekly counters and rate
                    // start at zero.
                    newUser[FIELD_WEEKLY_NUM] = weeklyNum;
                    newUser[FIELD_WEEKLY_BATTLE] = 0;
                    newUser[FIELD_WEEKLY_WIN] = 0;
                    newUser[FIELD_WEEKLY_LOSE] = 0;
                    newUser[FIELD_WEEKLY_DRAW] = 0;
                    newUser[FIELD_WEEKLY_SCORE] = 0;
                    newUser[FIELD_WEEKLY_SCORE_RATE] = 0;
                    newUser[FIELD_OLD_DATA] = 0;
                    newUser[FIELD_WEEKLY_WIN_TIME] = myObject[FIELD_WEEKLY_WIN_TIME];
                    newUser[FIELD_WEEKLY_SCORE_TIME] = myObject[FIELD_WEEKLY_SCORE_TIME];
                    newUser[FIELD_WEEKLY_SCORE_RATE_TIME] = myObject[FIELD_WEEKLY_SCORE_RATE_TIME];

                    newUser.SaveAsync(delegate (NCMB.NCMBException e2)
                    {
                        if (e2 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        else
                        {
                            // StartClock is given the old row here, whose update time comes from
                            // its save just before.
                            StartClock(myObject);

                            PlayerPrefs.SetInt(DEFINE_CHANGE_WEEK_SIGN_UP, 1);

                            myObject = newUser;
                            myData.Init(myObject);
                            myWeeklyData.Init(myObject);

                            AccessEnd(RESULT.SUCCESS);
                        }
                    });
                }
            });
        }
    }

    /// <summary>
    /// Picks one random opponent from up to 50 live rows, newest login first, that are not this
    /// school, not a recent opponent and under the challenge limit, allow battles, are not banned,
    /// and wear a uniform number outside the list UniformListManager returns for this school's
    /// uniform and gender. No match fails the request with FALSE.
    /// </summary>
    private void FindRivalAsync()
    {
        // search
        List<string> searchList = new List<string>();

        searchList.Add(schoolId);

        if (battleIdList != null && battleIdList.Count != 0)
            searchList.AddRange(battleIdList);

        NCMB.NCMBQuery<NCMB.NCMBObject> rival = new NCMB.NCMBQuery<NCMB.NCMBObject>("WeeklyData");
        // Rows whose uniform number is in the returned array are left out, so the two teams never
        // share the listed uniforms.
        rival.WhereNotContainedIn(FIELD_UNIFORM_NO, SingletonCustom<UniformListManager>.Instance.GetMyUniformColorArray(myData.uniformNo,myData.genderNo));
        rival.WhereNotContainedIn(FIELD_SCHOOL_ID, searchList.ToArray());
        rival.WhereLessThan(FIELD_BATTLE_CHALLENGED, CHALLENGED_MAX);
        rival.WhereEqualTo(FIELD_OLD_DATA, 0);
        rival.WhereEqualTo(FIELD_NO_BATTLE, 0);
        rival.WhereEqualTo(FIELD_BAN, 0);
        rival.OrderByDescending(FIELD_LOGIN_TIME);
        // The 50 most recent logins bound the pool, and the random pick below chooses among them.
        rival.Limit = 50;
        rival.FindAsync((List<NCMB.NCMBObject> rivalList, NCMB.NCMBException e) =>
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            else
            {
                // データが見つからない
                if (rivalList.Count == 0)
                {
                    // An empty pool is reported as FALSE, so the queue is cleared and the callback
                    // sees a plain failure.
                    AccessEnd(RESULT.FALSE);
                }
                else
                {
                    // Integer Range excludes its upper bound, so every index from 0 to Count-1 can
                    // be picked.
                    int randomIndex = UnityEngine.Random.Range(0, rivalList.Count);
                    rivalObject = rivalList[randomIndex];
                    rivalData.Init(rivalObject);
                    rivalWeeklyData.Init(rivalObject);




                    AccessEnd(RESULT.SUCCESS);
                }
            }
        });
    }

    /// <summary>
    /// Fills rivalDataList with opponents for the tournament stage named in tournamentType: one
    /// query for the prefectural stage, and a chain of seven one-row queries for the regional and
    /// national stages. Empty spots get generated dummy schools. Drawn ids go into tournamentIdList
    /// and are saved, so later stages exclude schools met earlier.
    /// </summary>
    private void FindRivalCompetitionAsync()
    {
        // No tournament stage pending: success is reported and rivalDataList is left as it was.
        if (tournamentType == GameSaveData.TournamentType.MAX)
        {
            AccessEnd(RESULT.SUCCESS);
            return;
        }


        NCMB.NCMBGeoPoint geo = new NCMB.NCMBGeoPoint();


        // 校舎採用の性別を選出（校庭共通のため
        int _schoolSave = 0;
        // Takes the last of slots 0–3 that SchoolData marks for tournament use, or 0 when none is
        // marked. That slot's gender filters every query below.
        for (int i = 0; i < 4; i++)
        {
            if (SchoolData.IsUseTournament(i, SchoolData.DataType.OWN))
            {
                _schoolSave = i;
            }
        }
        int _genderNo = SchoolData.GetGenderNo(_schoolSave, SchoolData.DataType.OWN);

        if (tournamentType == GameSaveData.TournamentType.PREFECTURAL_COMPE)
        {
            // 県大会（同じ県の学校）
            NCMB.NCMBQuery<NCMB.NCMBObject> rival;
            // The prefectural stage starts a new series by clearing the id list and saving it
            // empty.
            tournamentIdList = new List<string>();
            PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);
            rival = new NCMB.NCMBQuery<NCMB.NCMBObject>("WeeklyData");
            rival.WhereEqualTo(FIELD_NO_BATTLE, 0);
            rival.WhereEqualTo(FIELD_BAN, 0);
            rival.WhereEqualTo(FIELD_OLD_DATA, 0);
            rival.WhereNotEqualTo(FIELD_SCHOOL_ID, schoolId);
            rival.WhereEqualTo(FIELD_ADDRESS, myData.address);
            rival.WhereEqualTo(FIELD_GENDER_NO, _genderNo);
            // Seven rivals are wanted: same address and gender, live, open to battles, not banned
            // and not this school.
            rival.Limit = 7;
            // Stored school points are random too (see GetGetPoint), so sorting by distance from
            // this random origin yields a random sample, not nearby schools.
            geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
            geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
            rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
            rival.FindAsync((List<NCMB.NCMBObject> rivalList, NCMB.NCMBException e) =>
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                else
                {
                    // When fewer than seven are found, real rows fill the first slots and dummies
                    // fill the rest of the array's eight. Example: 5 found → slots 0–4 real, 5–7
                    // dummy. With seven found, only slots 0–6 are written.
                    if (rivalList.Count < 7)
                    {
                        for (int i = 0; i < rivalDataList.Length; i++)
                        {
                            if (i < rivalList.Count)
                            {
                                // Init on a reused slot keeps any field the row lacks from the
                                // school that held the slot before.
                                rivalDataList[i].Init(rivalList[i]);
                                tournamentIdList.Add(rivalDataList[i].schoolId);
                            }
                            else
                            {
                                rivalDataList[i] = DummyData(myData.address, _genderNo);
                            }
                        }
                        PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);
                        AccessEnd(RESULT.SUCCESS);
                    }
                    else
                    {
                        // Dummies are not needed here; the dummy slots in the branch above are not
                        // added to the id list.
                        for (int i = 0; i < rivalList.Count; i++)
                        {
                            rivalDataList[i].Init(rivalList[i]);
                            tournamentIdList.Add(rivalDataList[i].schoolId);
                        }
                        PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);
                        AccessEnd(RESULT.SUCCESS);
                    }
                }
            });
        }

        // Rival k (0–6) comes from address searchList[k], built by SearchRivalList. Each query
        // excludes this school and every id drawn so far, including those from earlier stages of
        // the series.
        if (tournamentType == GameSaveData.TournamentType.REGIONAL_COMPE)
        {
            // 県内大会
            SearchRivalList();

            // 1番最初は市内が当たっている前提
            NCMB.NCMBQuery<NCMB.NCMBObject> rival = new NCMB.NCMBQuery<NCMB.NCMBObject>("WeeklyData");
            rival.WhereEqualTo(FIELD_NO_BATTLE, 0);
            rival.WhereEqualTo(FIELD_BAN, 0);
            rival.WhereEqualTo(FIELD_OLD_DATA, 0);
            rival.WhereEqualTo(FIELD_GENDER_NO, _genderNo);
            // One row per address: each of the seven slots is searched separately, one after
            // another.
            rival.Limit = 1;
            rival.WhereEqualTo(FIELD_ADDRESS, searchList[0]);
            geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
            geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
            rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);

            // The exclude list is rebuilt before each search, so a school drawn for one slot
            // cannot be drawn again for a later one.
            List<string> excludeList = new List<string>();
            excludeList.Add(schoolId);
            if (tournamentIdList != null && tournamentIdList.Count != 0)
                excludeList.AddRange(tournamentIdList);

            rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
            rival.FindAsync((List<NCMB.NCMBObject> rivalList_0, NCMB.NCMBException e0) =>
            {
                if (e0 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                else
                {
                    // 地区内が見つからなければダミー
                    if (rivalList_0.Count == 0)
                    {
                        // With no real school at that address, a dummy for the same address and
                        // gender fills the slot.
                        rivalDataList[0] = DummyData(searchList[0], _genderNo);
                    }
                    else
                    {
                        rivalDataList[0].Init(rivalList_0[0]);
                    }
                    tournamentIdList.Add(rivalDataList[0].schoolId);

                    // The same query object is reused: each following step sets the next address,
                    // a new random origin and a rebuilt exclude list before searching again.
                    rival.WhereEqualTo(FIELD_ADDRESS, searchList[1]);
                    geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                    geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                    rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                    excludeList = new List<string>();
                    excludeList.Add(schoolId);
                    if (tournamentIdList != null && tournamentIdList.Count != 0)
                        excludeList.AddRange(tournamentIdList);
                    rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                    rival.FindAsync((List<NCMB.NCMBObject> rivalList_1, NCMB.NCMBException e1) =>
                    {
                        if (e1 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        else
                        {
                            // 市内が見つからなければダミー
                            if (rivalList_1.Count == 0)
                            {
                                rivalDataList[1] = DummyData(searchList[1], _genderNo);
                            }
                            else
                            {
                                rivalDataList[1].Init(rivalList_1[0]);
                            }
                            tournamentIdList.Add(rivalDataList[1].schoolId);

                            rival.WhereEqualTo(FIELD_ADDRESS, searchList[2]);
                            geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                            geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                            rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                            excludeList = new List<string>();
                            excludeList.Add(schoolId);
                            if (tournamentIdList != null && tournamentIdList.Count != 0)
                                excludeList.AddRange(tournamentIdList);
                            rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                            rival.FindAsync((List<NCMB.NCMBObject> rivalList_2, NCMB.NCMBException e2) =>
                            {
                                if (e2 != null)
                                {
                                    AccessEnd(RESULT.FALSE);
                                    return;
                                }
                                else
                                {
                                    // 市内が見つからなければダミー
                                    if (rivalList_2.Count == 0)
                                    {
                                        rivalDataList[2] = DummyData(searchList[2], _genderNo);
                                    }
                                    else
                                    {
                                        rivalDataList[2].Init(rivalList_2[0]);
                                    }
                                    tournamentIdList.Add(rivalDataList[2].schoolId);

                                    rival.WhereEqualTo(FIELD_ADDRESS, searchList[3]);
                                    geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                                    geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                                    rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                    excludeList = new List<string>();
                                    excludeList.Add(schoolId);
                                    if (tournamentIdList != null && tournamentIdList.Count != 0)
                                        excludeList.AddRange(tournamentIdList);
                                    rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                    rival.FindAsync((List<NCMB.NCMBObject> rivalList_3, NCMB.NCMBException e3) =>
                                    {
                                        if (e3 != null)
                                        {
                                            AccessEnd(RESULT.FALSE);
                                            return;
                                        }
                                        else
                                        {
                                            // 市内が見つからなければダミー
                                            if (rivalList_3.Count == 0)
                                            {
                                                rivalDataList[3] = DummyData(searchList[3], _genderNo);
                                            }
                                            else
                                            {
                                                rivalDataList[3].Init(rivalList_3[0]);
                                            }
                                            tournamentIdList.Add(rivalDataList[3].schoolId);

                                            rival.WhereEqualTo(FIELD_ADDRESS, searchList[4]);
                                            geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                                            geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                                            rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                            excludeList = new List<string>();
                                            excludeList.Add(schoolId);
                                            if (tournamentIdList != null && tournamentIdList.Count != 0)
                                                excludeList.AddRange(tournamentIdList);
                                            rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                            rival.FindAsync((List<NCMB.NCMBObject> rivalList_4, NCMB.NCMBException e4) =>
                                            {
                                                if (e4 != null)
                                                {
                                                    AccessEnd(RESULT.FALSE);
                                                    return;
                                                }
                                                else
                                                {
                                                    // 市内が見つからなければダミー
                                                    if (rivalList_4.Count == 0)
                                                    {
                                                        rivalDataList[4] = DummyData(searchList[4], _genderNo);
                                                    }
                                                    else
                                                    {
                                                        rivalDataList[4].Init(rivalList_4[0]);
                                                    }
                                                    tournamentIdList.Add(rivalDataList[4].schoolId);

                                                    rival.WhereEqualTo(FIELD_ADDRESS, searchList[5]);
                                                    geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                                                    geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                                                    rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                                    excludeList = new List<string>();
                                                    excludeList.Add(schoolId);
                                                    if (tournamentIdList != null && tournamentIdList.Count != 0)
                                                        excludeList.AddRange(tournamentIdList);
                                                    rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                                    rival.FindAsync((List<NCMB.NCMBObject> rivalList_5, NCMB.NCMBException e5) =>
                                                    {
                                                        if (e5 != null)
                                                        {
                                                            AccessEnd(RESULT.FALSE);
                                                            return;
                                                        }
                                                        else
                                                        {
                                                            // 市内が見つからなければダミー
                                                            if (rivalList_5.Count == 0)
                                                            {
                                                                rivalDataList[5] = DummyData(searchList[5], _genderNo);
                                                            }
                                                            else
                                                            {
                                                                rivalDataList[5].Init(rivalList_5[0]);
                                                            }
                                                            tournamentIdList.Add(rivalDataList[5].schoolId);

                                                            rival.WhereEqualTo(FIELD_ADDRESS, searchList[6]);
                                                            geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                                                            geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                                                            rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                                            excludeList = new List<string>();
                                                            excludeList.Add(schoolId);
                                                            if (tournamentIdList != null && tournamentIdList.Count != 0)
                                                                excludeList.AddRange(tournamentIdList);
                                                            rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                                            rival.FindAsync((List<NCMB.NCMBObject> rivalList_6, NCMB.NCMBException e6) =>
                                                            {
                                                                if (e6 != null)
                                                                {
                                                                    AccessEnd(RESULT.FALSE);
                                                                    return;
                                                                }
                                                                else
                                                                {
                                                                    // 市内が見つからなければダミー
                                                                    if (rivalList_6.Count == 0)
                                                                    {
                                                                        rivalDataList[6] = DummyData(searchList[6], _genderNo);
                                                                    }
                                                                    else
                                                                    {
                                                                        rivalDataList[6].Init(rivalList_6[0]);
                                                                    }
                                                                    tournamentIdList.Add(rivalDataList[6].schoolId);

                                                                    // Only the seventh callback saves the id list and
                                                                    // ends the step; a failure at any link ends the
                                                                    // request with FALSE and leaves the earlier slots
                                                                    // filled.
                                                                    PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);
                                                                    AccessEnd(RESULT.SUCCESS);
                                                                }
                                                            });
                                                        }
                                                    });
                                                }
                                            });
                                        }
                                    });
                                }
                            });
                        }
                    });
                }
            });

        }

        // 全国大会
        if (tournamentType == GameSaveData.TournamentType.NATIONAL_COMPE)
        {
            // 探索候補を作る
            List<AREA> areaList = new List<AREA>();
            // Starts with all eight regions; one is removed next so that seven remain, one per
            // rival slot.
            areaList.Add(AREA.TOUHOKU);
            areaList.Add(AREA.KANTOU);
            areaList.Add(AREA.HOKUSINETU);
            areaList.Add(AREA.TOUKAI);
            areaList.Add(AREA.KINKI);
            areaList.Add(AREA.TYUGOKU);
            areaList.Add(AREA.SIKOKU);
            areaList.Add(AREA.KYUSYU);

            // Removing the own region leaves seven. An address in no group counts as TOUHOKU
            // through CheckArea, so that region is the one removed.
            areaList.Remove(CheckArea(myData.address));

            NCMB.NCMBQuery<NCMB.NCMBObject> rival;
            // 1番最初は地区内が当たっている前提
            // めんどくさくて各第一地区の中央値を調べて近かったら置き換えるみたいな事はしない
            // なので相手がいなかったらランダム

            // 地区内
            rival = new NCMB.NCMBQuery<NCMB.NCMBObject>("WeeklyData");
            rival.WhereEqualTo(FIELD_NO_BATTLE, 0);
            rival.WhereEqualTo(FIELD_BAN, 0);
            rival.WhereEqualTo(FIELD_OLD_DATA, 0);
            rival.WhereEqualTo(FIELD_GENDER_NO, _genderNo);
            rival.Limit = 1;
            // Matches any address of the target region. If nothing matches, the dummy gets a
            // random address from that same region.
            rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[0]));
            geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
            geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
            rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);

            List<string> excludeList = new List<string>();
            excludeList.Add(schoolId);
            if (tournamentIdList != null && tournamentIdList.Count != 0)
                excludeList.AddRange(tournamentIdList);

            rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
            rival.FindAsync((List<NCMB.NCMBObject> rivalList_0, NCMB.NCMBException e0) =>
            {
                if (e0 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                else
                {
                    // 地区内が見つからなければダミー
                    if (rivalList_0.Count == 0)
                    {
                        // A fresh list from CheckAreaAddress; Range with Count as the upper bound
                        // picks any entry.
                        List<int> addList = CheckAreaAddress(areaList[0]);
                        rivalDataList[0] = DummyData(addList[UnityEngine.Random.Range(0, addList.Count)], _genderNo);
                    }
                    else
                    {
                        rivalDataList[0].Init(rivalList_0[0]);
                    }
                    tournamentIdList.Add(rivalDataList[0].schoolId);

                    // Re-aims the reused query at the next region in areaList, in the same order
                    // as the slots.
                    rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[1]));
                    geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                    geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                    rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                    excludeList = new List<string>();
                    excludeList.Add(schoolId);
                    if (tournamentIdList != null && tournamentIdList.Count != 0)
                        excludeList.AddRange(tournamentIdList);
                    rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                    rival.FindAsync((List<NCMB.NCMBObject> rivalList_1, NCMB.NCMBException e1) =>
                    {
                        if (e1 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        else
                        {
                            if (rivalList_1.Count == 0)
                            {
                                List<int> addList = CheckAreaAddress(areaList[1]);
                                rivalDataList[1] = DummyData(addList[UnityEngine.Random.Range(0, addList.Count)], _genderNo);
                            }
                            else
                            {
                                rivalDataList[1].Init(rivalList_1[0]);
                            }
                            tournamentIdList.Add(rivalDataList[1].schoolId);

                            rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[2]));
                            geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                            geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                            rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                            excludeList = new List<string>();
                            excludeList.Add(schoolId);
                            if (tournamentIdList != null && tournamentIdList.Count != 0)
                                excludeList.AddRange(tournamentIdList);
                            rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                            rival.FindAsync((List<NCMB.NCMBObject> rivalList_2, NCMB.NCMBException e2) =>
                            {
                                if (e2 != null)
                                {
                                    AccessEnd(RESULT.FALSE);
                                    return;
                                }
                                else
                                {
                                    if (rivalList_2.Count == 0)
                                    {
                                        List<int> addList = CheckAreaAddress(areaList[2]);
                                        rivalDataList[2] = DummyData(addList[UnityEngine.Random.Range(0, addList.Count)], _genderNo);
                                    }
                                    else
                                    {
                                        rivalDataList[2].Init(rivalList_2[0]);
                                    }
                                    tournamentIdList.Add(rivalDataList[2].schoolId);

                                    rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[3]));
                                    geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                                    geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                                    rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                    excludeList = new List<string>();
                                    excludeList.Add(schoolId);
                                    if (tournamentIdList != null && tournamentIdList.Count != 0)
                                        excludeList.AddRange(tournamentIdList);
                                    rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                    rival.FindAsync((List<NCMB.NCMBObject> rivalList_3, NCMB.NCMBException e3) =>
                                    {
                                        if (e3 != null)
                                        {
                                            AccessEnd(RESULT.FALSE);
                                            return;
                                        }
                                        else
                                        {
                                            if (rivalList_3.Count == 0)
                                            {
                                                List<int> addList = CheckAreaAddress(areaList[3]);
                                                rivalDataList[3] = DummyData(addList[UnityEngine.Random.Range(0, addList.Count)], _genderNo);
                                            }
                                            else
                                            {
                                                rivalDataList[3].Init(rivalList_3[0]);
                                            }
                                            tournamentIdList.Add(rivalDataList[3].schoolId);

                                            rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[4]));
                                            geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                                            geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                                            rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                            excludeList = new List<string>();
                                            excludeList.Add(schoolId);
                                            if (tournamentIdList != null && tournamentIdList.Count != 0)
                                                excludeList.AddRange(tournamentIdList);
                                            rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                            rival.FindAsync((List<NCMB.NCMBObject> rivalList_4, NCMB.NCMBException e4) =>
                                            {
                                                if (e4 != null)
                                                {
                                                    AccessEnd(RESULT.FALSE);
                                                    return;
                                                }
                                                else
                                                {
                                                    if (rivalList_4.Count == 0)
                                                    {
                                                        List<int> addList = CheckAreaAddress(areaList[4]);
                                                        rivalDataList[4] = DummyData(addList[UnityEngine.Random.Range(0, addList.Count)], _genderNo);
                                                    }
                                                    else
                                                    {
                                                        rivalDataList[4].Init(rivalList_4[0]);
                                                    }
                                                    tournamentIdList.Add(rivalDataList[4].schoolId);

                                                    rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[5]));
                                                    geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                                                    geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                                                    rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                                    excludeList = new List<string>();
                                                    excludeList.Add(schoolId);
                                                    if (tournamentIdList != null && tournamentIdList.Count != 0)
                                                        excludeList.AddRange(tournamentIdList);
                                                    rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                                    rival.FindAsync((List<NCMB.NCMBObject> rivalList_5, NCMB.NCMBException e5) =>
                                                    {
                                                        if (e5 != null)
                                                        {
                                                            AccessEnd(RESULT.FALSE);
                                                            return;
                                                        }
                                                        else
                                                        {
                                                            if (rivalList_5.Count == 0)
                                                            {
                                                                List<int> addList = CheckAreaAddress(areaList[5]);
                                                                rivalDataList[5] = DummyData(addList[UnityEngine.Random.Range(0, addList.Count)], _genderNo);
                                                            }
                                                            else
                                                            {
                                                                rivalDataList[5].Init(rivalList_5[0]);
                                                            }
                                                            tournamentIdList.Add(rivalDataList[5].schoolId);

                                                            rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[6]));
                                                            geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
                                                            geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
                                                            rival.WhereNearGeoPoint(FIELD_GEO_POINT, geo);
                                                            excludeList = new List<string>();
                                                            excludeList.Add(schoolId);
                                                            if (tournamentIdList != null && tournamentIdList.Count != 0)
                                                                excludeList.AddRange(tournamentIdList);
                                                            rival.WhereNotContainedIn(FIELD_SCHOOL_ID, excludeList);
                                                            rival.FindAsync((List<NCMB.NCMBObject> rivalList_6, NCMB.NCMBException e6) =>
                                                            {
                                                                if (e6 != null)
                                                                {
                                                                    AccessEnd(RESULT.FALSE);
                                                                    return;
                                                                }
                                                                else
                                                                {
                                                                    if (rivalList_6.Count == 0)
                                                                    {
                                                                        List<int> addList = CheckAreaAddress(areaList[6]);
                                                                        rivalDataList[6] = DummyData(addList[UnityEngine.Random.Range(0, addList.Count)], _genderNo);
                                                                    }
                                                                    else
                                                                    {
                                                                        rivalDataList[6].Init(rivalList_6[0]);
                                                                    }
                                                                    tournamentIdList.Add(rivalDataList[6].schoolId);

                                                                    // Saved after the seventh slot, so a failure midway
                                                                    // leaves the stored list without this stage's ids.
                                                                    PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);
                                                                    AccessEnd(RESULT.SUCCESS);
                                                                }
                                                            });
                                                        }
                                                    });
                                                }
                                            });
                                        }
                                    });
                                }
                            });
                        }
                    });
                }
            });
        }
    }

    /// <summary>
    /// Searches the groups in AREA order and returns the first one that lists the address. An
    /// address that no group lists yields TOUHOKU. Example: 20 is listed in toukai, so the result
    /// is TOUKAI.
    /// </summary>
    private AREA CheckArea(int _address)
    {
        AREA _now = AREA.TOUHOKU;
        bool isFound = false;
        for (int i = 0; i < touhoku.Length; i++)
        {
            if (touhoku[i] == _address)
            {
                _now = AREA.TOUHOKU;
                isFound = true;
            }
        }
        if (isFound == false)
        {
            for (int i = 0; i < kantou.Length; i++)
            {
                if (kantou[i] == _address)
                {
                    _now = AREA.KANTOU;
                    isFound = true;
                }
            }
            if (isFound == false)
            {
                for (int i = 0; i < hokusinetu.Length; i++)
                {
                    if (hokusinetu[i] == _address)
                    {
                        _now = AREA.HOKUSINETU;
                        isFound = true;
                    }
                }
                if (isFound == false)
                {
                    for (int i = 0; i < toukai.Length; i++)
                    {
                        if (toukai[i] == _address)
                        {
                            _now = AREA.TOUKAI;
                            isFound = true;
                        }
                    }
                    if (isFound == false)
                    {
                        for (int i = 0; i < kinki.Length; i++)
                        {
                            if (kinki[i] == _address)
                            {
                                _now = AREA.KINKI;
                                isFound = true;
                            }
                        }
                        if (isFound == false)
                        {
                            for (int i = 0; i < tyugoku.Length; i++)
                            {
                                if (tyugoku[i] == _address)
                                {
                                    _now = AREA.TYUGOKU;
                                    isFound = true;
                                }
                            }
                            if (isFound == false)
                            {
                                for (int i = 0; i < sikoku.Length; i++)
                                {
                                    if (sikoku[i] == _address)
                                    {
                                        _now = AREA.SIKOKU;
                                        isFound = true;
                                    }
                                }
                                if (isFound == false)
                                {
                                    for (int i = 0; i < kyusyu.Length; i++)
                                    {
                                        if (kyusyu[i] == _address)
                                        {
                                            _now = AREA.KYUSYU;
                                            isFound = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return _now;
    }

    /// <summary>
    /// Returns a new list copied from the region's array, so callers may change it without
    /// affecting the arrays. An area value outside the eight gives an empty list.
    /// </summary>
    private List<int> CheckAreaAddress(AREA _area)
    {
        List<int> _returnList = new List<int>();
        if (_area == AREA.TOUHOKU)
        {
            for (int i = 0; i < touhoku.Length; i++)
            {
                _returnList.Add(touhoku[i]);
            }
        }
        if (_area == AREA.KANTOU)
        {
            for (int i = 0; i < kantou.Length; i++)
            {
                _returnList.Add(kantou[i]);
            }
        }
        if (_area == AREA.HOKUSINETU)
        {
            for (int i = 0; i < hokusinetu.Length; i++)
            {
                _returnList.Add(hokusinetu[i]);
            }
        }
        if (_area == AREA.TOUKAI)
        {
            for (int i = 0; i < toukai.Length; i++)
            {
                _returnList.Add(toukai[i]);
            }
        }
        if (_area == AREA.KINKI)
        {
            for (int i = 0; i < kinki.Length; i++)
            {
                _returnList.Add(kinki[i]);
            }
        }
        if (_area == AREA.TYUGOKU)
        {
            for (int i = 0; i < tyugoku.Length; i++)
            {
                _returnList.Add(tyugoku[i]);
            }
        }
        if (_area == AREA.SIKOKU)
        {
            for (int i = 0; i < sikoku.Length; i++)
            {
                _returnList.Add(sikoku[i]);
            }
        }
        if (_area == AREA.KYUSYU)
        {
            for (int i = 0; i < kyusyu.Length; i++)
            {
                _returnList.Add(kyusyu[i]);
            }
        }
        return _returnList;
    }

    /// <summary>
    /// Builds the addresses for the seven regional slots: the other addresses of the own region,
    /// topped up to seven entries by extra picks that depend on the region. Counts: touhoku 6 plus
    /// 1 random pick, kantou 7, hokusinetu 4 + 3, toukai all 4 then its 3 others, kinki 5 + 2,
    /// tyugoku 4 + 3, sikoku 4 + 3, kyusyu 7. Each count assumes the own address is in the region.
    /// </summary>
    private void SearchRivalList()
    {
        searchList = new List<int>();

        // 自身の地域
        int _ownAddress = myData.address;
        AREA _ownArea = CheckArea(_ownAddress);

        if (_ownArea == AREA.TOUHOKU)
        {
            for (int i = 0; i < touhoku.Length; i++)
            {
                if (touhoku[i] != _ownAddress)
                {
                    searchList.Add(touhoku[i]);

                }
            }
            // This pick may equal the own address or an address already in the list.
            int rand = UnityEngine.Random.Range(0, touhoku.Length);
            searchList.Add(touhoku[rand]);
        }
        if (_ownArea == AREA.KANTOU)
        {
            for (int i = 0; i < kantou.Length; i++)
            {
                if (kantou[i] != _ownAddress)
                {
                    searchList.Add(kantou[i]);
                }
            }
        }
        if (_ownArea == AREA.HOKUSINETU)
        {
            for (int i = 0; i < hokusinetu.Length; i++)
            {
                if (hokusinetu[i] != _ownAddress)
                {
                    searchList.Add(hokusinetu[i]);
                }
            }
            // Each do-while redraws until the pick is not the own address and differs from the
            // earlier picks, so the extras are distinct. The region has four other entries, so a
            // valid pick always exists.
            int rand1;
            do
            {
                rand1 = UnityEngine.Random.Range(0, hokusinetu.Length);
            } while (hokusinetu[rand1] == _ownAddress);
            searchList.Add(hokusinetu[rand1]);
            int rand2;
            do
            {
                rand2 = UnityEngine.Random.Range(0, hokusinetu.Length);
            } while (hokusinetu[rand2] == _ownAddress || rand2 == rand1);
            searchList.Add(hokusinetu[rand2]);
            int rand3;
            do
            {
                rand3 = UnityEngine.Random.Range(0, hokusinetu.Length);
            } while (hokusinetu[rand3] == _ownAddress || rand3 == rand1 || rand3 == rand2);
            searchList.Add(hokusinetu[rand3]);
        }
        if (_ownArea == AREA.TOUKAI)
        {
            // All four addresses go in first, the own one included, and then the three others
            // again, giving seven entries.
            for (int i = 0; i < toukai.Length; i++)
            {
                searchList.Add(toukai[i]);
            }
            for (int i = 0; i < toukai.Length; i++)
            {
                if (toukai[i] != _ownAddress)
                {
                    searchList.Add(toukai[i]);
                }
            }
        }
        if (_ownArea == AREA.KINKI)
        {
            for (int i = 0; i < kinki.Length; i++)
            {
                if (kinki[i] != _ownAddress)
                {
                    searchList.Add(kinki[i]);
                }
            }
            int rand1;
            do
            {
                rand1 = UnityEngine.Random.Range(0, kinki.Length);
            } while (kinki[rand1] == _ownAddress);
            searchList.Add(kinki[rand1]);
            int rand2;
            do
            {
                rand2 = UnityEngine.Random.Range(0, kinki.Length);
            } while (kinki[rand2] == _ownAddress || rand2 == rand1);
            searchList.Add(kinki[rand2]);
        }
        if (_ownArea == AREA.TYUGOKU)
        {
            for (int i = 0; i < tyugoku.Length; i++)
            {
                if (tyugoku[i] != _ownAddress)
                {
                    searchList.Add(tyugoku[i]);
                }
            }
            int rand1;
            do
            {
                rand1 = UnityEngine.Random.Range(0, tyugoku.Length);
            } while (tyugoku[rand1] == _ownAddress);
            searchList.Add(tyugoku[rand1]);
            int rand2;
            do
            {
                rand2 = UnityEngine.Random.Range(0, tyugoku.Length);
            } while (tyugoku[rand2] == _ownAddress || rand2 == rand1);
            searchList.Add(tyugoku[rand2]);
            int rand3;
            do
            {
                rand3 = UnityEngine.Random.Range(0, tyugoku.Length);
            } while (tyugoku[rand3] == _ownAddress || rand3 == rand1 || rand3 == rand2);
            searchList.Add(tyugoku[rand3]);
        }
        if (_ownArea == AREA.SIKOKU)
        {
            for (int i = 0; i < sikoku.Length; i++)
            {
                searchList.Add(sikoku[i]);
            }
            for (int i = 0; i < sikoku.Length; i++)
            {
                if (sikoku[i] != _ownAddress)
                {
                    searchList.Add(sikoku[i]);
                }
            }
        }
        if (_ownArea == AREA.KYUSYU)
        {
            for (int i = 0; i < kyusyu.Length; i++)
            {
                if (kyusyu[i] != _ownAddress)
                {
                    searchList.Add(kyusyu[i]);
                }
            }
        }
    }


    /// <summary>
    /// Applies one finished battle to the own row. In the same week the counters are updated in
    /// place; otherwise the row is retired and a new current-week row starts from zero with this
    /// battle applied. Either way the rival's id and the time go into the battle history.
    /// </summary>
    private void BattleMyResultAsync()
    {
        CheckWeeklyNum();

        int saveWeekly = System.Convert.ToInt32(myObject[FIELD_WEEKLY_NUM]);

        // The row's stored week is compared with the week from clockTime; a mismatch means the row
        // belongs to an earlier week.
        if (saveWeekly == weeklyNum)
        {
            myObject.Increment(FIELD_WEEKLY_SCORE, argData.battleResult.myScore);
            myObject[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

            if (argData.battleResult.result == BATTLE_RESULT.WIN)
            {
                myObject[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
            }
            myObject[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

            if (argData.battleResult.result == BATTLE_RESULT.WIN)
            {
                myObject.Increment(FIELD_TOTAL_WIN, 1);
                myObject.Increment(FIELD_WEEKLY_WIN, 1);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
            {
                myObject.Increment(FIELD_TOTAL_LOSE, 1);
                myObject.Increment(FIELD_WEEKLY_LOSE, 1);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
            {
                myObject.Increment(FIELD_TOTAL_DRAW, 1);
                myObject.Increment(FIELD_WEEKLY_DRAW, 1);
            }

            // Totals are recomputed as win + lose + draw rather than incremented, so the battle
            // counts follow the three outcome counters.
            myObject[FIELD_TOTAL_BATTLE] = System.Convert.ToInt32(myObject[FIELD_TOTAL_WIN])
                                            + System.Convert.ToInt32(myObject[FIELD_TOTAL_LOSE])
                                            + System.Convert.ToInt32(myObject[FIELD_TOTAL_DRAW]);

            myObject[FIELD_WEEKLY_BATTLE] = System.Convert.ToInt32(myObject[FIELD_WEEKLY_WIN])
                                            + System.Convert.ToInt32(myObject[FIELD_WEEKLY_LOSE])
                                            + System.Convert.ToInt32(myObject[FIELD_WEEKLY_DRAW]);

            WeeklyRankData rankData = new WeeklyRankData();
            rankData.Init(myObject);

            // The score rate is the weekly score divided by the weekly games, in float because m1
            // is a float. Example: a score of 7 over 2 games gives 3.5.
            float m1 = rankData.weeklyWin + rankData.weeklyLose + rankData.weeklyDraw;
            float m2 = rankData.weeklyScore / m1;
            myObject[FIELD_WEEKLY_SCORE_RATE] = m2;
            myObject[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

            myObject.SaveAsync(delegate (NCMB.NCMBException e)
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                else
                {
                    StartClock(myObject);




                    // 対戦相手リストに文字を格納
                    battleIdList.Add(rivalData.schoolId);
                    battleTimeList.Add(clock.clockTime);
                    // Both history lists are saved together so that the stored copies stay
                    // parallel.
                    PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                    PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);

                    // Only the four totals are refreshed in myData; the weekly figures stay in
                    // myObject until the next Init.
                    myData.totalBattle = Convert.ToInt32(myObject[FIELD_TOTAL_BATTLE]);
                    myData.totalWin = Convert.ToInt32(myObject[FIELD_TOTAL_WIN]);
                    myData.totalLose = Convert.ToInt32(myObject[FIELD_TOTAL_LOSE]);
                    myData.totalDraw = Convert.ToInt32(myObject[FIELD_TOTAL_DRAW]);

                    AccessEnd(RESULT.SUCCESS);
                }
            });
        }
        else
        {
            // dataをOLD_DATAに変換
            myObject[FIELD_OLD_DATA] = 1;
            // The current row is retired before its replacement is created; a failure in between
            // leaves the school without a live row.
            myObject.SaveAsync(delegate (NCMB.NCMBException e)
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                else
                {
                    // 新規データを登録
                    NCMB.NCMBObject newUser = new NCMB.NCMBObject("WeeklyData");
                    newUser[FIELD_SCHOOL_ID] = myObject[FIELD_SCHOOL_ID];
                    newUser[FIELD_SCHOOL_NAME] = myObject[FIELD_SCHOOL_NAME];
                    newUser[FIELD_ADDRESS] = myObject[FIELD_ADDRESS];
                    newUser[FIELD_FOUNDATION_DAY] = myObject[FIELD_FOUNDATION_DAY];
                    newUser[FIELD_TEAM_DATA] = myObject[FIELD_TEAM_DATA];
                    newUser[FIELD_TACTICS] = myObject[FIELD_TACTICS];
                    newUser[FIELD_ACHIEVE1] = myObject[FIELD_ACHIEVE1];
                    newUser[FIELD_ACHIEVE2] = myObject[FIELD_ACHIEVE2];
                    newUser[FIELD_ACHIEVE_LINK] = myObject[FIELD_ACHIEVE_LINK];
                    newUser[FIELD_UNIFORM_NO] = myObject[FIELD_UNIFORM_NO];
                    newUser[FIELD_FORMATION_NO] = myObject[FIELD_FORMATION_NO];
                    newUser[FIELD_GENDER_NO] = myObject[FIELD_GENDER_NO];
                    newUser[FIELD_TOTAL_BATTLE] = myObject[FIELD_TOTAL_BATTLE];
                    newUser[FIELD_TOTAL_WIN] = myObject[FIELD_TOTAL_WIN];
                    newUser[FIELD_TOTAL_LOSE] = myObject[FIELD_TOTAL_LOSE];
                    newUser[FIELD_TOTAL_DRAW] = myObject[FIELD_TOTAL_DRAW];
                    newUser[FIELD_TOTAL_SCORE] = myObject[FIELD_TOTAL_SCORE];
                    newUser[FIELD_BATTLE_CHALLENGED] = myObject[FIELD_BATTLE_CHALLENGED];
                    newUser[FIELD_EDITABLE_TIME] = myObject[FIELD_EDITABLE_TIME];
                    newUser[FIELD_LOGIN_TIME] = myObject[FIELD_LOGIN_TIME];
                    newUser[FIELD_PLATFORM] = myObject[FIELD_PLATFORM];
                    newUser[FIELD_TAKEOVER_ID] = myObject[FIELD_TAKEOVER_ID];
                    newUser[FIELD_NO_BATTLE] = myObject[FIELD_NO_BATTLE];
                    newUser[FIELD_BAN] = myObject[FIELD_BAN];
                    newUser[FIELD_GEO_POINT] = myObject[FIELD_GEO_POINT];
                    newUser[FIELD_WEEKLY_NUM] = weeklyNum;
                    newUser[FIELD_WEEKLY_WIN] = 0;
                    newUser[FIELD_WEEKLY_LOSE] = 0;
                    newUser[FIELD_WEEKLY_DRAW] = 0;
                    newUser[FIELD_WEEKLY_SCORE] = 0;
                    newUser[FIELD_WEEKLY_SCORE_RATE] = 0;
                    newUser[FIELD_OLD_DATA] = 0;
                    newUser[FIELD_WEEKLY_WIN_TIME] = myObject[FIELD_WEEKLY_WIN_TIME];
                    newUser[FIELD_WEEKLY_SCORE_TIME] = myObject[FIELD_WEEKLY_SCORE_TIME];
                    newUser[FIELD_WEEKLY_SCORE_RATE_TIME] = myObject[FIELD_WEEKLY_SCORE_RATE_TIME];

                    // The new row's weekly score was set to 0 above, so after this increment it
                    // holds only this battle's score.
                    newUser.Increment(FIELD_WEEKLY_SCORE, argData.battleResult.myScore);
                    newUser[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

                    if (argData.battleResult.result == BATTLE_RESULT.WIN)
                    {
                        newUser[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
                    }
                    if (argData.battleResult.myScore > 0)
                    {
                        newUser[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;
                    }

                    // In this branch total battles are incremented, not recomputed as in the
                    // same-week branch.
                    newUser.Increment(FIELD_TOTAL_BATTLE, 1);
                    if (argData.battleResult.result == BATTLE_RESULT.WIN)
                    {
                        newUser.Increment(FIELD_TOTAL_WIN, 1);
                        newUser.Increment(FIELD_WEEKLY_WIN, 1);
                    }
                    else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
                    {
                        newUser.Increment(FIELD_TOTAL_LOSE, 1);
                        newUser.Increment(FIELD_WEEKLY_LOSE, 1);
                    }
                    else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
                    {
                        newUser.Increment(FIELD_TOTAL_DRAW, 1);
                        newUser.Increment(FIELD_WEEKLY_DRAW, 1);
                    }

                    // The weekly battle count is the sum of the new row's outcome counters, which
                    // after this battle total 1.
                    newUser[FIELD_WEEKLY_BATTLE] = System.Convert.ToInt32(newUser[FIELD_WEEKLY_WIN])
                                            + System.Convert.ToInt32(newUser[FIELD_WEEKLY_LOSE])
                                            + System.Convert.ToInt32(newUser[FIELD_WEEKLY_DRAW]);

                    WeeklyRankData rankData = new WeeklyRankData();
                    rankData.Init(newUser);
                    float m1 = rankData.weeklyWin + rankData.weeklyLose + rankData.weeklyDraw;
                    float m2 = rankData.weeklyScore / m1;
                    newUser[FIELD_WEEKLY_SCORE_RATE] = m2;
                    newUser[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

                    newUser.SaveAsync(delegate (NCMB.NCMBException e2)
                    {
                        if (e2 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        else
                        {
                            StartClock(myObject);

                            // 対戦相手リストに文字を格納
                            battleIdList.Add(rivalData.schoolId);
                            battleTimeList.Add(clock.clockTime);
                            PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                            PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);

                            // The new row takes over as myObject, and myData and myWeeklyData are
                            // re-read from it.
                            myObject = newUser;
                            myData.Init(myObject);
                            myWeeklyData.Init(myObject);

                            AccessEnd(RESULT.SUCCESS);
                        }
                    });
                }
            });
        }
    }

    /// <summary>
    /// Does what BattleMyResultAsync does, for rivalObject and the rival's score, with the outcome
    /// mirrored: the caller's WIN counts as the rival's loss and LOSE as its win. It also records
    /// the rival's id and time in the battle history.
    /// </summary>
    private void BattleRivalResultAsync()
    {
        CheckWeeklyNum();

        int saveWeekly = System.Convert.ToInt32(rivalObject[FIELD_WEEKLY_NUM]);

        if (saveWeekly == weeklyNum)
        {
            rivalObject.Increment(FIELD_WEEKLY_SCORE, argData.battleResult.rivalScore);
            rivalObject[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

            // The rival's win time moves only when the caller lost.
            if (argData.battleResult.result == BATTLE_RESULT.LOSE)
            {
                rivalObject[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
            }

            rivalObject[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

            // Mirrored outcome: a caller's WIN adds to the rival's losses.
            if (argData.battleResult.result == BATTLE_RESULT.WIN)
            {
                rivalObject.Increment(FIELD_TOTAL_LOSE, 1);
                rivalObject.Increment(FIELD_WEEKLY_LOSE, 1);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
            {
                rivalObject.Increment(FIELD_TOTAL_WIN, 1);
                rivalObject.Increment(FIELD_WEEKLY_WIN, 1);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
            {
                rivalObject.Increment(FIELD_TOTAL_DRAW, 1);
                rivalObject.Increment(FIELD_WEEKLY_DRAW, 1);
            }

            rivalObject[FIELD_TOTAL_BATTLE] = System.Convert.ToInt32(rivalObject[FIELD_TOTAL_WIN])
                                            + System.Convert.ToInt32(rivalObject[FIELD_TOTAL_LOSE])
                                            + System.Convert.ToInt32(rivalObject[FIELD_TOTAL_DRAW]);

            rivalObject[FIELD_WEEKLY_BATTLE] = System.Convert.ToInt32(rivalObject[FIELD_WEEKLY_WIN])
                                            + System.Convert.ToInt32(rivalObject[FIELD_WEEKLY_LOSE])
                                            + System.Convert.ToInt32(rivalObject[FIELD_WEEKLY_DRAW]);

            WeeklyRankData rankData = new WeeklyRankData();
            rankData.Init(rivalObject);

            float m1 = rankData.weeklyWin + rankData.weeklyLose + rankData.weeklyDraw;
            float m2 = rankData.weeklyScore / m1;
            rivalObject[FIELD_WEEKLY_SCORE_RATE] = m2;
            rivalObject[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

            rivalObject.SaveAsync(delegate (NCMB.NCMBException e)
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                else
                {
                    StartClock(rivalObject);

                    // 対戦相手リストに文字を格納
                    battleIdList.Add(rivalData.schoolId);
                    battleTimeList.Add(clock.clockTime);
                    PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                    PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);

                    rivalData.totalBattle = Convert.ToInt32(rivalObject[FIELD_TOTAL_BATTLE]);
                    rivalData.totalWin = Convert.ToInt32(rivalObject[FIELD_TOTAL_WIN]);
                    rivalData.totalLose = Convert.ToInt32(rivalObject[FIELD_TOTAL_LOSE]);
                    rivalData.totalDraw = Convert.ToInt32(rivalObject[FIELD_TOTAL_DRAW]);

                    AccessEnd(RESULT.SUCCESS);
                }
            });
        }
        else
        {
            // dataをOLD_DATAに変換
            rivalObject[FIELD_OLD_DATA] = 1;
            rivalObject.SaveAsync(delegate (NCMB.NCMBException e)
            {
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                else
                {
                    // 新規データを登録
                    NCMB.NCMBObject newUser = new NCMB.NCMBObject("WeeklyData");
                    newUser[FIELD_SCHOOL_ID] = rivalObject[FIELD_SCHOOL_ID];
                    newUser[FIELD_SCHOOL_NAME] = rivalObject[FIELD_SCHOOL_NAME];
                    newUser[FIELD_ADDRESS] = rivalObject[FIELD_ADDRESS];
                    newUser[FIELD_FOUNDATION_DAY] = rivalObject[FIELD_FOUNDATION_DAY];
                    newUser[FIELD_TEAM_DATA] = rivalObject[FIELD_TEAM_DATA];
                    newUser[FIELD_TACTICS] = rivalObject[FIELD_TACTICS];
                    newUser[FIELD_ACHIEVE1] = rivalObject[FIELD_ACHIEVE1];
                    newUser[FIELD_ACHIEVE2] = rivalObject[FIELD_ACHIEVE2];
                    newUser[FIELD_ACHIEVE_LINK] = rivalObject[FIELD_ACHIEVE_LINK];
                    newUser[FIELD_UNIFORM_NO] = rivalObject[FIELD_UNIFORM_NO];
                    // Columns that the rival row lacks are not created on the new row.
                    if (rivalObject.ContainsKey(FIELD_FORMATION_NO))
                    {
                        newUser[FIELD_FORMATION_NO] = rivalObject[FIELD_FORMATION_NO];
                    }
                    if (rivalObject.ContainsKey(FIELD_GENDER_NO))
                    {
                        newUser[FIELD_GENDER_NO] = rivalObject[FIELD_GENDER_NO];
                    }
                    if (rivalObject.ContainsKey(FIELD_TOTAL_BATTLE))
                    {
                        newUser[FIELD_TOTAL_BATTLE] = rivalObject[FIELD_TOTAL_BATTLE];
                    }
                    newUser[FIELD_TOTAL_WIN] = rivalObject[FIELD_TOTAL_WIN];
                    newUser[FIELD_TOTAL_LOSE] = rivalObject[FIELD_TOTAL_LOSE];
                    newUser[FIELD_TOTAL_DRAW] = rivalObject[FIELD_TOTAL_DRAW];
                    newUser[FIELD_TOTAL_SCORE] = rivalObject[FIELD_TOTAL_SCORE];
                    newUser[FIELD_BATTLE_CHALLENGED] = rivalObject[FIELD_BATTLE_CHALLENGED];
                    newUser[FIELD_EDITABLE_TIME] = rivalObject[FIELD_EDITABLE_TIME];
                    newUser[FIELD_LOGIN_TIME] = rivalObject[FIELD_LOGIN_TIME];
                    newUser[FIELD_PLATFORM] = rivalObject[FIELD_PLATFORM];
                    newUser[FIELD_TAKEOVER_ID] = rivalObject[FIELD_TAKEOVER_ID];
                    newUser[FIELD_NO_BATTLE] = rivalObject[FIELD_NO_BATTLE];
                    newUser[FIELD_BAN] = rivalObject[FIELD_BAN];
                    newUser[FIELD_GEO_POINT] = rivalObject[FIELD_GEO_POINT];
                    newUser[FIELD_WEEKLY_NUM] = weeklyNum;
                    newUser[FIELD_WEEKLY_WIN] = 0;
                    newUser[FIELD_WEEKLY_LOSE] = 0;
                    newUser[FIELD_WEEKLY_DRAW] = 0;
                    newUser[FIELD_WEEKLY_SCORE] = 0;
                    newUser[FIELD_WEEKLY_SCORE_RATE] = 0;
                    newUser[FIELD_OLD_DATA] = 0;
                    newUser[FIELD_WEEKLY_WIN_TIME] = rivalObject[FIELD_WEEKLY_WIN_TIME];
                    newUser[FIELD_WEEKLY_SCORE_TIME] = rivalObject[FIELD_WEEKLY_SCORE_TIME];
                    newUser[FIELD_WEEKLY_SCORE_RATE_TIME] = rivalObject[FIELD_WEEKLY_SCORE_RATE_TIME];

                    newUser.Increment(FIELD_WEEKLY_SCORE, argData.battleResult.rivalScore);
                    newUser[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

                    if (argData.battleResult.result == BATTLE_RESULT.LOSE)
                    {
                        newUser[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
                    }
                    if (argData.battleResult.rivalScore > 0)
                    {
                        newUser[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;
                    }

                    newUser.Increment(FIELD_TOTAL_BATTLE, 1);
                    // 入れ替えているので逆
                    if (argData.battleResult.result == BATTLE_RESULT.WIN)
                    {
                        newUser.Increment(FIELD_TOTAL_LOSE, 1);
                        newUser.Increment(FIELD_WEEKLY_LOSE, 1);
                    }
                    else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
                    {
                        newUser.Increment(FIELD_TOTAL_WIN, 1);
                        newUser.Increment(FIELD_WEEKLY_WIN, 1);
                    }
                    else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
                    {
                        newUser.Increment(FIELD_TOTAL_DRAW, 1);
                        newUser.Increment(FIELD_WEEKLY_DRAW, 1);
                    }

                    newUser[FIELD_WEEKLY_BATTLE] = System.Convert.ToInt32(newUser[FIELD_WEEKLY_WIN])
                                            + System.Convert.ToInt32(newUser[FIELD_WEEKLY_LOSE])
                                            + System.Convert.ToInt32(newUser[FIELD_WEEKLY_DRAW]);

                    WeeklyRankData rankData = new WeeklyRankData();
                    rankData.Init(newUser);
                    float m1 = rankData.weeklyWin + rankData.weeklyLose + rankData.weeklyDraw;
                    float m2 = rankData.weeklyScore / m1;
                    newUser[FIELD_WEEKLY_SCORE_RATE] = m2;
                    newUser[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

                    newUser.SaveAsync(delegate (NCMB.NCMBException e2)
                    {
                        if (e2 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        else
                        {
                            // Re-anchors the clock to the retired rival row's save time.
                            StartClock(rivalObject);

                            // 対戦相手リストに文字を格納
                            battleIdList.Add(rivalData.schoolId);
                            battleTimeList.Add(clock.clockTime);
                            PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                            PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);

                            // rivalData is re-read from the new row; rivalWeeklyData is not
                            // refreshed here.
                            rivalObject = newUser;
                            rivalData.Init(rivalObject);

                            AccessEnd(RESULT.SUCCESS);
                        }
                    });
                }
            });
        }
    }

    /// <summary>
    /// Loads up to 300 rows of the chosen week's ranking, trims them to a tier size, fills and
    /// caches returnData.dailyRanking, and finds the own place in it. For the current week, with
    /// the week unchanged, a full list and an own value different from the last row's, it counts
    /// the rows strictly ahead and reports count + 1.
    /// </summary>
    private void GetWeeklyRankingAsync()
    {
        int beforeWeeklyNum = CheckWeeklyNum();
        if (!argData.getWeeklyRanking.nowData)
        {
            // The previous week's number, for nowData false.
            beforeWeeklyNum -= 1;
        }



        // The comparison uses the selected week, so asking for the previous week sets changeWeekly
        // unless that week was the last one acknowledged.
        int savedWeekNum = PlayerPrefs.GetInt(DEFINE_WEEK_NUM, -1);
        if (beforeWeeklyNum != savedWeekNum)
        {
            changeWeekly = true;
        }
        else
        {
            changeWeekly = false;
        }






        // Battles needed for the score-rate ranking: three per started day of the week. Example: 2
        // days and 5 hours into the week, Days is 2, so 9 battles are required.
        TimeSpan timeSpan = clock.clockTime - weeklyDefaultDate.AddDays(beforeWeeklyNum * 7);
        int battleNum = (timeSpan.Days + 1) * 3;

        if (!argData.getWeeklyRanking.nowData)
        {
            // The previous week always needs 21, three per day for all seven days.
            battleNum = 21;
        }



        NCMB.NCMBQuery<NCMB.NCMBObject> ranking = new NCMB.NCMBQuery<NCMB.NCMBObject>("WeeklyData");
        ranking.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);

        // Most wins first, rows with no wins left out, and the earlier last win ranked higher on
        // ties.
        if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
        {
            ranking.OrderByDescending(FIELD_WEEKLY_WIN);
            ranking.WhereNotEqualTo(FIELD_WEEKLY_WIN, 0);
            ranking.AddAscendingOrder(FIELD_WEEKLY_WIN_TIME);
        }
        else if (argData.getWeeklyRanking.kind == RANKING_KIND.SCORE_RATE)
        {
            // Highest rate first, zero rates left out, a minimum battle count, and the earlier
            // rate time ranked higher on ties.
            ranking.OrderByDescending(FIELD_WEEKLY_SCORE_RATE);
            ranking.WhereNotEqualTo(FIELD_WEEKLY_SCORE_RATE, 0);
            // 係数
            ranking.WhereGreaterThanOrEqualTo(FIELD_WEEKLY_BATTLE, battleNum);
            // 時間
            ranking.AddAscendingOrder(FIELD_WEEKLY_SCORE_RATE_TIME);
        }

        // At most 300 rows come back; the count query below handles places beyond them.
        ranking.Limit = RANKING_DISP_MAX;


        ranking.FindAsync((List<NCMB.NCMBObject> objectList, NCMB.NCMBException e) =>
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            else
            {
                // 分割確認
                int[] _kugiri = new[] { 100, 150, 200, 250, 300 };
                // Cuts a result that falls strictly between two tier marks down to the lower mark.
                // Example: 173 rows become 150, while exactly 150 or 300 rows stay, as does any
                // count under 100.
                for (int i = 0; i < _kugiri.Length - 1; i++)
                {
                    if (objectList.Count > _kugiri[i] && objectList.Count < _kugiri[i + 1])
                    {
                        // この間ならその間のデータを外す
                        objectList.RemoveRange(_kugiri[i], objectList.Count - _kugiri[i]);
                    }
                }


                // Init sets myRank to 9999 and myScore to 0; they stay that way unless the own
                // school is found or counted.
                returnData.dailyRanking.Init(objectList.Count);

                for (int i = 0; i < objectList.Count; i++)
                {
                    returnData.dailyRanking.rankArray[i].Init(objectList[i]);
                }

                DateTime dddd = clock.clockTime;
                dddd = weeklyDefaultDate.AddDays(beforeWeeklyNum * 7);
                returnData.dailyRanking.startDate = dddd;
                // The week shown runs from its start day through the sixth day after it.
                returnData.dailyRanking.endDate = returnData.dailyRanking.startDate.AddDays(6);
                bool isRank = false;
                // The list is in rank order, so the first match gives the own rank as index + 1.
                for (int i = 0; i < returnData.dailyRanking.rankArray.Length; i++)
                {
                    if (schoolId == returnData.dailyRanking.rankArray[i].schoolData.schoolId)
                    {
                        returnData.dailyRanking.myRank = i + 1;
                        if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
                        {
                            returnData.dailyRanking.myScore = returnData.dailyRanking.rankArray[i].weeklyData.weeklyWin;
                        }
                        else if (argData.getWeeklyRanking.kind == RANKING_KIND.SCORE_RATE)
                        {
                            returnData.dailyRanking.myScore = returnData.dailyRanking.rankArray[i].weeklyData.weeklyScoreRate;
                        }
                        isRank = true;
                        break;
                    }
                }
                // After this copy the cache slot and returnData.dailyRanking share rankArray but
                // hold separate myRank and enable fields. enable is therefore set on the slot
                // itself, and later rank changes are written to both.
                if (argData.getWeeklyRanking.nowData)
                {
                    returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind] = returnData.dailyRanking;
                    returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].enable = true;
                }
                else
                {
                    returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind] = returnData.dailyRanking;
                    returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind].enable = true;
                }

                if (isRank)
                {
                    // ランクインしていたら追加の通信を行わない
                    UnityEngine.Debug.Log("ランクインしていたら追加の通信を行わない");
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }

                if (!argData.getWeeklyRanking.nowData)
                {
                    // 現在のデータでない（先週1位)
                    UnityEngine.Debug.Log("先週のランキングだったら追加の通信を行わない");
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
                // After a week change the rest of the ranking is not needed, so the step ends
                // here.
                if (changeWeekly)
                {
                    // 週が変わっていたら他人のスコアはいらない
                    UnityEngine.Debug.Log("週が変わっていたら追加の通信を行わない");
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
                if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
                {
                    // Only a full 300-row list goes on to the count query.
                    if (returnData.dailyRanking.rankArray.Length < RANKING_DISP_MAX)
                    {
                        // ランキングの人数が足りない（件数はないが
                        UnityEngine.Debug.Log("ランキングの人数が足りないので通信を行わない");
                        AccessEnd(RESULT.SUCCESS);
                        return;
                    }
                    else
                    {
                        // When the last listed row has as many wins as this school, no count is
                        // run and the rank stays 9999.
                        if (returnData.dailyRanking.rankArray[RANKING_DISP_MAX - 1].weeklyData.weeklyWin == myWeeklyData.weeklyWin)
                        {
                            // 最後のユーザーと同じスコアだったら追加の通信を行わない
                            UnityEngine.Debug.Log("最後のユーザーと同じスコアだったら追加の通信を行わない");
                            AccessEnd(RESULT.SUCCESS);
                            return;
                        }
                    }
                }
                if (argData.getWeeklyRanking.kind == RANKING_KIND.SCORE_RATE)
                {
                    if (returnData.dailyRanking.rankArray.Length < RANKING_DISP_MAX)
                    {
                        // ランキングの人数が足りない（件数はないが
                        UnityEngine.Debug.Log("ランキングの人数が足りないので通信を行わない");
                        AccessEnd(RESULT.SUCCESS);
                        return;
                    }
                    else
                    {
                        if (returnData.dailyRanking.rankArray[RANKING_DISP_MAX - 1].weeklyData.weeklyScoreRate == myWeeklyData.weeklyScoreRate)
                        {
                            // 最後のユーザーと同じスコアだったら追加の通信を行わない
                            UnityEngine.Debug.Log("最後のユーザーと同じスコアだったら追加の通信を行わない");
                            AccessEnd(RESULT.SUCCESS);
                            return;
                        }
                    }
                }

                // A second query with the same filters and order, this time counting the rows
                // strictly ahead of this school.
                NCMB.NCMBQuery<NCMB.NCMBObject> ranking2 = new NCMB.NCMBQuery<NCMB.NCMBObject>("WeeklyData");
                ranking2.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
                if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
                {
                    ranking2.OrderByDescending(FIELD_WEEKLY_WIN);
                    ranking2.WhereNotEqualTo(FIELD_WEEKLY_WIN, 0);
                    ranking2.AddAscendingOrder(FIELD_WEEKLY_WIN_TIME);

                    // Counts rows with strictly more wins than the school's myWeeklyData, a local
                    // copy refreshed by login and battles.
                    ranking2.WhereGreaterThan(FIELD_WEEKLY_WIN, myWeeklyData.weeklyWin);
                    // No wins means no place in a ranking that excludes zero, so the default rank
                    // is kept.
                    if (myWeeklyData.weeklyWin == 0)
                    {
                        AccessEnd(RESULT.SUCCESS);
                        return;
                    }
                }
                else if (argData.getWeeklyRanking.kind == RANKING_KIND.SCORE_RATE)
                {
                    ranking2.OrderByDescending(FIELD_WEEKLY_SCORE_RATE);
                    ranking2.WhereNotEqualTo(FIELD_WEEKLY_SCORE_RATE, 0);
                    // 係数
                    ranking2.WhereGreaterThanOrEqualTo(FIELD_WEEKLY_BATTLE, battleNum);
                    // 時間
                    ranking2.AddAscendingOrder(FIELD_WEEKLY_SCORE_RATE_TIME);

                    ranking2.WhereGreaterThan(FIELD_WEEKLY_SCORE_RATE, myWeeklyData.weeklyScoreRate);
                    // Too few battles: myRank becomes the negative shortfall, also written to the
                    // current-week cache. Example: 4 battles with 9 required gives -5.
                    if (myWeeklyData.weeklyBattle < battleNum)
                    {
                        returnData.dailyRanking.myRank = myWeeklyData.weeklyBattle - battleNum;
                        returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].myRank = returnData.dailyRanking.myRank;
                        AccessEnd(RESULT.SUCCESS);
                        return;
                    }
                    if (myWeeklyData.weeklyScoreRate == 0)
                    {
                        AccessEnd(RESULT.SUCCESS);
                        return;
                    }
                }

                ranking2.Limit = 999;

                ranking2.CountAsync((int count, NCMB.NCMBException e2) =>
                {
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    else
                    {
                        // No rows ahead leaves myRank as it was; only a positive count sets a
                        // rank.
                        if (count == 0)
                        {
                            AccessEnd(RESULT.SUCCESS);
                            return;
                        }

                        // Example: 412 schools ahead gives rank 413.
                        returnData.dailyRanking.myRank = count + 1;
                        if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
                        {
                            returnData.dailyRanking.myScore = myWeeklyData.weeklyWin;
                        }
                        else if (argData.getWeeklyRanking.kind == RANKING_KIND.SCORE_RATE)
                        {
                            returnData.dailyRanking.myScore = myWeeklyData.weeklyScoreRate;
                        }
                        // The counted rank and score go into the matching cache slot so that a
                        // later cache hit shows them too.
                        if (argData.getWeeklyRanking.nowData)
                        {
                            returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].myRank = returnData.dailyRanking.myRank;
                            returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].myScore = returnData.dailyRanking.myScore;
                        }
                        else
                        {
                            returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind].myRank = returnData.dailyRanking.myRank;
                            returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind].myScore = returnData.dailyRanking.myScore;
                        }

                        AccessEnd(RESULT.SUCCESS);
                    }
                });
            }
        });
    }


    /// <summary>
    /// Looks up the school's previous-week places in the win ranking and in the score-rate ranking
    /// (with a 21-battle minimum), each from the top 300 rows, then stores the current week as
    /// acknowledged so LoginAsync does not queue the check again until the week changes.
    /// </summary>
    private void RewardCheckAsync()
    {
        int beforeWeeklyNum = CheckWeeklyNum();
        beforeWeeklyNum -= 1;


        // Set before any query runs, so the callback sees a week change even when both places stay
        // unset.
        returnData.reward.changeWeekly = true;

        NCMB.NCMBQuery<NCMB.NCMBObject> query = new NCMB.NCMBQuery<NCMB.NCMBObject>("WeeklyData");
        query.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
        query.OrderByDescending(FIELD_WEEKLY_WIN);
        query.WhereNotEqualTo(FIELD_WEEKLY_WIN, 0);
        query.AddAscendingOrder(FIELD_WEEKLY_WIN_TIME);
        query.Limit = RANKING_DISP_MAX;

        query.FindAsync((List<NCMB.NCMBObject> winObject, NCMB.NCMBException e) =>
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }
            else
            {
                // A place is left unchanged when the school is absent; it reads 9999 after
                // reward.Init, which LoginAsync calls before queuing this step.
                for (int i = 0; i < winObject.Count; i++)
                {
                    if (schoolId == System.Convert.ToString(winObject[i][FIELD_SCHOOL_ID]))
                    {
                        returnData.reward.winNum = i + 1;
                    }
                }

                // A full week's 3 battles × 7 days, matching the previous-week threshold in
                // GetWeeklyRankingAsync.
                int minBattleNum = 3 * 7;
                query = new NCMB.NCMBQuery<NCMB.NCMBObject>("WeeklyData");
                query.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
                query.OrderByDescending(FIELD_WEEKLY_SCORE_RATE);
                query.WhereNotEqualTo(FIELD_WEEKLY_SCORE_RATE, 0);
                query.WhereGreaterThanOrEqualTo(FIELD_WEEKLY_BATTLE, minBattleNum);
                query.AddAscendingOrder(FIELD_WEEKLY_SCORE_RATE_TIME);
                query.Limit = RANKING_DISP_MAX;

                query.FindAsync((List<NCMB.NCMBObject> homerunObject, NCMB.NCMBException e2) =>
                {
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    else
                    {
                        for (int i = 0; i < homerunObject.Count; i++)
                        {
                            if (schoolId == System.Convert.ToString(homerunObject[i][FIELD_SCHOOL_ID]))
                            {
                                returnData.reward.scoreNum = i + 1;
                            }
                        }

                        // Acknowledges the current week; TimeAsync and LoginAsync compare against
                        // this value.
                        PlayerPrefs.SetInt(DEFINE_WEEK_NUM, CheckWeeklyNum());
                        AccessEnd(RESULT.SUCCESS);
                    }
                });
            }
        });
    }

    /// <summary>
    /// Seeds the clock from a row's server update time plus nine hours and debugAddHour, restarts
    /// the real-time anchor and restores the stamina heal start. Every serverTime and clockTime
    /// value used in this class comes from the most recent call.
    /// </summary>
    private void StartClock(NCMB.NCMBObject obj)
    {
        serverTime = obj.UpdateDate.Value.AddHours(9);
        serverTime = serverTime.AddHours(debugAddHour);

        clock.startClockFlg = true;
        clock.startClockTime = serverTime;
        clock.clockTimeLast = serverTime;
        clock.clockTime = serverTime;
        clock.startRealTime = Time.time;

        // スタミナ減少
        StaminaDown();
    }

    /// <summary>
    /// Returns the number of whole heal periods since startHealTime, or 0 when no heal is running
    /// or the clock is behind the start. Example: 25 minutes elapsed with the 10-minute span gives
    /// 2. The periods are not consumed; StaminaHealed does that.
    /// </summary>
    public int StaminaHeal()
    {
        if (!clock.staminaClock.startHealFlg)
        {
            return 0;
        }

        // 総回復数
        int sumHeal = 0;

        sumHeal = (int)((clock.clockTime - clock.staminaClock.startHealTime).TotalSeconds / clock.staminaClock.healTimeSpan.TotalSeconds);
        if (sumHeal < 0) sumHeal = 0;

        return sumHeal;
    }

    /// <summary>
    /// Consumes _heal periods by moving startHealTime forward by whole spans, which keeps partial
    /// progress. Example: with 25 minutes elapsed and _heal 2, the start moves 20 minutes and 5
    /// minutes carry over. _maxFlg stops healing and stores the default-DateTime string, which
    /// StaminaDown reads as unset.
    /// </summary>
    public void StaminaHealed(int _heal,bool _maxFlg)
    {
        if (!clock.staminaClock.startHealFlg)
        {
            return;
        }

        clock.staminaClock.startHealTime = clock.staminaClock.startHealTime.AddSeconds(clock.staminaClock.healTimeSpan.TotalSeconds * _heal);

        if (_maxFlg)
        {
            clock.staminaClock.startHealFlg = false;
            PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, new System.DateTime().ToString());
        }
        else
        {
            PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, clock.staminaClock.startHealTime.ToString());
        }
    }

    /// <summary>
    /// Starts or resumes a heal run. With no stored start (the default-DateTime string) it starts
    /// at clockTime and stores that time; otherwise it restores the stored start, so heal progress
    /// survives restarts. The stored text round-trips through DateTime.ToString and DateTime.Parse.
    /// </summary>
    public void StaminaDown()
    {
        clock.staminaClock.startHealFlg = true;
        if (PlayerPrefs.GetString(DEFINE_START_HEAL_TIME, new System.DateTime().ToString()) == new System.DateTime().ToString())
        {
            clock.staminaClock.startHealTime = clock.clockTime;
            PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, clock.staminaClock.startHealTime.ToString());
        }
        else
        {
            clock.staminaClock.startHealTime = System.DateTime.Parse(PlayerPrefs.GetString(DEFINE_START_HEAL_TIME, new System.DateTime().ToString()));
        }
    }

    /// <summary>
    /// Time left until the next heal as mm:ss, taken from the Minutes and Seconds parts of the span
    /// minus the elapsed time; "00:00" when no heal is running. Example: 3 min 20 s elapsed gives
    /// "06:40".
    /// </summary>
    public string StaminaWaitingTime()
    {
        System.TimeSpan timeSpan = new System.TimeSpan();
        if (clock.staminaClock.startHealFlg)
        {
            timeSpan = (clock.staminaClock.healTimeSpan) - (clock.clockTime - clock.staminaClock.startHealTime);
        }
        return string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }

    /// <summary>
    /// Copies one tournament slot into rivalData; rivalObject is not changed.
    /// </summary>
    public void SetRivalDataCompetition(int _index)
    {
        rivalData = rivalDataList[_index];
    }

    public string GetSchoolId()
    {
        return schoolId;
    }

    /// <summary>
    /// Builds a random string of length characters. Each character is chosen by a 4-byte value from
    /// the framework's RandomNumberGenerator, taken modulo the length of the seed alphabet.
    /// </summary>
    private static string GenerateId(int length)
    {
        const string seeds = "123456789abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ";
        System.Text.StringBuilder builder = new System.Text.StringBuilder(length);
        using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            byte[] buffer = new byte[4];
            for (int i = 0; i < length; i++)
            {
                rng.GetBytes(buffer);
                int index = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)seeds.Length);
                char c = seeds[index];
                builder.Append(c);
            }
        }

        return builder.ToString();
    }

    public bool GetAccessFlg()
    {
        return accessFlg;
    }

    /// <summary>
    /// Formats as yyyy/MM. With today false the previous day is used, so on the first of a month
    /// the result is the previous month.
    /// </summary>
    private string MonthToString(System.DateTime dateTime, bool today = true)
    {
        if (!today)
        {
            dateTime = dateTime.AddDays(-1);
        }
        return dateTime.ToString("yyyy/MM");
    }



    /// <summary>
    /// Returns the day-of-month number (1 to 31) of the date or of the previous day, not a string.
    /// </summary>
    private int DayToString(System.DateTime dateTime, bool today = true)
    {
        if (!today)
        {
            dateTime = dateTime.AddDays(-1);
        }
        return dateTime.Day;
    }

    /// <summary>
    /// Formats as yyyy/MM/dd, for the previous day when today is false.
    /// </summary>
    private string DateToString(System.DateTime dateTime, bool today = true)
    {
        if (!today)
        {
            dateTime = dateTime.AddDays(-1);
        }
        return dateTime.ToString("yyyy/MM/dd");
    }

    /// <summary>
    /// An empty text splits into one empty entry.
    /// </summary>
    private string[] SplitString(string text)
    {
        return text.Split(',');
    }

    private string JoinString(string[] array)
    {
        return string.Join(",", array);
    }

    /// <summary>
    /// Appends id to a comma list, with no leading comma when the list is empty. Example: "" and
    /// "a" give "a"; "a" and "b" give "a,b". Duplicates are appended as well.
    /// </summary>
    private string AddString(string text, string id)
    {
        if (text == "")
        {
            text = id;
        }
        else
        {
            text = text + "," + id;
        }
        return text;
    }

    /// <summary>
    /// Removes the first entry equal to id. Example: "a,b,a" minus "a" gives "b,a". An id that is
    /// not in the list leaves the text as it was.
    /// </summary>
    private string RemoveString(string text, string id)
    {
        if (text == "")
        {
            text = "";
        }
        else
        {
            string[] array = SplitString(text);
            List<string> list = new List<string>();
            list.AddRange(array);
            list.Remove(id);
            array = list.ToArray();
            text = JoinString(array);
        }
        return text;
    }

    /// <summary>
    /// Server-anchored time as last advanced by FixedUpdate; before any StartClock, it is the
    /// device time taken at Awake.
    /// </summary>
    public System.DateTime GetClock()
    {
        return clock.clockTime;
    }

    /// <summary>
    /// Replaces the school id and takeover code, marks the device as signed up, and saves
    /// PlayerPrefs at once. myData.schoolId is not changed here.
    /// </summary>
    public void ChangeId(string _id, string _takeoverId)
    {
        schoolId = _id;
        takeoverId = _takeoverId;

        PlayerPrefs.SetString(DEFINE_SCHOOL_ID, schoolId);
        PlayerPrefs.SetString(DEFINE_TAKEOVER_ID, takeoverId);
        PlayerPrefs.SetInt(DEFINE_SIGN_UP, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A uniformly random latitude and longitude over the whole globe, stored with each new school.
    /// </summary>
    private NCMB.NCMBGeoPoint GetGetPoint()
    {
        NCMB.NCMBGeoPoint _geo = new NCMB.NCMBGeoPoint();
        _geo.Latitude = UnityEngine.Random.Range(-90.0f, 90.0f);
        _geo.Longitude = UnityEngine.Random.Range(-180.0f, 180.0f);
        return _geo;
    }

    /// <summary>
    /// Whole weeks from weeklyDefaultDate to clockTime: days floored, divided by 7, and floored
    /// again. Example: 15.5 days gives 15, then 2.14, so week 2. Each call also sets weeklyNum and
    /// saves it to PlayerPrefs, which flushes any other pending PlayerPrefs writes.
    /// </summary>
    private int CheckWeeklyNum()
    {
        System.TimeSpan timeSpan = clock.clockTime - weeklyDefaultDate;

        double d = System.Math.Floor(System.Math.Floor(timeSpan.TotalDays) / 7d);
        weeklyNum = (int)d;
        PlayerPrefs.SetInt(DEFINE_WEEKLY_NUM, weeklyNum);
        PlayerPrefs.Save();
        return (int)d;
    }



    /// <summary>
    /// Asks SchoolData to generate a dummy school for the address and gender, then copies its
    /// visible fields; schoolId and the weekly fields stay at their defaults.
    /// </summary>
    private TeamData DummySchoolData(int _address, int _genderNo)
    {
        TeamData _returnData = new TeamData();

        SchoolData.CreateTournamentDamySchoolData(_address, _genderNo);

        _returnData.schoolName = SchoolData.GetTournamentDamySchoolData().schoolName;
        _returnData.address = SchoolData.GetTournamentDamySchoolData().prefectures;
        _returnData.foundationDay = SchoolData.GetTournamentDamySchoolData().foundingYear;
        _returnData.teamData = SchoolData.ConvertServerHumanDatas(SchoolData.GetTournamentDamySchoolData());
        _returnData.tactics = SchoolData.GetTournamentDamySchoolData().tacticsType;
        _returnData.uniformNo = SchoolData.GetTournamentDamySchoolData().uniformNo;
        _returnData.genderNo = SchoolData.GetTournamentDamySchoolData().genderNo;
        _returnData.totalWin = SchoolData.GetTournamentDamySchoolData().gameRecordWin;
        _returnData.totalLose = SchoolData.GetTournamentDamySchoolData().gameRecordLose;
        _returnData.totalDraw = SchoolData.GetTournamentDamySchoolData().gameRecordDraw;

        return _returnData;
    }

    /// <summary>
    /// Redraws dummies until the name matches no entry in rivalDataList, whose slots may still hold
    /// schools from an earlier draw.
    /// </summary>
    private TeamData DummyData(int _address, int _genderNo)
    {
        TeamData _returnData = new TeamData();

        bool hitFlg;
        do
        {
            _returnData = DummySchoolData(_address, _genderNo);
            hitFlg = false;
            // Checks all eight slots, the one being filled included.
            for (int i = 0; i < rivalDataList.Length; i++)
            {
                if (rivalDataList[i].schoolName == _returnData.schoolName)
                {
                    hitFlg = true;
                }
            }
        } while (hitFlg);

        return _returnData;
    }
}
