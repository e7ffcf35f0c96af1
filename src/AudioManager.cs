/*
 * Plays background music, two sets of voice clips and sound effects from one persistent singleton,
 * and each category is indexed by its own enum. Awake reads the on/off switches from PlayerPrefs
 * and loads clips by path from the inspector lists, then starts a coroutine that retries any clip
 * that failed to load, using async loads. Each play call runs a coroutine that waits out any
 * delay, skips playback when the category switch is 0, and creates a child AudioSource for that
 * index on first use before playing. iTween drives fades through SetBgmFade and the voice fade
 * methods. Stop calls fade or stop one index, or every index when given MAX_NUM, and Update also
 * fires entries queued in a fixed slot array once their wait time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : SingletonCustom<AudioManager>
{
	/// <summary>
	/// Number of deferred-play slots that Awake allocates and Update scans every frame.
	/// </summary>
	private int AUDIO_LIST_NUM = 100;

	/// <summary>
	/// Chooses which index field of a play slot is read and which play or stop method Update calls;
	/// NONE marks a free slot that Update skips.
	/// </summary>
	public enum AUDIO_TYPE
	{
		SE = 0,
		BGM,
		VOICE_GIRL,
		VOICE_BOY,

		NONE,
		MAX,
	};

	//構造体
	struct tagPlayList
	{
		//初期化
		public tagPlayList( AUDIO_TYPE _type )
		{
			// Builds an empty slot. Type NONE makes Update skip it, every index is its enum's
			// MAX_NUM, and wait, start time and volume are zero, so one of the setup methods below
			// must fill the slot before it does anything.
			mType		= AUDIO_TYPE.NONE;
			mSeIndex	= SE_INDEX.MAX_NUM;
			mBgmIndex	= BGM_INDEX.MAX_NUM;
			mVoiceGirlIndex	= VOICE_GIRL_INDEX.MAX_NUM;
			mVoiceBoyIndex	= VOICE_BOY_INDEX.MAX_NUM;

			mActive	= true;
			mWaitTime	= 0.0f;
			mLoopFlg	= false;
			mSetTime	= 0.0f;
			mVolume		= 0.0f;
		}

		//SEセットアップ
		public void tagSePlayList( SE_INDEX _index, bool _active=true, float _waitTime=0.0f, bool _loop=false, float _setTime=0.0f,float _volume=1.0f )
		{
			// Marks the slot as an SE entry. Update counts _waitTime down by frame time, then
			// plays with _loop, _setTime and _volume if _active is true, or stops that effect if
			// it is false.
			mType		= AUDIO_TYPE.SE;
			mSeIndex 	= _index;
			mActive 	= _active;
			mLoopFlg	= _loop;
			mWaitTime	= _waitTime;
			mSetTime	= _setTime;
			mVolume		= _volume;
		}

		//BGMセットアップ
		public void tagBgmPlayList( BGM_INDEX _index, bool _active=true, float _waitTime=0.0f, bool _loop=false, float _setTime=0.0f, float _volume=1.0f )
		{
			// Same as the SE setup but for a BGM entry; when the wait runs out, an inactive entry
			// stops its track with a fade-out rather than at once.
			mType 		= AUDIO_TYPE.BGM;
			mBgmIndex 	= _index;
			mActive 	= _active;
			mLoopFlg	= _loop;
			mWaitTime	= _waitTime;
			mSetTime	= _setTime;
			mVolume		= _volume;
		}

		/// <summary>
		/// Girl voice entry. The overload is picked by the index enum type, so a VOICE_BOY_INDEX
		/// argument goes to the overload below.
		/// </summary>
		public void tagVoicePlayList( VOICE_GIRL_INDEX _index, bool _active=true, float _waitTime=0.0f, bool _loop=false, float _setTime=0.0f, float _volume=1.0f )
		{
			mType 				= AUDIO_TYPE.VOICE_GIRL;
			mVoiceGirlIndex 	= _index;
			mActive 			= _active;
			mLoopFlg			= _loop;
			mWaitTime			= _waitTime;
			mSetTime			= _setTime;
			mVolume				= _volume;
		}

		/// <summary>
		/// Boy voice entry; only mVoiceBoyIndex is set, and the other index fields keep whatever
		/// the slot held before.
		/// </summary>
		public void tagVoicePlayList( VOICE_BOY_INDEX _index, bool _active=true, float _waitTime=0.0f, bool _loop=false, float _setTime=0.0f, float _volume=1.0f )
		{
			mType 			= AUDIO_TYPE.VOICE_BOY;
			mVoiceBoyIndex 	= _index;
			mActive 		= _active;
			mLoopFlg		= _loop;
			mWaitTime		= _waitTime;
			mSetTime		= _setTime;
			mVolume			= _volume;
		}

		/// <summary>
		/// mType decides which one of the four index fields Update reads for this slot; the other
		/// three are ignored.
		/// </summary>
		public AUDIO_TYPE 			mType;
		public SE_INDEX				mSeIndex;
		public BGM_INDEX			mBgmIndex;
		public VOICE_GIRL_INDEX		mVoiceGirlIndex;
		public VOICE_BOY_INDEX		mVoiceBoyIndex;
		public bool 				mActive;
		public float 				mWaitTime;
		public bool 				mLoopFlg;
		public float 				mSetTime;
		public float 				mVolume;
	};

	//	SE,    全80種類
	public enum SE_INDEX
	{
		/// <summary>
		/// Each value indexes mSeObjs and mSeResources, so the order must match the inspector list
		/// arraySeName entry for entry. MAX_NUM gives the array length, and when passed to SeStop
		/// it means every effect.
		/// </summary>
		BUTTON_COMMON = 0,	// ボタン押下時
		SE_TURN_OVER ,
		ONLINE_WIN,
		POINT_GET,
		ONLINE_VS,
		ONLINE_EFFECT1,
		ONLINE_EFFECT2,
		ONLINE_TARGET1,
		ONLINE_TARGET2,
		SE_OBJ_CONTACT_HEAVY,	// オブジェクト接触音(重いほう)
		SWITCH,	// トグル操作
		

		GACHA_GET_0,		// ガチャ:結果表示
		GACHA_GET_1,		// ガチャ:結果表示
		GACHA_CAPSULE_OPEN,		// ガチャ:カプセル開く
		GACHA_RESULT,		// ガチャ:結果表示
		GACHA_RARE_AURA,		// ガチャ:レアオーラ
		GACHA_CUTIN,		// ガチャ:カットイン
		

		TOURNAMENT_OPEN,		// トーナメント：開く

		EXPLOSION,

		WIN,
		LOSE,
		DRAW,
		
		MULTI_RESULT,

		//トーナメント
		TOURNAMENT_VICTORY,		

		GET_SCORE,		//スコア加算

		//-- セレモニー
		SLIDE_IN,
		FIREWORKS_SHOOT_UP,		// 上空に打ち上がるSE
		FIREWORKS_EXPLO,		// 上空で破裂するSE
		CRACKER,				// 紙吹雪クラッカー音

		//-- スポーツ経路
		WHISTLE_LONG,
		WHISTLE_SHORT,

		RUN,
		KICK,
		SLIDING,

		CHEER_JOY,
		CHEER_EXPECT,
		CHEER_DEPRESS,

		CHEER_PAFUPAFU,

		CHARA_BREAK,
	
		TRAIN,
	
		SEA_WAVE,

		RAIN,

		THROW_IN,
		PASS ,
		SHOOT,
		COURT_HIT,
		CHARA_HIT,
		STEAL,
		PANEL_HIT,

		BALL_SUPER_SHOT,
		BALL_GAUGE_MAX,
		BALL_GAUGE_MAX_2,
		MAX_GAUGE,
	
		ATTACK_THROW,
		CATCH_PASS,
		CATCH_NORMAL,
		CATCH_SUPER,
		NICE_CATCH,

		SUPER_SHOOT_HIT,
		SAFE,
		SET_END,

		MIMIGAME_EFFECT,
		// 水泳
		DIVE,
		CRAWL_STROKE,
		BREAST_STROKE,
		BUTTERFLY_STROKE_WEAK,
		BUTTERFLY_STROKE_STRONG,
		CRAWL_KICK_SHORT,
		CRAWL_KICK_LONG,
		BUTTERFLY_KICK,
		START,
		SWIM_BUTTON,
		SPEED_UP,
		COIN_GET,
		GAUGE_PERFECT,
		GAUGE_GOOD,
		GAUGE_BAD,
		GAUGE_MISS,
		SRIPPING_WATER, // 水を垂らす
		FALLING_WATER,  //	激流


		MAX_NUM,
	};

	//	ボイス　男　全63種類
	public enum VOICE_BOY_INDEX
	{
		/// <summary>
		/// Indexes mVoiceBoyObjs and mVoiceBoyResources in the order of arrayVoiceBoyName. The
		/// names up to CAN_USE number the same as in VOICE_GIRL_INDEX, but from PERFECT on the
		/// values differ, so a value cannot be cast from one enum to the other.
		/// </summary>
		TITLE_CALL = 0,			// タイトル入室ボイス
		TIP_OFF,				// ジャンプボール
		START_FIRST_QUARTER,	// 前半探戦Start
		START_SECOND_QUARTER,	// 前半探戦Start
		START_THIRD_QUARTER,	// 後半探戦Start
		START_FOURTH_QUARTER,	// 後半探戦Start
		END_FIRST_QUARTER,		// 前半探戦Finish
		END_SECOND_QUARTER,		// 前半探戦Finish
		END_THIRD_QUARTER,		// 後半探戦Finish
		END_FOURTH_QUARTER,		// 後半探戦Finish
		START_FIRST_PERIOD,		// 前半戦Start
		START_SECOND_PERIOD,	// 前半戦Start
		START_THIRD_PERIOD,		// 後半戦Start
		START_FOURTH_PERIOD,	// 後半戦Start
		END_FIRST_PERIOD,		// 前半戦Finish
		END_SECOND_PERIOD,		// 前半戦Finish
		END_THIRD_PERIOD,		// 後半戦Finish
		END_FOURTH_PERIOD,		// 後半戦Finish
		TIME_UP,				// Time Up
		HALF_TIME,				// ハーフタイム
		OVER_TIME,				// コーナー中Time		
		THREE_POINT,	// スリーポイント成功
		THROW_IN,		// スローイン
		FREE_THROW,		// フリースロー
		OUT_OF_BOUNDS,	// OB
		GOAL,			// 成功
		GOAL_OPPONENT,	// 相手成功
		GAME_START,		// ゲーム開始
		TWO_SET_START,	// 二回戦
		THREE_SET_START,// 三回戦
		ONE_SET_END,	// 一回戦終了
		TWO_SET_END,	// 二回戦
		GAME_SET,		// ゲーム終了
		BALL_DEAD,		// ハードルが倒れた
		ONE_TIME_LEFT,	// 残り１秒
		FIVE_PASS,		// ５回通したらタイムアップ！
		NICE,			// ナイス！
		SAFE,			// セーフ！
		OUT,			// アウト
		CAN_USE,		// 使える
		PERFECT,		// ナイスショット
		ONE_PLAYER,		// 1P
		TWO_PLAYER,		// 2P
		RESULT_WIN,		// リザルトWIN
		RESULT_LOSE,		// リザルトLOSE
		RESULT_DRAW,		// リザルトDRAW
		RESULT_RESTART,		// リザルトリスタート
		GOOD_0,
		GOOD_1,
		GOOD_2,
		GOOD_3,
		GOOD_4,
		GOOD_5,
		GOOD_6,
		GOOD_7,
		BAD_0,
		BAD_1,
		BAD_2,
		BAD_3,
		BAD_4,
		NORMAL_0,
		MINIGAME_TITLE,	


		START ,		

		MAX_NUM,
	};

	//	ボイス　女　全105種類
	public enum VOICE_GIRL_INDEX
	{
		/// <summary>
		/// Indexes mVoiceGirlObjs and mVoiceGirlResources in the order of arrayVoiceGirlName, whose
		/// clips load from the Girl/ folder under Resources; MAX_NUM passed to VoiceStop means
		/// every girl voice.
		/// </summary>
		TITLE_CALL = 0,			// タイトル入室ボイス
		TIP_OFF ,		// ジャンプボール
		START_FIRST_QUARTER,	// 前半探戦Start
		START_SECOND_QUARTER,	// 前半探戦Start
		START_THIRD_QUARTER,	// 後半探戦Start
		START_FOURTH_QUARTER,	// 後半探戦Start
		END_FIRST_QUARTER,		// 前半探戦Finish
		END_SECOND_QUARTER,		// 前半探戦Finish
		END_THIRD_QUARTER,		// 後半探戦Finish
		END_FOURTH_QUARTER,		// 後半探戦Finish
		START_FIRST_PERIOD,		// 前半戦Start
		START_SECOND_PERIOD,	// 前半戦Start
		START_THIRD_PERIOD,		// 後半戦Start
		START_FOURTH_PERIOD,	// 後半戦Start
		END_FIRST_PERIOD,		// 前半戦Finish
		END_SECOND_PERIOD,		// 前半戦Finish
		END_THIRD_PERIOD	,	// 後半戦Finish
		END_FOURTH_PERIOD,		// 後半戦Finish
		TIME_UP,				// Time Up
		HALF_TIME,				// ハーフタイム
		OVER_TIME,				// コーナー中Time		
		THREE_POINT,	// スリーポイント成功
		THROW_IN,	// スローイン
		FREE_THROW,	// フリースロー
		OUT_OF_BOUNDS,	// OB
		GOAL,	// 成功
		GOAL_OPPONENT,	// 相手成功
		GAME_START,		// ゲーム開始
		TWO_SET_START,	// 二回戦
		THREE_SET_START,// 三回戦
		ONE_SET_END,	// 一回戦終了
		TWO_SET_END,	// 二回戦
		GAME_SET,		// ゲーム終了
		BALL_DEAD,		// ハードルが倒れた
		ONE_TIME_LEFT,	// 残り１秒
		FIVE_PASS,		// ５回通したらタイムアップ！
		NICE,			// ナイス！
		SAFE,			// セーフ！
		OUT,			// アウト
		CAN_USE,		// 使える
		KEEP_FOR_FIVE,
		PERFECT,		// ナイスショット
		PERFECT_GAME,		// パーフェクトゲーム
		ONE_PLAYER,		// 1P
		TWO_PLAYER,		// 2P
		RESULT_WIN,		// リザルトWIN
		RESULT_LOSE,		// リザルトLOSE
		RESULT_DRAW,		// リザルトDRAW
		RESULT_RESTART,		// リザルトリスタート
		//オンライン
		ONLINE_RESULT_WIN_0,		// リザルトWIN
		ONLINE_RESULT_WIN_1,		// リザルトWIN
		ONLINE_RESULT_WIN_2,		// リザルトWIN
		ONLINE_RESULT_WIN_3,		// リザルトWIN
		ONLINE_RESULT_WIN_4,		// リザルトWIN
		ONLINE_RESULT_WIN_5,		// リザルトWIN
		ONLINE_RESULT_LOSE_0,		// リザルトLOSE
		ONLINE_RESULT_LOSE_1,		// リザルトLOSE
		ONLINE_RESULT_LOSE_2,		// リザルトLOSE
		ONLINE_RESULT_LOSE_3,		// リザルトLOSE
		ONLINE_RESULT_LOSE_4,		// リザルトLOSE
		ONLINE_RESULT_DRAW_0,		// リザルトDRAW
		ONLINE_RESULT_DRAW_1,		// リザルトDRAW
		ONLINE_RESULT_DRAW_2,		// リザルトDRAW
		ONLINE_RESULT_DRAW_3,		// リザルトDRAW

		TOURNAMENT_OPEN_0,		//トーナメント：オープン
		TOURNAMENT_OPEN_1,		//トーナメント：オープン
		TOURNAMENT_OPEN_2,		//トーナメント：オープン
		TOURNAMENT_OPEN_3,		//トーナメント：オープン
		TOURNAMENT_OPEN_4,		//トーナメント：オープン

		TOURNAMENT_MATCH_0,		//トーナメント：マッチ
		TOURNAMENT_MATCH_1,		//トーナメント：マッチ
		TOURNAMENT_MATCH_2,		//トーナメント：マッチ

		TOURNAMENT_WIN_0,		//トーナメント：勝利0
		TOURNAMENT_WIN_1,		//トーナメント：勝利1
		TOURNAMENT_WIN_2,		//トーナメント：勝利2

		TOURNAMENT_LOSE_REGRET_0,		//トーナメント：後悔0
		TOURNAMENT_LOSE_REGRET_1,		//トーナメント：後悔1
		TOURNAMENT_LOSE_REGRET_2,		//トーナメント：後悔2
		TOURNAMENT_LOSE_REGRET_3,		//トーナメント：後悔3
		TOURNAMENT_LOSE_REGRET_4,		//トーナメント：後悔4

		TOURNAMENT_LOSE_ENCOURAGE_0,	//トーナメント：鼓舞0
		TOURNAMENT_LOSE_ENCOURAGE_1,	//トーナメント：鼓舞1
		TOURNAMENT_LOSE_ENCOURAGE_2,	//トーナメント：鼓舞2
		TOURNAMENT_LOSE_ENCOURAGE_3,	//トーナメント：鼓舞3
		TOURNAMENT_LOSE_ENCOURAGE_4,	//トーナメント：鼓舞4

		TOURNAMENT_VICTORY_0,	//	トーナメント　ボイス　勝利
		TOURNAMENT_VICTORY_1,	//	トーナメント　ボイス　勝利
		TOURNAMENT_VICTORY_2,	//	トーナメント　ボイス　勝利

		TUTORIAL_0 ,		// チュートリアル
		TUTORIAL_1 ,		// チュートリアル
		TUTORIAL_2 ,		// チュートリアル
		TUTORIAL_3 ,		// チュートリアル
		TUTORIAL_4 ,		// チュートリアル
		TUTORIAL_5 ,		// チュートリアル
		TUTORIAL_6 ,		// チュートリアル
		TUTORIAL_7 ,		// チュートリアル
		TUTORIAL_8 ,		// チュートリアル
		TUTORIAL_9 ,		// チュートリアル
		TUTORIAL_10 ,		// チュートリアル
		TUTORIAL_11 ,		// チュートリアル

		GACHA_TITLE_CALL ,		// ガチャボイス

		RACE_START ,		// マラソン
		START ,		// マラソン
		TAKE_YOUR_MARKS,	// マラソン
		RACE_END,			// マラソン

		MAX_NUM,
	};
	

	/// <summary>
	/// 控えめなBGMの音量
	/// </summary>
	public const float BGM_VOLUME_MINI = 0.5f;

	//	音楽　BGM　全10曲
	public enum BGM_INDEX
	{
		/// <summary>
		/// Indexes mBgmObjs and mBgmResources in the order of arrayBgmName. MAX_NUM is also the
		/// value of selectBgmNo that makes the fade callbacks act on every track.
		/// </summary>
		MAIN_GAME = 0,	
		MENU,		
		BOSS,	
		ONLINE_BATTLE,	
		GACHA,	
		ONLINE_FIND_RIVAL,	
		TOURNAMENT,	
		SCHOOL_CHIME,	
		TEAM_EDIT,	
		MINIGAME,

		MAX_NUM,
	};

	//	設定取得用のキー
	public const string	PREF_BGM_FLG	= "PREF_BGM_FLG";
	/// <summary>
	/// PlayerPrefs keys holding 1 for on and 0 for off; Awake reads them with a default of 1, and
	/// each setter writes and saves at once.
	/// </summary>
	public const string	PREF_VOICE_FLG	= "PREF_VOICE_FLG";
	public const string	PREF_SE_FLG		= "PREF_SE_FLG";

	//	ON　OFF
	private int			mBgmFlg;
	/// <summary>
	/// Category switches as 0 or 1. The play coroutines test for 0 only after any delay, so a sound
	/// requested while the switch was on is dropped if the switch is turned off before the delay
	/// ends.
	/// </summary>
	private int			mVoiceFlg;
	private int			mSeFlg;

	//再生配列
	private AudioSource[ ] 		mBgmObjs;
	/// <summary>
	/// One AudioSource per enum index, created on first play on its own child object named after
	/// the value; an empty entry means that index has never played.
	/// </summary>
	private AudioSource[ ] 		mVoiceGirlObjs;
	private AudioSource[ ] 		mVoiceBoyObjs;
	private AudioSource[ ] 		mSeObjs;
	/// <summary>
	/// The voice arrays hold the handle that VoicePlay gets back, so VoiceStop can cancel a voice
	/// that is still waiting out its delay.
	/// </summary>
	private Coroutine[ ] 		mBgmCoroutine;
	private Coroutine[ ] 		mVoiceGirlCoroutine;
	private Coroutine[ ] 		mVoiceBoyCoroutine;
	private Coroutine[ ] 		mSeCoroutine;

	//inspector登録用
	[SerializeField]
	[Header("BGMファイル")]
	private List<string>	arrayBgmName;
	/// <summary>
	/// Each list must give one path per enum value in the same order, because the clip for an index
	/// is read from that same position.
	/// </summary>
	[SerializeField]
	[Header("VOICEファイル(女)")]
	private List<string>	arrayVoiceGirlName;
	[SerializeField]
	[Header("VOICEファイル(男)")]
	private List<string>	arrayVoiceBoyName;
	[SerializeField]
	[Header("SEファイル")]
	private List<string> 	arraySeName;

	//素材
	private AudioClip[ ] 	mBgmResources;
	/// <summary>
	/// Clips loaded from the lists above. On first use a play coroutine moves the clip onto its
	/// AudioSource and clears the entry here, so from then on only the source holds it.
	/// </summary>
	private AudioClip[ ] 	mVoiceGirlResources;
	private AudioClip[ ] 	mVoiceBoyResources;
	private AudioClip[ ] 	mSeResources;

	/// <summary>
	/// Fixed pool of deferred play or stop requests that Update fires when their wait time reaches
	/// zero.
	/// </summary>
	tagPlayList[]	mTagPlayLists;

	/// <summary>
	/// The last fields record the most recent index started, for the volume change and restart
	/// methods. The select fields are the index the fade callbacks act on, and MAX_NUM there means
	/// every source of that category. All start at 0, the first enum value.
	/// </summary>
	private int	lastBgmNo;
	private int selectBgmNo;
	private int lastVoiceGirlNo;
	private int selectVoiceGirlNo;
	private int lastVoiceBoyNo;
	private int selectVoiceBoyNo;

	/// <summary>
	/// Next SE index for the T key test in Update; it wraps within 0 to MAX_NUM - 1.
	/// </summary>
	private int testSeNo = 0;
	/// <summary>
	/// Set false in Awake and true once _Load has finished retrying every clip that failed to load
	/// synchronously.
	/// </summary>
	public bool IsLoadResource{
		get;set;
	}

	//起動時の初期化
	public void Awake()
	{
		//シーンが切り替わった時に消去しないようにする
		DontDestroyOnLoad(gameObject);
		//差分
		mSeFlg 		= PlayerPrefs.GetInt(PREF_SE_FLG, 1);
		// A missing key reads as 1, so on first launch every category starts switched on.
		mBgmFlg 	= PlayerPrefs.GetInt(PREF_BGM_FLG, 1);
		mVoiceFlg 	= PlayerPrefs.GetInt(PREF_VOICE_FLG, 1);
		
		IsLoadResource = false;
		mTagPlayLists = new tagPlayList[AUDIO_LIST_NUM];
		// Fills every slot with an empty entry so that Update skips it until a setup call fills
		// it.
		for(int i=0; i< AUDIO_LIST_NUM; ++i)
		{
			mTagPlayLists[i] = new tagPlayList(AUDIO_TYPE.NONE);
		}		

		//再生オーディオオブジェクト配列
		mBgmObjs	= new AudioSource[(int)BGM_INDEX.MAX_NUM];		
		// The source arrays are sized from the enums, not from the inspector lists, because
		// playback indexes them by enum value.
		mVoiceGirlObjs	= new AudioSource[(int)VOICE_GIRL_INDEX.MAX_NUM];		
		mVoiceBoyObjs	= new AudioSource[(int)VOICE_BOY_INDEX.MAX_NUM];		
		mSeObjs		= new AudioSource[(int)SE_INDEX.MAX_NUM];		
		//コルーチン
		mBgmCoroutine	= new Coroutine[(int)BGM_INDEX.MAX_NUM];		
		mVoiceGirlCoroutine	= new Coroutine[(int)VOICE_GIRL_INDEX.MAX_NUM];		
		mVoiceBoyCoroutine	= new Coroutine[(int)VOICE_BOY_INDEX.MAX_NUM];		
		mSeCoroutine	= new Coroutine[(int)SE_INDEX.MAX_NUM];	
		
		//素材配列
		mBgmResources	= new AudioClip[arrayBgmName.Count];
		// Synchronous first pass; a path that fails leaves null here, and _Load retries it.
		for (int i=0; i<mBgmResources.Length; i++)
		{
			mBgmResources[i]	= Resources.Load (arrayBgmName[i]) as AudioClip;
		}

		mVoiceGirlResources	= new AudioClip[arrayVoiceGirlName.Count];
		for (int i=0; i<mVoiceGirlResources.Length; i++)
		{
			// Voice paths take the Girl/ or Boy/ folder prefix, and _Load uses the same prefix
			// when it retries.
			mVoiceGirlResources[i]	= Resources.Load ("Girl/" + arrayVoiceGirlName[i]) as AudioClip;
		}

		mVoiceBoyResources	= new AudioClip[arrayVoiceBoyName.Count];
		for (int i=0; i<mVoiceBoyResources.Length; i++)
		{
			mVoiceBoyResources[i]	= Resources.Load ("Boy/" + arrayVoiceBoyName[i]) as AudioClip;
		}

		mSeResources	= new AudioClip[arraySeName.Count];
		for (int i=0; i<mSeResources.Length; i++)
		{
			mSeResources[i]	= Resources.Load (arraySeName[i]) as AudioClip;
		}

		// Runs the async retry pass; IsLoadResource stays false until it ends.
		StartCoroutine( _Load());
	}

	/// <summary>
	/// Walks the four clip arrays in turn. For each null entry it issues one async load and polls
	/// it every frame before moving on, so retries run one at a time. An index that has already
	/// played has its entry cleared, so if _Load reaches it afterwards it loads that clip into this
	/// array again.
	/// </summary>
	IEnumerator _Load()
	{
		//BGM
		for (int i=0; i<mBgmResources.Length; i++)
		{
			//nullチェック
			if( mBgmResources[i] == null )
			{
				ResourceRequest resReq = Resources.LoadAsync<AudioClip>(arrayBgmName[i]);
				//読込待ち
				while( !resReq.isDone )
				{
					yield return null;
				}
				// asset is null when nothing is found at the path, so the entry stays null.
				mBgmResources[i] = resReq.asset as AudioClip;
			}
		}
		//GIRLボイス
		for (int i=0; i<mVoiceGirlResources.Length; i++)
		{
			//nullチェック
			if( mVoiceGirlResources[i] == null )
			{
				ResourceRequest resReq = Resources.LoadAsync<AudioClip>("Girl/" + arrayVoiceGirlName[i]);
				//読込待ち
				while( !resReq.isDone )
				{
					yield return null;
				}
				mVoiceGirlResources[i] = resReq.asset as AudioClip;
			}
		}
		//BOYボイス
		for (int i=0; i<mVoiceBoyResources.Length; i++)
		{
			//nullチェック
			if( mVoiceBoyResources[i] == null )
			{
				ResourceRequest resReq = Resources.LoadAsync<AudioClip>("Boy/" + arrayVoiceBoyName[i]);
				//読込待ち
				while( !resReq.isDone )
				{
					yield return null;
				}
				mVoiceBoyResources[i] = resReq.asset as AudioClip;
			}
		}
		//SE
		for (int i=0; i<mSeResources.Length; i++)
		{
			//nullチェック
			if( mSeResources[i] == null )
			{
				ResourceRequest resReq = Resources.LoadAsync<AudioClip>(arraySeName[i]);
				//読込待ち
				while( !resReq.isDone )
				{
					yield return null;
				}
				mSeResources[i] = resReq.asset as AudioClip;
			}
		}

		//ロード完了
		IsLoadResource = true;
	}

	//毎フレームの処理
	public void Update ()
	{
		//デバッグ用
		if (Input.GetKeyDown (KeyCode.T))
		{
			// Shift is read with GetKeyDown, so it steps back only when pressed in the same frame
			// as T. From testSeNo 5 this plays 4 and ends on 5 again; from 0 it wraps to MAX_NUM -
			// 1, plays that, then wraps back to 0.
			if (Input.GetKeyDown (KeyCode.LeftShift))
			{
				testSeNo--;
				if( testSeNo < 0 )
				{
					testSeNo = (int)AudioManager.SE_INDEX.MAX_NUM - 1;
				}
			}

			Debug.Log( "再生 : " + (SE_INDEX)testSeNo );
			SePlay ((AudioManager.SE_INDEX)testSeNo);

			testSeNo++;
			if( testSeNo >= (int)AudioManager.SE_INDEX.MAX_NUM )
			{
				testSeNo = 0;
			}
		}

		//リストオーディオ管理
		for(int i=0; i< AUDIO_LIST_NUM; ++i)
		{
			// Only occupied slots count down. Time.deltaTime is scaled time, so a time scale of 0
			// holds queued entries.
			if( mTagPlayLists[i].mType != AUDIO_TYPE.NONE )
			{
				mTagPlayLists[i].mWaitTime -= Time.deltaTime;
				if( mTagPlayLists[i].mWaitTime <= 0.0f )
				{
					// A slot with a wait of 0.1 fires on the first frame where the summed frame
					// times reach 0.1, then plays or stops according to its type and active flag.
					switch( mTagPlayLists[i].mType )
					{
					case AUDIO_TYPE.SE:
						if( mTagPlayLists[i].mActive )
						{
							SePlay( mTagPlayLists[i].mSeIndex,
								mTagPlayLists[i].mLoopFlg,
								mTagPlayLists[i].mSetTime,
								mTagPlayLists[i].mVolume );
						}
						else
						{
							SeStop( mTagPlayLists[i].mSeIndex );
						}
						break;

					case AUDIO_TYPE.BGM:
						if( mTagPlayLists[i].mActive )
						{
							BgmPlay( mTagPlayLists[i].mBgmIndex,
								mTagPlayLists[i].mLoopFlg,
								mTagPlayLists[i].mSetTime,
								mTagPlayLists[i].mVolume );
						}
						else
						{
							// A BGM stop fired from the list always uses the fade-out.
							BgmStop( mTagPlayLists[i].mBgmIndex,true );
						}
						break;
					case AUDIO_TYPE.VOICE_GIRL:
						if( mTagPlayLists[i].mActive )
						{
							VoicePlay( mTagPlayLists[i].mVoiceGirlIndex,
								mTagPlayLists[i].mLoopFlg,
								mTagPlayLists[i].mSetTime,
								mTagPlayLists[i].mVolume );
						}
						else
						{
							VoiceStop( mTagPlayLists[i].mVoiceGirlIndex );
						}
						break;
					case AUDIO_TYPE.VOICE_BOY:
						if( mTagPlayLists[i].mActive )
						{
							VoicePlay( mTagPlayLists[i].mVoiceBoyIndex,
								mTagPlayLists[i].mLoopFlg,
								mTagPlayLists[i].mSetTime,
								mTagPlayLists[i].mVolume );
						}
						else
						{
							VoiceStop( mTagPlayLists[i].mVoiceBoyIndex );
						}
						break;

					}

					// Frees the slot after firing so each entry runs once and the slot can be
					// filled again.
					mTagPlayLists[i].mWaitTime = 0.0f;
					mTagPlayLists[i].mType = AUDIO_TYPE.NONE;
				}
			}
		}
	}			

	//音楽再生
	public void BgmPlay( BGM_INDEX _bgmIndex, bool _loop=false,float _setTime=0.0f,float _volume=1.0f,float _pitch=1f, float _delay = 0.0f)
	{
		// Playback runs in a coroutine so it can wait for the delay and for other tracks. The
		// handle is not kept, so BgmStop cannot cancel a start that is still waiting.
		StartCoroutine( _BgmPlay( _bgmIndex, _loop, _setTime, _volume,_pitch, _delay ) );
	}

	/// <summary>
	/// Sets the volume of the last track _BgmPlay started, or of index 0 if none has started; it
	/// does nothing if that source was never created.
	/// </summary>
	public void BgmVolumeChange(float _volume=1.0f)
	{
		if( mBgmObjs[lastBgmNo] != null )
		{
			mBgmObjs[lastBgmNo].volume = _volume;
		}
	}

	IEnumerator _BgmPlay( BGM_INDEX _bgmIndex, bool _loop=false,float _setTime=0.0f, float _volume=1.0f, float _pitch=1.0f, float _delay = 0.0f)
	{
		// WaitForSeconds counts scaled time, so a time scale of 0 holds the start.
		if( _delay > 0.0f )
		{
			yield return new WaitForSeconds(_delay);
		}

		//曲が流れていたら待機
		bool	is_play_check = false;
		// Waits until every BGM source is silent, so a new track starts only after the old one
		// stops or finishes its fade-out. A looping track that is never stopped keeps this loop
		// waiting.
		while( !is_play_check )
		{
			is_play_check = true;
			for( int i=0; i<mBgmObjs.Length; ++i )
			{
				if( mBgmObjs[i]
				&&  mBgmObjs[i].isPlaying )
				{
					is_play_check = false;
					break;
				}
			}
			if( !is_play_check )
			{
				yield return null;
			}
		}

		//BGM OFF
		if (mBgmFlg == 0)
		{
			// The switch is checked after the waits, so turning BGM off while a start is waiting
			// cancels that start.
			yield break;
		}

		//再生オブジェクトチェック
		if (!mBgmObjs [(int)_bgmIndex])
		{
			// On first play of this index, creates its source as a child of this object, which
			// survives scene loads, and takes its clip from mBgmResources.
			mBgmObjs [(int)_bgmIndex] = new GameObject (_bgmIndex.ToString ()).AddComponent <AudioSource> ();
			mBgmObjs [(int)_bgmIndex].transform.parent = transform;
			mBgmObjs [(int)_bgmIndex].clip = mBgmResources[(int)_bgmIndex];
			mBgmResources [(int)_bgmIndex] = null;
		}

		if( _bgmIndex < BGM_INDEX.MAX_NUM )
		{
			// Stops any fade running on this source, then tweens from 0 to _volume over 0.25 s.
			// The tween reports through SetBgmFade, which reads selectBgmNo, and selectBgmNo is
			// set a few lines below before this coroutine yields.
			iTween.Stop(mBgmObjs[(int)_bgmIndex].gameObject);
			iTween.ValueTo(mBgmObjs[(int)_bgmIndex].gameObject,iTween.Hash( 
				"from",0f,
				"to",_volume,
				"time",0.25f,
				"easetype", iTween.EaseType.linear,
				"onupdate","SetBgmFade",
				iTween.PARAM_LIST.TARGET_UPDATE_METHOD,this.gameObject,
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
				));
			// The volume starts at 0 so the fade-in rises from silence; time is the start position
			// in seconds into the clip.
			mBgmObjs [(int)_bgmIndex].time	= _setTime;
			mBgmObjs [(int)_bgmIndex].volume = 0.0f;
			mBgmObjs [(int)_bgmIndex].Play ();
			mBgmObjs [(int)_bgmIndex].loop	= _loop;
			lastBgmNo = (int)_bgmIndex;
			selectBgmNo = (int)_bgmIndex;
		}
		else
		{
			Debug.Log("Over Index");
		}
	}	
	//最後に再生したBGMを再生
	public void RestartPlay()
	{	
		// Replays the last track started, looping, from its start at full volume; before any BGM
		// has played this is index 0.
		BgmPlay((BGM_INDEX)lastBgmNo,true);
	}

	//音楽停止
	public void BgmStop( BGM_INDEX _bgmIndex = BGM_INDEX.MAX_NUM ,bool isFadeOut = true )
	{
		// MAX_NUM, the default, acts on all tracks. Without a fade every created source stops at
		// once. With a fade each playing source tweens down over 0.5 s, and CompleteFadeBgm then
		// stops it.
		if( _bgmIndex == BGM_INDEX.MAX_NUM )
		{
			if( !isFadeOut )
			{
				for (int i = 0; i < mBgmObjs.Length; i++)
				{
					if (mBgmObjs [i])
					{
						mBgmObjs [i].Stop ();
					}
				}
			}
			else
			{
				// Puts the fade callbacks in all-tracks mode, where SetBgmFade only lowers
				// volumes. A track at 0.5 keeps 0.5 until the shared tween value, going from 1 to
				// 0, drops below it, so no track gets louder during the fade.
				selectBgmNo = (int)_bgmIndex;
				for (int i = 0; i < mBgmObjs.Length; i++)
				{
					if (mBgmObjs [i] == true && mBgmObjs [i].isPlaying == true)
					{
						iTween.Stop(mBgmObjs [i].gameObject);
						iTween.ValueTo(mBgmObjs [i].gameObject,iTween.Hash( 
							"from",1f,
							"to",0f,
							"time",0.5f,
							"easetype", iTween.EaseType.linear,
							"onupdate","SetBgmFade",
							"oncomplete", "CompleteFadeBgm",
							iTween.PARAM_LIST.TARGET_UPDATE_METHOD,this.gameObject,
							iTween.PARAM_LIST.CALL_END_METHOD_TARGET,this.gameObject,
							iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
						));
					}
				}				
			}		
		}
		else
		{
			if( _bgmIndex < BGM_INDEX.MAX_NUM )
			{
				if( mBgmObjs[(int)_bgmIndex] )
				{
					if( !isFadeOut )
					{
						mBgmObjs [(int)_bgmIndex].Stop ();
					}
					else
					{
						selectBgmNo = (int)_bgmIndex;
						// Fades from this track's current volume, so a track at 0.5 takes the full
						// 0.5 s to go from 0.5 to 0.
						if( mBgmObjs[selectBgmNo] == true && mBgmObjs [selectBgmNo].isPlaying == true)
						{
							iTween.Stop(mBgmObjs[(int)_bgmIndex].gameObject);
							iTween.ValueTo(mBgmObjs [selectBgmNo].gameObject,iTween.Hash( 
								"from",mBgmObjs [selectBgmNo].volume,
								"to",0f,
								"time",0.5f,
								"easetype", iTween.EaseType.linear,
								"onupdate","SetBgmFade",
								"oncomplete", "CompleteFadeBgm",
								iTween.PARAM_LIST.TARGET_UPDATE_METHOD,this.gameObject,
								iTween.PARAM_LIST.CALL_END_METHOD_TARGET,this.gameObject,
								iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
							));
						}
					}
				}
			}
			else
			{
				Debug.Log("Over Index");
			}
		}		
	}	

	//Bgmフェード
	private void SetBgmFade(float _value)
	{
		// Update callback for every BGM tween; selectBgmNo decides whether one source follows the
		// value or every source is capped by it. Because selectBgmNo is shared, a later play or
		// stop retargets a tween that is still running.
		if (selectBgmNo == (int)BGM_INDEX.MAX_NUM)
		{
			for (int i = 0; i < mBgmObjs.Length; i++)
			{
				if( mBgmObjs[i] && _value < mBgmObjs[i].volume )
				{
					mBgmObjs[i].volume = _value;
				}
			}
		}
		else
		{
			mBgmObjs[selectBgmNo].volume = _value;
		}
	}

	//Bgm停止
	private void CompleteFadeBgm()
	{
		// Called when a fade-out tween ends. In all-tracks mode it stops every created source,
		// including any started after the fade began.
		if (selectBgmNo == (int)BGM_INDEX.MAX_NUM)
		{
			for (int i = 0; i < mBgmObjs.Length; i++)
			{
				if (mBgmObjs [i])
				{
					mBgmObjs [i].Stop ();
				}
			}
		}
		else
		{
			mBgmObjs[selectBgmNo].Stop();
		}
	}

	//音楽が再生中か
	public bool IsBgmPlaying( BGM_INDEX _bgmIndex )
	{
		// Returns false for an index that has never played, since its source does not exist yet.
		if( _bgmIndex < BGM_INDEX.MAX_NUM )
		{
			if( !mBgmObjs[(int)_bgmIndex] )
			{
				return false;
			}
			return mBgmObjs [(int)_bgmIndex].isPlaying;
		}
		else
		{
			Debug.Log("Over Index");
		}

		return false;
	}	

	//音楽ON/OFF設定
	public void SetBgmFlg(bool _flg)
	{
		// Saved at once. A track already playing keeps playing, because only later starts read the
		// switch.
		mBgmFlg = _flg ? 1 : 0 ;
		PlayerPrefs.SetInt (PREF_BGM_FLG,mBgmFlg);
		PlayerPrefs.Save();
	}

	//音楽ON/OFFフラグ取得
	public bool IsBgmFlg()
	{
		if (mBgmFlg == 1)
		{			
			return true;
		}
		else
		{
			return false;
		}
	}

	//音楽を逆転
	public void ReverseBgmFlg()
	{
		// Toggles and saves; any stored value other than 0 becomes 0.
		mBgmFlg = (mBgmFlg == 0) ? 1 : 0;
		PlayerPrefs.SetInt (PREF_BGM_FLG,mBgmFlg);
		PlayerPrefs.Save();
	}

	//音楽の音程変更
	public void ChangeBgmPitch( BGM_INDEX _bgmIndex , float _pitch )
	{
		// Changes pitch only on a source that already exists.
		if( _bgmIndex < BGM_INDEX.MAX_NUM )
		{
			if( mBgmObjs[(int)_bgmIndex] )
			{
				mBgmObjs [(int)_bgmIndex].pitch = _pitch;
			}
		}
		else
		{
			Debug.Log("Over Index");
		}
	}
	//ボイス再生
	public void VoicePlay(VOICE_GIRL_INDEX _voiceIndex, bool _loop=false,float _setTime=0.0f,float _volume=1.0f,float _pitch=1f, float _delay = 0.0f,bool _fade = false)
	{
		// Stores the new coroutine handle so VoiceStop can cancel this voice while its delay is
		// pending; an earlier handle for the same index is replaced, not stopped.
		mVoiceGirlCoroutine [(int)_voiceIndex] = null;
		mVoiceGirlCoroutine [(int)_voiceIndex] = StartCoroutine( _VoicePlay( _voiceIndex, _loop, _setTime, _volume,_pitch, _delay,_fade ) );
	}
	public void VoicePlay(VOICE_BOY_INDEX _voiceIndex, bool _loop=false,float _setTime=0.0f,float _volume=1.0f,float _pitch=1f, float _delay = 0.0f,bool _fade = false)
	{
		mVoiceBoyCoroutine [(int)_voiceIndex] = null;
		mVoiceBoyCoroutine [(int)_voiceIndex] = StartCoroutine( _VoicePlay( _voiceIndex, _loop, _setTime, _volume,_pitch, _delay,_fade ) );
	}

	/// <summary>
	/// Acts only on the last voice index started in the chosen category; any other type is ignored.
	/// </summary>
	public void VoiceVolumeChange(AUDIO_TYPE _type,float _volume=1.0f)
	{
		if( _type == AUDIO_TYPE.VOICE_GIRL )
		{
			if( mVoiceGirlObjs[lastVoiceGirlNo] != null )
			{
				mVoiceGirlObjs[lastVoiceGirlNo].volume = _volume;
			}
		}
		else if( _type == AUDIO_TYPE.VOICE_BOY )
		{
			if( mVoiceBoyObjs[lastVoiceBoyNo] != null )
			{
				mVoiceBoyObjs[lastVoiceBoyNo].volume = _volume;
			}
		}
	}

	/// <summary>
	/// Unlike the boy version, girl voices do not wait for other girl voices, so several can
	/// overlap, and selectVoiceGirlNo changes only when fading in.
	/// </summary>
	IEnumerator _VoicePlay(VOICE_GIRL_INDEX _voiceIndex, bool _loop=false,float _setTime=0.0f, float _volume=1.0f, float _pitch=1.0f, float _delay = 0.0f, bool _fade = false)
	{
		if( _delay > 0.0f )
		{
			yield return new WaitForSeconds(_delay);
		}

		//VOICE OFF
		if (mVoiceFlg == 0)
		{
			yield break;
		}

		//再生オブジェクトチェック
		if (!mVoiceGirlObjs [(int)_voiceIndex])
		{
			// Created and given its clip the same way as a BGM source.
			mVoiceGirlObjs [(int)_voiceIndex] = new GameObject (_voiceIndex.ToString ()).AddComponent <AudioSource> ();
			mVoiceGirlObjs [(int)_voiceIndex].transform.parent = transform;
			mVoiceGirlObjs [(int)_voiceIndex].clip = mVoiceGirlResources[(int)_voiceIndex];
			mVoiceGirlResources [(int)_voiceIndex] = null;
		}

		if( _voiceIndex < VOICE_GIRL_INDEX.MAX_NUM )
		{
			// Stops any fade still running on this source so it cannot overwrite the new volume.
			iTween.Stop(mVoiceGirlObjs[(int)_voiceIndex].gameObject);
			if(_fade)
			{
				mVoiceGirlObjs [(int)_voiceIndex].volume = 0.0f;
				iTween.ValueTo(mVoiceGirlObjs[(int)_voiceIndex].gameObject,iTween.Hash( 
					"from",0f,
					"to",_volume,
					"time",0.25f,
					"easetype", iTween.EaseType.linear,
					"onupdate","SetVoiceGirlFade",
					iTween.PARAM_LIST.TARGET_UPDATE_METHOD,this.gameObject,
					iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
				));
			}
			else
			{
				mVoiceGirlObjs [(int)_voiceIndex].volume = _volume;
			}
			// Start position in seconds from the beginning of the clip.
			mVoiceGirlObjs [(int)_voiceIndex].time	= _setTime;
			mVoiceGirlObjs [(int)_voiceIndex].Play ();
			mVoiceGirlObjs [(int)_voiceIndex].loop	= _loop;
			lastVoiceGirlNo = (int)_voiceIndex;
			// Without a fade the fade target stays on the previous index, so a fade-out running on
			// another girl voice keeps its target.
			if( _fade )
			{
				selectVoiceGirlNo = (int)_voiceIndex;
			}
		}
		else
		{
			Debug.Log("Over Index");
		}
	}

	/// <summary>
	/// Boy voices wait until no boy voice is playing, so a call made during another line queues
	/// behind it, and a looping boy voice that is never stopped keeps later ones waiting.
	/// </summary>
	IEnumerator _VoicePlay(VOICE_BOY_INDEX _voiceIndex, bool _loop=false,float _setTime=0.0f, float _volume=1.0f, float _pitch=1.0f, float _delay = 0.0f, bool _fade = false)
	{
		if( _delay > 0.0f )
		{
			yield return new WaitForSeconds(_delay);
		}
		//曲が流れていたら待機
		bool	is_play_check = false;
		while( !is_play_check )
		{
			is_play_check = true;
			for( int i=0; i<mVoiceBoyObjs.Length; ++i )
			{
				if( mVoiceBoyObjs[i]
				&&  mVoiceBoyObjs[i].isPlaying )
				{
					is_play_check = false;
					break;
				}
			}
			if( !is_play_check )
			{
				yield return null;
			}
		}
		//VOICE OFF
		if (mVoiceFlg == 0)
		{
			yield break;
		}

		//再生オブジェクトチェック
		if (!mVoiceBoyObjs [(int)_voiceIndex])
		{
			mVoiceBoyObjs [(int)_voiceIndex] = new GameObject (_voiceIndex.ToString ()).AddComponent <AudioSource> ();
			mVoiceBoyObjs [(int)_voiceIndex].transform.parent = transform;
			mVoiceBoyObjs [(int)_voiceIndex].clip = mVoiceBoyResources[(int)_voiceIndex];
			mVoiceBoyResources [(int)_voiceIndex] = null;
		}

		if( _voiceIndex < VOICE_BOY_INDEX.MAX_NUM )
		{
			iTween.Stop(mVoiceBoyObjs[(int)_voiceIndex].gameObject);
			if(_fade)
			{
				mVoiceBoyObjs[(int)_voiceIndex].volume = 0.0f;
				iTween.ValueTo(mVoiceBoyObjs[(int)_voiceIndex].gameObject,iTween.Hash( 
					"from",0f,
					"to",_volume,
					"time",0.25f,
					"easetype", iTween.EaseType.linear,
					"onupdate","SetVoiceBoyFade",
					iTween.PARAM_LIST.TARGET_UPDATE_METHOD,this.gameObject,
					iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
				));
			}
			else
			{
				mVoiceBoyObjs [(int)_voiceIndex].volume = _volume;
			}
			mVoiceBoyObjs [(int)_voiceIndex].time	= _setTime;
			mVoiceBoyObjs [(int)_voiceIndex].Play ();
			mVoiceBoyObjs [(int)_voiceIndex].loop	= _loop;
			lastVoiceBoyNo = (int)_voiceIndex;
			// Always retargets the boy fade callbacks to this index, even when there is no fade.
			selectVoiceBoyNo = (int)_voiceIndex;
		}
		else
		{
			Debug.Log("Over Index");
		}
	}
	//再生タイプに紐づいて最後に再生しているものを再生
	public void RestartPlayVoice(AUDIO_TYPE _type)
	{
		// Replays the last voice started of the chosen type, looping, from its start; other types
		// do nothing.
		switch( _type )
		{
		case AUDIO_TYPE.VOICE_GIRL:
			VoicePlay( (VOICE_GIRL_INDEX)lastVoiceGirlNo, true );
			break;
		case AUDIO_TYPE.VOICE_BOY:
			VoicePlay( (VOICE_BOY_INDEX)lastVoiceBoyNo, true );
			break;
		}
	}

	//ボイス停止
	public void VoiceStop( VOICE_GIRL_INDEX _voiceIndex = VOICE_GIRL_INDEX.MAX_NUM, bool _fade = false )
	{
		// MAX_NUM means every girl voice. The immediate path also cancels coroutines still waiting
		// on a delay and stops any tween; the fade path leaves pending coroutines running, so a
		// delayed voice can still start after the fade.
		if( _voiceIndex == VOICE_GIRL_INDEX.MAX_NUM )
		{
			if( !_fade )
			{
				for (int i = 0; i < mVoiceGirlObjs.Length; i++)
				{
					if( mVoiceGirlCoroutine[i] != null )
					{
						StopCoroutine( mVoiceGirlCoroutine[i] );
						mVoiceGirlCoroutine[i] = null;
					}
					if (mVoiceGirlObjs [i])
					{
						iTween.Stop(mVoiceGirlObjs [i].gameObject);
						mVoiceGirlObjs [i].Stop ();
					}
				}
			}
			else
			{
				// All-voices fade mode, in which volumes are only ever lowered, as in SetBgmFade.
				selectVoiceGirlNo = (int)_voiceIndex;
				for (int i = 0; i < mVoiceGirlObjs.Length; i++)
				{
					if (mVoiceGirlObjs [i] == true && mVoiceGirlObjs [i].isPlaying == true)
					{
						iTween.Stop(mVoiceGirlObjs [i].gameObject);
						iTween.ValueTo(mVoiceGirlObjs [i].gameObject,iTween.Hash( 
							"from",1f,
							"to",0f,
							"time",0.5f,
							"easetype", iTween.EaseType.linear,
							"onupdate","SetVoiceGirlFade",
							"oncomplete", "CompleteFadeVoiceGirl",
							iTween.PARAM_LIST.TARGET_UPDATE_METHOD,this.gameObject,
							iTween.PARAM_LIST.CALL_END_METHOD_TARGET,this.gameObject,
							iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
						));
					}
				}				
			}		
		}
		else
		{
			if( _voiceIndex < VOICE_GIRL_INDEX.MAX_NUM )
			{
				// Cancels a pending delayed start for this index, whether or not a fade follows.
				if( mVoiceGirlCoroutine[(int)_voiceIndex] != null )
				{
					StopCoroutine( mVoiceGirlCoroutine[(int)_voiceIndex] );
					mVoiceGirlCoroutine[(int)_voiceIndex] = null;
				}
				if (mVoiceGirlObjs[(int)_voiceIndex])
				{
					if( !_fade )
					{
						iTween.Stop(mVoiceGirlObjs [(int)_voiceIndex].gameObject);
						mVoiceGirlObjs [(int)_voiceIndex].Stop ();
					}
					else
					{
						// Fades from the current volume over 0.5 s; unlike the boy version, this
						// runs even if the source is not playing.
						selectVoiceGirlNo = (int)_voiceIndex;
						if(  mVoiceGirlObjs[selectVoiceGirlNo] )
						{
							iTween.Stop(mVoiceGirlObjs[(int)_voiceIndex].gameObject);
							iTween.ValueTo(mVoiceGirlObjs [selectVoiceGirlNo].gameObject,iTween.Hash( 
								"from",mVoiceGirlObjs [selectVoiceGirlNo].volume,
								"to",0f,
								"time",0.5f,
								"easetype", iTween.EaseType.linear,
								"onupdate","SetVoiceGirlFade",
								"oncomplete", "CompleteFadeVoiceGirl",
								iTween.PARAM_LIST.TARGET_UPDATE_METHOD,this.gameObject,
								iTween.PARAM_LIST.CALL_END_METHOD_TARGET,this.gameObject,
								iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
							));
						}
					}
				}
			}
			else
			{
				Debug.Log("Over Index");
			}
		}		
	}
	/// <summary>
	/// Works like the girl stop, except that a single-index fade starts only if the source is
	/// playing.
	/// </summary>
	public void VoiceStop( VOICE_BOY_INDEX _voiceIndex = VOICE_BOY_INDEX.MAX_NUM, bool _fade = false )
	{
		if( _voiceIndex == VOICE_BOY_INDEX.MAX_NUM )
		{
			if( !_fade )
			{
				for (int i = 0; i < mVoiceBoyObjs.Length; i++)
				{
					if( mVoiceBoyCoroutine[i] != null )
					{
						StopCoroutine( mVoiceBoyCoroutine[i] );
						mVoiceBoyCoroutine[i] = null;
					}
					if (mVoiceBoyObjs [i])
					{
						iTween.Stop(mVoiceBoyObjs [i].gameObject);
						mVoiceBoyObjs [i].Stop ();
					}
				}
			}
			else
			{
				selectVoiceBoyNo = (int)_voiceIndex;
				for (int i = 0; i < mVoiceBoyObjs.Length; i++)
				{
					if (mVoiceBoyObjs [i] == true && mVoiceBoyObjs [i].isPlaying == true)
					{
						iTween.Stop(mVoiceBoyObjs [i].gameObject);
						iTween.ValueTo(mVoiceBoyObjs [i].gameObject,iTween.Hash( 
							"from",1f,
							"to",0f,
							"time",0.5f,
							"easetype", iTween.EaseType.linear,
							"onupdate","SetVoiceBoyFade",
							"oncomplete", "CompleteFadeVoiceBoy",
							iTween.PARAM_LIST.TARGET_UPDATE_METHOD,this.gameObject,
							iTween.PARAM_LIST.CALL_END_METHOD_TARGET,this.gameObject,
							iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
						));
					}
				}				
			}		
		}
		else
		{
			if( _voiceIndex < VOICE_BOY_INDEX.MAX_NUM )
			{
				if( mVoiceBoyCoroutine[(int)_voiceIndex] != null )
				{
					StopCoroutine( mVoiceBoyCoroutine[(int)_voiceIndex] );
					mVoiceBoyCoroutine[(int)_voiceIndex] = null;
				}
				if (mVoiceBoyObjs[(int)_voiceIndex])
				{
					if( !_fade )
					{
						iTween.Stop(mVoiceBoyObjs [(int)_voiceIndex].gameObject);
						mVoiceBoyObjs [(int)_voiceIndex].Stop ();
					}
					else
					{
						selectVoiceBoyNo = (int)_voiceIndex;
						if( mVoiceBoyObjs[selectVoiceBoyNo] == true && mVoiceBoyObjs [selectVoiceBoyNo].isPlaying == true)
						{
							iTween.Stop(mVoiceBoyObjs[(int)_voiceIndex].gameObject);
							iTween.ValueTo(mVoiceBoyObjs [selectVoiceBoyNo].gameObject,iTween.Hash( 
								"from",mVoiceBoyObjs [selectVoiceBoyNo].volume,
								"to",0f,
								"time",0.5f,
								"easetype", iTween.EaseType.linear,
								"onupdate","SetVoiceBoyFade",
								"oncomplete", "CompleteFadeVoiceBoy",
								iTween.PARAM_LIST.TARGET_UPDATE_METHOD,this.gameObject,
								iTween.PARAM_LIST.CALL_END_METHOD_TARGET,this.gameObject,
								iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true
							));
						}
					}
				}
			}
			else
			{
				Debug.Log("Over Index");
			}
		}		
	}	

	//Voice Girlフェード
	private void SetVoiceGirlFade(float _value)
	{
		// Same rule as SetBgmFade for girl voices: one index follows the value, or in MAX_NUM mode
		// every girl source is capped by it.
		if (selectVoiceGirlNo == (int)VOICE_GIRL_INDEX.MAX_NUM)
		{
			for (int i = 0; i < mVoiceGirlObjs.Length; i++)
			{
				if( mVoiceGirlObjs[i] && _value < mVoiceGirlObjs[i].volume )
				{
					mVoiceGirlObjs[i].volume = _value;
				}
			}
		}
		else
		{
			mVoiceGirlObjs[selectVoiceGirlNo].volume = _value;
		}
	}
	//Voice Boyフェード
	private void SetVoiceBoyFade(float _value)
	{
		if (selectVoiceBoyNo == (int)VOICE_BOY_INDEX.MAX_NUM)
		{
			for (int i = 0; i < mVoiceBoyObjs.Length; i++)
			{
				if( mVoiceBoyObjs[i] && _value < mVoiceBoyObjs[i].volume )
				{
					mVoiceBoyObjs[i].volume = _value;
				}
			}
		}
		else
		{
			mVoiceBoyObjs[selectVoiceBoyNo].volume = _value;
		}
	}

	//Voice Girl停止
	private void CompleteFadeVoiceGirl()
	{
		// Runs only when a fade-out ends, because the fade-in tweens set no completion callback;
		// it stops the target index, or every created girl source in MAX_NUM mode.
		if (selectVoiceGirlNo == (int)VOICE_GIRL_INDEX.MAX_NUM)
		{
			for (int i = 0; i < mVoiceGirlObjs.Length; i++)
			{
				if (mVoiceGirlObjs [i])
				{
					mVoiceGirlObjs [i].Stop ();
				}
			}
		}
		else
		{
			mVoiceGirlObjs[selectVoiceGirlNo].Stop();
		}
	}
	//Voice Boy停止
	private void CompleteFadeVoiceBoy()
	{
		if (selectVoiceBoyNo == (int)VOICE_BOY_INDEX.MAX_NUM)
		{
			for (int i = 0; i < mVoiceBoyObjs.Length; i++)
			{
				if (mVoiceBoyObjs [i])
				{
					mVoiceBoyObjs [i].Stop ();
				}
			}
		}
		else
		{
			mVoiceBoyObjs[selectVoiceBoyNo].Stop();
		}
	}

	//ボイスが再生中か
	public bool IsVoicePlaying(VOICE_GIRL_INDEX _voiceIndex )
	{
		// Returns false for an index that has never played; an index out of range logs a message
		// and returns false.
		if( _voiceIndex < VOICE_GIRL_INDEX.MAX_NUM )
		{
			if( !mVoiceGirlObjs[(int)_voiceIndex] )
			{
				return false;
			}
			return mVoiceGirlObjs [(int)_voiceIndex].isPlaying;
		}
		else
		{
			Debug.Log("Over Index");
		}

		return false;
	}	
	public bool IsVoicePlaying(VOICE_BOY_INDEX _voiceIndex )
	{
		if( _voiceIndex < VOICE_BOY_INDEX.MAX_NUM )
		{
			if( !mVoiceBoyObjs[(int)_voiceIndex] )
			{
				return false;
			}
			return mVoiceBoyObjs [(int)_voiceIndex].isPlaying;
		}
		else
		{
			Debug.Log("Over Index");
		}

		return false;
	}


	//ボイスON/OFF設定
	public void SetVoiceFlg(bool _flg)
	{
		// Saved at once; it affects only voices whose coroutine checks the switch afterwards.
		mVoiceFlg = _flg ? 1 : 0 ;
		PlayerPrefs.SetInt (PREF_VOICE_FLG,mVoiceFlg);
		PlayerPrefs.Save();
	}

	//ボイスON/OFFフラグ取得
	public bool IsVoiceFlg()
	{
		if (mVoiceFlg == 1)
		{			
			return true;
		}
		else
		{
			return false;
		}
	}

	//ボイスを逆転
	public void ReverseVoiceFlg()
	{
		mVoiceFlg = (mVoiceFlg == 0) ? 1 : 0;
		PlayerPrefs.SetInt (PREF_VOICE_FLG,mVoiceFlg);
		PlayerPrefs.Save();
	}

	//ボイスの音程変更
	public void ChangeVoicePitch( VOICE_GIRL_INDEX _voiceIndex , float _pitch )
	{
		// Pitch is applied only to a source that already exists.
		if( _voiceIndex < VOICE_GIRL_INDEX.MAX_NUM )
		{
			if( mVoiceGirlObjs[(int)_voiceIndex] )
			{
				mVoiceGirlObjs [(int)_voiceIndex].pitch = _pitch;
			}
		}
		else
		{
			Debug.Log("Over Index");
		}
	}
	public void ChangeVoicePitch( VOICE_BOY_INDEX _voiceIndex , float _pitch )
	{
		if( _voiceIndex < VOICE_BOY_INDEX.MAX_NUM )
		{
			if( mVoiceBoyObjs[(int)_voiceIndex] )
			{
				mVoiceBoyObjs [(int)_voiceIndex].pitch = _pitch;
			}
		}
		else
		{
			Debug.Log("Over Index");
		}
	}

	//効果音再生
	public void SePlay (SE_INDEX _seIndex, bool _loop=false, float _setTime=0.0f, float _volume=1.0f, float _pitch=1.0f, float _delay = 0.0f, bool _overlap = false)
	{
		// The coroutine handle is not stored, so SeStop cannot cancel an effect that is still
		// waiting out its delay.
		StartCoroutine( _SePlay( _seIndex, _loop, _setTime, _volume, _pitch, _delay,_overlap ) );
	}

	//コルーチン内の実処理
	public IEnumerator _SePlay (SE_INDEX _seIndex, bool _loop=false, float _setTime=0.0f, float _volume=1.0f, float _pitch=1.0f, float _delay = 0.0f,bool _overlap = false)
	{
		// WaitForSeconds counts scaled time, so a time scale of 0 holds the effect.
		if( _delay > 0.0f )
		{
			yield return new WaitForSeconds(_delay);
		}

		//SE OFF
		if (mSeFlg == 0)
		{
			yield break;
		}

		//再生オブジェクトチェック
		if (!mSeObjs [(int)_seIndex])
		{
			// One source per effect index, created on first play; its clip is moved off
			// mSeResources.
			mSeObjs [(int)_seIndex] = new GameObject (_seIndex.ToString ()).AddComponent <AudioSource> ();
			mSeObjs [(int)_seIndex].transform.parent = transform;
			mSeObjs [(int)_seIndex].clip = mSeResources[(int)_seIndex];
			mSeResources [(int)_seIndex] = null;
		}

		if( _seIndex < SE_INDEX.MAX_NUM )
		{
			mSeObjs [(int)_seIndex].clip = mSeObjs [(int)_seIndex].clip;
			mSeObjs [(int)_seIndex].pitch = _pitch;
			mSeObjs [(int)_seIndex].loop = _loop;
			// With _overlap, PlayOneShot layers this play over any still sounding from the same
			// source, scaled by _volume while the source volume is held at 1. Otherwise Play
			// restarts the source's single playback at _volume, and the loop setting applies only
			// to that path.
			if (_overlap)
			{
				mSeObjs [(int)_seIndex].volume = 1.0f;
				mSeObjs [(int)_seIndex].PlayOneShot(mSeObjs [(int)_seIndex].clip, _volume);
			}
			else
			{
				mSeObjs [(int)_seIndex].volume = _volume;
				mSeObjs [(int)_seIndex].Play ();
			}
			// Start position in seconds, set after the play call.
			mSeObjs [(int)_seIndex].time = _setTime;
		}
		else
		{
			Debug.Log("Over Index");
		}
	}

	//効果音停止
	public void SeStop( SE_INDEX _seIndex = SE_INDEX.MAX_NUM )
	{
		// MAX_NUM stops every created effect source at once; effects have no fade-out.
		if( _seIndex == SE_INDEX.MAX_NUM )
		{
			for (int i = 0; i < mSeObjs.Length; i++)
			{
				if (mSeObjs [i])
				{
					mSeObjs [i].Stop ();
				}
			}
		}
		else
		{
			if (_seIndex < SE_INDEX.MAX_NUM)
			{
				if (mSeObjs [(int)_seIndex])
				{
					mSeObjs [(int)_seIndex].Stop ();
				}
			}
			else
			{
				Debug.Log("Over Index");
			}
		}		
	}

	//効果音が再生中か
	public bool IsSePlaying( SE_INDEX _seIndex )
	{
		if( _seIndex < SE_INDEX.MAX_NUM )
		{
			if( !mSeObjs[(int)_seIndex] )
			{
				return false;
			}
			return mSeObjs [(int)_seIndex].isPlaying;
		}
		else
		{
			Debug.Log("Over Index");
		}

		return false;
	}	

	//効果音を逆転
	public void ReverseSeFlg()
	{
		// Toggles and saves; any stored value other than 0 becomes 0.
		mSeFlg = (mSeFlg == 0) ? 1 : 0;
		PlayerPrefs.SetInt (PREF_SE_FLG,mSeFlg);
		PlayerPrefs.Save();
	}

	//効果音の音程変更
	public void ChangeSePitch( SE_INDEX _seIndex , float _pitch )
	{
		// _SePlay sets pitch again on every play, so a change made here lasts only until that
		// effect next plays.
		if( _seIndex < SE_INDEX.MAX_NUM )
		{
			if( mSeObjs[(int)_seIndex] )
			{
				mSeObjs [(int)_seIndex].pitch = _pitch;
			}
		}
		else
		{
			Debug.Log("Over Index");
		}
	}

	//効果音ON/OFFフラグ取得
	public bool IsSeFlg()
	{
		if (mSeFlg == 1)
		{			
			return true;
		}
		else
		{
			return false;
		}
	}

	//すべての音のON/OFF設定
	public void SetSoundFlg(bool _flg)
	{
		// Applies one value to all three categories, and each is saved under its own key.
		SetBgmFlg (_flg);
		SetSeFlg (_flg);
		SetVoiceFlg (_flg);
	}

	//SEのみON/OFF設定
	public void SetSeFlg(bool _flg)
	{
		mSeFlg = _flg ? 1 : 0 ;
		PlayerPrefs.SetInt (PREF_SE_FLG,mSeFlg);
		PlayerPrefs.Save();
	}

	//音が一つでも鳴っているか
	public bool IsSound()
	{
		// True if any category switch is on; it reads the switches, not whether any source is
		// playing.
		return (IsBgmFlg() || IsSeFlg() || IsVoiceFlg());
	}
}
