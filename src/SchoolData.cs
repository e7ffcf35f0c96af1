/*
 * Keeps school team records in PlayerPrefs, one string per slot, with the key built from DataType
 * and a slot number. Every read builds a new SchoolTeamData from the default for that number and
 * overlays whatever the saved string holds. Each setter loads, changes a field and writes the
 * whole record back. The mode-aware "Common" getters map a team number to a saved slot or to a CPU
 * team made on demand. CPU teams for single play and the tournament dummy school live only in
 * static fields, while the slot-4 random school is generated and written like any other slot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 学校（チーム）データ。DataType ごとの枠に学校を持ち、PlayerPrefs に保存する。
/// 1校は1つの文字列キー（SCHOOL_DATA_<種類>_<番号>）に入り、読むたびに PlayerPrefs から組み立てる
/// （キャッシュを持たないので、保存の消去や読み直しがそのまま反映される）。
/// 保存のない枠は既定の学校を返す。
/// </summary>
public static class SchoolData
{
	//=============================================================================
	// 列挙・定数
	//=============================================================================

	/// <summary>
	/// データの種類（枠）
	/// OWN: 自校 0〜3 と おまかせ枠 4 / TOURNAMENT: 大会の組み合わせ 0〜SCHOOL_MAX-1 と 決勝の相手 SCHOOL_MAX /
	/// TOURNAMENT_OWN・NETWORK_PROFILE・BATTLE_OPPONENT: 1校だけ（番号は見ない）
	/// </summary>
	public enum DataType
	{
		OWN,
		TOURNAMENT,
		/// <summary>
		/// TOURNAMENT_OWN, NETWORK_PROFILE and BATTLE_OPPONENT each have one record. ConvertNo maps
		/// any number to 0 for them, so every number reads and writes the same key.
		/// </summary>
		TOURNAMENT_OWN,
		NETWORK_PROFILE,
		BATTLE_OPPONENT,
	}

	/// <summary>
	/// 性別（genderNo と同じ値: 0 男 / 1 女）
	/// </summary>
	public enum GenderType
	{
		/// <summary>
		/// Stored as the int genderNo, 0 or 1, and cast back in GetGenderType. ConvertGenderNo
		/// turns any other int into a random 0 or 1.
		/// </summary>
		MALE,
		FEMALE,
	}

	/// <summary>
	/// 学校名の取り方: NORMAL 全体 / INPUT_NAME 入力部分 / SCHOOL_TYPE 「高校」などの種別部分
	/// </summary>
	public enum SchoolNameType
	{
		NORMAL,
		INPUT_NAME,
		SCHOOL_TYPE,
	}

	/// <summary>
	/// GetCommonSchoolData で取る項目
	/// </summary>
	public enum ParamType
	{
		ALL,
	}

	/// <summary>
	/// チュートリアルのAチームの学校（自校 0）
	/// </summary>
	public enum TEAM_A
	{
		TOKUDAI = 0,
	}

	/// <summary>
	/// チュートリアルのBチームの学校（自校 1）
	/// </summary>
	public enum TEAM_B
	{
		HIGASHIOO = 1,
	}

	/// <summary>
	/// チュートリアルのチーム番号（選択枠 0 / 1）
	/// TutorialManager は SetSelectSchoolNo(TeamID, TEAM_x, ...) と渡すが、値が同じ (0,0)(1,1) なので同じ結果になる
	/// </summary>
	public static class TeamID
	{
		public const int A = 0;
		public const int B = 1;
	}

	/// <summary>
	/// 大会の学校数（組み合わせの枠数）
	/// </summary>
	public const int SCHOOL_MAX = 8;

	/// <summary>
	/// 自校の数。選択枠 4（GetSelectSchoolNo(USE_TOURNAMENT_DATA_MAX)）は編成・イベント用の選択
	/// </summary>
	public const int USE_TOURNAMENT_DATA_MAX = 4;

	/// <summary>
	/// 1校の選手数
	/// </summary>
	public const int CHARACTER_MAX = 4;

	/// <summary>
	/// チームステータスの数（speed, technique, accel, stamina の順）
	/// </summary>
	public const int STATUS_PARAM_MAX = 4;

	/// <summary>
	/// チームステータス1つの上限（Scene_TeamStatus と同じ）
	/// </summary>
	private const int STATUS_PARAM_LIMIT = 10;

	/// <summary>
	/// おまかせ枠（自校の番号）
	/// </summary>
	private const int LEAVE_SCHOOL_NO = 4;

	/// <summary>
	/// 編成・イベント用の選択枠
	/// </summary>
	private const int SELECT_NO_EDIT = 4;

	/// <summary>
	/// 1レースのチーム数の上限（シングルは8チーム）
	/// </summary>
	private const int TEAM_MAX = 8;

	/// <summary>
	/// 最初から持っているユニフォームの数（0〜3）
	/// </summary>
	private const int DEF_UNIFORM_NUM = 4;

	/// <summary>
	/// 都道府県の数（0 = 北海道）
	/// </summary>
	private const int PREFECTURES_NUM = 47;

	// セーブキー
	private const string PREF_SCHOOL_DATA = "SCHOOL_DATA_";
	/// <summary>
	/// The selection slot index is appended to this key, for example slot 4 is stored as
	/// "SELECT_SCHOOL_NO4". The value is an own-school number.
	/// </summary>
	private const string PREF_SELECT_SCHOOL_NO = "SELECT_SCHOOL_NO";

	// 保存文字列の区切り
	private const char SEPARATE_SCHOOL = '|';
	/// <summary>
	/// Saved record layout: school values split by ',', then '|', then four player groups and one
	/// status group split by '/'. Names go through Escape, so these separators are percent-encoded
	/// and cannot split a record.
	/// </summary>
	private const char SEPARATE_GROUP = '/';
	private const char SEPARATE_VALUE = ',';

	//=============================================================================
	// データクラス
	//=============================================================================

	/// <summary>
	/// 選手データ
	/// </summary>
	[System.Serializable]
	public class CharacterData
	{
		/// <summary>名前</summary>
		public string name = "";
		/// <summary>強化アイテム番号</summary>
		public int itemNo;
		/// <summary>背番号</summary>
		public int uniformNumber;
		/// <summary>メドレー（1人）で泳ぐ選手か</summary>
		public bool isMedleyChara;

		/// <summary>
		/// 値をコピー
		/// </summary>
		public void Copy(CharacterData _data)
		{
			// _data must not be null. Fields are copied one by one, so the two objects stay
			// independent.
			name = _data.name;
			itemNo = _data.itemNo;
			uniformNumber = _data.uniformNumber;
			isMedleyChara = _data.isMedleyChara;
		}

		/// <summary>
		/// 選手の値が同じか（名前・アイテム・メドレー）。背番号は枠に付くもので、編集画面のプレートも持たないので比べない
		/// </summary>
		public bool EqualsValue(CharacterData _data)
		{
			return name == _data.name &&
				itemNo == _data.itemNo &&
				isMedleyChara == _data.isMedleyChara;
		}
	}

	/// <summary>
	/// チームステータス（speed, technique, accel, stamina の順に 0〜10）
	/// </summary>
	[System.Serializable]
	public class TeamStatusData
	{
		/// <summary>ステータス値</summary>
		public int[] statusParams = new int[STATUS_PARAM_MAX];
	}

	/// <summary>
	/// 学校データ
	/// </summary>
	[System.Serializable]
	public class SchoolTeamData
	{
		/// <summary>学校名（入力名＋種別）</summary>
		public string schoolName = "";
		/// <summary>都道府県番号</summary>
		public int prefectures;
		/// <summary>創立年</summary>
		public int foundingYear;
		/// <summary>作戦（GameDataParams.AiTacticsType）</summary>
		public int tacticsType;
		/// <summary>ユニフォーム番号</summary>
		public int uniformNo;
		/// <summary>性別番号（0 男 / 1 女）</summary>
		public int genderNo;
		/// <summary>フォーメーション番号</summary>
		public int formationNo;
		/// <summary>戦績 勝ち</summary>
		public int gameRecordWin;
		/// <summary>戦績 負け</summary>
		public int gameRecordLose;
		/// <summary>戦績 引き分け</summary>
		public int gameRecordDraw;
		/// <summary>大会に参加中か（自校）</summary>
		public bool isUseTournament;
		/// <summary>全国遠征中か（自校）</summary>
		public bool isUseNationalExpedition;
		/// <summary>選手</summary>
		public CharacterData[] characters;
		/// <summary>チームステータス</summary>
		public TeamStatusData teamStatus = new TeamStatusData();

		public SchoolTeamData()
		{
			// Every slot gets its own CharacterData up front. Copy, RestoreHumanDatas and the
			// setters write into characters[i] without null checks.
			characters = new CharacterData[CHARACTER_MAX];
			for (int i = 0; i < characters.Length; i++)
			{
				characters[i] = new CharacterData();
			}
		}

		/// <summary>
		/// 値をコピー。false はチームの中身（名前・ユニフォーム・性別・フォーメーション・選手・ステータス）だけ、
		/// true は県・創立年・作戦・戦績・参加フラグも写す
		/// </summary>
		public void Copy(SchoolTeamData _data, bool _isAll = false)
		{
			schoolName = _data.schoolName;
			uniformNo = _data.uniformNo;
			genderNo = _data.genderNo;
			formationNo = _data.formationNo;
			// Copies into the existing player objects rather than sharing them, indexing _data by
			// this object's length. Both sides are built with CHARACTER_MAX entries.
			for (int i = 0; i < characters.Length; i++)
			{
				characters[i].Copy(_data.characters[i]);
			}
			// A clone, so later edits to either team's status array do not leak into the other.
			teamStatus.statusParams = (int[])_data.teamStatus.statusParams.Clone();

			if (_isAll)
			{
				prefectures = _data.prefectures;
				foundingYear = _data.foundingYear;
				tacticsType = _data.tacticsType;
				gameRecordWin = _data.gameRecordWin;
				gameRecordLose = _data.gameRecordLose;
				gameRecordDraw = _data.gameRecordDraw;
				isUseTournament = _data.isUseTournament;
				isUseNationalExpedition = _data.isUseNationalExpedition;
			}
		}

		/// <summary>
		/// 値が同じか。false はチームの中身だけ、true は Copy(true) で写す項目すべてを比べる
		/// </summary>
		public bool EqualsValue(SchoolTeamData _data, bool _isAll = false)
		{
			// Compares the same fields that Copy always writes. Player shirt numbers are left out
			// by CharacterData.EqualsValue.
			if (schoolName != _data.schoolName ||
				uniformNo != _data.uniformNo ||
				genderNo != _data.genderNo ||
				formationNo != _data.formationNo)
			{
				return false;
			}
			for (int i = 0; i < characters.Length; i++)
			{
				if (!characters[i].EqualsValue(_data.characters[i]))
				{
					return false;
				}
			}
			for (int i = 0; i < teamStatus.statusParams.Length; i++)
			{
				if (teamStatus.statusParams[i] != _data.teamStatus.statusParams[i])
				{
					return false;
				}
			}

			// The extra fields take part only when _isAll is true, mirroring Copy(_data, true).
			if (_isAll)
			{
				return prefectures == _data.prefectures &&
					foundingYear == _data.foundingYear &&
					tacticsType == _data.tacticsType &&
					gameRecordWin == _data.gameRecordWin &&
					gameRecordLose == _data.gameRecordLose &&
					gameRecordDraw == _data.gameRecordDraw &&
					isUseTournament == _data.isUseTournament &&
					isUseNationalExpedition == _data.isUseNationalExpedition;
			}
			return true;
		}
	}

	//=============================================================================
	// 名前の表
	//=============================================================================

	/// <summary>
	/// 学校名の種別（編集画面のプルダウン）
	/// </summary>
	public static List<string> schoolNameTypeList = new List<string>()
	{
		"高校",
		"高等学校",
		"学園",
		"学院",
	};

	// 既定の自校（0〜3 と おまかせ枠 4）
	private static readonly string[] DEF_SCHOOL_NAME = { "徳大高校", "東王高校", "青葉高校", "桜丘学園", "若葉高校" };
	/// <summary>
	/// Read with the same index as DEF_SCHOOL_NAME, so both tables need the same length.
	/// </summary>
	private static readonly GenderType[] DEF_SCHOOL_GENDER = { GenderType.FEMALE, GenderType.FEMALE, GenderType.MALE, GenderType.MALE, GenderType.FEMALE };
	private const int DEF_FOUNDING_YEAR = 1960;
	private const int DEF_STATUS_PARAM = 3;

	// ランダムな学校名の前半
	private static readonly string[] RANDOM_SCHOOL_NAME = {
		"港南", "北斗", "朝日", "東雲", "清流", "大和", "星野", "南風", "富士見", "光が丘",
		"松風", "青海", "西條", "月見台", "神楽", "白鳥", "翠山", "水城", "潮見", "鳴海",
		"葉山", "湊川", "鏡池", "立花", "白浜", "緑ヶ丘", "浜風", "春日", "若松", "千早",
	};

	// 選手名（既定の自校は先頭から 4 人ずつ）
	private static readonly string[] CHARACTER_NAME = {
		"佐藤", "鈴木", "高橋", "田中", "伊藤", "渡辺", "山本", "中村", "小林", "加藤",
		"吉田", "山田", "佐々木", "山口", "松本", "井上", "木村", "林", "斎藤", "清水",
		"山崎", "森", "池田", "橋本", "阿部", "石川", "山下", "中島", "石井", "小川",
		"前田", "岡田", "長谷川", "藤田", "後藤", "近藤", "村上", "遠藤", "青木", "坂本",
	};

	//=============================================================================
	// メモリだけのデータ
	//=============================================================================

	// シングルのCPUチーム（チーム番号 1〜7）
	private static SchoolTeamData[] enemyDataList = new SchoolTeamData[TEAM_MAX];

	// 大会のダミー校
	private static SchoolTeamData tournamentDamySchoolData = new SchoolTeamData();

	//=============================================================================
	// 読み書き
	//=============================================================================

	/// <summary>
	/// 1校だけの種類は番号を 0 にする
	/// </summary>
	private static int ConvertNo(int _no, DataType _type)
	{
		switch (_type)
		{
		case DataType.TOURNAMENT_OWN:
		case DataType.NETWORK_PROFILE:
		case DataType.BATTLE_OPPONENT:
			return 0;
		default:
			return _no;
		}
	}

	private static string GetKey(int _no, DataType _type)
	{
		// GetKey(2, OWN) gives "SCHOOL_DATA_OWN_2", and GetKey(5, TOURNAMENT_OWN) gives
		// "SCHOOL_DATA_TOURNAMENT_OWN_0".
		return PREF_SCHOOL_DATA + _type.ToString() + "_" + ConvertNo(_no, _type);
	}

	/// <summary>
	/// 保存から学校を組み立てる（保存がなければ既定の学校）
	/// </summary>
	private static SchoolTeamData LoadData(int _no, DataType _type)
	{
		string key = GetKey(_no, _type);
		// Built from the converted number, so single-record types start from default school 0.
		// Fields missing from an older or shorter saved string keep these defaults.
		SchoolTeamData data = CreateDefaultData(ConvertNo(_no, _type));
		if (PlayerPrefs.HasKey(key))
		{
			// Overlays the saved values. The result is a new object each time, so changes to it
			// are kept only when passed back through SaveData.
			RestoreSchoolString(data, PlayerPrefs.GetString(key));
		}
		return data;
	}

	/// <summary>
	/// 学校を書き込む。_isSave でファイルにも保存
	/// </summary>
	private static void SaveData(SchoolTeamData _data, int _no, DataType _type, bool _isSave)
	{
		// The whole record is rewritten on every save. Without _isSave the change sits in
		// PlayerPrefs but is not flushed to disk by this call.
		PlayerPrefs.SetString(GetKey(_no, _type), ConvertSchoolString(_data));
		if (_isSave)
		{
			PlayerPrefs.Save();
		}
	}

	private static string Escape(string _text)
	{
		// Null becomes an empty string. Separators and non-ASCII letters are percent-encoded, so
		// the record stays splittable.
		return System.Uri.EscapeDataString(_text ?? "");
	}

	private static string Unescape(string _text)
	{
		return System.Uri.UnescapeDataString(_text);
	}

	private static int ParseInt(string[] _values, int _index, int _def)
	{
		int result;
		// A missing index or a non-integer value gives _def, so a damaged or short field keeps the
		// value it had.
		if (_index < _values.Length && int.TryParse(_values[_index], out result))
		{
			return result;
		}
		return _def;
	}

	/// <summary>
	/// 学校全体を文字列に: 学校の値 | 選手データ（ConvertServerHumanDatas と同じ形）
	/// </summary>
	private static string ConvertSchoolString(SchoolTeamData _data)
	{
		// The order here fixes the indices 0 to 11 that RestoreSchoolString reads back, so both
		// need changing together.
		string head = string.Join(SEPARATE_VALUE.ToString(), new string[] {
			Escape(_data.schoolName),
			_data.prefectures.ToString(),
			_data.foundingYear.ToString(),
			_data.tacticsType.ToString(),
			_data.uniformNo.ToString(),
			_data.genderNo.ToString(),
			_data.formationNo.ToString(),
			_data.gameRecordWin.ToString(),
			_data.gameRecordLose.ToString(),
			_data.gameRecordDraw.ToString(),
			_data.isUseTournament ? "1" : "0",
			_data.isUseNationalExpedition ? "1" : "0",
		});
		// The player part uses the same format that is sent to the server, so one parser,
		// RestoreHumanDatas, serves both.
		return head + SEPARATE_SCHOOL + ConvertServerHumanDatas(_data);
	}

	/// <summary>
	/// ConvertSchoolString の逆。読めない値は元の値のまま
	/// </summary>
	private static void RestoreSchoolString(SchoolTeamData _data, string _text)
	{
		// A string with no '|' gives one part, and the players and statuses then keep their
		// defaults.
		string[] parts = _text.Split(SEPARATE_SCHOOL);
		string[] values = parts[0].Split(SEPARATE_VALUE);
		// An empty name field keeps the default name instead of blanking it.
		if (values[0].Length > 0)
		{
			_data.schoolName = Unescape(values[0]);
		}
		_data.prefectures = ParseInt(values, 1, _data.prefectures);
		_data.foundingYear = ParseInt(values, 2, _data.foundingYear);
		_data.tacticsType = ParseInt(values, 3, _data.tacticsType);
		_data.uniformNo = ParseInt(values, 4, _data.uniformNo);
		_data.genderNo = ParseInt(values, 5, _data.genderNo);
		_data.formationNo = ParseInt(values, 6, _data.formationNo);
		_data.gameRecordWin = ParseInt(values, 7, _data.gameRecordWin);
		_data.gameRecordLose = ParseInt(values, 8, _data.gameRecordLose);
		_data.gameRecordDraw = ParseInt(values, 9, _data.gameRecordDraw);
		// The two flags fall back to 0, meaning false, when missing, not to their current value.
		_data.isUseTournament = ParseInt(values, 10, 0) == 1;
		_data.isUseNationalExpedition = ParseInt(values, 11, 0) == 1;
		if (parts.Length > 1)
		{
			RestoreHumanDatas(_data, parts[1]);
		}
	}

	/// <summary>
	/// 選手データの文字列を読む: 名前,アイテム,背番号,メドレー / ×4 / ステータス4つ
	/// </summary>
	private static void RestoreHumanDatas(SchoolTeamData _data, string _humanDatas)
	{
		if (string.IsNullOrEmpty(_humanDatas))
		{
			return;
		}
		// Only the first four groups are players. The fifth, if present, is the four team
		// statuses.
		string[] groups = _humanDatas.Split(SEPARATE_GROUP);
		for (int i = 0; i < CHARACTER_MAX && i < groups.Length; i++)
		{
			string[] values = groups[i].Split(SEPARATE_VALUE);
			CharacterData chara = _data.characters[i];
			// Same rules as for the school: an empty name keeps the current one, and bad numbers
			// keep their current value.
			if (values[0].Length > 0)
			{
				chara.name = Unescape(values[0]);
			}
			chara.itemNo = ParseInt(values, 1, chara.itemNo);
			chara.uniformNumber = ParseInt(values, 2, chara.uniformNumber);
			chara.isMedleyChara = ParseInt(values, 3, chara.isMedleyChara ? 1 : 0) == 1;
		}
		// Without a fifth group, the statuses keep their current values, which are 3 each for a
		// default school.
		if (groups.Length > CHARACTER_MAX)
		{
			string[] values = groups[CHARACTER_MAX].Split(SEPARATE_VALUE);
			for (int i = 0; i < STATUS_PARAM_MAX; i++)
			{
				_data.teamStatus.statusParams[i] = ParseInt(values, i, _data.teamStatus.statusParams[i]);
			}
		}
	}

	//=============================================================================
	// 既定・ランダムの学校
	//=============================================================================

	/// <summary>
	/// 保存のない枠の学校（番号で既定の表を回す）
	/// </summary>
	private static SchoolTeamData CreateDefaultData(int _no)
	{
		// The number wraps over the five default schools: for example _no 7 gives index 2. Slot 4
		// gets uniform 4 % 4 = 0.
		int no = Mathf.Abs(_no) % DEF_SCHOOL_NAME.Length;
		SchoolTeamData data = new SchoolTeamData();
		data.schoolName = DEF_SCHOOL_NAME[no];
		data.uniformNo = no % DEF_UNIFORM_NUM;
		data.genderNo = (int)DEF_SCHOOL_GENDER[no];
		data.foundingYear = DEF_FOUNDING_YEAR;
		for (int i = 0; i < CHARACTER_MAX; i++)
		{
			// Each default school takes four consecutive names. Index 2 takes names 8 to 11 of the
			// 40.
			data.characters[i].name = CHARACTER_NAME[(no * CHARACTER_MAX + i) % CHARACTER_NAME.Length];
			data.characters[i].itemNo = 0;
			data.characters[i].uniformNumber = i + 1;
			// The first player is the one medley swimmer, and shirt numbers run from 1 to 4.
			data.characters[i].isMedleyChara = (i == 0);
		}
		for (int i = 0; i < STATUS_PARAM_MAX; i++)
		{
			data.teamStatus.statusParams[i] = DEF_STATUS_PARAM;
		}
		return data;
	}

	/// <summary>
	/// ランダムな学校名（_exceptList にある名前は避ける）
	/// </summary>
	private static string CreateRandomSchoolName(List<string> _exceptList)
	{
		string name = "";
		// 組み合わせは十分多いので、数回で重ならない名前になる
		for (int n = 0; n < 100; n++)
		{
			// 30 name parts × 4 types give 120 names. After 100 clashes the last candidate is
			// returned even if it is in _exceptList.
			name = RANDOM_SCHOOL_NAME[Random.Range(0, RANDOM_SCHOOL_NAME.Length)] + schoolNameTypeList[Random.Range(0, schoolNameTypeList.Count)];
			if (_exceptList == null || !_exceptList.Contains(name))
			{
				break;
			}
		}
		return name;
	}

	/// <summary>
	/// ランダムな選手名・メドレー選手を入れる
	/// </summary>
	private static void SetRandomCharacters(SchoolTeamData _data)
	{
		// A copy of the name table, with picked names removed, so the four players always get
		// different names.
		List<string> nameList = new List<string>(CHARACTER_NAME);
		// Exactly one player becomes the medley swimmer. Item numbers are left untouched here.
		int medleyNo = Random.Range(0, CHARACTER_MAX);
		for (int i = 0; i < CHARACTER_MAX; i++)
		{
			int index = Random.Range(0, nameList.Count);
			_data.characters[i].name = nameList[index];
			nameList.RemoveAt(index);
			_data.characters[i].uniformNumber = i + 1;
			_data.characters[i].isMedleyChara = (i == medleyNo);
		}
	}

	/// <summary>
	/// _total ポイントをランダムにステータスへ振る（1つ 10 まで）
	/// </summary>
	private static int[] CreateRandomStatusParams(int _total)
	{
		int[] param = new int[STATUS_PARAM_MAX];
		// The total is capped at 4 × 10 = 40. A total of 12 spreads 12 points, a total of 50 sets
		// every stat to 10, and 0 or less leaves all at 0.
		int rest = Mathf.Min(_total, STATUS_PARAM_MAX * STATUS_PARAM_LIMIT);
		// The loop always ends: while points remain, the total is under 40, so some stat is still
		// below 10.
		while (rest > 0)
		{
			int i = Random.Range(0, STATUS_PARAM_MAX);
			if (param[i] < STATUS_PARAM_LIMIT)
			{
				param[i]++;
				rest--;
			}
		}
		return param;
	}

	/// <summary>
	/// 性別番号: 0 / 1 はそのまま、それ以外はランダム
	/// </summary>
	private static int ConvertGenderNo(int _genderNo)
	{
		if (_genderNo == (int)GenderType.MALE || _genderNo == (int)GenderType.FEMALE)
		{
			return _genderNo;
		}
		// The int Random.Range excludes the upper bound, so the result is 0 or 1.
		return Random.Range(0, 2);
	}

	/// <summary>
	/// ユニフォームの数（マネージャーがなければ最初から持っている数）
	/// </summary>
	private static int GetUniformNum()
	{
		UniformListManager manager = SingletonCustom<UniformListManager>.Instance;
		// The manager's count is used only when it has at least one entry. Otherwise the four
		// starting uniforms are assumed.
		if (manager != null && manager.GetNum() > 0)
		{
			return manager.GetNum();
		}
		return DEF_UNIFORM_NUM;
	}

	/// <summary>
	/// 強化アイテムの数（マネージャーがなければ 1 = アイテム 0 だけ）
	/// </summary>
	private static int GetItemNum()
	{
		ItemListManager manager = SingletonCustom<ItemListManager>.Instance;
		if (manager != null && manager.GetNum() > 0)
		{
			return manager.GetNum();
		}
		return 1;
	}

	/// <summary>
	/// CPU のユニフォーム: 相手（_uniformNo）と色がかぶらず、解放条件付きでなく、_usedList にないものをランダムに。
	/// なければ条件をゆるめる
	/// </summary>
	private static int GetRandomEnemyUniformNo(int _uniformNo, int _genderNo, List<int> _usedList)
	{
		UniformListManager manager = SingletonCustom<UniformListManager>.Instance;
		int num = GetUniformNum();
		List<int> candidateList = new List<int>();
		// Up to three passes with looser rules, stopping at the first pass that finds a candidate.
		// Pass 0 also skips uniforms with unlock conditions and ones already used. Pass 1 allows
		// used ones. Pass 2 also allows uniforms with unlock conditions.
		for (int step = 0; step < 3 && candidateList.Count == 0; step++)
		{
			for (int u = 0; u < num; u++)
			{
				if (u == _uniformNo)
				{
					continue;
				}
				// The colour clash check runs only when both numbers are within the manager's
				// list. Without a manager, only the player's own uniform number is excluded.
				if (manager != null && manager.GetNum() > u && manager.GetNum() > _uniformNo &&
					manager.CheckOverlapColor(_uniformNo, u, _genderNo, _genderNo))
				{
					continue;
				}
				if (step < 2 &&
					(GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(u) ||
					GameDataParams.UNIFORM_1VS1_UNLOCK_DESC.ContainsKey(u) ||
					GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey(u)))
				{
					continue;
				}
				if (step < 1 && _usedList.Contains(u))
				{
					continue;
				}
				candidateList.Add(u);
			}
		}
		if (candidateList.Count == 0)
		{
			// Fallback when every pass is empty: the uniform after the player's, wrapping, so
			// uniform 3 of 4 gives 0.
			return (_uniformNo + 1) % num;
		}
		return candidateList[Random.Range(0, candidateList.Count)];
	}

	/// <summary>
	/// CPU の強化アイテム（GameDataParams の CPU 用の選び方）
	/// </summary>
	private static void SetRandomCpuItems(SchoolTeamData _data, int _strength)
	{
		int[] items = GameDataParams.GetRandomCpuItem(CHARACTER_MAX, _strength);
		int itemNum = GetItemNum();
		for (int i = 0; i < CHARACTER_MAX; i++)
		{
			int itemNo = (items != null && i < items.Length) ? items[i] : 0;
			// Missing entries and numbers outside the item list become item 0.
			_data.characters[i].itemNo = (itemNo >= 0 && itemNo < itemNum) ? itemNo : 0;
		}
	}

	//=============================================================================
	// 取得
	//=============================================================================

	/// <summary>
	/// 学校データ（コピー）を取得
	/// </summary>
	public static SchoolTeamData GetSchoolData(int _no, DataType _type = DataType.OWN)
	{
		// Returns a new object built from PlayerPrefs, so edits to it are kept only through
		// SetSchoolData.
		return LoadData(_no, _type);
	}

	/// <summary>
	/// 学校名を取得。INPUT_NAME / SCHOOL_TYPE は末尾の種別（schoolNameTypeList の最長一致）で分ける
	/// </summary>
	public static string GetSchoolName(int _no, SchoolNameType _nameType, DataType _type = DataType.OWN)
	{
		string name = LoadData(_no, _type).schoolName;
		if (_nameType == SchoolNameType.NORMAL)
		{
			return name;
		}

		string schoolType = "";
		for (int i = 0; i < schoolNameTypeList.Count; i++)
		{
			// Picks the longest type from schoolNameTypeList that the name ends with. If none
			// matches, SCHOOL_TYPE gives "" and INPUT_NAME gives the whole name.
			if (name.EndsWith(schoolNameTypeList[i], System.StringComparison.Ordinal) && schoolNameTypeList[i].Length > schoolType.Length)
			{
				schoolType = schoolNameTypeList[i];
			}
		}
		if (_nameType == SchoolNameType.SCHOOL_TYPE)
		{
			return schoolType;
		}
		return name.Substring(0, name.Length - schoolType.Length);
	}

	/// <summary>
	/// ユニフォーム番号を取得
	/// </summary>
	public static int GetUniformNo(int _no, DataType _type = DataType.OWN)
	{
		return LoadData(_no, _type).uniformNo;
	}

	/// <summary>
	/// 性別番号を取得（0 男 / 1 女）
	/// </summary>
	public static int GetGenderNo(int _no, DataType _type = DataType.OWN)
	{
		return LoadData(_no, _type).genderNo;
	}

	/// <summary>
	/// 性別を取得
	/// </summary>
	public static GenderType GetGenderType(int _no, DataType _type = DataType.OWN)
	{
		return (GenderType)LoadData(_no, _type).genderNo;
	}

	/// <summary>
	/// 都道府県番号を取得
	/// </summary>
	public static int GetPrefectures(int _no, DataType _type = DataType.OWN)
	{
		return LoadData(_no, _type).prefectures;
	}

	/// <summary>
	/// フォーメーション番号を取得
	/// </summary>
	public static int GetFormationNo(int _no, DataType _type = DataType.OWN)
	{
		return LoadData(_no, _type).formationNo;
	}

	/// <summary>
	/// 作戦を取得
	/// </summary>
	public static int GetTacticsType(int _no, DataType _type = DataType.OWN)
	{
		return LoadData(_no, _type).tacticsType;
	}

	/// <summary>
	/// 勝率 = 勝ち / (勝ち + 負け + 引き分け)。戦績がなければ -1
	/// </summary>
	public static float GetWinningPercentage(int _no, DataType _type = DataType.OWN)
	{
		return CalcWinningPercentage(LoadData(_no, _type));
	}

	private static float CalcWinningPercentage(SchoolTeamData _data)
	{
		// Draws count as games: 6 wins, 3 losses and 1 draw give 0.6. No games gives −1, so 0 %
		// and no record can be told apart.
		int total = _data.gameRecordWin + _data.gameRecordLose + _data.gameRecordDraw;
		if (total <= 0)
		{
			return -1f;
		}
		return (float)_data.gameRecordWin / total;
	}

	/// <summary>
	/// チームステータスを取得
	/// </summary>
	public static TeamStatusData GetTeamStatusData(int _no, DataType _type = DataType.OWN)
	{
		// The array belongs to a newly loaded object. Writing into it changes nothing saved; use
		// SetTeamStatusParams.
		return LoadData(_no, _type).teamStatus;
	}

	/// <summary>
	/// 選手データを取得
	/// </summary>
	public static CharacterData[] GetCharacters(int _no, DataType _type = DataType.OWN)
	{
		return LoadData(_no, _type).characters;
	}

	/// <summary>
	/// 選手名を取得
	/// </summary>
	public static string GetCharacterName(int _schoolNo, int _charaNo, DataType _type = DataType.OWN)
	{
		// _charaNo must be 0 to 3, the size of the characters array.
		return LoadData(_schoolNo, _type).characters[_charaNo].name;
	}

	/// <summary>
	/// 選手の強化アイテム番号を取得
	/// </summary>
	public static int GetCharacterItemNo(int _schoolNo, int _charaNo, DataType _type = DataType.OWN)
	{
		return LoadData(_schoolNo, _type).characters[_charaNo].itemNo;
	}

	/// <summary>
	/// メドレー選手かを取得
	/// </summary>
	public static bool GetCharacterIsMedleyChara(int _schoolNo, int _charaNo, DataType _type = DataType.OWN)
	{
		return LoadData(_schoolNo, _type).characters[_charaNo].isMedleyChara;
	}

	/// <summary>
	/// 大会に参加中か
	/// </summary>
	public static bool IsUseTournament(int _no, DataType _type = DataType.OWN)
	{
		return LoadData(_no, _type).isUseTournament;
	}

	/// <summary>
	/// 全国遠征中か
	/// </summary>
	public static bool IsUseNationalExpedition(int _no, DataType _type = DataType.OWN)
	{
		return LoadData(_no, _type).isUseNationalExpedition;
	}

	//=============================================================================
	// 設定
	//=============================================================================

	/// <summary>
	/// 学校名を設定（入力名＋種別をつないだもの）
	/// </summary>
	public static void SetSchoolName(int _no, string _name, DataType _type, bool isSave = true)
	{
		// Load, change one field, write the whole record back. The setters below follow the same
		// pattern.
		SchoolTeamData data = LoadData(_no, _type);
		data.schoolName = _name;
		SaveData(data, _no, _type, isSave);
	}

	/// <summary>
	/// ユニフォーム番号を設定
	/// </summary>
	public static void SetUniformNo(int _no, int _uniformNo, DataType _type, bool isSave = true)
	{
		SchoolTeamData data = LoadData(_no, _type);
		data.uniformNo = _uniformNo;
		SaveData(data, _no, _type, isSave);
	}

	/// <summary>
	/// 性別を設定
	/// </summary>
	public static void SetGenderType(int _no, GenderType _genderType, DataType _type, bool isSave = true)
	{
		SchoolTeamData data = LoadData(_no, _type);
		data.genderNo = (int)_genderType;
		SaveData(data, _no, _type, isSave);
	}

	/// <summary>
	/// 都道府県番号を設定
	/// </summary>
	public static void SetPrefectures(int _no, int _prefectures, DataType _type, bool isSave = true)
	{
		SchoolTeamData data = LoadData(_no, _type);
		data.prefectures = _prefectures;
		SaveData(data, _no, _type, isSave);
	}

	/// <summary>
	/// 創立年を設定
	/// </summary>
	public static void SetFoundingYear(int _no, int _foundingYear, DataType _type, bool isSave = true)
	{
		SchoolTeamData data = LoadData(_no, _type);
		data.foundingYear = _foundingYear;
		SaveData(data, _no, _type, isSave);
	}

	/// <summary>
	/// 作戦を設定
	/// </summary>
	public static void SetTacticsType(int _no, int _tacticsType, DataType _type, bool isSave = true)
	{
		SchoolTeamData data = LoadData(_no, _type);
		data.tacticsType = _tacticsType;
		SaveData(data, _no, _type, isSave);
	}

	/// <summary>
	/// 大会参加フラグを設定
	/// </summary>
	public static void SetIsUseTournament(int _no, bool _isUse, DataType _type, bool isSave = true)
	{
		SchoolTeamData data = LoadData(_no, _type);
		data.isUseTournament = _isUse;
		SaveData(data, _no, _type, isSave);
	}

	/// <summary>
	/// 全国遠征フラグを設定
	/// </summary>
	public static void SetIsUseNationalExpedition(int _no, bool _isUse, DataType _type, bool isSave = true)
	{
		SchoolTeamData data = LoadData(_no, _type);
		data.isUseNationalExpedition = _isUse;
		SaveData(data, _no, _type, isSave);
	}

	/// <summary>
	/// チームステータスを設定
	/// </summary>
	public static void SetTeamStatusParams(int _no, int[] _params, DataType _type, bool isSave = true)
	{
		SchoolTeamData data = LoadData(_no, _type);
		// Copies only up to the shorter of the two lengths. A short array leaves the remaining
		// stats as saved.
		for (int i = 0; i < STATUS_PARAM_MAX && i < _params.Length; i++)
		{
			data.teamStatus.statusParams[i] = _params[i];
		}
		SaveData(data, _no, _type, isSave);
	}

	/// <summary>
	/// 選手データを設定
	/// </summary>
	public static void SetCharacterData(int _schoolNo, int _charaNo, string _name, int _uniformNumber, int _itemNo, bool _isMedleyChara, DataType _type, bool isSave = true)
	{
		SchoolTeamData data = LoadData(_schoolNo, _type);
		CharacterData chara = data.characters[_charaNo];
		chara.name = _name;
		chara.uniformNumber = _uniformNumber;
		chara.itemNo = _itemNo;
		chara.isMedleyChara = _isMedleyChara;
		SaveData(data, _schoolNo, _type, isSave);
	}

	/// <summary>
	/// 枠から枠へ学校をコピー。
	/// 自校（OWN）からはチームの中身だけ写す（自校は県・創立年・作戦・戦績を持たないので、写し先のものを残す）。
	/// それ以外からはすべて写す
	/// </summary>
	public static void SetSchoolData(int _srcNo, DataType _srcType, int _dstNo, DataType _dstType, bool isSave = true)
	{
		// From OWN, only team content is copied, so a copy into TOURNAMENT_OWN keeps that slot's
		// prefecture, year, tactics, record and flags. From any other type, everything is copied.
		SchoolTeamData data = LoadData(_dstNo, _dstType);
		data.Copy(LoadData(_srcNo, _srcType), _srcType != DataType.OWN);
		SaveData(data, _dstNo, _dstType, isSave);
	}

	/// <summary>
	/// 学校データを枠へすべてコピー
	/// </summary>
	public static void SetSchoolData(SchoolTeamData _data, int _no, DataType _type, bool isSave = true)
	{
		// Copied into a new object, so the caller's _data is not stored and later edits to it are
		// not seen.
		SchoolTeamData data = new SchoolTeamData();
		data.Copy(_data, true);
		SaveData(data, _no, _type, isSave);
	}

	/// <summary>
	/// 選んだ自校の番号を選択枠に保存する（枠 0 / 1: プレイヤー、枠 4: 編成・イベント用）
	/// </summary>
	public static void SetSelectSchoolNo(int _schoolNo, int _idx, bool isSave = true)
	{
		PlayerPrefs.SetInt(PREF_SELECT_SCHOOL_NO + _idx, _schoolNo);
		if (isSave)
		{
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// 選択枠の自校番号を取得（省略時は編成・イベント用の枠 4）
	/// </summary>
	public static int GetSelectSchoolNo(int _idx = SELECT_NO_EDIT)
	{
		// An unset selection slot reads as own school 0.
		return PlayerPrefs.GetInt(PREF_SELECT_SCHOOL_NO + _idx, 0);
	}

	//=============================================================================
	// ゲームモード共通の取得（チーム番号 0 が自分）
	//=============================================================================

	/// <summary>
	/// 今のモードでチームが使う学校
	/// SINGLE: 0 = 選択枠 0 の自校、1〜 = CreateEnemyData の CPU /
	/// TOURNAMENT: 0 = TOURNAMENT_OWN、1 = BATTLE_OPPONENT /
	/// NETWORK（ROOM_MATCH, RANDOM_MATCH も）: 0 = NETWORK_PROFILE、1 = BATTLE_OPPONENT /
	/// それ以外（MULTI, TUTORIAL など）: 0 / 1 = 選択枠 0 / 1 の自校、2〜 = CPU
	/// </summary>
	private static SchoolTeamData GetCommonData(int _teamNo, GameSaveData.MainGameMode _mode)
	{
		// MAX stands for "use the currently selected game mode". Callers that omit the mode get
		// this.
		if (_mode == GameSaveData.MainGameMode.MAX)
		{
			_mode = GameSaveData.GetSelectMainGameMode();
		}

		switch (_mode)
		{
		case GameSaveData.MainGameMode.TOURNAMENT:
			// Team 0 is the stored tournament school. Every other team number reads the single
			// BATTLE_OPPONENT record.
			return _teamNo == 0 ? LoadData(0, DataType.TOURNAMENT_OWN) : LoadData(0, DataType.BATTLE_OPPONENT);

		case GameSaveData.MainGameMode.NETWORK:
		case GameSaveData.MainGameMode.ROOM_MATCH:
		case GameSaveData.MainGameMode.RANDOM_MATCH:
			return _teamNo == 0 ? LoadData(0, DataType.NETWORK_PROFILE) : LoadData(0, DataType.BATTLE_OPPONENT);

		case GameSaveData.MainGameMode.SINGLE:
			if (_teamNo == 0)
			{
				// Single play: team 0 is the own school in selection slot 0. Every other team
				// number goes to the generated CPU list.
				return LoadData(GetSelectSchoolNo(0), DataType.OWN);
			}
			return GetEnemyData(_teamNo, _mode);

		default:
			if (_teamNo == 0 || _teamNo == 1)
			{
				// Other modes: teams 0 and 1 come from selection slots 0 and 1. Team 2 and above
				// are generated CPU teams.
				return LoadData(GetSelectSchoolNo(_teamNo), DataType.OWN);
			}
			return GetEnemyData(_teamNo, _mode);
		}
	}

	/// <summary>
	/// CPU チーム。まだ作っていなければ自分のユニフォーム・性別から作る
	/// </summary>
	private static SchoolTeamData GetEnemyData(int _teamNo, GameSaveData.MainGameMode _mode)
	{
		// Team numbers are clamped to 1 to 7, so index 0 of the CPU list is never returned.
		int no = Mathf.Clamp(_teamNo, 1, TEAM_MAX - 1);
		if (enemyDataList[no] == null)
		{
			// The CPU list is built on first use against team 0 of the same mode. It stays until
			// CreateEnemyData runs again.
			SchoolTeamData own = GetCommonData(0, _mode);
			CreateEnemyData(own.uniformNo, own.genderNo);
		}
		return enemyDataList[no];
	}

	/// <summary>
	/// 学校データ（コピー）を取得
	/// </summary>
	public static SchoolTeamData GetCommonSchoolData(int _no, ParamType _param = ParamType.ALL, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.MAX)
	{
		SchoolTeamData data = new SchoolTeamData();
		// Copied with all fields, so editing the result cannot change the cached CPU teams.
		data.Copy(GetCommonData(_no, _mode), true);
		return data;
	}

	/// <summary>
	/// 学校名を取得
	/// </summary>
	public static string GetCommonSchoolName(int _no, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.MAX)
	{
		return GetCommonData(_no, _mode).schoolName;
	}

	/// <summary>
	/// ユニフォーム番号を取得
	/// </summary>
	public static int GetCommonUniformNo(int _no, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.MAX)
	{
		return GetCommonData(_no, _mode).uniformNo;
	}

	/// <summary>
	/// 性別番号を取得
	/// </summary>
	public static int GetCommonGenderNo(int _no, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.MAX)
	{
		return GetCommonData(_no, _mode).genderNo;
	}

	/// <summary>
	/// 性別を取得
	/// </summary>
	public static GenderType GetCommonGenderType(int _no, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.MAX)
	{
		return (GenderType)GetCommonData(_no, _mode).genderNo;
	}

	/// <summary>
	/// 勝率を取得（戦績がなければ -1）
	/// </summary>
	public static float GetCommonWinningPercentage(int _no, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.MAX)
	{
		return CalcWinningPercentage(GetCommonData(_no, _mode));
	}

	/// <summary>
	/// 選手名を取得
	/// </summary>
	public static string GetCommonCharacterName(int _teamNo, int _charaNo)
	{
		return GetCommonData(_teamNo, GameSaveData.MainGameMode.MAX).characters[_charaNo].name;
	}

	/// <summary>
	/// メドレー選手かを取得
	/// </summary>
	public static bool GetCommonCharacterIsMedleyChara(int _teamNo, int _charaNo)
	{
		return GetCommonData(_teamNo, GameSaveData.MainGameMode.MAX).characters[_charaNo].isMedleyChara;
	}

	/// <summary>
	/// 選手の能力 = チームステータス＋強化アイテムのステータス
	/// </summary>
	public static StatusType GetCommonCharaStatus(int _teamNo, int _charaNo)
	{
		SchoolTeamData data = GetCommonData(_teamNo, GameSaveData.MainGameMode.MAX);
		int[] param = data.teamStatus.statusParams;

		StatusType status = new StatusType();
		// Status order is fixed: speed, technique, accel, stamina.
		status.speed = param[0];
		status.technique = param[1];
		status.accel = param[2];
		status.stamina = param[3];

		// アイテムの分を足す
		int itemNo = data.characters[_charaNo].itemNo;
		ItemListManager itemListManager = SingletonCustom<ItemListManager>.Instance;
		// Item stats are added only when the item list is available and the item number is within
		// it. Otherwise the team stats are returned alone.
		if (itemListManager != null && itemNo >= 0 && itemNo < itemListManager.GetNum())
		{
			StatusType itemStatus = itemListManager.GetStatus(itemNo);
			status.speed += itemStatus.speed;
			status.technique += itemStatus.technique;
			status.accel += itemStatus.accel;
			status.stamina += itemStatus.stamina;
		}
		return status;
	}

	//=============================================================================
	// サーバー用
	//=============================================================================

	/// <summary>
	/// 選手データとチームステータスを1つの文字列に（NCMB の teamData）
	/// 形: 名前,アイテム,背番号,メドレー(0/1) を4人分 / ステータス4つ（名前はURLエスケープ）
	/// </summary>
	public static string ConvertServerHumanDatas(int _no, DataType _type)
	{
		return ConvertServerHumanDatas(LoadData(_no, _type));
	}

	/// <summary>
	/// 選手データとチームステータスを1つの文字列に（NCMB の teamData）
	/// </summary>
	public static string ConvertServerHumanDatas(SchoolTeamData _data)
	{
		List<string> groups = new List<string>();
		for (int i = 0; i < CHARACTER_MAX; i++)
		{
			CharacterData chara = _data.characters[i];
			// A player with name A, item 2, shirt number 1, who is the medley swimmer, becomes
			// "A,2,1,1".
			groups.Add(Escape(chara.name) + SEPARATE_VALUE + chara.itemNo + SEPARATE_VALUE + chara.uniformNumber + SEPARATE_VALUE + (chara.isMedleyChara ? "1" : "0"));
		}
		List<string> status = new List<string>();
		for (int i = 0; i < STATUS_PARAM_MAX; i++)
		{
			status.Add(_data.teamStatus.statusParams[i].ToString());
		}
		// The four statuses become the fifth group, so a full string has five '/'-separated
		// groups.
		groups.Add(string.Join(SEPARATE_VALUE.ToString(), status.ToArray()));
		return string.Join(SEPARATE_GROUP.ToString(), groups.ToArray());
	}

	/// <summary>
	/// サーバーのデータを枠に入れて保存（参加フラグはそのまま）
	/// </summary>
	public static void RestoreServerDatas(int _no, string _schoolName, int _uniformNo, int _formationNo, int _genderNo, string _humanDatas,
		int _foundingYear, int _prefectures, int _tacticsType, int _win, int _lose, int _draw, DataType _type)
	{
		SchoolTeamData data = LoadData(_no, _type);
		// A null name is stored as "".
		data.schoolName = _schoolName ?? "";
		data.uniformNo = _uniformNo;
		data.formationNo = _formationNo;
		data.genderNo = _genderNo;
		// An empty or null player string leaves the slot's current players and statuses as they
		// were.
		RestoreHumanDatas(data, _humanDatas);
		data.foundingYear = _foundingYear;
		data.prefectures = _prefectures;
		data.tacticsType = _tacticsType;
		data.gameRecordWin = _win;
		data.gameRecordLose = _lose;
		data.gameRecordDraw = _draw;
		// Always flushed to disk. The tournament and expedition flags keep the slot's saved
		// values.
		SaveData(data, _no, _type, true);
	}

	//=============================================================================
	// 生成
	//=============================================================================

	/// <summary>
	/// シングルの CPU チーム（チーム 1〜7）を作る。性別は自分と同じ、ユニフォームは自分と色がかぶらないもの。
	/// チーム 1 は COM に自校（選択枠 1 が 0〜3）を選んでいればその学校（おまかせ 4 ならランダム）
	/// </summary>
	public static void CreateEnemyData(int _uniformNo, int _genderNo)
	{
		// Invalid gender numbers are resolved once here, so every random CPU team shares the same
		// gender.
		int genderNo = ConvertGenderNo(_genderNo);
		List<string> nameList = new List<string>();
		List<int> uniformList = new List<int>();
		// The player's own school name, from selection slot 0, is seeded into the list so no CPU
		// team takes it.
		nameList.Add(GetCommonSchoolName(0, GameSaveData.MainGameMode.SINGLE));

		for (int t = 1; t < TEAM_MAX; t++)
		{
			SchoolTeamData data = new SchoolTeamData();
			int comSchoolNo = GetSelectSchoolNo(1);
			if (t == 1 && comSchoolNo >= 0 && comSchoolNo < USE_TOURNAMENT_DATA_MAX)
			{
				// Team 1 copies the chosen own school in full, keeping its own uniform and gender
				// rather than the clash-free choice below.
				data.Copy(LoadData(comSchoolNo, DataType.OWN), true);
			}
			else
			{
				data.schoolName = CreateRandomSchoolName(nameList);
				data.genderNo = genderNo;
				// uniformList holds uniforms already given to earlier teams, so the first pass of
				// GetRandomEnemyUniformNo avoids repeats.
				data.uniformNo = GetRandomEnemyUniformNo(_uniformNo, genderNo, uniformList);
				data.prefectures = Random.Range(0, PREFECTURES_NUM);
				data.tacticsType = GameSaveData.GetCpuTacticsType();
				SetRandomCharacters(data);
				SetRandomCpuItems(data, GameSaveData.GetCpuStrength());
				data.teamStatus.statusParams = CreateRandomStatusParams(GameSaveData.GetTeamStatusPoint());
			}
			// Each team's name and uniform are recorded, so later teams avoid them too.
			nameList.Add(data.schoolName);
			uniformList.Add(data.uniformNo);
			enemyDataList[t] = data;
		}
	}

	/// <summary>
	/// おまかせ枠（自校 4）の学校をランダムに作る（学校名・選手・持っているアイテム・持っているユニフォーム・ステータス）。
	/// _genderNo: 0 男 / 1 女 / それ以外 ランダム
	/// </summary>
	public static void CreateLeaveData(int _genderNo)
	{
		// Starts from default school 4, so founding year 1960 and prefecture 0 are kept. Name,
		// gender, uniform, players, items and stats are replaced.
		SchoolTeamData data = CreateDefaultData(LEAVE_SCHOOL_NO);

		List<string> nameList = new List<string>();
		for (int i = 0; i < USE_TOURNAMENT_DATA_MAX; i++)
		{
			// The new name avoids the four own schools' current names.
			nameList.Add(GetSchoolName(i, SchoolNameType.NORMAL, DataType.OWN));
		}
		data.schoolName = CreateRandomSchoolName(nameList);
		data.genderNo = ConvertGenderNo(_genderNo);

		// 持っているユニフォームから
		List<int> uniformList = new List<int>();
		int uniformNum = GetUniformNum();
		for (int u = 0; u < uniformNum; u++)
		{
			if (GameSaveData.IsUnlockUniform(u))
			{
				uniformList.Add(u);
			}
		}
		// Uses a random unlocked uniform, or uniform 0 if none is unlocked.
		data.uniformNo = uniformList.Count > 0 ? uniformList[Random.Range(0, uniformList.Count)] : 0;

		// 持っている強化アイテムから
		List<int> itemList = new List<int>();
		int itemNum = GetItemNum();
		for (int n = 0; n < itemNum; n++)
		{
			if (GameSaveData.IsUnlockItem(n))
			{
				itemList.Add(n);
			}
		}
		SetRandomCharacters(data);
		for (int i = 0; i < CHARACTER_MAX; i++)
		{
			// Each player gets its own random unlocked item, so items may repeat. With none
			// unlocked, every player gets item 0.
			data.characters[i].itemNo = itemList.Count > 0 ? itemList[Random.Range(0, itemList.Count)] : 0;
		}

		data.teamStatus.statusParams = CreateRandomStatusParams(GameSaveData.GetTeamStatusPoint());

		// Written to slot 4 but not flushed to disk here.
		SaveData(data, LEAVE_SCHOOL_NO, DataType.OWN, false);
	}

	/// <summary>
	/// 大会のダミー校を作る（GetTournamentDamySchoolData で取る）。
	/// _prefectures: 都道府県番号（負ならランダム）、_genderNo: 0 男 / 1 女 / それ以外 ランダム
	/// </summary>
	public static void CreateTournamentDamySchoolData(int _prefectures, int _genderNo)
	{
		SchoolTeamData data = new SchoolTeamData();
		data.schoolName = CreateRandomSchoolName(null);
		data.prefectures = _prefectures >= 0 ? _prefectures : Random.Range(0, PREFECTURES_NUM);
		// The founding year is 1900 to 2000 and the tactics type 0 to 3, because the int upper
		// bound is excluded.
		data.foundingYear = Random.Range(1900, 2001);
		data.tacticsType = Random.Range(0, 4);
		data.genderNo = ConvertGenderNo(_genderNo);
		data.uniformNo = Random.Range(0, GetUniformNum());

		// 戦績（勝率が CPU の強さになる）
		int total = Random.Range(10, 101);
		data.gameRecordWin = Random.Range(0, total + 1);
		data.gameRecordLose = Random.Range(0, total - data.gameRecordWin + 1);
		data.gameRecordDraw = total - data.gameRecordWin - data.gameRecordLose;

		SetRandomCharacters(data);
		SetRandomCpuItems(data, Random.Range(0, 4));
		// The status budget is 8 to 24 points, spread by CreateRandomStatusParams.
		data.teamStatus.statusParams = CreateRandomStatusParams(Random.Range(8, 25));

		// Replaces the previous dummy school. Only the latest one is kept, in memory only.
		tournamentDamySchoolData = data;
	}

	/// <summary>
	/// 最後に作った大会のダミー校
	/// </summary>
	public static SchoolTeamData GetTournamentDamySchoolData()
	{
		// Returns the stored object itself, not a copy. Before any CreateTournamentDamySchoolData
		// call it is a blank SchoolTeamData.
		return tournamentDamySchoolData;
	}
}
