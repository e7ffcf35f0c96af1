using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム全体で使う定数・列挙・テーブル
/// </summary>
public static class GameDataParams
{
	//=============================================================================
	// 列挙
	//=============================================================================

	/// <summary>
	/// 泳法。値は種目設定の番号としてそのまま保存される（MAX はメドレー）
	/// </summary>
	public enum SwimType
	{
		/// <summary>背泳ぎ</summary>
		BACK,
		/// <summary>平泳ぎ</summary>
		BREAST,
		/// <summary>バタフライ</summary>
		BUTTERFLY,
		/// <summary>自由形</summary>
		FREE,
		/// <summary>メドレー（種目番号 4）</summary>
		MAX,
	}

	/// <summary>
	/// CPU の強さ。保存値（0～4）をそのままキャストする
	/// </summary>
	public enum AiStrength
	{
		/// <summary>とても弱い</summary>
		VERY_WEAK,
		/// <summary>弱い</summary>
		WEAK,
		/// <summary>普通</summary>
		COMMON,
		/// <summary>強い</summary>
		STRONG,
		/// <summary>とても強い</summary>
		VERY_STRONG,
	}

	/// <summary>
	/// CPU の作戦タイプ（OnlineUserData.TacticsList と同じ順）
	/// </summary>
	public enum AiTacticsType
	{
		/// <summary>バランス</summary>
		BALANCE,
		/// <summary>攻撃的</summary>
		OFFENSIVE,
		/// <summary>慎重</summary>
		PRUDENCE,
		/// <summary>技巧派</summary>
		TECHNIC,
	}

	/// <summary>
	/// レアリティ
	/// </summary>
	public enum Rarity
	{
		/// <summary>ノーマル</summary>
		NORMAL,
		/// <summary>レア</summary>
		RARE,
		/// <summary>スーパーレア</summary>
		SUPER_RARE,
	}

	/// <summary>
	/// ユニフォームの色タイプ
	/// </summary>
	public enum UNIFORM_COLOR
	{
		/// <summary>白</summary>
		WHITE,
		/// <summary>黒</summary>
		BLACK,
		/// <summary>赤</summary>
		RED,
		/// <summary>青</summary>
		BLUE,
		/// <summary>緑</summary>
		GREEN,
		/// <summary>黄</summary>
		YELLOW,
		/// <summary>ピンク</summary>
		PINK,
		/// <summary>オレンジ</summary>
		ORANGE,
		/// <summary>グレー</summary>
		GRAY,
		/// <summary>紫</summary>
		PURPLE,
	}

	/// <summary>
	/// バッティングタイプ（バットデータの名残）
	/// </summary>
	public enum BattingType
	{
		/// <summary>右打ち</summary>
		RIGHT_HANDED,
		/// <summary>左打ち</summary>
		LEFT_HANDED,
		/// <summary>両打ち</summary>
		SWITCH_HITTER,
	}

	/// <summary>
	/// バットのメインカラー（ボール軌跡色）
	/// </summary>
	public enum BatMainColorType
	{
		/// <summary>赤</summary>
		RED,
		/// <summary>青</summary>
		BLUE,
		/// <summary>黄</summary>
		YELLOW,
	}

	/// <summary>
	/// ボールの速度種類。BALL_SPEED_TABLE / BALL_SPEED_TYPE_NAME / BALL_SPEED_TYPE_COLOR の番号
	/// </summary>
	public enum BallSpeedType
	{
		/// <summary>普通</summary>
		NORMAL,
		/// <summary>速い</summary>
		FAST,
		/// <summary>遅い</summary>
		SLOW,
	}

	/// <summary>
	/// ヒット音タイプ
	/// </summary>
	public enum ReceiveSeType
	{
		/// <summary>通常</summary>
		NORMAL,
	}

	//=============================================================================
	// 物理
	//=============================================================================

	/// <summary>
	/// 標準の重力（シーン切り替えごとに Physics.gravity へ戻す）
	/// </summary>
	public static readonly Vector3 DEF_GRAVITY = new Vector3(0f, -9.81f, 0f);

	/// <summary>
	/// レイヤー名からレイヤー番号に変換する（Unity 標準レイヤーとゲームで追加したレイヤー）
	/// </summary>
	public static int ConvertLayerNo(string _layerName)
	{
		switch (_layerName)
		{
			case "Default":
				return 0;
			case "TransparentFX":
				return 1;
			case "Ignore Raycast":
				return 2;
			case "Water":
				return 4;
			case "UI":
				return 5;
			case "Character":
				return 8;
			case "InvisibleChara":
				return 9;
		}
		Debug.LogError("レイヤーが存在しません！ --> " + _layerName);
		return 0;
	}

	//=============================================================================
	// 試合設定（設定番号 -> 値）
	//=============================================================================

	/// <summary>試合時間（分）</summary>
	private static readonly int[] PLAY_MATCH_TIME = { 1, 3, 5 };
	/// <summary>試合の区切りの点数</summary>
	private static readonly int[] PLAY_POINT = { 5, 10, 15 };
	/// <summary>セット数（番号 1 が大会の3本勝負）</summary>
	private static readonly int[] PLAY_SET_NUM = { 1, 3, 5 };
	/// <summary>泳ぐ人数（個人 / リレー）</summary>
	private static readonly int[] PLAY_SWIMMERS_NUM = { 1, 4 };
	/// <summary>プールの長さ（m）。番号 1 が長水路</summary>
	private static readonly int[] PLAY_POOL_SIZE = { 25, 50 };
	/// <summary>泳ぐ距離（m）</summary>
	private static readonly int[] PLAY_SWIMMING_DISTANCE = { 50, 100, 200 };

	/// <summary>
	/// 試合時間を取得
	/// </summary>
	public static int GetPlayMatchTime(int _no)
	{
		return GetTableValue(PLAY_MATCH_TIME, _no, "試合時間");
	}

	/// <summary>
	/// 試合の区切りの点数を取得
	/// </summary>
	public static int GetPlayPoint(int _no)
	{
		return GetTableValue(PLAY_POINT, _no, "ポイント");
	}

	/// <summary>
	/// セット数を取得
	/// </summary>
	public static int GetPlaySetNum(int _no)
	{
		return GetTableValue(PLAY_SET_NUM, _no, "セット");
	}

	/// <summary>
	/// 泳ぐ人数を取得
	/// </summary>
	public static int GetPlaySwimmersNum(int _no)
	{
		return GetTableValue(PLAY_SWIMMERS_NUM, _no, "水泳選手の人数");
	}

	/// <summary>
	/// プールの長さ（m）を取得
	/// </summary>
	public static int GetPlayPoolSize(int _no)
	{
		return GetTableValue(PLAY_POOL_SIZE, _no, "プールの大きさ");
	}

	/// <summary>
	/// 泳ぐ距離（m）を取得
	/// </summary>
	public static int GetPlaySwimmingDistance(int _no)
	{
		return GetTableValue(PLAY_SWIMMING_DISTANCE, _no, "水泳距離");
	}

	/// <summary>
	/// 設定番号の値を返す。範囲外はエラーを出して番号 0 の値
	/// </summary>
	private static int GetTableValue(int[] _table, int _no, string _label)
	{
		if (_no < 0 || _no >= _table.Length)
		{
			Debug.LogError(_label + "の番号が存在しません！ --> " + _no);
			_no = 0;
		}
		return _table[_no];
	}

	//=============================================================================
	// 泳法
	//=============================================================================

	/// <summary>
	/// 種目名（種目番号順。4 はメドレー）
	/// </summary>
	public static readonly string[] SwimTypeName = { "背泳ぎ", "平泳ぎ", "バタフライ", "自由形", "メドレー" };

	/// <summary>
	/// 個人メドレーの泳ぐ順番
	/// </summary>
	public static readonly SwimType[] MedleySwimTypeList = { SwimType.BUTTERFLY, SwimType.BACK, SwimType.BREAST, SwimType.FREE };

	/// <summary>
	/// メドレーリレーの泳ぐ順番
	/// </summary>
	public static readonly SwimType[] MedleyRelaySwimTypeList = { SwimType.BACK, SwimType.BREAST, SwimType.BUTTERFLY, SwimType.FREE };

	/// <summary>
	/// 泳法アイコンのスプライト名 [泳法, 0:選手確認用 1:配置表示用]
	/// </summary>
	public static readonly string[,] PositionTypeTexName =
	{
		{ "position_back_0", "position_back_1" },
		{ "position_breast_0", "position_breast_1" },
		{ "position_butterfly_0", "position_butterfly_1" },
		{ "position_free_0", "position_free_1" },
		{ "position_medley_0", "position_medley_1" },
	};

	//=============================================================================
	// ボール
	//=============================================================================

	/// <summary>
	/// 速度種類ごとの速度倍率
	/// </summary>
	public static readonly float[] BALL_SPEED_TABLE = { 1.0f, 1.1f, 0.9f };

	/// <summary>
	/// 速度種類の表示名
	/// </summary>
	public static readonly string[] BALL_SPEED_TYPE_NAME = { "普通", "速い", "遅い" };

	/// <summary>
	/// 速度種類の表示色
	/// </summary>
	public static readonly Color[] BALL_SPEED_TYPE_COLOR =
	{
		new Color(1f, 1f, 1f, 1f),
		new Color(1f, 0.3f, 0.3f, 1f),
		new Color(0.3f, 0.6f, 1f, 1f),
	};

	//=============================================================================
	// ユニフォーム
	//=============================================================================

	/// <summary>
	/// ユニフォームの色タイプ一覧
	/// </summary>
	public static readonly UNIFORM_COLOR[] uniformColorType =
	{
		UNIFORM_COLOR.WHITE, UNIFORM_COLOR.BLACK, UNIFORM_COLOR.RED, UNIFORM_COLOR.BLUE, UNIFORM_COLOR.GREEN,
		UNIFORM_COLOR.YELLOW, UNIFORM_COLOR.PINK, UNIFORM_COLOR.ORANGE, UNIFORM_COLOR.GRAY, UNIFORM_COLOR.PURPLE,
	};

	/// <summary>
	/// 全国遠征の累計勝利数で解放するユニフォーム（ユニフォーム番号, 必要勝利数）。キーの並びが報酬番号
	/// </summary>
	public static readonly Dictionary<int, int> UNIFORM_UNLOCK_NEED_NUM = new Dictionary<int, int>()
	{
		{ 39, 10 },
		{ 40, 30 },
		{ 41, 60 },
		{ 42, 100 },
	};

	/// <summary>
	/// 全国大会の優勝回数で解放するユニフォーム（ユニフォーム番号, 必要優勝回数）。2番目は 38
	/// </summary>
	public static readonly Dictionary<int, int> UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM = new Dictionary<int, int>()
	{
		{ 29, 1 },
		{ 38, 5 },
	};

	/// <summary>
	/// プレゼントで配るユニフォーム（ユニフォーム番号, 配る数）。ガチャから外す
	/// </summary>
	public static readonly Dictionary<int, int> UNIFORM_UNLOCK_PRESENT_LIST = new Dictionary<int, int>()
	{
		{ 50, 1 },
	};

	/// <summary>
	/// 全国遠征で解放するユニフォームの解放条件
	/// </summary>
	public static readonly Dictionary<int, string> UNIFORM_UNLOCK_DESC = CreateDesc(UNIFORM_UNLOCK_NEED_NUM, "全国遠征で", "勝することで");

	/// <summary>
	/// トーナメントで解放するユニフォームの解放条件
	/// </summary>
	public static readonly Dictionary<int, string> UNIFORM_TOURNAMENT_UNLOCK_DESC = CreateDesc(UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM, "トーナメントの全国大会で", "回優勝することで");

	/// <summary>
	/// 1VS1 対戦で解放するユニフォームの解放条件（付与する処理がないので無し）
	/// </summary>
	public static readonly Dictionary<int, string> UNIFORM_1VS1_UNLOCK_DESC = new Dictionary<int, string>();

	//=============================================================================
	// フォーメーション
	//=============================================================================

	/// <summary>
	/// 全国遠征で解放するフォーメーションの解放条件（付与する処理がないので無し）
	/// </summary>
	public static readonly Dictionary<int, string> FORMATION_UNLOCK_DESC = new Dictionary<int, string>();

	/// <summary>
	/// トーナメントで解放するフォーメーションの解放条件（付与する処理がないので無し）
	/// </summary>
	public static readonly Dictionary<int, string> FORMATION_TOURNAMENT_UNLOCK_DESC = new Dictionary<int, string>();

	//=============================================================================
	// ランキング報酬
	//=============================================================================

	/// <summary>
	/// 週間ランキングのポイント報酬（この順位以内, ポイント）。キーは小さい順
	/// </summary>
	public static readonly Dictionary<int, int> RANKING_REWARD_POINT_RANK = new Dictionary<int, int>()
	{
		{ 1, 3000 },
		{ 10, 1000 },
		{ 100, 500 },
	};

	/// <summary>
	/// 週間ランキングの称号報酬（この順位以内, 称号の段階）。キーは小さい順で3つまで
	/// </summary>
	public static readonly Dictionary<int, int> RANKING_REWARD_ACHIEVE_RANK = new Dictionary<int, int>()
	{
		{ 1, 0 },
		{ 10, 1 },
		{ 100, 2 },
	};

	/// <summary>
	/// 週間ランキングのアイテム報酬（この順位以内, アイテム番号）。キーは小さい順
	/// </summary>
	public static readonly Dictionary<int, int> RANKING_REWARD_ITEM_RANK = new Dictionary<int, int>()
	{
		{ 1, 20 },
		{ 10, 19 },
		{ 100, 18 },
	};

	/// <summary>
	/// 報酬でしか手に入らないアイテムの解放条件。先頭は全国大会優勝の報酬
	/// </summary>
	public static readonly Dictionary<int, string> ITEM_REWORD_UNLOCK_DESC = CreateItemRewardDesc();

	/// <summary>
	/// 全国大会優勝で手に入るアイテム番号
	/// </summary>
	private const int TOURNAMENT_REWARD_ITEM_NO = 17;

	/// <summary>
	/// 必要数の表から解放条件の文章を作る
	/// </summary>
	private static Dictionary<int, string> CreateDesc(Dictionary<int, int> _needNum, string _head, string _tail)
	{
		Dictionary<int, string> desc = new Dictionary<int, string>();
		foreach (KeyValuePair<int, int> pair in _needNum)
		{
			desc.Add(pair.Key, _head + pair.Value + _tail + System.Environment.NewLine + "解放されます");
		}
		return desc;
	}

	/// <summary>
	/// 報酬アイテムの解放条件を作る（トーナメントの文章には「トーナメント」を含める）
	/// </summary>
	private static Dictionary<int, string> CreateItemRewardDesc()
	{
		Dictionary<int, string> desc = new Dictionary<int, string>();
		desc.Add(TOURNAMENT_REWARD_ITEM_NO, "トーナメントの全国大会で優勝することで" + System.Environment.NewLine + "解放されます");
		foreach (KeyValuePair<int, int> pair in RANKING_REWARD_ITEM_RANK)
		{
			desc.Add(pair.Value, "全国遠征の週間勝利数ランキングで" + System.Environment.NewLine
				+ (pair.Key == 1 ? "1位" : pair.Key + "位以内") + "になることで解放されます");
		}
		return desc;
	}

	//=============================================================================
	// CPU のアイテム
	//=============================================================================

	/// <summary>
	/// CPU の強さごとのレア度の出やすさ（%）{ スーパーレア, レア }。残りはノーマル
	/// </summary>
	private static readonly int[,] CPU_ITEM_RARITY_PER =
	{
		{ 0, 0 },	// とても弱い
		{ 0, 10 },	// 弱い
		{ 5, 25 },	// 普通
		{ 15, 40 },	// 強い
		{ 30, 50 },	// とても強い
	};

	/// <summary>
	/// CPU が使うアイテム番号を人数分ランダムに決める（強いほどレア度が高い）
	/// </summary>
	public static int[] GetRandomCpuItem(int _cpuNum, int _strength)
	{
		int[] items = new int[_cpuNum];
		ItemListManager manager = SingletonCustom<ItemListManager>.Instance;
		if (manager == null || manager.GetNum() == 0)
		{
			return items;
		}

		for (int i = 0; i < items.Length; i++)
		{
			int per = Random.Range(0, 100);
			Rarity rarity = Rarity.NORMAL;
			if (per < CPU_ITEM_RARITY_PER[_strength, 0])
			{
				rarity = Rarity.SUPER_RARE;
			}
			else if (per < CPU_ITEM_RARITY_PER[_strength, 0] + CPU_ITEM_RARITY_PER[_strength, 1])
			{
				rarity = Rarity.RARE;
			}
			items[i] = GetRandomItemNo(manager, rarity);
		}
		return items;
	}

	/// <summary>
	/// 指定レア度のアイテムからランダムに選ぶ。無ければレア度を下げて探し、どれも無ければ 0
	/// </summary>
	private static int GetRandomItemNo(ItemListManager _manager, Rarity _rarity)
	{
		List<int> list = new List<int>();
		for (int r = (int)_rarity; r >= 0; r--)
		{
			list.Clear();
			for (int n = 0; n < _manager.GetNum(); n++)
			{
				// 報酬でしか手に入らないアイテムは使わない
				if ((int)_manager.GetRarity(n) == r && !ITEM_REWORD_UNLOCK_DESC.ContainsKey(n))
				{
					list.Add(n);
				}
			}
			if (list.Count > 0)
			{
				return list[Random.Range(0, list.Count)];
			}
		}
		return 0;
	}

	//=============================================================================
	// ラケット（バットデータの名残）
	//=============================================================================

	/// <summary>
	/// ラケットの表示データ
	/// </summary>
	public class RacketData
	{
		/// <summary>名前</summary>
		public string name;
		/// <summary>レアリティ</summary>
		public Rarity rarity;
		/// <summary>表示角度</summary>
		public Vector3 eulerAngles;
		/// <summary>ボタン上の位置</summary>
		public Vector3 buttonOffset;
		/// <summary>選択表示のスケール</summary>
		public Vector3 selectScale;
		/// <summary>ボタン上のスケール</summary>
		public Vector2 buttonSize;
	}

	/// <summary>
	/// ラケットの数（バットリストの数）
	/// </summary>
	public static int GetRacketNum()
	{
		BatListManager manager = SingletonCustom<BatListManager>.Instance;
		return manager == null ? 0 : manager.GetBatNum();
	}

	/// <summary>
	/// ラケットの表示データ（名前とレアリティはバットデータから、配置は標準値）
	/// </summary>
	public static RacketData GetRacketData(int _no)
	{
		BatData bat = SingletonCustom<BatListManager>.Instance.GetBatData(_no);
		RacketData data = new RacketData();
		data.name = bat.GetName();
		data.rarity = bat.GetRarity();
		data.eulerAngles = new Vector3(0f, 0f, 0f);
		data.buttonOffset = new Vector3(0f, 0f, 0f);
		data.selectScale = new Vector3(1f, 1f, 1f);
		data.buttonSize = new Vector2(1f, 1f);
		return data;
	}

	//=============================================================================
	// 都道府県・地方
	//=============================================================================

	/// <summary>
	/// 都道府県名（JIS の都道府県コード順。OnlineUserData.AddressList と同じ並び）
	/// </summary>
	private static readonly string[] PREFECTURAL_FULL_NAME =
	{
		"北海道", "青森県", "岩手県", "宮城県", "秋田県", "山形県", "福島県",
		"茨城県", "栃木県", "群馬県", "埼玉県", "千葉県", "東京都", "神奈川県",
		"新潟県", "富山県", "石川県", "福井県", "山梨県", "長野県", "岐阜県",
		"静岡県", "愛知県", "三重県", "滋賀県", "京都府", "大阪府", "兵庫県",
		"奈良県", "和歌山県", "鳥取県", "島根県", "岡山県", "広島県", "山口県",
		"徳島県", "香川県", "愛媛県", "高知県", "福岡県", "佐賀県", "長崎県",
		"熊本県", "大分県", "宮崎県", "鹿児島県", "沖縄県",
	};

	/// <summary>
	/// 地方名
	/// </summary>
	private static readonly string[] REGIONAL_NAME = { "北海道", "東北", "関東", "中部", "近畿", "中国", "四国", "九州" };

	/// <summary>
	/// 都道府県ごとの地方番号
	/// </summary>
	private static readonly int[] PREFECTURAL_REGION_NO =
	{
		0,                      // 北海道
		1, 1, 1, 1, 1, 1,       // 東北
		2, 2, 2, 2, 2, 2, 2,    // 関東
		3, 3, 3, 3, 3, 3, 3, 3, 3,  // 中部
		4, 4, 4, 4, 4, 4, 4,    // 近畿
		5, 5, 5, 5, 5,          // 中国
		6, 6, 6, 6,             // 四国
		7, 7, 7, 7, 7, 7, 7, 7, // 九州・沖縄
	};

	/// <summary>
	/// 都道府県番号から都道府県名（「県」「府」「都」付き）を取得
	/// </summary>
	public static string GetPrefecturalFullName(int _no)
	{
		return PREFECTURAL_FULL_NAME[CheckPrefecturalNo(_no)];
	}

	/// <summary>
	/// 都道府県番号からその地方名を取得
	/// </summary>
	public static string GetRegionalName(int _no)
	{
		return REGIONAL_NAME[PREFECTURAL_REGION_NO[CheckPrefecturalNo(_no)]];
	}

	/// <summary>
	/// 都道府県番号の範囲チェック。範囲外はエラーを出して 0
	/// </summary>
	private static int CheckPrefecturalNo(int _no)
	{
		if (_no < 0 || _no >= PREFECTURAL_FULL_NAME.Length)
		{
			Debug.LogError("都道府県番号が存在しません！ --> " + _no);
			return 0;
		}
		return _no;
	}
}
