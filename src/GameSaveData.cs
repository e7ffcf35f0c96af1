/*
 * Holds the game's current selections and saved progress in one static class. Some values live
 * only in static fields for the current run. Others are written to PlayerPrefs under keys built
 * from a base name plus suffixes such as a game-mode number, player number, item index or
 * tournament stage name. Most per-mode accessors treat MainGameMode.MAX as "use the mode stored by
 * SetSelectMainGameMode", so that mode should be set first. Many setters take a _save flag so
 * callers can make several writes and flush PlayerPrefs once. The tournament section stores an
 * open date, current stage, bracket position and per-match results, and derives round and bench
 * slots from the bracket position with powers of two.
 */
using UnityEngine;
using System.Collections.Generic;

// ゲーム毎のセーブ絡みのデータ保持用
public class GameSaveData
{
    private const string NONE_DATA = " ";

    /// <summary>
    /// Base of the record-time keys used by SetRecordTime and GetRecordTime; a suffix of member
    /// count, swim type, swim distance and pool distance is appended to it.
    /// </summary>
    private static string PREF_RECORD_TIEM = "PREF_RECORD_TIEM";

    // モード情報保存 
    public enum MainGameMode
    {
        SINGLE,
        MULTI,
        NETWORK,
        TUTORIAL,
        SCHOOL_EDIT,
        MINI_GAME,
        TOURNAMENT,
        ROOM_MATCH,
        RANDOM_MATCH,
        GACHA,
        /// <summary>
        /// Used across this class as the "no mode given" default: per-mode accessors that receive
        /// MAX replace it with the currently selected mode before building their key.
        /// </summary>
        MAX, // exitの証
        /// <summary>
        /// RELAY's value is one past MAX, so loops bounded by MAX never reach it. Passing RELAY to
        /// a per-mode accessor builds a key of its own rather than falling back to the selected
        /// mode.
        /// </summary>
        RELAY, // リレー（MAXの後：保存値を動かさない）
    }
    /// <summary>
    /// Held only in memory, so it returns to SINGLE on every launch. Every per-mode PlayerPrefs
    /// accessor below reads it whenever it is given MainGameMode.MAX.
    /// </summary>
    private static MainGameMode selectMainGameMode = MainGameMode.SINGLE; // 必ず一回モード選択をするので初期値はなんでも良い

    public static void SetSelectMainGameMode(MainGameMode _mode)
    {
        selectMainGameMode = _mode;
    }

    public static MainGameMode GetSelectMainGameMode()
    {
        return selectMainGameMode;
    }

    public static bool CheckSelectMainGameMode(MainGameMode _mode)
    {
        return (selectMainGameMode == _mode);
    }

    // 大会モード情報保存
    public enum TournamentType
    {
        PREFECTURAL_COMPE,
        REGIONAL_COMPE,
        NATIONAL_COMPE,
        /// <summary>
        /// MAX has the value 3, which is the number of stages. The open-day checks use it as the
        /// length of a tournament cycle in days, and tournament accessors treat it as "use the
        /// current stage".
        /// </summary>
        MAX,
    }

    // キャラクターの種類
    public enum CharacterType
    {
        GIRL,
        BOY,
        RANDOM,
    }

    // エディットで学校データを開いた時
    private static bool isEditSchoolData = false;

    public static void SetEditSchoolData(bool value)
    {
        isEditSchoolData = value;
    }

    public static bool IsEditSchoolData()
    {
        return isEditSchoolData;
    }

    // 試合時間
    private static int selectMatchTimeNum = 1;  // 必ず一回選択をするので初期値はなんでも良い

    public static void SetSelectMatchTimeIndex(int _selectMatchTimeIndex)
    {
        selectMatchTimeNum = _selectMatchTimeIndex;
    }

    /// <summary>
    /// The field holds the index passed to SetSelectMatchTimeIndex. With _indexConvert true that
    /// index is returned as is; otherwise GameDataParams.GetPlayMatchTime maps it to the actual
    /// match time.
    /// </summary>
    public static int GetSelectMatchTimeNum(bool _indexConvert = false)
    {
        if (_indexConvert)
            return selectMatchTimeNum;
        return GameDataParams.GetPlayMatchTime(selectMatchTimeNum);
    }

    // 試合の区切り
    private const string PREF_POINT_SETTING = "PREF_POINT_SETTING";

    /// <summary>
    /// The key is the base name followed by the mode's integer value. For example, MULTI (1) gives
    /// PREF_POINT_SETTING1, so each mode keeps its own choice. This setter does not call
    /// PlayerPrefs.Save, so the value is only flushed by a later Save.
    /// </summary>
    public static void SetSelectPointIndex(int _selectPointIndex, MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        Debug.Log("ポイントインデックス保存:" + _selectPointIndex);
        PlayerPrefs.SetInt(PREF_POINT_SETTING + (int)_gameMode, _selectPointIndex);
    }

    /// <summary>
    /// An unset key reads as index 0. Without _indexConvert, GameDataParams.GetPlayPoint maps the
    /// index to the point count; it is called once for the log and once for the return value.
    /// </summary>
    public static int GetSelectPointNum(bool _indexConvert = false, MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        int pointIndex = PlayerPrefs.GetInt(PREF_POINT_SETTING + (int)_gameMode, 0);
        if (_indexConvert)
        {
            Debug.Log("ポイントインデックス取得:" + pointIndex);
            return pointIndex;
        }
        Debug.Log("ポイント数取得:" + GameDataParams.GetPlayPoint(pointIndex));
        return GameDataParams.GetPlayPoint(pointIndex);
    }

    // 水泳選手の人数
    private const string PREF_SWIMMERS_NUM_SETTING = "PREF_SWIMMERS_NUM_SETTING";

    /// <summary>
    /// Same per-mode keying as the point setting, with its own base name; the stored value is an
    /// index, not a head count.
    /// </summary>
    public static void SetSelectSwimmersNumIndex(int _selectSwimmersNumIndex, MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        Debug.Log("水泳選手の人数インデックス保存:" + _selectSwimmersNumIndex);
        PlayerPrefs.SetInt(PREF_SWIMMERS_NUM_SETTING + (int)_gameMode, _selectSwimmersNumIndex);
    }

    /// <summary>
    /// An unset key gives index 0. GameDataParams.GetPlaySwimmersNum turns the index into the
    /// swimmer count unless the raw index is requested.
    /// </summary>
    public static int GetSelectSwimmersNum(bool _indexConvert = false, MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        int swimmersIndex = PlayerPrefs.GetInt(PREF_SWIMMERS_NUM_SETTING + (int)_gameMode, 0);
        if (_indexConvert)
        {
            Debug.Log("水泳選手の人数インデックス取得:" + swimmersIndex);
            return swimmersIndex;
        }
        Debug.Log("水泳選手の人数取得:" + GameDataParams.GetPlaySwimmersNum(swimmersIndex));
        return GameDataParams.GetPlaySwimmersNum(swimmersIndex);
    }

    // セット目
    private const string PREF_SET_SETTING = "PREF_SET_SETTING";

    /// <summary>
    /// Stores the set index per mode under PREF_SET_SETTING plus the mode number; GetSelectSetNum
    /// converts it through GameDataParams.GetPlaySetNum.
    /// </summary>
    public static void SetSelectSetNumIndex(int _selectSetNum, MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        Debug.Log("セットインデックス保存:" + _selectSetNum);
        PlayerPrefs.SetInt(PREF_SET_SETTING + (int)_gameMode, _selectSetNum);
    }

    public static int GetSelectSetNum(bool _indexConvert = false, MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        int swimmersIndex = PlayerPrefs.GetInt(PREF_SET_SETTING + (int)_gameMode, 0);
        if (_indexConvert)
        {
            Debug.Log("セットインデックス取得:" + swimmersIndex);
            return swimmersIndex;
        }
        Debug.Log("セット数取得:" + GameDataParams.GetPlaySetNum(swimmersIndex));
        return GameDataParams.GetPlaySetNum(swimmersIndex);
    }

    // 種目
    private const string PREF_EVENT_SETTING = "PREF_EVENT_SETTING";

    /// <summary>
    /// The event is stored as a raw integer per mode, and GetSelectEvent returns it without any
    /// conversion.
    /// </summary>
    public static void SetSelectEventIndex(int _selectEvent, MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        Debug.Log("種目インデックス保存:" + _selectEvent);
        PlayerPrefs.SetInt(PREF_EVENT_SETTING + (int)_gameMode, _selectEvent);
    }
    
    public static int GetSelectEvent(MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        return PlayerPrefs.GetInt(PREF_EVENT_SETTING + (int)_gameMode, 0);
    }

    /// <summary>
    /// True only when the stored event value for the mode equals the integer value of _type. An
    /// unset key reads 0, so it matches whichever SwimType has the value 0.
    /// </summary>
    public static bool CheckSelectEvent(GameDataParams.SwimType _type, MainGameMode _gameMode = MainGameMode.MAX)
    {
        return (GetSelectEvent(_gameMode) == (int)_type);
    }

    // プールの大きさ
    private const string PREF_POOL_SIZE_SETTING = "PREF_POOL_SIZE_SETTING";

    public static void SetSelectPoolSizeIndex(int _selectPoolSize, MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        Debug.Log("プールの大きさインデックス保存:" + _selectPoolSize);
        PlayerPrefs.SetInt(PREF_POOL_SIZE_SETTING + (int)_gameMode, _selectPoolSize);
    }
    /// <summary>
    /// Works like the other index getters but writes no log; with _indexConvert false the stored
    /// index goes through GameDataParams.GetPlayPoolSize.
    /// </summary>
    public static int GetSelectPoolSize(bool _indexConvert = false, MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        int poolSize = PlayerPrefs.GetInt(PREF_POOL_SIZE_SETTING + (int)_gameMode, 0);
        if (_indexConvert)
        {
            return poolSize;
        }
        return GameDataParams.GetPlayPoolSize(poolSize);
    }

    // 水泳の距離
    private const string PREF_SWIMMING_DISTANCE_SETTING = "PREF_SWIMMING_DISTANCE_SETTING";

    public static void SetSelectSwimmingDistanceIndex(int _selectSwimmingDistance, MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        Debug.Log("水泳距離インデックス保存:" + _selectSwimmingDistance);
        PlayerPrefs.SetInt(PREF_SWIMMING_DISTANCE_SETTING + (int)_gameMode, _selectSwimmingDistance);
    }

    public static int GetSelectSwimmingDistance(bool _indexConvert = false, MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        int distanceIndex = PlayerPrefs.GetInt(PREF_SWIMMING_DISTANCE_SETTING + (int)_gameMode, 0);
        if (_indexConvert)
        {
            Debug.Log("水泳距離インデックス取得:" + distanceIndex);
            return distanceIndex;
        }
        Debug.Log("水泳距離取得:" + GameDataParams.GetPlaySwimmingDistance(distanceIndex));
        return GameDataParams.GetPlaySwimmingDistance(distanceIndex);
    }

    // 地区大会目
    private const string PREF_SELECT_AREA = "PREF_SELECT_AREA";
    
    public static int GetSelectArea(MainGameMode _gameMode = MainGameMode.MAX)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        return PlayerPrefs.GetInt(PREF_SELECT_AREA + (int)_gameMode, 0);
    }

    /// <summary>
    /// Unlike the other per-mode setters above, this one can flush PlayerPrefs right away when
    /// _save is true.
    /// </summary>
    public static void SetSelectArea(int _areaNo, MainGameMode _gameMode = MainGameMode.MAX, bool _save = true)
    {
        if (_gameMode == MainGameMode.MAX)
            _gameMode = GetSelectMainGameMode();
        PlayerPrefs.SetInt(PREF_SELECT_AREA + (int)_gameMode, _areaNo);
        if (_save)
            PlayerPrefs.Save();
    }

    // CPUで対戦するかどうか
    static bool isVsCpu = true;

    public static void SetIsVsCpu(bool _flg)
    {
        isVsCpu = _flg;
    }

    public static bool IsVsCpu()
    {
        return isVsCpu;
    }

    // 出場選手選択画面での選択No都合上ゲームセーブデータで管理
    static int uniformSelectPlayrNo = 0;

    /// <summary>
    /// This selection and the two that follow are memory-only fields, so they reset to 0 on each
    /// launch and are never written to PlayerPrefs.
    /// </summary>
    public static void SetUniformSelectPlayrNo(int _playerNo)
    {
        uniformSelectPlayrNo = _playerNo;
    }

    public static int GetUniformSelectPlayrNo()
    {
        return uniformSelectPlayrNo;
    }

    // 配置選択画面での選択No都合上ゲームセーブデータで管理
    static int formationSelectPlayrNo = 0;

    public static void SetFormationSelectPlayrNo(int _playerNo)
    {
        formationSelectPlayrNo = _playerNo;
    }

    public static int GetFormationSelectPlayrNo()
    {
        return formationSelectPlayrNo;
    }

    // 全員の能力選択画面での選択No都合上ゲームセーブデータで管理
    static int teamStatusSelectPlayrNo = 0;

    public static void SetTeamStatusSelectPlayrNo(int _playerNo)
    {
        teamStatusSelectPlayrNo = _playerNo;
    }

    public static int GetTeamStatusSelectPlayrNo()
    {
        return teamStatusSelectPlayrNo;
    }

    // ゲーム中の都合上ゲームセーブデータで管理
    // 先攻か後攻どちらか
    static bool isFirstPlayerFirstAttack = true;

    public static void SetFirstPlayerFirstAttack(bool _flg)
    {
        isFirstPlayerFirstAttack = _flg;
    }

    public static bool IsFirstPlayerFirstAttack()
    {
        return isFirstPlayerFirstAttack;
    }

    // CPU強さ
    private const string SELECT_CPU_STRENGTH = "SELECT_CPU_STRENGTH";
    /// <summary>
    /// The CPU strength lives only in this static field, so it starts as WEAK each launch. The
    /// SELECT_CPU_STRENGTH key is not used by any member in this class.
    /// </summary>
    static GameDataParams.AiStrength cpuStrength = GameDataParams.AiStrength.WEAK;
    /// <summary>
    /// Only the in-memory field changes here. With _save true, PlayerPrefs.Save flushes whatever
    /// other PlayerPrefs writes are already pending.
    /// </summary>
    public static void SetCpuStrength(int _no, bool _save = true)
    {
        // An enum cast does not validate its input, so an int with no matching AiStrength member
        // is stored as is.
        cpuStrength = (GameDataParams.AiStrength)_no;
        // バトル直前の強さを決定する処理用
        if (_save)
            PlayerPrefs.Save();
    }
    public static void SetCpuStrength(GameDataParams.AiStrength _strength, bool _save = true)
    {
        cpuStrength = _strength;
        // バトル直前の強さを決定する処理用
        if (_save)
            PlayerPrefs.Save();
    }
    public static int GetCpuStrength()
    {
        return (int)cpuStrength;
    }

    public static bool CheckCpuStrength(GameDataParams.AiStrength _strength)
    {
        return (cpuStrength == _strength);
    }

    // CPU戦術
    static GameDataParams.AiTacticsType cpuTacticsType = GameDataParams.AiTacticsType.BALANCE;

    /// <summary>
    /// The int overload casts without a range check, just like SetCpuStrength; the field is
    /// memory-only and defaults to BALANCE.
    /// </summary>
    public static void SetCpuTacticsType(int _tacticsType)
    {
        cpuTacticsType = (GameDataParams.AiTacticsType)_tacticsType;
    }

    public static void SetCpuTacticsType(GameDataParams.AiTacticsType _tacticsType)
    {
        cpuTacticsType = _tacticsType;
    }

    public static int GetCpuTacticsType()
    {
        return (int)cpuTacticsType;
    }

    public static bool CheckCpuTacticsType(GameDataParams.AiTacticsType _tacticsType)
    {
        return (cpuTacticsType == _tacticsType);
    }

    // ボール変更関連
    private static string SELECT_BALL_NO = "SELECT_BALL_NO";

    /// <summary>
    /// トーナメントで使うボールの保存先（ゲームモード番号）
    /// </summary>
    public const int MAIN_GAME_GALLARY_NUM = (int)MainGameMode.TOURNAMENT;

    /// <summary>
    /// Takes the mode as a raw int and has no fallback to the selected mode. For example,
    /// TOURNAMENT (6) builds the key SELECT_BALL_NO6.
    /// </summary>
    public static void SetSelectBallNo(int _no, int _gameMode, bool _save = true)
    {
        PlayerPrefs.SetInt(SELECT_BALL_NO + _gameMode, _no);
        if (_save)
            PlayerPrefs.Save();
    }
    /// <summary>
    /// When no ball has been stored for that mode, ball number 2 is returned.
    /// </summary>
    public static int GetSelectBallNo(int _gameMode)
    {
        return PlayerPrefs.GetInt(SELECT_BALL_NO + _gameMode, 2);
    }

    // ボールの速度補正（攻撃側の速度に補正をかける）
    public static float GetSelectBallSpeedMag(int _gameMode)
    {
        // Reads the stored ball index for the mode, takes that entry's speedType from
        // BallListManager's ballDataList, and uses it to index BALL_SPEED_TABLE. The stored index
        // must lie inside ballDataList, or the indexer throws.
        return GameDataParams.BALL_SPEED_TABLE[(int)SingletonCustom<BallListManager>.Instance.ballDataList[GetSelectBallNo(_gameMode)].speedType];
    }

    // アイテム変更関連
    private static string SELECT_ITEM_NO = "SELECT_ITEM_NO";

    /// <summary>
    /// A _playerNo of -1 adds no suffix, which gives one shared key. Any other value appends the
    /// number, so player 2 writes SELECT_ITEM_NO2.
    /// </summary>
    public static void SetSelectItemNo(int _no, int _playerNo = -1, bool _save = true)
    {
        PlayerPrefs.SetInt(SELECT_ITEM_NO + (_playerNo == -1 ? "" : _playerNo.ToString()), _no);
        if (_save)
            PlayerPrefs.Save();
    }
    public static int GetSelectItemNo(int _playerNo = -1)
    {
        return PlayerPrefs.GetInt(SELECT_ITEM_NO + (_playerNo == -1 ? "" : _playerNo.ToString()), 0);
    }

    // 学校エディットで選択したアイテムを記憶
    static int schoolEditSelectItemNo = 0;

    // どのアイテムをどれくらいの数使用しているか保存したもの
    public static ItemUseNumList[] itemUseNumList = new ItemUseNumList[4];

    public static void SetSchoolEditSelectItemData(int _no)
    {
        schoolEditSelectItemNo = _no;
    }

    public static int GetSchoolEditSelectItemNo()
    {
        return schoolEditSelectItemNo;
    }

    /// <summary>
    /// Each ItemUseNumList is a struct whose inner array stays null until Init is called on it. All
    /// four entries must be initialised before this runs, or reading .Length throws.
    /// </summary>
    public static void ResetItemUseNumList()
    {
        for (int i = 0; i < itemUseNumList.Length; i++)
        {
            for (int j = 0; j < itemUseNumList[i].itemUseNumList.Length; j++)
            {
                itemUseNumList[i].itemUseNumList[j] = 0;
            }
        }
    }

    /// <summary>
    /// Adds one use of _itemNo for school _schoolNo. _schoolNo must be 0-3, and _itemNo must be
    /// inside that school's initialised array.
    /// </summary>
    public static void SetItemUseNumList(int _schoolNo, int _itemNo)
    {
        itemUseNumList[_schoolNo].itemUseNumList[_itemNo]++;
    }

    /// <summary>
    /// The struct is returned by value, but its inner array is the same object as the stored one.
    /// Writing into that array therefore changes the saved counts.
    /// </summary>
    public static ItemUseNumList GetItemUseNumList(int _schoolNo)
    {
        return itemUseNumList[_schoolNo];
    }

    public static ItemUseNumList[] GetItemUseNumList()
    {
        return itemUseNumList;
    }

    /// <summary>
    /// Sums one item's count across all four schools. For example, per-school counts of 1, 0, 2 and
    /// 0 give 3. _itemNo must be valid in every school's array.
    /// </summary>
    public static int GetItemUseNum(int _itemNo)
    {
        int total = 0;
        for (int i = 0; i < itemUseNumList.Length; i++)
        {
            total += itemUseNumList[i].itemUseNumList[_itemNo];
        }
        return total;
    }

    // アイテム所持関連
    private const string IS_ITEM_UNLOCK = "IS_ITEM_UNLOCK";

    /// <summary>
    /// The have-count and the unlock flag share the IS_ITEM_UNLOCK key. Counts are capped at 99,
    /// with no lower bound.
    /// </summary>
    public static void SetItemHaveNum(int _no, int _num, bool _save = true)
    {
        PlayerPrefs.SetInt(IS_ITEM_UNLOCK + _no, Mathf.Min(_num, 99));
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes 1 or 0 into the same key as the have-count, so unlocking sets the count to 1 and
    /// locking sets it to 0.
    /// </summary>
    public static void SetUnlockItem(int _no, bool _unlock, bool _save = true)
    {
        PlayerPrefs.SetInt(IS_ITEM_UNLOCK + _no, _unlock ? 1 : 0);
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads the current count (including item 0's default of 99), adds _num and caps the result at
    /// 99. A negative _num can take the count below zero.
    /// </summary>
    public static void AddItemHaveNum(int _no, int _num = 1, bool _save = true)
    {
        PlayerPrefs.SetInt(IS_ITEM_UNLOCK + _no, Mathf.Min(GetItemHaveNum(_no) + _num, 99));
        if (_save)
            PlayerPrefs.Save();
    }

    public static bool IsUnlockItem(int _no)
    {
        return GetItemHaveNum(_no) >= 1;
    }

    /// <summary>
    /// When nothing has been stored, item 0 reads 99 and every other item reads 0, so item 0 counts
    /// as unlocked from the start.
    /// </summary>
    public static int GetItemHaveNum(int _no)
    {
        return PlayerPrefs.GetInt(IS_ITEM_UNLOCK + _no, (_no == 0 ? 99 : 0));
    }

    /// <summary>
    /// Counts the indices from 0 up to ItemListManager's GetNum() whose have-count is at least 1.
    /// </summary>
    public static int GetNumUnlockItem()
    {
        int total = 0;
        for (int i = 0; i < SingletonCustom<ItemListManager>.Instance.GetNum(); i++)
        {
            if (IsUnlockItem(i))
                total++;
        }
        return total;
    }

    // どの色をどれくらいの数使用しているかを保存した構造体。
    public struct BatUseNumList
    {
        /// <summary>
        /// Indexed [bat, color]; Init sizes the second dimension to BAT_COLOR_TYPE.MAX, which is 3.
        /// </summary>
        public int[,] batUseNumList;
        /// <summary>
        /// Replaces any existing array with a new zeroed array that has _batNum rows.
        /// </summary>
        public void Init(int _batNum)
        {
            batUseNumList = new int[_batNum, (int)BAT_COLOR_TYPE.MAX];
        }
    }

    // どのアイテムをどれくらいの数使用しているかを保存した構造体。
    public struct ItemUseNumList
    {
        public int[] itemUseNumList;
        public void Init(int _itemNum)
        {
            itemUseNumList = new int[_itemNum];
        }
    }

    // バットカラーの種類
    public enum BAT_COLOR_TYPE
    {
        COLOR_0 = 0,
        COLOR_1,
        COLOR_2,
        /// <summary>
        /// MAX is the number of colors, 3; GetUnlockBatOtherColorNum loops up to it.
        /// </summary>
        MAX,
    }

    // バット変更関連
    private static string IS_BAT_UNLOCK = "IS_CLUB_UNLOCK";

    // 学校エディットで選択したバットを記憶
    static int schoolEditSelectBatNo = 0;
    static BAT_COLOR_TYPE schoolEditSelectBatColor = BAT_COLOR_TYPE.COLOR_0;

    // どのバットをどれくらいの数使用しているか保存したもの
    public static BatUseNumList[] batUseNumList = new BatUseNumList[4];

    /// <summary>
    /// Bat keys are the base string, then the bat index, an underscore and the color's enum name.
    /// For example, bat 1 in COLOR_2 gives IS_CLUB_UNLOCK1_COLOR_2. Counts are capped at 36.
    /// </summary>
    public static void SetBatHaveNum(int _no, int _num, bool _save = true, BAT_COLOR_TYPE _color = BAT_COLOR_TYPE.COLOR_0)
    {
        PlayerPrefs.SetInt(IS_BAT_UNLOCK + _no + "_" + _color, Mathf.Min(_num, 36));
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// Shares the key with the have-count, so unlocking writes a count of 1 and locking writes 0
    /// for that bat and color.
    /// </summary>
    public static void SetUnlockBat(int _no, bool _unlock, bool _save = true, BAT_COLOR_TYPE _color = BAT_COLOR_TYPE.COLOR_0)
    {
        PlayerPrefs.SetInt(IS_BAT_UNLOCK + _no + "_" + _color, _unlock ? 1 : 0);
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds to the current count, including the built-in defaults, and caps the result at 36; there
    /// is no lower bound.
    /// </summary>
    public static void AddBatHaveNum(int _no, int _num, bool _save = true, BAT_COLOR_TYPE _color = BAT_COLOR_TYPE.COLOR_0)
    {
        PlayerPrefs.SetInt(IS_BAT_UNLOCK + _no + "_" + _color, Mathf.Min(GetBatHaveNum(_no, _color) + _num, 36));
        if (_save)
            PlayerPrefs.Save();
    }

    public static bool IsUnlockBat(int _no, BAT_COLOR_TYPE _color = BAT_COLOR_TYPE.COLOR_0)
    {
        return GetBatHaveNum(_no, _color) >= 1;
    }

    /// <summary>
    /// Defaults apply only when the key is missing: bat 0 in COLOR_0 reads 20, bat 1 in COLOR_0
    /// reads 16, and every other combination reads 0. Those two base-color bats therefore start
    /// unlocked.
    /// </summary>
    public static int GetBatHaveNum(int _no, BAT_COLOR_TYPE _color = BAT_COLOR_TYPE.COLOR_0)
    {
        //デフォルト対応
        return PlayerPrefs.GetInt(IS_BAT_UNLOCK + _no + "_" + _color, (_no == 0 && _color == BAT_COLOR_TYPE.COLOR_0 ? 20 : (_no == 1 && _color == BAT_COLOR_TYPE.COLOR_0 ? 16 : 0)));
    }

    /// <summary>
    /// Casts the int to BAT_COLOR_TYPE and forwards it. A value with no enum member keeps its
    /// number in the key, so color 5 for bat 0 gives IS_CLUB_UNLOCK0_5.
    /// </summary>
    public static int GetBatHaveNum(int _no, int _color = 0)
    {
        return GetBatHaveNum(_no, (BAT_COLOR_TYPE)_color);
    }

    /// <summary>
    /// Counts each unlocked bat-and-color pair, so a bat can add up to 3. With only the built-in
    /// defaults this returns 2.
    /// </summary>
    public static int GetNumUnlockBat()
    {
        int total = 0;
        for (int i = 0; i < SingletonCustom<BatListManager>.Instance.GetBatNum(); i++)
        {
            if (IsUnlockBat(i, BAT_COLOR_TYPE.COLOR_0))
                total++;
            if (IsUnlockBat(i, BAT_COLOR_TYPE.COLOR_1))
                total++;
            if (IsUnlockBat(i, BAT_COLOR_TYPE.COLOR_2))
                total++;
        }
        return total;
    }

    /// <summary>
    /// Starts at 1 to skip COLOR_0, so only COLOR_1 and COLOR_2 are counted and the result is 0 to
    /// 2.
    /// </summary>
    public static int GetUnlockBatOtherColorNum(int _no)
    {
        int total = 0;
        for (int i = 1; i < (int)BAT_COLOR_TYPE.MAX; i++)
        {
            if (IsUnlockBat(_no, (BAT_COLOR_TYPE)i))
                total++;
        }
        return total;
    }

    // ユニフォーム変更関連
    private static string IS_UNIFORM_UNLOCK = "IS_UNIFORM_UNLOCK";
    /// <summary>
    /// Per-player uniform choice uses the same suffix rule as the item choice: no suffix for -1,
    /// otherwise the player number.
    /// </summary>
    private const string SELECT_UNIFORM_NO = "SELECT_UNIFORM_NO";

    // 学校エディットで選択したユニフォームを記憶
    static int schoolEditSelectUniformNo = 0;

    // どのユニフォームを使用しているか保存したもの
    public static int[,] uniformUseNumList = new int[4, SingletonCustom<UniformListManager>.Instance.GetNum()];

    public static void SetSchoolEditSelectUniformNo(int _no)
    {
        schoolEditSelectUniformNo = _no;
    }

    public static int GetSchoolEditSelectUniformNo()
    {
        return schoolEditSelectUniformNo;
    }

    /// <summary>
    /// For example, player 1 writes SELECT_UNIFORM_NO1, and -1 writes the unsuffixed
    /// SELECT_UNIFORM_NO.
    /// </summary>
    public static void SetSelectUniformNo(int _no, int _playerNo = -1, bool _save = true)
    {
        PlayerPrefs.SetInt(SELECT_UNIFORM_NO + (_playerNo == -1 ? "" : _playerNo.ToString()), _no);
        if (_save)
            PlayerPrefs.Save();
    }
    public static int GetSelectUniformNo(int _playerNo = -1)
    {
        return PlayerPrefs.GetInt(SELECT_UNIFORM_NO + (_playerNo == -1 ? "" : _playerNo.ToString()), 0);
    }

    /// <summary>
    /// The array has four rows, and its column count came from UniformListManager's GetNum() when
    /// the static fields were initialised. This reset zeroes every cell.
    /// </summary>
    public static void ResetUniformUseNumList()
    {
        for (int i = 0; i < uniformUseNumList.GetLength(0); i++)
        {
            for (int j = 0; j < uniformUseNumList.GetLength(1); j++)
            {
                uniformUseNumList[i, j] = 0;
            }
        }
    }
    /// <summary>
    /// Both indices must be in range: the school index 0-3 and the uniform index below the column
    /// count fixed at initialisation.
    /// </summary>
    public static void AddUniformUseNumList(int _schoolNo, int _uniformNo)
    {
        uniformUseNumList[_schoolNo, _uniformNo]++;
    }
    /// <summary>
    /// Returns the field itself, so callers can read or change the live counts directly.
    /// </summary>
    public static int[,] GetUniformUseNumList()
    {
        return uniformUseNumList;
    }

    public static int GetUniformUseNumList(int _uniformNo)
    {
        int total = 0;
        for (int i = 0; i < uniformUseNumList.GetLength(0); i++)
        {
            total += uniformUseNumList[i, _uniformNo];
        }
        return total;
    }
    /// <summary>
    /// Writes the count as given, with no cap; only AddUniformHaveNum clamps to 4.
    /// </summary>
    public static void SetUniformHaveNum(int _no, int _num, bool _save = true)
    {
        PlayerPrefs.SetInt(IS_UNIFORM_UNLOCK + _no, _num);
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes through SetUniformHaveNum with saving off, then flushes once if _save is true. The
    /// count is capped at 4.
    /// </summary>
    public static void AddUniformHaveNum(int _no, int _num = 1, bool _save = true)
    {
        SetUniformHaveNum(_no, Mathf.Min(GetUniformHaveNum(_no) + _num, 4), false);
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// When nothing has been stored, uniforms 0-3 read 4 and later ones read 0, so the first four
    /// start unlocked.
    /// </summary>
    public static int GetUniformHaveNum(int _no)
    {
        return PlayerPrefs.GetInt(IS_UNIFORM_UNLOCK + _no, (_no < 4 ? 4 : 0));
    }

    public static bool IsUnlockUniform(int _no)
    {
        return GetUniformHaveNum(_no) > 0;
    }

    /// <summary>
    /// Applies the same "count above zero" test as IsUnlockUniform to each index below
    /// UniformListManager's GetNum().
    /// </summary>
    public static int GetNumUnlockUniform()
    {
        int total = 0;
        for (int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetNum(); i++)
        {
            if (GetUniformHaveNum(i) > 0)
                total++;
        }
        return total;
    }

    // 配置変更関連
    private const string SELECT_FORMATION_NO = "SELECT_FORMATION_NO";

    // 学校エディットで選択した配置を記憶
    static int schoolEditSelectFormationNo = 0;

    // どの配置を使用しているか保存したもの
    public static int[,] formationUseNumList = new int[4, SingletonCustom<FormationListManager>.Instance.GetNum()];

    public static void SetSchoolEditSelectFormationNo(int _no)
    {
        schoolEditSelectFormationNo = _no;
    }

    public static int GetSchoolEditSelectFormationNo()
    {
        return schoolEditSelectFormationNo;
    }

    /// <summary>
    /// Same suffix rule as the uniform choice: -1 writes the shared key, and any other player
    /// number is appended.
    /// </summary>
    public static void SetSelectFormationNo(int _no, int _playerNo = -1, bool _save = true)
    {
        PlayerPrefs.SetInt(SELECT_FORMATION_NO + (_playerNo == -1 ? "" : _playerNo.ToString()), _no);
        if (_save)
            PlayerPrefs.Save();
    }
    public static int GetSelectFormationNo(int _playerNo = -1)
    {
        return PlayerPrefs.GetInt(SELECT_FORMATION_NO + (_playerNo == -1 ? "" : _playerNo.ToString()), 0);
    }

    /// <summary>
    /// Zeroes every cell of the 4-row formation usage table, whose width was fixed from
    /// FormationListManager at static initialisation.
    /// </summary>
    public static void ResetFormationUseNumList()
    {
        for (int i = 0; i < formationUseNumList.GetLength(0); i++)
        {
            for (int j = 0; j < formationUseNumList.GetLength(1); j++)
            {
                formationUseNumList[i, j] = 0;
            }
        }
    }
    public static void AddFormationUseNumList(int _schoolNo, int _formationNo)
    {
        formationUseNumList[_schoolNo, _formationNo]++;
    }
    public static int[,] GetFormationUseNumList()
    {
        return formationUseNumList;
    }

    public static int GetFormationUseNumList(int _ballNo)
    {
        int total = 0;
        for (int i = 0; i < formationUseNumList.GetLength(0); i++)
        {
            total += formationUseNumList[i, _ballNo];
        }
        return total;
    }
    private static string IS_FORMATION_UNLOCK = "IS_FORMATION_UNLOCK";

    /// <summary>
    /// No cap is applied here; AddFormationHaveNum clamps to 4.
    /// </summary>
    public static void SetFormationHaveNum(int _no, int _num, bool _save = true)
    {
        PlayerPrefs.SetInt(IS_FORMATION_UNLOCK + _no, _num);
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds to the current count (including the default), caps the result at 4, and flushes once
    /// through the _save flag.
    /// </summary>
    public static void AddFormationHaveNum(int _no, int _num, bool _save = true)
    {
        SetFormationHaveNum(_no, Mathf.Min(GetFormationHaveNum(_no) + _num, 4), false);
        if (_save)
            PlayerPrefs.Save();
    }

    public static int GetFormationHaveNum(int _no)
    {
        // When nothing has been stored, formations 0-3 read 4 and every later one reads 0, so the
        // first four count as unlocked.
        return PlayerPrefs.GetInt(IS_FORMATION_UNLOCK + _no, (_no < 4 ? 4 : 0));
    }

    public static bool IsUnlockFormation(int _no)
    {
        return GetFormationHaveNum(_no) > 0;
    }

    public static int GetNumUnlockFormation()
    {
        int total = 0;
        for (int i = 0; i < SingletonCustom<FormationListManager>.Instance.GetNum(); i++)
        {
            if (GetFormationHaveNum(i) > 0)
                total++;
        }
        return total;
    }

    // 学校エディットで選択したチームステータスを記憶
    static int[] schoolEditSelectTeamStatus = new int[4];

    private static string SELECT_TEAM_STATUS = "SELECT_TEAM_STATUS";

    /// <summary>
    /// Copies into the fixed 4-element array. A longer source makes Array.CopyTo throw, and a
    /// shorter one leaves the remaining entries unchanged.
    /// </summary>
    public static void SetSchoolEditTeamStatus(int[] _no)
    {
        _no.CopyTo(schoolEditSelectTeamStatus, 0);
    }

    /// <summary>
    /// Returns the live array rather than a copy, so changes by the caller are seen by later
    /// readers.
    /// </summary>
    public static int[] GetSchoolEditTeamStatus()
    {
        return schoolEditSelectTeamStatus;
    }

    /// <summary>
    /// Writes four keys made of the base name, the status index and the player suffix. For example,
    /// status 2 for player 1 gives SELECT_TEAM_STATUS21. _no needs at least four entries.
    /// </summary>
    public static void SetTeamStatus(int[] _no, int _playerNo = -1, bool _save = true)
    {
        for (int i = 0; i < 4; i++)
        {
            PlayerPrefs.SetInt(SELECT_TEAM_STATUS + i + (_playerNo == -1 ? "" : _playerNo.ToString()), _no[i]);
        }
        if (_save)
            PlayerPrefs.Save();
    }
    /// <summary>
    /// Builds a new array on each call; any status that was never stored reads 0.
    /// </summary>
    public static int[] GetTeamStatus(int _playerNo = -1)
    {
        int[] teamStatus = new int[4];
        for (int i = 0; i < teamStatus.Length; i++)
        {
            teamStatus[i] = PlayerPrefs.GetInt(SELECT_TEAM_STATUS + i + (_playerNo == -1 ? "" : _playerNo.ToString()), 0);
        }
        return teamStatus;
    }

    // チームステータスに振り分けられるポイント
    private const string PREF_TEAM_STATUS_POINT = "PREF_TEAM_STATUS_POINT";

    public static void SetTeamStatusPoint(int _num, bool _save = true)
    {
        PlayerPrefs.SetInt(PREF_TEAM_STATUS_POINT, _num);
        if (_save)
            PlayerPrefs.Save();
    }

    public static void AddTeamStatusPoint(int _num, bool _save = true)
    {
        // Caps the new total at 40 but applies no lower bound, so a negative _num can reduce the
        // points freely.
        SetTeamStatusPoint(Mathf.Min(GetTeamStatusPoint() + _num, 40), _save);
    }

    public static int GetTeamStatusPoint()
    {
        // A player who has never stored points starts with 12.
        return PlayerPrefs.GetInt(PREF_TEAM_STATUS_POINT, 12);
    }

    // 選択した学校データを記憶
    static SchoolData.CharacterData[] schoolEditSelectCharaData = new SchoolData.CharacterData[4];
    /// <summary>
    /// Copies into the fixed 4-element array with the same length rule as SetSchoolEditTeamStatus.
    /// </summary>
    public static void SetSchoolEditSelectCharaData(SchoolData.CharacterData[] _charaData)
    {
        _charaData.CopyTo(schoolEditSelectCharaData, 0);
    }

    public static SchoolData.CharacterData[] GetSchoolEditSelectCharaData()
    {
        return schoolEditSelectCharaData;
    }

    // 選択したチャレンジモード
    static int selectChallengeStageNo = 0;
    static int selectChallengeAreaNo = 0;

    public static void SetSelectChallengeAreaNo(int _no)
    {
        selectChallengeAreaNo = _no;
    }
    public static int GetSelectChallengeAreaNo()
    {
        return selectChallengeAreaNo;
    }
    public static void SetSelectChallengeStageNo(int _no)
    {
        selectChallengeStageNo = _no;
    }
    public static int GetSelectChallengeStageNo()
    {
        return selectChallengeStageNo;
    }

    // 通信対戦での結果情報
    private static string NETWORK_BATTLE_RESULT = "NETWORK_BATTLE_RESULT";
    private static string NETWORK_BATTLE_WEEKLY_WIN_ACHIEVE = "NETWORK_BATTLE_WEEKLY_WIN_ACHIEVE";
    private static string NETWORK_BATTLE_WEEKLY_HIT_ACHIEVE = "NETWORK_BATTLE_WEEKLY_HIT_ACHIEVE";
    private static string NETWORK_BATTLE_WEEKLY_HOMERUN_ACHIEVE = "NETWORK_BATTLE_WEEKLY_HOMERUN_ACHIEVE";
    private static string NETWORK_BATTLE_WEEKLY_STRUCKOUT_ACHIEVE = "NETWORK_BATTLE_WEEKLY_STRUCKOUT_ACHIEVE";

    public static int GetNetworkResult()
    {
        return PlayerPrefs.GetInt(NETWORK_BATTLE_RESULT, 0);
    }

    /// <summary>
    /// Always flushes PlayerPrefs, regardless of any save flag.
    /// </summary>
    public static void SetNetworkResult(int _playerNo)
    {
        PlayerPrefs.SetInt(NETWORK_BATTLE_RESULT, _playerNo);
        PlayerPrefs.Save();
    }

    // 大会で遊べるかの判定に使用
    private static string TOURNAMENT_NEED_OPPONENT_DATA = "TOURNAMENT_NEED_OPPONENT_DATA";
    private static string TOURNAMENT_TYPE = "TOURNAMENT_TYPE";
    private static string TOURNAMENT_PT = "TOURNAMENT_PT";
    private static string TOURNAMENT_BATTLE_NUM = "TOURNAMENT_BATTLE_NUM";
    private static string TOURNAMENT_BATTLE_RESULT = "TOURNAMENT_BATTLE_RESULT";
    private static string TOURNAMENT_OPEN_DAY = "TOURNAMENT_OPEN_DAY";
    private static string TOURNAMENT_VICTORY_NUM = "TOURNAMENT_VICTORY_NUM";
    private static string TOURNAMENT_CONTINUITY_VICTORY_NUM = "TOURNAMENT_CONTINUITY_VICTORY_NUM";
    private const string TOURNAMENT_LOAD_OPPONENT = "TOURNAMENT_LOAD_OPPONENT";
    private const string TOURNAMENT_PT_NO = "TOURNAMENT_PT_NO";

    /// <summary>
    /// Scratch state: both fields are overwritten on every GetTournamentOpenDay call and hold
    /// nothing between calls.
    /// </summary>
    static System.DateTime tournamentOpenDay = new System.DateTime();
    private static string[] dayData;

    /// <summary>
    /// 現在の時刻を大会解放時刻として保存し、DataWriteもすれば時間経過判定ができるようになる
    /// </summary>
    public static void SetTournamentOpenDay(System.DateTime _day, bool _save = true)
    {
        // Saves only year, month and day, without zero padding, so month 3 day 2 ends in "/3/2".
        // The time of day is dropped, so later checks measure from midnight of that day: a check
        // at 23:00 on the following day gives 1 day 23 hours, and .Days is 1.
        PlayerPrefs.SetString(TOURNAMENT_OPEN_DAY, _day.Year.ToString() + "/" + _day.Month.ToString() + "/" + _day.Day.ToString());
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// Trueの時、 新しく大会を開始できる時間が経過
    /// </summary>
    public static bool CheckStartTournamentOpenDay(System.DateTime _day)
    {
        // True once at least 3 whole days have passed since the open day. After a reset the stored
        // date is year 1, so any current date passes.
        return _day.Subtract(GetTournamentOpenDay()).Days >= (int)TournamentType.MAX;
    }

    /// <summary>
    /// 大会解放時刻からの経過日数を返す
    /// </summary>
    public static int CheckTournamentOpenElapsedDay(System.DateTime _day)
    {
        return _day.Subtract(GetTournamentOpenDay()).Days;
    }

    /// <summary>
    /// Trueの時、 次の大会を開始できる時間が経過（0：地区->1：県->2：地方）
    /// </summary>
    public static bool CheckNextTournamentOpenDay(System.DateTime _day)
    {
        // True whenever the elapsed whole days differ from the current stage number. For example,
        // on the open day at stage 0 it is 0 == 0, so false; a day later 1 != 0, so true. Any gap
        // past the stage number also makes it true.
        return (_day.Subtract(GetTournamentOpenDay()).Days != (int)GetNowTournamentType());
    }

    /// <summary>
    /// 地区大会次の大会解放時刻が来るまでの日数を返す
    /// </summary>
    public static int CheckNextTournamentOpenDays(System.DateTime _day)
    {
        // Computed as 3 minus the elapsed days, so it becomes zero or negative once a full cycle
        // has passed.
        return (int)TournamentType.MAX - _day.Subtract(GetTournamentOpenDay()).Days;
    }

    /// <summary>
    /// 量産しないためゲットと大会解放時刻のセットをまとめた
    /// </summary>
    public static System.DateTime GetTournamentOpenDay()
    {
        // Parses the stored year/month/day text. The default "1/1/1" becomes DateTime(1, 1, 1).
        // Text that does not split into three integers makes int.Parse throw.
        dayData = PlayerPrefs.GetString(TOURNAMENT_OPEN_DAY, "1/1/1").Split('/');
        tournamentOpenDay = new System.DateTime(int.Parse(dayData[0]), int.Parse(dayData[1]), int.Parse(dayData[2]));
        return tournamentOpenDay;
    }

    /// <summary>
    /// 大会解放時刻を再設定
    /// </summary>
    public static void ResetTournamentOpenDay(bool _save = true)
    {
        // Stores the year-1 date, so CheckStartTournamentOpenDay returns true on the next check.
        PlayerPrefs.SetString(TOURNAMENT_OPEN_DAY, "1/1/1");
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// 今開いている大会の保持(0：地区->1：県->2：地方)
    /// DateWrite用のsetも兼ねてる
    /// </summary>
    public static void SetNowTournamentType(TournamentType _type = TournamentType.MAX, bool _save = true)
    {
        // With the default MAX, it reads the stored stage and writes it back unchanged, which is
        // useful only together with the save flush.
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        PlayerPrefs.SetInt(TOURNAMENT_TYPE, (int)_type);
        if (_save)
            PlayerPrefs.Save();
    }

    public static bool CheckNowTournamentType(TournamentType _type)
    {
        return (PlayerPrefs.GetInt(TOURNAMENT_TYPE, 0) == (int)_type);
    }

    /// <summary>
    /// 今開いている大会を取得(0：地区->1：県->2：地方)
    /// </summary>
    public static TournamentType GetNowTournamentType()
    {
        return (TournamentType)PlayerPrefs.GetInt(TOURNAMENT_TYPE, 0);
    }

    /// <summary>
    /// Stores _type as given, and MAX is not replaced by the current stage here. The getter also
    /// returns MAX when nothing was ever stored.
    /// </summary>
    public static void SetTournamentNeedOpponentData(TournamentType _type = TournamentType.MAX, bool _save = true)
    {
        PlayerPrefs.SetInt(TOURNAMENT_NEED_OPPONENT_DATA, (int)_type);
        if (_save)
            PlayerPrefs.Save();
    }
    public static bool CheckTournamentNeedOpponentData(TournamentType _type)
    {
        return (GetTournamentNeedOpponentData() == _type);
    }
    public static TournamentType GetTournamentNeedOpponentData()
    {
        return (TournamentType)(PlayerPrefs.GetInt(TOURNAMENT_NEED_OPPONENT_DATA, (int)TournamentType.MAX));
    }

    /// <summary>
    /// 大会参加状態の保存用(true：現在参加中->false：参加していない)
    /// </summary>
    public static void SetTournamentPt(bool _pt, bool _save = true)
    {
        PlayerPrefs.SetInt(TOURNAMENT_PT, _pt ? 1 : 0);
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// 大会参加状態の取得用
    /// </summary>
    public static bool IsTournamentPt()
    {
        return PlayerPrefs.GetInt(TOURNAMENT_PT, 0) == 1;
    }

    // どの大会も実現可能
    public static bool forceNeed_PREFECTURAL_COMPE = false;

    /// <summary>
    /// 今開いている試合回数を保存
    /// </summary>
    public static void SetTournamentBattleNum(int _battleNum, TournamentType _type = TournamentType.MAX, bool _save = true)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        // One counter per stage, keyed by the stage name. For example,
        // TOURNAMENT_BATTLE_NUM_REGIONAL_COMPE; 0 is the first round.
        PlayerPrefs.SetInt(TOURNAMENT_BATTLE_NUM + "_" + _type.ToString(), _battleNum);
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// 今開いている試合回数を足す
    /// </summary>
    public static void AddTournamentBattleNum(TournamentType _type = TournamentType.MAX, int _addBattleNum = 1, bool _save = true)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        // Adds to the stored round counter without an upper bound.
        PlayerPrefs.SetInt(TOURNAMENT_BATTLE_NUM + "_" + _type.ToString(), GetTournamentBattleNum(_type) + _addBattleNum);
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// 今開いている試合回数を取得
    /// </summary>
    public static int GetTournamentBattleNum(TournamentType _type = TournamentType.MAX)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        return PlayerPrefs.GetInt(TOURNAMENT_BATTLE_NUM + "_" + _type.ToString(), 0);
    }

    /// <summary>
    /// 試合回数ごとトーナメント結果を保存
    /// </summary>
    public static void SetTournamentBattleResult(int _myPoint, int _OpponentPoint, int _battleNum = -1, int _battleNo = -1, TournamentType _type = TournamentType.MAX, bool _playerResult = true, bool _save = true)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        // Missing round and match numbers are derived from the current round counter and the saved
        // bracket position through ConvertPtNoToBattleNo.
        if (_battleNum == -1)
            _battleNum = GetTournamentBattleNum(_type);
        if (_battleNo == -1)
            _battleNo = ConvertPtNoToBattleNo(GetTournamentPtNo(_type), _battleNum, _type);
        // The player-facing path logs the round, the bench and the score pair in the stored order;
        // results for other matches are not logged.
        if (_playerResult)
        {
            Debug.Log(_battleNum + "回戦：第" + _battleNo + "試合");
            Debug.Log("ベンチ番号：" + ConvertPtNoToBenchNo(GetTournamentPtNo(_type), _battleNum, _type));
            Debug.Log("得点：" + ((ConvertPtNoToBenchNo(GetTournamentPtNo(_type), _battleNum, _type) == 1) ? _OpponentPoint + "," + _myPoint : _myPoint + "," + _OpponentPoint));
        }

        // The stored text is always "bench0,bench1". If the player sits on bench 1, the two scores
        // are swapped. For example, position 5 in round 0 gives bench 1 and match 2, so my 3
        // versus 1 is stored as "1,3" under ..._0_2. With _playerResult false, the scores are
        // stored in the order given.
        PlayerPrefs.SetString(TOURNAMENT_BATTLE_RESULT + "_" + _type.ToString() + "_" + _battleNum + "_" + _battleNo, (_playerResult && ConvertPtNoToBenchNo(GetTournamentPtNo(_type), _battleNum, _type) == 1) ? _OpponentPoint + "," + _myPoint : _myPoint + "," + _OpponentPoint);

        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// トーナメントのリタイアを確定させる
    /// </summary>
    public static void TournamentRetire(int _battleNum = -1, int _battleNo = -1, TournamentType _type = TournamentType.MAX, bool _playerResult = true, bool _save = true)
    {
        // Defaults are filled in the same way as for SetTournamentBattleResult, so the retire mark
        // lands on the player's current match.
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        if (_battleNum == -1)
            _battleNum = GetTournamentBattleNum(_type);
        if (_battleNo == -1)
            _battleNo = ConvertPtNoToBattleNo(GetTournamentPtNo(_type), _battleNum, _type);

        // The player's side gets -2 and the other side -1, so GetTournamentBattleResult reports
        // the opponent as the winner. With _playerResult false, "-2,-1" is written, which makes
        // bench 1 the winner.
        PlayerPrefs.SetString(TOURNAMENT_BATTLE_RESULT + "_" + _type.ToString() + "_" + _battleNum + "_" + _battleNo
            , (_playerResult && ConvertPtNoToBenchNo(GetTournamentPtNo(_type), _battleNum, _type) == 1) ? "-1,-2" : "-2,-1");
        // Flushes every time, even when _save is false.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 保存していたポイントを選手No別（ベンチ番号）で返す
    /// 結果が無い場合は「-1」を返す
    /// </summary>
    public static int GetTournamentResultPoint(int _playerNo, int _battleNum = -1, int _battleNo = -1, TournamentType _type = TournamentType.MAX)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        if (_battleNum == -1)
            _battleNum = GetTournamentBattleNum(_type);
        if (_battleNo == -1)
            _battleNo = ConvertPtNoToBattleNo(GetTournamentPtNo(_type), _battleNum, _type);
        // The lookup is wrapped in a one-element array so the same variable can later hold the
        // split parts. A missing key reads " ", the same marker the reset methods write.
        string[] battleResult = new string[] { PlayerPrefs.GetString(TOURNAMENT_BATTLE_RESULT + "_" + _type.ToString() + "_" + _battleNum + "_" + _battleNo, " ") };
        if (battleResult[0] == " ")
            return -1;
        battleResult = battleResult[0].Split(',');
        // _playerNo 0 reads the bench-0 score and 1 reads the bench-1 score. A retired match
        // yields -1 or -2 here, and an index outside 0-1 throws.
        return int.Parse(battleResult[_playerNo]);
    }

    /// <summary>
    /// int配列で持っていたポイントを返す
    /// 「ー」は「-1」に変換し、「＝」は「2」で返すように
    /// </summary>
    public static int GetTournamentBattleResult(int _battleNum = -1, int _battleNo = -1, TournamentType _type = TournamentType.MAX)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        if (_battleNum == -1)
            _battleNum = GetTournamentBattleNum(_type);
        if (_battleNo == -1)
            _battleNo = ConvertPtNoToBattleNo(GetTournamentPtNo(_type), _battleNum, _type);
        string[] battleResult = new string[] { PlayerPrefs.GetString(TOURNAMENT_BATTLE_RESULT + "_" + _type.ToString() + "_" + _battleNum + "_" + _battleNo, " ") };
        if (battleResult[0] == " ")
            return -1;
        battleResult = battleResult[0].Split(',');
        // Returns 2 when both parts are equal as text, 0 when bench 0 scored more, and 1
        // otherwise. For example, "1,3" gives 1 and a retire mark of "-1,-2" gives 0.
        if (battleResult[0] == battleResult[1])
            return 2;
        else if (int.Parse(battleResult[0]) > int.Parse(battleResult[1]))
            return 0;
        else
            return 1;
    }

    /// <summary>
    /// _battleNumごとreset可能(第一回戦だけ、1、2回戦だけ、1、2、3回戦だけ、など)
    /// </summary>
    public static void ResetTournamentBattleResult(int _battleNum, TournamentType _type = TournamentType.MAX, bool _save = true)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        // Writes the " " marker into match slots 0-7 of one round, which the readers treat as "no
        // result".
        for (int i = 0; i < 8; i++)
        {
            PlayerPrefs.SetString(TOURNAMENT_BATTLE_RESULT + "_" + _type.ToString() + "_" + _battleNum + "_" + i, " ");
        }
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// resetをまとめた
    /// </summary>
    public static void ResetTournamentBattleResult(TournamentType _type = TournamentType.MAX, bool _save = true)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        // Clears rounds 0, 1 and 2 without saving each one, then flushes once.
        for (int i = 0; i < 3; i++)
        {
            ResetTournamentBattleResult(i, _type, false);
        }
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// 現在、保持している選手データを使用した！
    /// </summary>
    public static void SetLoadTournamentOpponent(bool _load, TournamentType _type = TournamentType.MAX, bool _save = true)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        PlayerPrefs.SetInt(TOURNAMENT_LOAD_OPPONENT + "_" + _type.ToString(), _load ? 1 : 0);
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// 現在、選手データは保持しているか？
    /// </summary>
    public static bool IsLoadTournamentOpponent(TournamentType _type = TournamentType.MAX)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        return PlayerPrefs.GetInt(TOURNAMENT_LOAD_OPPONENT + "_" + _type.ToString(), 0) == 1;
    }

    /// <summary>
    /// _type(prefectural、regional、national)ごとのトーナメント番号を保存
    /// </summary>
    public static void SetTournamentPtNo(int _no, TournamentType _type = TournamentType.MAX, bool _save = true)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        PlayerPrefs.SetInt(TOURNAMENT_PT_NO + "_" + _type.ToString(), _no);
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// トーナメント番号の取得
    /// </summary>
    public static int GetTournamentPtNo(TournamentType _type = TournamentType.MAX)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        return PlayerPrefs.GetInt(TOURNAMENT_PT_NO + "_" + _type.ToString(), 0);
    }

    static int tournamentBenchNo = 0;

    public static void SetTournamentBenchNo(int _no)
    {
        tournamentBenchNo = _no;
    }

    public static int GetTournamentBenchNo()
    {
        return tournamentBenchNo;
    }

    // 対戦済み判定
    private static string TOURNAMENT_BATTLED = "TOURNAMENT_BATTLED";

    /// <summary>
    /// true：対戦済　false：対戦していない
    /// </summary>
    public static void SetTournamentBattled(bool _battled, int _battleNum = -1, int _battleNo = -1, TournamentType _type = TournamentType.MAX, bool _save = true)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        if (_battleNum == -1)
            _battleNum = GetTournamentBattleNum(_type);
        if (_battleNo == -1)
            _battleNo = ConvertPtNoToBattleNo(GetTournamentPtNo(_type), _battleNum, _type);
        PlayerPrefs.SetInt(TOURNAMENT_BATTLED + "_" + _type.ToString() + "_" + _battleNum + "_" + _battleNo, _battled ? 1 : 0);
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// true：対戦済 false：対戦中or対戦していない
    /// </summary>
    public static bool IsTournamentBattled(int _battleNum = -1, int _battleNo = -1, TournamentType _type = TournamentType.MAX)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        if (_battleNum == -1)
            _battleNum = GetTournamentBattleNum(_type);
        if (_battleNo == -1)
            _battleNo = ConvertPtNoToBattleNo(GetTournamentPtNo(_type), _battleNum, _type);
        return PlayerPrefs.GetInt(TOURNAMENT_BATTLED + "_" + _type.ToString() + "_" + _battleNum + "_" + _battleNo, 0) == 1;
    }

    private static string TOURNAMENT_LOSE = "TOURNAMENT_LOSE";

    /// <summary>
    /// 大会直近で負けたかどうか
    /// </summary>
    public static void SetTournamentLose(bool _lose, bool _save = true)
    {
        PlayerPrefs.SetInt(TOURNAMENT_LOSE, _lose ? 1 : 0);
        if (_save)
            PlayerPrefs.Save();
    }

    public static bool IsTournamentLose()
    {
        return PlayerPrefs.GetInt(TOURNAMENT_LOSE, 0) == 1;
    }

    /// <summary>
    /// 回戦ごとの対戦済判定をリセット
    /// </summary>
    public static void ResetTournamentBattled(int _battleNum = -1, TournamentType _type = TournamentType.MAX, bool _save = true)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        if (_battleNum == -1)
            _battleNum = GetTournamentBattleNum(_type);
        // Integer division gives the number of matches per round: round 0 has 4/1 = 4, round 1 has
        // 4/2 = 2, and round 2 has 4/3 = 1. Only those slots are cleared.
        for (int i = 0; i < 4 / (_battleNum + 1); i++)
        {
            SetTournamentBattled(false, _battleNum, i, _type, false);
        }
        if (_save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// Decides which stage needs opponent data, or returns MAX. When the day check passes, it
    /// checks in order: an unfinished final for a participant who has not lost; a final that passed
    /// CalcManager.CheckRange but is not marked battled; a full 3-day cycle; otherwise, the loss
    /// flag. The final is round 2, match 0, which is the single last-round match for bracket
    /// positions 0-7.
    /// </summary>
    public static TournamentType CheckNeedTournamentOpponent(System.DateTime _time)
    {
        if (CheckNextTournamentOpenDay(_time))
        {
            // Both early MAX returns depend on the round-2 match-0 result of the current stage,
            // read with GetTournamentBattleResult, so a missing result (-1) is handled by
            // CheckRange's test.
            if (IsTournamentPt() && !IsTournamentLose() && !CalcManager.CheckRange(GetTournamentBattleResult(2, 0, TournamentType.MAX), 0, 1, true))
            {
                return TournamentType.MAX;
            }
            else if (IsTournamentPt() && CalcManager.CheckRange(GetTournamentBattleResult(2, 0, TournamentType.MAX), 0, 1, true) && !IsTournamentBattled(2, 0, TournamentType.MAX))
            {
                return TournamentType.MAX;
            }
            else if (CheckStartTournamentOpenDay(_time))
            {
                // After a full cycle, a participant who has not lost moves to the next stage
                // number. From NATIONAL_COMPE (2) this gives 3, which is TournamentType.MAX.
                if (IsTournamentPt() && !IsTournamentLose())
                {
                    Debug.Log("参加中かつ敗退していない場合");
                    return ((TournamentType)((int)GetNowTournamentType() + 1));
                }
                else
                {
                    Debug.Log("新しい大会へ進める");
                    return TournamentType.PREFECTURAL_COMPE;
                }
            }
            else
            {
                // Within the cycle, a recorded loss gives MAX; otherwise the next stage number is
                // returned, with the same 2 + 1 = MAX case.
                if (IsTournamentLose())
                {
                    Debug.Log("敗退しているかを判断");
                    return TournamentType.MAX;
                }
                else
                {
                    Debug.Log("次の大会へ進める");
                    return ((TournamentType)((int)GetNowTournamentType() + 1));
                }
            }
        }
        else
        {
            // Before the day check passes, only a player who is not participating and has no
            // loaded prefectural opponents gets PREFECTURAL_COMPE.
            if (!IsTournamentPt() && !IsLoadTournamentOpponent(TournamentType.PREFECTURAL_COMPE))
            {
                Debug.Log("新しい大会へ進める");
                return TournamentType.PREFECTURAL_COMPE;
            }
            return TournamentType.MAX;
        }
    }
    /// <summary>
    /// 保存したトーナメント番号を回戦数ごとの番号に変換
    /// </summary>
    public static int ConvertPtNoToBattleNo(int _ptNo = -1, int _battleNum = -1, TournamentType _type = TournamentType.MAX)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        if (_ptNo == -1)
            _ptNo = GetTournamentPtNo(_type);
        if (_battleNum == -1)
            _battleNum = GetTournamentBattleNum(_type);
        // Divides the bracket position by 2^(round+1) and truncates. Position 5 gives match 2 in
        // round 0, match 1 in round 1 and match 0 in round 2.
        return (int)(_ptNo / (Mathf.Pow(2, _battleNum + 1)));
    }

    /// <summary>
    /// 保存したトーナメント番号を回戦数ごとのベンチ番号に変換
    /// </summary>
    public static int ConvertPtNoToBenchNo(int _ptNo = -1, int _battleNum = -1, TournamentType _type = TournamentType.MAX)
    {
        if (_type == TournamentType.MAX)
            _type = GetNowTournamentType();
        if (_ptNo == -1)
            _ptNo = GetTournamentPtNo(_type);
        if (_battleNum == -1)
            _battleNum = GetTournamentBattleNum(_type);
        // Divides the position by 2^round, truncates, then takes the remainder mod 2. Position 5
        // gives bench 1 in round 0, bench 0 in round 1 and bench 1 in round 2.
        return (int)(_ptNo / (Mathf.Pow(2, _battleNum))) % 2;
    }

    // 大会の優勝回数
    public static void SetTournamentVictoryNum(int _num, TournamentType _type, bool _save = true)
    {
        // The stage name is appended with no separator. For example,
        // TOURNAMENT_VICTORY_NUMNATIONAL_COMPE.
        PlayerPrefs.SetInt(TOURNAMENT_VICTORY_NUM + _type.ToString(), _num);
        if (_save)
            PlayerPrefs.Save();
    }

    public static void AddTournamentVictoryNum(int _num, TournamentType _type, bool _save = true)
    {
        SetTournamentVictoryNum(GetTournamentVictoryNum(_type) + _num, _type, _save);
    }

    public static int GetTournamentVictoryNum(TournamentType _type)
    {
        return PlayerPrefs.GetInt(TOURNAMENT_VICTORY_NUM + _type.ToString(), 0);
    }

    // 大会の連続優勝回数
    public static void SetTournamentContinuityVictoryNum(int _num, TournamentType _type, bool _save = true)
    {
        // Raises the stored best whenever the new streak beats it. The best is written without its
        // own flush and is covered by the same _save flag.
        PlayerPrefs.SetInt(TOURNAMENT_CONTINUITY_VICTORY_NUM + _type.ToString(), _num);
        if (_num > GetTournamentContinuityVictoryBestNum(_type))
            SetTournamentContinuityVictoryBestNum(_num, _type);
        if (_save)
            PlayerPrefs.Save();
    }

    public static void AddTournamentContinuityVictoryNum(int _num, TournamentType _type, bool _save = true)
    {
        SetTournamentContinuityVictoryNum(GetTournamentContinuityVictoryNum(_type) + _num, _type, _save);
    }

    public static int GetTournamentContinuityVictoryNum(TournamentType _type)
    {
        return PlayerPrefs.GetInt(TOURNAMENT_CONTINUITY_VICTORY_NUM + _type.ToString(), 0);
    }

    /// <summary>
    /// Clears only the current streak; the best stays, and nothing is flushed here.
    /// </summary>
    public static void ResetTournamentContinuityVictoryNum(TournamentType _type)
    {
        PlayerPrefs.SetInt(TOURNAMENT_CONTINUITY_VICTORY_NUM + _type.ToString(), 0);
    }

    public static void SetTournamentContinuityVictoryBestNum(int _num, TournamentType _type)
    {
        // The best streak uses a separate key with "_BEST_" between the base name and the stage
        // name, so it survives ResetTournamentContinuityVictoryNum.
        PlayerPrefs.SetInt(TOURNAMENT_CONTINUITY_VICTORY_NUM + "_BEST_" + _type.ToString(), _num);
    }

    public static int GetTournamentContinuityVictoryBestNum(TournamentType _type)
    {
        return PlayerPrefs.GetInt(TOURNAMENT_CONTINUITY_VICTORY_NUM + "_BEST_" + _type.ToString(), 0);
    }

    /// <summary>
    /// 大会データのリセット（MAXか地区大会の時は全大会をリセット）
    /// </summary>
    public static void ResetTournamentData(TournamentType _type = TournamentType.MAX)
    {
        // MAX or PREFECTURAL_COMPE clears the whole tournament state: open date, participation,
        // the own-school flags for schools 0-3, the current stage, and every stage's opponent
        // flag, round counter, results and battled marks.
        if (_type == TournamentType.MAX || _type == TournamentType.PREFECTURAL_COMPE)
        {
            ResetTournamentOpenDay(false);
            SetTournamentPt(false, false);
            for (int i = 0; i < 4; i++)
            {
                SchoolData.SetIsUseTournament(i, false, SchoolData.DataType.OWN, true);
            }
            SetNowTournamentType(TournamentType.PREFECTURAL_COMPE, false);
            for (int i = 0; i < (int)TournamentType.MAX; i++)
            {
                SetLoadTournamentOpponent(false, (TournamentType)i, false);
                SetTournamentBattleNum(0, (TournamentType)i, false);
                ResetTournamentBattleResult((TournamentType)i, false);
                for (int j = 0; j < 3; j++)
                {
                    ResetTournamentBattled(j, (TournamentType)i, false);
                }
            }
        }
        else
        {
            // Clears only the given stage's opponent flag, round counter, results and battled
            // marks for rounds 0-2.
            SetLoadTournamentOpponent(false, _type, false);
            SetTournamentBattleNum(0, _type, false);
            ResetTournamentBattleResult(_type, false);
            for (int i = 0; i < 3; i++)
            {
                ResetTournamentBattled(i, _type, false);
            }
            // Steps back from the stored current stage, not from _type. For example, a stored
            // stage of 2 becomes 1 whichever stage was reset.
            SetNowTournamentType((TournamentType)((int)GetNowTournamentType() - 1), false);
        }
        // The loss flag is cleared on both paths, and PlayerPrefs is flushed at the end whatever
        // happened before.
        SetTournamentLose(false, true);
        PlayerPrefs.Save();
    }

    // プレイヤーとCPUの番号
    public static int GetPlayerNum()
    {
        // Against the CPU this is 1 player; otherwise 2.
        if (IsVsCpu())
            return 1;
        return 2;
    }

    /// <summary>
    /// Against the CPU this is 1 CPU; otherwise 0.
    /// </summary>
    public static int GetCpuNum()
    {
        if (IsVsCpu())
            return 1;
        return 0;
    }

    // 所持ポイント
    private const string HAVE_POINT = "HAVE_POINT";

    public static void SetHavePoint(int _point, bool _save = true)
    {
        // Only the upper bound is enforced here: values above 9,999,999 are stored as 9,999,999,
        // and negative values pass through.
        PlayerPrefs.SetInt(HAVE_POINT, _point > 9999999 ? 9999999 : _point);
        if (_save)
            PlayerPrefs.Save();
    }

    public static void AddHavePoint(int _point, bool _save = true)
    {
        int point = PlayerPrefs.GetInt(HAVE_POINT, 0) + _point;
        // The addition happens before clamping, and a negative _point can lower the balance with
        // no floor in this method.
        PlayerPrefs.SetInt(HAVE_POINT, point > 9999999 ? 9999999 : point);
        if (_save)
            PlayerPrefs.Save();
    }

    public static void ReduceHavePoint(int _point, bool _save = true)
    {
        // Subtracts and floors the result at 0. For example, 50 - 80 is stored as 0.
        int point = PlayerPrefs.GetInt(HAVE_POINT, 0) - _point;
        PlayerPrefs.SetInt(HAVE_POINT, point < 0 ? 0 : point);
        if (_save)
            PlayerPrefs.Save();
    }

    public static int GetHavePoint()
    {
        return PlayerPrefs.GetInt(HAVE_POINT, 0);
    }

    // 記録
    private const string RECORD_SCORE = "RECORD_SCORE";
    /// <summary>
    /// Sentinels returned when nothing has been stored: 0 for a score and -1 for a time.
    /// </summary>
    public static int NOT_PLAY_SCORE = 0;
    public static int NOT_PLAY_TIME = -1;

    public static void SetRecordTime(float _time, int _memberNum, int _swimType, int _swimDistance, int _poolDistance, bool _save = true)
    {
        // Key example: 4 members, swim type 1, distance 2, pool 0 gives PREF_RECORD_TIEM_4_1_2_0.
        // The time overwrites any previous value without comparison.
        PlayerPrefs.SetFloat(PREF_RECORD_TIEM + "_" + _memberNum + "_" + _swimType + "_" + _swimDistance + "_" + _poolDistance, _time);
        if (_save)
            PlayerPrefs.Save();
    }

    public static float GetRecordTime(int _memberNum, int _swimType, int _swimDistance, int _poolDistance)
    {
        // Returns NOT_PLAY_TIME (-1) for a combination that has never been recorded.
        return PlayerPrefs.GetFloat(PREF_RECORD_TIEM + "_" + _memberNum + "_" + _swimType + "_" + _swimDistance + "_" + _poolDistance, NOT_PLAY_TIME);
    }

    public static void SetRecordScore(int _score, bool _save = true)
    {
        PlayerPrefs.SetInt(RECORD_SCORE, _score);
        if (_save)
            PlayerPrefs.Save();
    }

    public static int GetRecordScore()
    {
        return PlayerPrefs.GetInt(RECORD_SCORE, NOT_PLAY_SCORE);
    }

    public static bool UpdateRecordScore(int _score, bool _save = true)
    {
        // Higher is better here. An unset record reads NOT_PLAY_SCORE (0), so any score above it is
        // stored.
        if (_score > GetRecordScore())
        {
            SetRecordScore(_score, _save);
            return true;
        }
        return false;
    }

    // 選択キャラクター
    private const string SELECT_CHARACTER = "SELECT_CHARACTER";

    public static void SetSelectCharacter(CharacterType _type, bool _save = true)
    {
        PlayerPrefs.SetInt(SELECT_CHARACTER, (int)_type);
        if (_save)
            PlayerPrefs.Save();
    }

    public static CharacterType GetSelectCharacter()
    {
        // Reads GIRL (0) when no character has been stored.
        return (CharacterType)PlayerPrefs.GetInt(SELECT_CHARACTER, 0);
    }

    // 選手名
    private const string PLAYERS_NAME = "PLAYERS_NAME";

    public static void SetPlayersName(int _teamNo, int _playerNo, string _name, bool _save = true)
    {
        PlayerPrefs.SetString(PLAYERS_NAME + "_" + _teamNo + "_" + _playerNo, _name);
        if (_save)
            PlayerPrefs.Save();
    }

    public static string GetPlayersName(int _teamNo, int _playerNo)
    {
        // Each team and player pair has its own key, and a fixed default name is returned when
        // none has been stored.
        return PlayerPrefs.GetString(PLAYERS_NAME + "_" + _teamNo + "_" + _playerNo, "名無し");
    }

    // チュートリアル
    private const string MAIN_GAME_TUTORIAL = "MAIN_GAME_TUTORIAL";

    public static void SetTutorial(bool _flg)
    {
        PlayerPrefs.SetInt(MAIN_GAME_TUTORIAL, _flg ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetTutorial()
    {
        // Returns true when the stored flag is 0 or missing. After SetTutorial(true) stores 1, it
        // returns false.
        return PlayerPrefs.GetInt(MAIN_GAME_TUTORIAL, 0) == 0;
    }

    // 中断データ
    private const string SINGLE_SUSPEND_DATA = "SINGLE_SUSPEND_DATA";
    private const string SINGLE_SUSPEND_AREA_OBJ = "SINGLE_SUSPEND_AREA_OBJ";

    public static string GetSuspendData()
    {
        // Returns an empty string when no suspend data exists; the setter always flushes.
        return PlayerPrefs.GetString(SINGLE_SUSPEND_DATA, "");
    }

    public static void SetSuspendData(string _suspend_data)
    {
        PlayerPrefs.SetString(SINGLE_SUSPEND_DATA, _suspend_data);
        PlayerPrefs.Save();
    }

    public static string GetSuspendAreaObj()
    {
        return PlayerPrefs.GetString(SINGLE_SUSPEND_AREA_OBJ, "");
    }

    public static void SetSuspendAreaObj(string _suspend_area_obj)
    {
        PlayerPrefs.SetString(SINGLE_SUSPEND_AREA_OBJ, _suspend_area_obj);
        PlayerPrefs.Save();
    }

    // 操作アシスト
    private const string CONTROL_ASSIST = "CONTROL_ASSIST";

    public static bool GetCharaControlAssist()
    {
        // Assist is on by default: a missing key reads 1.
        return PlayerPrefs.GetInt(CONTROL_ASSIST, 1) == 1;
    }

    public static void SetCharaControlAssist(bool autoMove)
    {
        PlayerPrefs.SetInt(CONTROL_ASSIST, autoMove ? 1 : 0);
        PlayerPrefs.Save();
    }
}
