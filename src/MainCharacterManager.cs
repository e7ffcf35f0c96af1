/*
 * Runs a swimming race. Init (or TutorialInit for the tutorial) reads the saved selections, builds
 * every team's swimmers, works out pool lengths and dive-stand sides, prepares the player timing
 * gauges and loads the stored best time. Each frame, UpdateMethod lets the AI or the player move
 * each swimmer and refreshes gauges, cursors, the pace line for the record and, in single mode,
 * the live ranking. A relay handover is a chain of callbacks. GoalSoon, GoalLastMinute and
 * Goal(int) start coroutines that wait for the next swimmer's state, then advance swimmingNo and
 * controlChara. Goal(CharacterScript) writes finishers into goalChara in arrival order, saves a
 * beaten record and ends the game once the last slot is filled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using static TimingGauge;
using Debug = UnityEngine.Debug;

public class MainCharacterManager : SingletonCustom<MainCharacterManager>
{
	#region Local value

	/// <summary>
	/// Set to 2 or 8 by Init and to 1 by TutorialInit; it sizes every per-team array, so it must be
	/// set before those arrays are allocated.
	/// </summary>
	int teamNum;					// チームの数
	/// <summary>
	/// Swimmers per team, taken from the saved selection; a value of 1 switches Init to the
	/// single-swimmer branches for events and character numbers.
	/// </summary>
	int memberNum;					// 標準チームメンバーの数
	/// <summary>
	/// Whole race distance, in the same units as the pool length; swimLaneTotalNum is this divided
	/// by the pool length.
	/// </summary>
	int swimDistance;				// 泳ぐ距離.
	
	/// <summary>
	/// Moved along the court's Z axis to show where the stored best time would be; StartSwim hides
	/// it in tutorial, in multiplayer, or when no record exists.
	/// </summary>
	[SerializeField]
	[Header("記録ライン")]
	Transform recordLine = null;	// 記録ラインの親トランスフォーム
	/// <summary>
	/// Counts finished pool lengths of the pace line; its parity sets the direction of travel, and
	/// movement stops once it reaches swimLaneTotalNum.
	/// </summary>
	float recordLineMoveNum = 0;	// 記録ラインの移動回数
	/// <summary>
	/// Best total time loaded from save data, or NOT_PLAY_TIME when there is none; Goal overwrites
	/// it when a player team beats it.
	/// </summary>
	float recordTotalTime = 0;		// 記録の全体時間
	/// <summary>
	/// Time for one pool length at record pace; e.g. a 60 s record over 4 lengths gives 15 s per
	/// length.
	/// </summary>
	float recordTime = 0;			// 記録ラインを動かすのにかかる時間
	/// <summary>
	/// Time elapsed inside the current length; UpdateRecordLine resets it to 0 each time a length
	/// is completed.
	/// </summary>
	float recordLineMoveTime = 0;	// 記録ラインの移動時間

	/// <summary>  AIの情報を取得する  </summary>		// メタAI
	MetaArtificialIntelligence metaAi = new MetaArtificialIntelligence();
	/// <summary>  AIの情報を取得する  </summary>		// CPU用AI
	CpuArtificialIntelligence cpuAi = new CpuArtificialIntelligence();

	/// <summary>  キャラクターのリスト  </summary>		// Liat型のキャラクター情報
	CharacterList[] charaList = null;
	/// <summary>  プレイヤーが操作できるエリアの倍率  </summary>
	float PLAYER_RESTRICTED_AREA_MAG = 1.5f;
	/// <summary>  チームが自動操作中であるか  </summary>
	bool[] isPlayerAutoControl = null;
	/// <summary>  競泳の順番の持つチーム数  </summary>
	int[] swimmingNo = null;
	/// <summary>  各キャラごとの泳ぐ種目の情報  </summary>
	int[] swimCharaNo = null;
	/// <summary>  操作中のキャラクターの配列  </summary>
	CharacterScript[] controlChara = null;
	/// <summary> ゴールした順番を記憶しているキャラクターのスクリプト配列  </summary>
	CharacterScript[] goalChara = null;
	/// <summary> まだゴールしていないチーム  </summary>		// チーム数個分の値
	bool[] notYetGoalTeam = null;
	/// <summary> 現在のランキング情報  </summary>
	NowRankData[] nowRankData = null;
	/// <summary>  各キャラごとの泳ぐ種目  </summary>
	GameDataParams.SwimType[] settingSwimTypeList = null;

	#region UI

	/// <summary>
	/// Indexed by team number; only player teams get their arrows shown, but every entry is updated
	/// each frame.
	/// </summary>
	[SerializeField]
	[Header("カーソル")]
	CharacterCursor[] cursor = null;
	/// <summary>
	/// Indexed by team number; only entries for which IsPlayer is true are initialised, updated and
	/// slid on or off screen.
	/// </summary>
	[SerializeField]
	[Header("操作ゲージ")]
	TimingGauge[] timingGauge = null;
	/// <summary>
	/// Indexed by the same number passed to the super gauge methods; ResetSuperGauge scans the
	/// whole array to decide whether the max-gauge sound should stop.
	/// </summary>
	[SerializeField]
	[Header("スーパーゲージ")]
	SuperGauge[] superGauge = null;

	#endregion

	#region Other

	public readonly int BALL_TOUCH_LIMIT = 3;
	float GAUGE_MAX_NEED_TIME = 1;
	public float GAUGE_OUT_ADD_VALUE = 0.2f;
	public float GAUGE_SAFE_ADD_VALUE = 0.2f;
	public int SUPER_JUMP_PER = 50;
	/// <summary>  コントロールキャラクターを変更するまでの時間</summary>
	float[] controlChangeInterval = null;
	/// <summary>  コース数合計  </summary>
	int swimLaneTotalNum = 0;
	/// <summary>  1人あたりの泳ぐコース数  </summary>
	int swimLaneNum = 0;
	/// <summary>  各メンバーの飛び込み台アンカー番号  </summary>
	int[] jumpStandAnchorNoList = null;

	/// <summary>  操作切り替え時のゲージ移動時間  </summary>
	float changeControlTypeTime = 0.5f;

	/// <summary>  タイミングゲージを動かす距離  </summary>
	float timingGaugeMoveDistance = 800;

	/// <summary>  新しい記録を記録する資格を得たか  </summary>
	bool isNewRecord = false;

	#region Cheering

	/// <summary>  声援間隔  </summary>
	float CHEERING_INTERVAL = 10;
	/// <summary>  声援の経過時間  </summary>
	float cheeringInterval;

	/// <summary>  声援の種類  </summary>
	enum RaceSituation
    {
		/// <summary>  単独走  </summary>
		SINGLE_RUN,
		/// <summary>  先頭(僅差での順位抜かし)  </summary>
		FIRST,
		/// <summary>  追う立場  </summary>
		CHASE,
		/// <summary>  追われる立場  </summary>
		BEHIND
    }

	/// <summary>  上記の種類ごとの声援配列  </summary>
	AudioManager.VOICE_GIRL_INDEX[,] cheeringVoiceList = {
		{ AudioManager.VOICE_GIRL_INDEX.GOAL, AudioManager.VOICE_GIRL_INDEX.GOAL, AudioManager.VOICE_GIRL_INDEX.GOAL, },
		{ AudioManager.VOICE_GIRL_INDEX.GOAL, AudioManager.VOICE_GIRL_INDEX.GOAL, AudioManager.VOICE_GIRL_INDEX.GOAL, },
		{ AudioManager.VOICE_GIRL_INDEX.GOAL, AudioManager.VOICE_GIRL_INDEX.GOAL, AudioManager.VOICE_GIRL_INDEX.GOAL, },
		{ AudioManager.VOICE_GIRL_INDEX.GOAL, AudioManager.VOICE_GIRL_INDEX.GOAL, AudioManager.VOICE_GIRL_INDEX.GOAL, },
	};

	/// <summary>  声援時のレース状況  </summary>
	RaceSituation raceSituation = RaceSituation.SINGLE_RUN;

	#endregion


	/// <summary>  上下操作をしないか  </summary>
	public bool IsOptionalControl { get; set; }

	#endregion

	#region チーム情報

	/// <summary>  ウォッチングモード  </summary>
	static bool isWatching = false;
	/// <summary>  チームNoがプレイヤーのチームであるかを判断する変数  </summary>
	static bool[] isPlayer = new bool[2] { false, false };
	#endregion

	#endregion

	#region Data

	/// <summary>  チームごとのキャラクターリスト  </summary>
	[System.Serializable]
	public struct CharacterList
	{
		/// <summary>
		/// Swimmers of one team in swim order; swimmingNo for that team is the index of the one
		/// currently in the water.
		/// </summary>
		public CharacterScript[] charas;
	}

	/// <summary>  現在の順位データ  </summary>
	public struct NowRankData
	{
		/// <summary>
		/// Distance covered so far, in the same units as swimDistance; teams that have finished are
		/// given exactly swimDistance.
		/// </summary>
		public float distance;
		/// <summary>
		/// Team that this ranking slot belongs to; the array is reordered, so a slot index is not a
		/// team number.
		/// </summary>
		public int teamNo;
	}

	#endregion

	#region Get/Set

	/// <summary>
	/// Static, so the watching flag survives between races; Init reads it to decide whether team 0
	/// is player-controlled.
	/// </summary>
	public static bool IsGameWatchingMode() => isWatching;
	public static void SetGameWatchingMode(bool _flg) { isWatching = _flg; }

	/// <summary>  AIの取得  </summary>
	public MetaArtificialIntelligence MetaAi => metaAi;
	/// <summary>  AIの取得  </summary>
	public CpuArtificialIntelligence CpuAi => cpuAi;

	/// <summary>  泳ぐ距離の取得  </summary>
	public int SwimDistance => swimDistance;

	/// <summary>  記録の取得  </summary>
	public float RecordTotalTime => recordTotalTime;

	/// <summary>  キャラクターリストの取得  </summary>
	public CharacterList[] CharaList => charaList;

	/// <summary>  チームの数の取得  </summary>
	public int TeamNum => teamNum;
	/// <summary>  メンバーの数を取得  </summary>
	public int MemberNum => memberNum;

	/// <summary>  キャラのゴール順の配列ゲット  </summary>
	public CharacterScript[] GoalChara => goalChara;

	/// <summary>  各キャラごとの泳ぐ種目の取得  </summary>
	public GameDataParams.SwimType[] SettingSwimTypeList => settingSwimTypeList;

	/// <summary>  1人あたりの泳ぐコース数  </summary>
	public int SwimLaneNum => swimLaneNum;

	/// <summary>  レコード率フラグのゲット  </summary>
	public bool IsNewRecord => isNewRecord;
	/// <summary>  スーパーゲージリストのゲット  </summary>
	public SuperGauge[] SuperGaugeList => superGauge;

	#endregion

	#region Setup

	/// <summary>  初期化処理  </summary>
	public void Init()
    {
		// チームを取得し、配列に設定する

		if (CAC.MGM.IsOneOnOne)
		{
			// A one-on-one race has two teams; every other race has eight.
			teamNum = 2;
		}
		else
        {
			teamNum = 8;
		}

		// isPlayer is static and is reallocated per race, so it can be shorter than the gauge or
		// cursor arrays; IsPlayer guards against that.
		isPlayer = new bool[teamNum];
		// Team 0 starts as the player's team unless watching mode is on; the game-mode check below
		// can still force it back to true.
		isPlayer[0] = !isWatching;
		// 衣装の設定
		SingletonCustom<UniformListManager>.Instance.ChangeEnemyUniformTournament();

		// 上下操作しない
		IsOptionalControl = GameSaveData.GetCharaControlAssist() == false ? true : false;

		// チームナンバー0のチームが味方ではない場合
		if (isPlayer[0] == false)
		{
			// 選択したゲームモードを取得
			GameSaveData.MainGameMode selectMainGameMode = GameSaveData.GetSelectMainGameMode();

			// チームナンバー0のチームが味方ではない場合
			if (
				// シングルモード
				selectMainGameMode == GameSaveData.MainGameMode.SINGLE
				// リレーモード
				|| selectMainGameMode == GameSaveData.MainGameMode.RELAY
				// トーナメント
				|| selectMainGameMode == GameSaveData.MainGameMode.TOURNAMENT)
				// 上記の条件を1つでも満たす場合
			{
				// チームナンバー0のチームを味方に変更する
				isPlayer[0] = true;
			}
		}

		// チームナンバー0のチームが味方ではない場合
		if (isPlayer[0] == false)
		{
			// スリープさせない
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		// チームナンバー1のチームを、1P、もしくは、味方に変更する
		isPlayer[1] = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI);

		// The CPU AI is reset before any character exists; UpdateMethod later calls it per team
		// and member.
		cpuAi.Init();			// CPUのAIを更新

		// This decides both the array sizes below and whether the single or relay branches run.
		memberNum = GameSaveData.GetSelectSwimmersNum();			// 選択したメンバーの数を取得
		swimDistance = GameSaveData.GetSelectSwimmingDistance();	// メンバー選択をして選んだ値（例;50m）を取得

		// One swim event per member, in swim order; each swimmer's Init and the timing gauge read
		// from this list.
		settingSwimTypeList = new GameDataParams.SwimType[memberNum];		// キャラクターの対戦メンバーを変更する
		swimCharaNo = new int[memberNum];									// メンバーのnoを取得して初期化する

		// 対戦メンバーの数が1以外の場合
		if (memberNum != 1)
		{
			// メドレーモードの場合
			if (CAC.MGM.IsMedley)
			{
				// 対戦メンバーの数だけfor分を繰り返す
				for (int i = 0; i < settingSwimTypeList.Length; i++)
				{
					// Medley relay: member i swims the i-th entry of the relay order, so memberNum
					// must not exceed that list's length.
					settingSwimTypeList[i] = GameDataParams.MedleyRelaySwimTypeList[i];		// (フリーやメドレー)種目リストを取得
				}
			}
			else	// メドレーモードではない場合
			{
				for (int i = 0; i < settingSwimTypeList.Length; i++)
				{
					// Non-medley relay: every member swims the same selected event.
					settingSwimTypeList[i] = (GameDataParams.SwimType)GameSaveData.GetSelectEvent();	// 種目のインデックスを配列化して取得する
				}
			}
		}
		else
		{
			// メドレーモードの場合
			if (CAC.MGM.IsMedley)
			{
				for (int i = 0; i < settingSwimTypeList.Length; i++)
				{
					// Single medley: memberNum is 1 here, so only the first entry of the medley
					// list is used.
					settingSwimTypeList[i] = GameDataParams.MedleySwimTypeList[i];		// メドレーの種目を取得
				}
			}
			else	// メドレーモードではない場合
			{
				for (int i = 0; i < settingSwimTypeList.Length; i++)
				{
					// Single non-medley: the one swimmer swims the selected event.
					settingSwimTypeList[i] = (GameDataParams.SwimType)GameSaveData.GetSelectEvent();	// シングルの種目を取得
				}
			}
		}

		// 全チームを初期化する
		swimmingNo = new int[teamNum];										// 泳いでいる番号を初期化	
		// Per-team arrays are all sized by teamNum and indexed by team number from here on.
		charaList = new CharacterList[teamNum];								// キャラクターのリストを全チーム分初期化する
		isPlayerAutoControl = new bool[teamNum];
		controlChangeInterval = new float[teamNum];							// コントローラーの操作の間隔
		controlChara = new CharacterScript[teamNum];						// 操作できるキャラクター
		// Finish order: slot 0 is the first team to finish. Slots fill in order, so the first null
		// marks how many have finished.
		goalChara = new CharacterScript[teamNum];							// ゴールした順のキャラクター

		// プール数を取得
		jumpStandAnchorNoList = new int[memberNum];							// 各メンバーの飛び込み台アンカー番号
		// Number of pool lengths in the race; e.g. 100 / 25 gives 4. The int cast drops any
		// partial length.
		swimLaneTotalNum = (int)(swimDistance / CAC.FM.GetPoolDistance());	// 泳ぐ距離数 ÷ プールの長さ／全体の長さ
		// Lengths per swimmer; e.g. 4 lengths and 4 members gives 1, and 4 lengths and 2 members
		// gives 2.
		swimLaneNum = swimLaneTotalNum / memberNum;							// プール数

		// プール数が奇数ならば、
		if (swimLaneNum % 2 == 1) 
		{
			// An odd number of lengths per swimmer ends each leg at the opposite wall, so members
			// alternate dive sides 0,1,0,1.
			for (int i = 0; i < jumpStandAnchorNoList.Length; i++)
			{
				// Member i starts on side i % 2, which is where member i-1 finished.
				jumpStandAnchorNoList[i] = i % 2;
			}
		}
		else
		{
			for (int i = 0; i < jumpStandAnchorNoList.Length; i++)
			{
				// An even number of lengths brings each swimmer back to the starting wall, so
				// every member uses side 0.
				jumpStandAnchorNoList[i] = 0;
			}
		}

		// 全チーム分、キャラクターの制作する
		for (int i = 0; i < charaList.Length; i++)
		{
			// Allocates this team's swimmers; the member loops below fill it in swim order.
			charaList[i].charas = new CharacterScript[memberNum];			// メンバーの数を格納

			// メドレーモードの場合
			if (CAC.MGM.IsMedley)
			{
				// 人数が1人の場合
				if (memberNum == 1)
				{
					// 種目の数だけループ
					for (int j = 0; j < 4; j++)
					{
						// 4つのメドレー用キャラクターから、シングルで扱うキャラクターを検索する
						if (SchoolData.GetCommonCharacterIsMedleyChara(i, j))
						{
							// Picks the first of the four medley characters flagged for this team.
							// If none is flagged, swimCharaNo[0] keeps the value it already had.
							swimCharaNo[0] = j;
							break;
						}
					}
				}
				else
                {
					for (int j = 0; j < swimCharaNo.Length; j++)
					{
						// Medley relay: the character number equals the integer value of that
						// member's event.
						swimCharaNo[j] = (int)settingSwimTypeList[j];// メドレーリレー用キャラクターを、indexの数分回して入れる
					}
				}
			}
			else    // メドレーモードではない場合
            {
				if (memberNum == 1)
				{
					for (int j = 0; j < swimCharaNo.Length; j++)
					{
						// Single non-medley: the character number equals the integer value of the
						// selected event.
						swimCharaNo[j] = (int)settingSwimTypeList[j];
					}
				}
				else
				{
					for (int j = 0; j < swimCharaNo.Length; j++)
					{
						// Relay, not medley: the character number is simply the member's position
						// in the order.
						swimCharaNo[j] = j;
					}
				}
			}

			// 選択したメンバーのチーム情報数を取得
			for (int j = 0; j < charaList[i].charas.Length; j++)
			{
				// キャラクター情報を取得
				charaList[i].charas[j] = (Instantiate(Resources.Load("Character"), transform.position, Quaternion.identity, CAC.FM.GetRootAnchor(jumpStandAnchorNoList[j])) as GameObject).GetComponent<CharacterScript>();
				// チームナンバー、メンバー取得, 泳ぎのナンバー、台へのアンカー取得
				charaList[i].charas[j].Init(i, j, jumpStandAnchorNoList[j], swimCharaNo[j], CAC.FM.GetJumpStandAnchor(i, jumpStandAnchorNoList[j]),settingSwimTypeList[j],(memberNum == 1 && CAC.MGM.IsMedley));
			}
			// Every team starts with its first member as the active swimmer.
			swimmingNo[i] = 0;

			// マルチの場合
			if (CAC.MGM.IsMulti)
			{

				// 飛び込み台アンカー番号を反転させる
				for (int j = 0; j < jumpStandAnchorNoList.Length; j++)
				{
					// In multiplayer, each team starts on the side opposite the previous team's.
					// With 2 or 8 teams the list has been flipped an even number of times when the
					// loop ends, so it is back to its first values.
					jumpStandAnchorNoList[j] = 1 - jumpStandAnchorNoList[j];
				}
			}
		}

		// 全チームのメンバー分だけ for文を繰り返し、
		for (int i = 0; i < charaList.Length; i++)
		{
            // Hides any member whose dive side was already used by an earlier member. e.g. sides
            // 0,1,0,1 keep members 0 and 1 visible; all-zero sides leave only member 0 visible.
            for (int j = 0; j < charaList[i].charas.Length; j++)
            {

                for (int k = 0; k < j; k++)
                {
                    // スタートアンカーが被っていたらチーム表示しない
                    if (jumpStandAnchorNoList[j] == jumpStandAnchorNoList[k])
                    {
                        charaList[i].charas[j].gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }


		// Only player teams get a gauge: it is switched on, bound to TimingGaugeResult as its
		// callback, put in diving mode with the first swimmer's data, then slid up from off
		// screen.
		for (int i = 0; i < timingGauge.Length; i++)
		{
			// 1P、または味方ならば、、、
			if (IsPlayer(i))
			{
				// タイミングゲージを初期化
				timingGauge[i].gameObject.SetActive(true);
				// TimingGaugeResult receives every result this gauge reports and turns it into
				// acceleration for the team's control character.
				timingGauge[i].InitMethod(i, TimingGaugeResult, charaList[i].charas[swimmingNo[i]].GetSwimType(), TimingGauge.GaugeMode.DIVING, charaList[i].charas[0].PlayAni, charaList[i].charas[swimmingNo[i]].GetStatusData().cursorSpeedMag, CAC.MGM.IsMulti);

				// タイミングゲージを画面外から移動させる
				iTween.MoveFrom(timingGauge[i].gameObject, iTween.Hash(
					iTween.PARAM_LIST.IS_LOCAL, true,
					iTween.PARAM_LIST.Y, timingGauge[i].transform.localPosition.y - timingGaugeMoveDistance,
					iTween.PARAM_LIST.TIME, 2f,
					iTween.PARAM_LIST.DELAY, 1.5f,
					iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
				));
			}
		}

		// The record is keyed by member count, event, distance and pool length, so changing any of
		// these looks up a different record.
		recordTotalTime = GameSaveData.GetRecordTime(memberNum, GameSaveData.GetSelectEvent(), swimDistance, (int)CAC.FM.GetPoolDistance());      // 記録を取得する
		// もし記録がなかったら、記録ラインの時間も未記録にする
		if (recordTotalTime == GameSaveData.NOT_PLAY_TIME) 
		{ 
			// No record means there is no per-length time either; the pace line stays hidden in
			// that case.
			recordTime = GameSaveData.NOT_PLAY_TIME;
		}
		else
        {
			// e.g. a 90 s record over 4 lengths gives recordTime = 22.5 s per length for
			// UpdateRecordLine.
			recordTime = recordTotalTime / swimLaneTotalNum;
		}
		// Gives the UI manager the member count, distance and event of this race.
		CAC.GUM.SetRaceData(memberNum, swimDistance, GameSaveData.GetSelectEvent());

        #region シングルモード

        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) == true)
        {
			// The ranking arrays exist only in single mode; UpdateNowRankData does nothing outside
			// that mode.
			nowRankData = new NowRankData[teamNum];
			notYetGoalTeam = new bool[teamNum];
		}
        #endregion

	}

	/// <summary>
	/// Makes each team's current swimmer its control character. ChangeControlChara ignores a
	/// character that is already in control.
	/// </summary>
	public void SettingGameStart()
    {
		for (int i = 0; i < charaList.Length; i++)
		{
			ChangeControlChara(i, charaList[i].charas[swimmingNo[i]]);
		}
	}

	/// <summary>  用意設定  </summary>
	public void SettingGetSet()
	{
		Debug.Log("用意設定");
		// Only team 0's control character is assigned here; every team's current swimmer then
		// starts its get-set action with false.
		ChangeControlChara(0, charaList[0].charas[0]);
		for (int i = 0; i < charaList.Length; i++)
		{
			charaList[i].charas[swimmingNo[i]].GetSetAction(false);
		}
	}

	/// <summary>  全キャラが用意したかを確認  </summary>
	public bool IsAllDoneGetSet()
	{
		// True only when every team's current swimmer has finished getting set; the first swimmer
		// not ready makes it return false.
		for (int i = 0; i < charaList.Length; i++)
		{
			if (!charaList[i].charas[swimmingNo[i]].IsDoneGetSet()) 
				return false;
		}
		return true;
	}

	/// <summary>  競泳を開始する  </summary>
	public void StartSwim()
	{
		// 全チーム、競泳開始
		for (int i = 0; i < charaList.Length; i++)
		{
			// Only the current swimmer of each team moves to jump standby; the rest are put into
			// waiting, ready for the handover coroutines.
			for (int j = 0; j < charaList[i].charas.Length; j++)
			{
				// 泳ぐ順番が今の順番のキャラクターならば
				if (swimmingNo[i] == j)
				{
					charaList[i].charas[j].JumpStandby();	// スタンバイに変わる、
				}
				else
				{
					charaList[i].charas[j].SettingWait();	// 待機する
				}
			}
		}
		// チュートリアル、マルチ、または記録なしの場合は記録ラインを表示しない
		recordLine.gameObject.SetActive(!(CAC.MGM.IsTutorial || CAC.MGM.IsMulti || recordTotalTime == GameSaveData.NOT_PLAY_TIME));	

		// Shown when the race starts, after the pace line's visibility has been decided.
		CAC.GUM.ShowNowRank();

	}

	/// <summary>  ゴールした際の動作  </summary>
	public void Goal(CharacterScript _chara)
	{
		// In the tutorial a finish only moves the tutorial on; no finish order, record or game end
		// is handled.
		if (CAC.MGM.IsTutorial)
		{
			CAC.TM.CallNextTutorial();
			return;
		}

		int teamNo = _chara.TeamNo;
		// Starts the handover to the next member if this was not the team's last swimmer.
		Goal(teamNo);

		// ゴールしたキャラが最後の泳者の場合
		if (_chara.CharaNo + 1 >= memberNum)
		{
			// ゲームが終了している場合
			if (CAC.MGM.CheckGameState(MainGameManager.GameState.GAME_END))
			{
				// Once the game has ended, a late finisher gets the BAD animation and no slot in
				// goalChara.
				_chara.GoalAction(CharacterPlayAnimation.GoalState.BAD);
			}
			else
			{
				// The first empty slot is this team's finishing place: index 0 is first.
				for (int i = 0; i < goalChara.Length; i++)
				{
					if (goalChara[i] == null)
					{
						// Written before the animation and record steps below, so IsPlayer and
						// GetTotalTime read this finisher's team.
						goalChara[i] = _chara;

						// 最初のゴールの場合
						if (i == 0)
						{
							// The winner gets the GOOD animation and a crowd cheer.
							_chara.GoalAction(CharacterPlayAnimation.GoalState.GOOD);
							SingletonCustom<AudioManager>.instance.SePlay(AudioManager.SE_INDEX.CHEER_JOY);
						}
						// 次にゴールしたのが 2番目 と 3番目の場合
						else if (i < 3)
						{
							// Second and third places, i = 1 and 2, get the COMMON animation.
							_chara.GoalAction(CharacterPlayAnimation.GoalState.COMMON);
						}
						// それ以降の場合
						else
						{
							// Fourth place and below get the BAD animation.
							_chara.GoalAction(CharacterPlayAnimation.GoalState.BAD);
						}

						// 味方ならば
						if (IsPlayer(goalChara[i].TeamNo))
						{
							// マルチプレイだったら
							if (CAC.MGM.IsMulti)
							{
                                // タイミングゲージを移動するように
                                for (int z = 0; z < timingGauge.Length; z++)
                                {
									// In multiplayer every gauge slides down by
									// timingGaugeMoveDistance over 1 s when a player team
									// finishes.
									iTween.MoveTo(timingGauge[z].gameObject, iTween.Hash(
										 iTween.PARAM_LIST.IS_LOCAL, true,
										 iTween.PARAM_LIST.Y, timingGauge[z].transform.localPosition.y - timingGaugeMoveDistance,
										 iTween.PARAM_LIST.TIME, 1f,
										 iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
									 ));
								}
							}
							else
							{
								// Outside multiplayer only the finishing team's gauge slides away.
								iTween.MoveTo(timingGauge[goalChara[i].TeamNo].gameObject, iTween.Hash(
									iTween.PARAM_LIST.IS_LOCAL, true,
									iTween.PARAM_LIST.Y, timingGauge[goalChara[i].TeamNo].transform.localPosition.y - timingGaugeMoveDistance,
									iTween.PARAM_LIST.TIME, 1f,
									iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
								));
							}

							// ゴールした時
							// マルチプレイでは行わない
							if (CAC.MGM.IsMulti == false)
							{
								// ワイプカメラ
								CAC.FM.ShowWipeCamera(goalChara[i]);
								// メインゲーム画面のマスク表示
								CAC.CNM.ShowMask(true);
								// ゴール境界線
								CAC.GUM.GoalCameraBorderLine.SetActive(true);
								// ゴールエフェクト
								CAC.MGM.PlayGoalEffect();
							}

							// チームの合計タイムを取得する
							float totalTime = GetTotalTime(goalChara[i].TeamNo);
							// 記録がなかったら、またはタイムが記録より速かったら
							if (recordTotalTime == GameSaveData.NOT_PLAY_TIME || totalTime < recordTotalTime)
							{
								// 新記録を知らせる
								isNewRecord = true;
								// 記録時間の設定
								GameSaveData.SetRecordTime(totalTime, memberNum, GameSaveData.GetSelectEvent(), swimDistance, (int)CAC.FM.GetPoolDistance());    // 記録時間の設定
								// Keeping the in-memory record current means a later finisher is
								// compared with the new best, not the old one.
								recordTotalTime = totalTime;
							}


							// タイミンググラフを終了する
							timingGauge[goalChara[i].TeamNo].SetGaugeGoal();
						}

						// The argument is true only in single mode when the finisher is not the
						// player's team.
						CAC.MGM.StartEndCountDown(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) && !IsPlayer(goalChara[i].TeamNo));
						break;
                    }
                }
			}
		}

		// goalChara fills in order, so a non-null last slot means every team has finished; the
		// game ends unless it has already.
		if (!CAC.MGM.CheckGameState(MainGameManager.GameState.GAME_END) && goalChara[goalChara.Length - 1] != null)
		{
			CAC.MGM.EndGame();
		}
	}

	/// <summary>  タイムアップの時 </summary>
	public void TimeUp()
	{
		// ゴールしていない泳者を止める
		for (int i = 0; i < controlChara.Length; i++)
		{
			// Swimmers that have not reached the goal are told to stop; finished ones are left
			// alone.
			if (!controlChara[i].CheckActionState(CharacterScript.ActionState.GOAL))
				controlChara[i].TimeUp();
		}
	}

	#endregion

	#region Update

	/// <summary>  泳いだ距離を計算する  </summary>
	/// <returns>泳いだ距離</returns>
	private float CalcTotalSwamDistance(int _teamNo, bool _now = true)
	{
		// Full legs of earlier swimmers plus the current swimmer's progress. e.g. pool 25,
		// swimLaneNum 2, swimmingNo 1, current 10 gives 25*2*1 + 10 = 60.
		return CAC.FM.GetPoolDistance() * swimLaneNum * swimmingNo[_teamNo] + controlChara[_teamNo].GetSwamDistance(_now);
	}

	/// <summary>  UpdateMethod  </summary>
	public void UpdateMethod()
	{

		// プレイヤーのタイミングゲージ更新
		for (int i = 0; i < timingGauge.Length; i++)
		{
			// Only player gauges take input and update.
			if (IsPlayer(i))
				timingGauge[i].UpdateMethod();
		}

		for (int i = 0; i < charaList.Length; i++)
		{
			// 操作可能なキャラがいたなら、カーソル方向を更新する
			if (isPlayer[i] && controlChara[i] != null)             // チームがプレイヤーかつ、操作するキャラクターがいるならば
				UpdateCursorDir(controlChara[i].ConvertRigidMoveVec(Vector3.forward), i);

			// Summed only for team 0, whose combined swim time is shown in the UI.
			float totalTime = 0;

            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                #region キャラクターの動きを強制的に止める
                // While characters are stopped, neither AI nor player input is applied, but each
                // character's own UpdateMethod still runs below.
                if (!CAC.MGM.IsStopChara())
                {
                    // The CPU AI is updated for every member of every team, player teams included.
                    cpuAi.UpdateAutoAction(i, j);   // チーム番号、メンバー番号


                    // Player input applies only when auto action is off, the team is a player team
                    // and this member is the control character; every other case uses the AI.
                    if (CAC.MGM.IsAutoAction() == false && isPlayer[i] && controlChara[i] == charaList[i].charas[j])
                    {
                        PlayerOperation(charaList[i].charas[j], i);
                        isPlayerAutoControl[i] = false;
                    }
                    else
                    {
                        isPlayerAutoControl[i] = true;
                        charaList[i].charas[j].AiAction();
                    }
                }
                #endregion

                // 1P、つまり味方側
                if (i == 0)
				{
					// Adds up team 0's members' swim times for the running display below.
					totalTime += charaList[i].charas[j].SwimTime;
				}
				// UpdateAction
				charaList[i].charas[j].UpdateMethod();
            }
			// UIのスタミナゲージの処理をしている
			CAC.CNM.SetGauge(i, controlChara[i].GetStaminaPer());

			// ゲーム中かつ、1P、つまり味方側ならば、
			if (!CAC.MGM.CheckGameState(MainGameManager.GameState.GAME_END)
				&& i == 0)
			{
				// The school time display stops changing once the game has ended.
				CAC.GUM.SetSchoolSwimTime(totalTime);
			}
		}

		// プレイヤーならカーソルを表示する
		for (int i = 0; i < cursor.Length; i++)
		{
			// Arrow and circle are forced on for player teams every frame, and every cursor is
			// updated either way.
			if (IsPlayer(i))
			{
				cursor[i].ShowArrow(true);
				cursor[i].ShowCircle(true);
				cursor[i].ShowCircleAlpha(true);
			}
			// Runs for every cursor, including those of non-player teams.
			cursor[i].UpdateMethod();
		}

		// チーム分、 
		for (int i = 0; i < controlChangeInterval.Length; i++)
		{
			// インターバルの時間を減らす
			controlChangeInterval[i] -= Time.deltaTime;
		}

		// キャラクターの名前オブジェクトを更新する
		SingletonCustom<CharacterNameManager>.Instance.UpdateNameObj();

		// Advances the record pace line by this frame's time.
		UpdateRecordLine();			// 自己ベスト記録ラインの更新を行う
		// Does work only in single mode; it rebuilds the ranking from scratch each frame.
		UpdateNowRankData();		// シングルモード時に現在の順位を更新する
	}

	/// <summary>  ゴールまで残り1m  </summary>
	/// <param name="_teamNo">チーム番号</param>
	public void GoalSoon(int _teamNo)
	{
		// In gacha mode there are no handovers.
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA))
			return;
		// 最終メンバーでなければ
		if (swimmingNo[_teamNo] < charaList[_teamNo].charas.Length - 1)
			StartCoroutine(_GetOnJumpStand(_teamNo));
	}
	/// <summary>  ジャンプ台に乗る  </summary>
	/// <param name="_teamNo">チーム番号の指定</param>
	/// <returns>一時停止</returns>
	private IEnumerator _GetOnJumpStand(int _teamNo)
	{
		// 次のキャラが待機状態になるまで待つ
		while (charaList[_teamNo].charas[swimmingNo[_teamNo] + 1].CheckActionState(CharacterScript.ActionState.WAIT) == false)
		{
			// Polls once per frame until the next swimmer is in the WAIT state, then sends it onto
			// the stand.
			yield return null;
		}

		// swimmingNo is read again after the wait, so this targets the swimmer after the current
		// one.
		charaList[_teamNo].charas[swimmingNo[_teamNo] + 1].GetOnJumpStand();	// 次のキャラにジャンプ台に乗ってもらう				
	}

	/// <summary>  ゴールの直前  </summary>
	/// <param name="_teamNo">チーム番号</param>
	public void GoalLastMinute(int _teamNo)
	{
		// GoalLastMinute is skipped in gacha mode, like GoalSoon.
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA))
			return;
		// 最終メンバーでなければ
		if (swimmingNo[_teamNo] < charaList[_teamNo].charas.Length - 1)
			StartCoroutine(_StartGetSet(_teamNo));
	}

	/// <summary>  用意開始  </summary>
	/// <param name="_teamNo">チーム番号</param>
	/// <returns></returns>
	private IEnumerator _StartGetSet(int _teamNo)
	{
		// 次のキャラがスタンバイ状態になるまで待つ
		while (charaList[_teamNo].charas[swimmingNo[_teamNo] + 1].CheckActionState(CharacterScript.ActionState.STANDBY) == false)
			yield return null;

		// 用意の動作を開始する
		charaList[_teamNo].charas[swimmingNo[_teamNo] + 1].GetSetAction(true);
	}

	/// <summary>  プールにタッチ  </summary>
	/// <param name="_teamNo">チーム番号</param>
	public void PoolTouch(int _teamNo)
	{
		// ガチャモード、またはチュートリアルの場合
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA)
			|| CAC.MGM.IsTutorial)
		{
			// In gacha mode or the tutorial a wall touch is not shown.
			return;
		}

		if (IsPlayer(_teamNo))
		{
			// At a wall touch the distance is computed with _now set to false and shown only for
			// player teams.
			CAC.GUM.SetSwimDistance(_teamNo, CalcTotalSwamDistance(_teamNo, false));
		}
	}

	/// <summary>  ゴールした時  </summary>
	/// <param name="_teamNo">チーム番号</param>
	public void Goal(int _teamNo)
	{
		// Starts a handover only when another member is still to swim.
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA))
			return;
		// 最終メンバーでなければ
		if (swimmingNo[_teamNo] < charaList[_teamNo].charas.Length - 1)
			StartCoroutine(_BatonTouch(_teamNo));
	}

	/// <summary>  バトンタッチ行う  </summary>
	/// <param name="_teamNo">チーム番号</param>
	/// <returns></returns>
	private IEnumerator _BatonTouch(int _teamNo)
	{
		// 次のキャラの用意が終わったのかの判定をする
		while (charaList[_teamNo].charas[swimmingNo[_teamNo] + 1].IsDoneGetSet() == false)
			yield return null;

		// 今のキャラを陸地に上がらせる
		controlChara[_teamNo].ClimbOutPool();
		// The order matters: the old swimmer climbs out, swimmingNo moves on, then control passes
		// to the new swimmer, whose data is loaded into the gauge before the dive.
		swimmingNo[_teamNo]++;
		// コントロール可能なキャラクターを次のキャラクターに設定する
		ChangeControlChara(_teamNo, charaList[_teamNo].charas[swimmingNo[_teamNo]]);
		// 味方ならば
		if (IsPlayer(_teamNo))
		{
			// コントロール可能なキャラクターが変わったので、タイミングゲージの情報を変更する
			timingGauge[_teamNo].SetCharaData(controlChara[_teamNo].GetSwimType(), controlChara[_teamNo].PlayAni, controlChara[_teamNo].GetStatusData().cursorSpeedMag);
		}

		// コントロール可能なキャラクターで飛び込む
		controlChara[_teamNo].JumpInAction(false);
	}
	
	/// <summary>  プレイヤーの操作  </summary>
	/// <param name="_chara">操作するキャラ</param>
	/// <param name="_teamNo">チーム番号の取得</param>
	private void PlayerOperation(CharacterScript _chara, int _teamNo)
	{
		// 飛び込み待機状態ならば
		if (_chara.CheckActionState(CharacterScript.ActionState.JUMP_STANDBY))
		{
			// 飛び込む
			_chara.JumpInAction(false);
		}
	}

	/// <summary>  記録ラインの更新  </summary>
	private void UpdateRecordLine()
	{
		// 記録ラインが有効であるかつ記録ラインの動く回数が最大数に達していない場合
		if(recordLine.gameObject.activeSelf && recordLineMoveNum < swimLaneTotalNum)
		{
			// 記録ラインの動く時間に処理を加算する
			recordLineMoveTime += Time.deltaTime;
			// 記録ラインの動く時間が初期の動いた時間を超えた場合
			if (recordLineMoveTime > recordTime)
			{
				// 記録ラインの動く時間を初期の動いた時間にする
				recordLineMoveTime = recordTime;
				// 記録ラインの座標にて設定する
				SetRecordLinePos(recordLineMoveTime);
				// 記録ラインの動く時間を初期化する
				recordLineMoveTime = 0;
				// 記録ラインの移動回数をカウントを加算する
				recordLineMoveNum++;
			}
			else
			{
				// 記録ラインの座標にて設定する
				SetRecordLinePos(recordLineMoveTime);
			}
		}
	}

	/// <summary>  記録ラインの配置  </summary>
	/// <param name="_time"></param>
	private void SetRecordLinePos(float _time)
	{
		// Turns elapsed time into a fraction of one length; e.g. 6 s of a 15 s length gives 0.4.
		_time /= recordTime;		// 時間を記録時間で割る(0～1の少数になる)
		if (recordLineMoveNum % 2 == 1)		// 記録ラインの移動回数が奇数の場合
		{
			// On odd lengths the line travels back, so 0.4 becomes 0.6 and the line moves toward
			// the starting wall.
			_time = 1 - _time;
		}
		// Z position is the court length times the fraction, so 0 is one wall and the full court
		// length is the other.
		recordLine.SetLocalPositionZ(CAC.FM.GetFieldData().CourtSize.z * _time);
	}

	/// <summary>  シングルモードでの順位の更新  </summary>
	private void UpdateNowRankData()
	{
		// シングルモードの場合
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			// After the loop this holds the number of teams that have finished, and therefore the
			// first slot that still needs sorting.
			int resultRank = 0;

            // チーム数 回まわす 
            for (int i = 0; i < notYetGoalTeam.Length; i++)
			{
				// はじめに全出場キャラをゴールしていないにしておく
				notYetGoalTeam[i] = true;
			}

			// ゴールした順
			for (int i = 0; i < goalChara.Length; i++)
			{
				if (goalChara[i] == null)
				{
					// goalChara fills in order, so the first empty slot ends the scan.
					break;
				}

				// ゴールしたキャラのチームをゴール済みにする
				notYetGoalTeam[goalChara[i].TeamNo] = false;
				resultRank = i + 1;
			}

            // チームごとの泳いだ距離
            for (int i = 0; i < nowRankData.Length; i++)
			{
				// チーム番号を代入する
				nowRankData[i].teamNo = i;

				// まだゴールしていないならば
				if (notYetGoalTeam[i])
				{
					// チームNo分のに泳いだ距離を計算して格納する。
					nowRankData[i].distance = CalcTotalSwamDistance(i);

				}
				else
				{
					// ゴール済みなので全距離
					nowRankData[i].distance = swimDistance;
				}
			}

			// Temporary copy used for the swaps below.
			NowRankData tan;			// 入れ替え用の変数
			// ゴールした順
			for (int i = 0; i < goalChara.Length; i++)
			{
				if (goalChara[i] == null)
				{
					break;
				}

				// チームNo分、
				for (int j = 0; j < nowRankData.Length; j++)
				{
					// ゴールしたキャラのチームのデータならば
					if (nowRankData[j].teamNo == goalChara[i].TeamNo)
					{
						// ゴール順の位置と入れ替える
						tan.teamNo = nowRankData[i].teamNo;
						// Puts the i-th finisher's team into slot i with the full distance; the
						// entry that held slot i moves to where the finisher was found.
						tan.distance = nowRankData[i].distance;
						nowRankData[i].teamNo = goalChara[i].TeamNo;
						nowRankData[i].distance = swimDistance;
						nowRankData[j].teamNo = tan.teamNo;
						nowRankData[j].distance = tan.distance;
						break;
					}

				}
			}

			// ゴールしていないチームを泳いだ距離の長い順に並べる
			for (int i = resultRank; i < nowRankData.Length; i++)
			{
				// Sorts the unfinished teams from slot resultRank onward by distance, longest
				// first, leaving finishers in their finishing order at the front.
				for (int j = i + 1; j < nowRankData.Length; j++)
				{
					// j番目の距離が、i番目の距離よりも長かったら入れ替える
					if (nowRankData[j].distance > nowRankData[i].distance)
					{
						// Swaps slots i and j; after each pass over j, slot i holds the longest
						// distance among the slots from i onward.
						tan.teamNo = nowRankData[i].teamNo;
						tan.distance = nowRankData[i].distance;
						nowRankData[i].teamNo = nowRankData[j].teamNo;
						nowRankData[i].distance = nowRankData[j].distance;
						nowRankData[j].teamNo = tan.teamNo;
						nowRankData[j].distance = tan.distance;
					}
				}
			}

		}
	}

	/// <summary>  声援の更新  </summary>
	private void UpdateCheeringVoice()
	{

	}

	#endregion

	#region Cursol

	/// <summary>  カーソルを変更する  </summary>
	/// <param name="_chara">キャラクターの情報</param>
	public void ChangeCursor(CharacterScript _chara)
	{
		// 操作キャラ変更のインターバルを設定する
		controlChangeInterval[_chara.TeamNo] = 1;
		// カーソルのキャラを設定する
		cursor[_chara.TeamNo].SetCharacter(_chara);
	}

    /// <summary>  カーソルを表示非表示にする  </summary>
    /// <param name="_show">表示する設定</param>
    public void ShowCursor(bool _show)
	{
		// プレイヤーチームのカーソルのみ表示する
		for (int i = 0; i < cursor.Length; i++)
		{
			// A cursor is shown only for an index inside the team count that belongs to a player
			// team, so extra cursors stay hidden in smaller races.
			cursor[i].Show(_show && teamNum > i && isPlayer[i]);
		}
	}
	/// <summary>  プレイヤーのカーソルの更新  </summary>
	/// <param name="_dirVec">方向ベクトルの取得</param>
	/// <param name="_teamNo">チーム番号の取得</param>
	public void UpdateCursorDir(Vector3 _dirVec, int _teamNo)
	{
		// Flattened to the horizontal plane before it is given to the cursor.
		_dirVec.y = 0;
		cursor[_teamNo].SetCursorDir(_dirVec);
	}

	#endregion

	#region Control

	/// <summary>  コントロールできるキャラを変更する  </summary>
	/// <param name="_teamNo">チーム番号の取得</param>
	/// <param name="_chara">チームに所属しているキャラの取得</param>
	public void ChangeControlChara(int _teamNo, CharacterScript _chara = null)
	{
		// A null character is ignored, which keeps the default argument harmless.
		if (_chara == null)
		{
			return;
		}

		// 今操作しているキャラと変更するキャラが同じ場合
		if (controlChara[_teamNo] != null && _chara == controlChara[_teamNo])
		{
			// リターン
			return;
		}

		// The cursor is updated below only for player teams; AI teams just change their reference.
		controlChara[_teamNo] = _chara;		// コントロールできるキャラを設定する

		// 操作キャラがプレイヤーならば、カーソルを変更する
		if (IsPlayer(_teamNo))
			ChangeCursor(controlChara[_teamNo]);

	}

	/// <summary>  タイミングゲージの飛び込みモードを終了させる  </summary>
	public void EndGaugeDivingMode(int _teamNo)
	{
		// タイミンググラフ
		timingGauge[_teamNo].EndGaugeDivingMode(changeControlTypeTime, changeControlTypeTime);

	}

	/// <summary>  操作の切り替え  </summary>
	public void ChangeControlType(int _teamNo)
	{
		// Runs as a coroutine so the gauge can slide out, wait and slide back.
		StartCoroutine(_ChangeControlType(_teamNo));
	}

	/// <summary>  操作の切り替え  </summary>
	/// <param name="_teamNo">対象チーム</param>
	private IEnumerator _ChangeControlType(int _teamNo)
	{
		// In the tutorial, before the first diving touch, the action is reset and the gauge does
		// not move.
		if (CAC.MGM.IsTutorial && CAC.TM.IsDivingTouch == false)
		{
			CAC.TM.CheckActionReset();
			yield break;
		}
		// ゲージを画面外へ移動
		iTween.MoveTo(timingGauge[_teamNo].gameObject, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.Y, timingGauge[_teamNo].transform.localPosition.y - timingGaugeMoveDistance,
			iTween.PARAM_LIST.TIME, changeControlTypeTime,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
		));

		// 操作の切り替え
		if (CAC.MGM.IsTutorial)
		{
			CAC.TM.CallNextTutorial();
			// In the tutorial the gauge stays off screen until the tutorial reports it is waiting
			// for swimming.
			while (CAC.TM.IsWaitSwim == false)
			{
				yield return null;
			}
		}

		// Waits the slide-out time plus 0.1 s so the first tween is finished before the gauge
		// returns to Y 0.
		yield return new WaitForSeconds(changeControlTypeTime + 0.1f);

		// ゲージを元の位置へ戻す
		iTween.MoveTo(timingGauge[_teamNo].gameObject, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.Y, 0,
			iTween.PARAM_LIST.TIME, changeControlTypeTime,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
		));
    }

	/// <summary>  ゲームをスタートさせる  </summary>
	public void GameStart()
	{
		// 全キャラクターを通常状態にする
		ChangeActionStateAllChara(CharacterScript.ActionState.STANDARD);
		// Every character is set to STANDARD before play starts.
		CAC.MGM.ChangeStateInPlay(true);		// ゲームを始める
	}

	/// <summary>  キャラの行動状態を切り替える  </summary>
	/// <param name="_teamNo">対象チーム(-1で全チーム)</param>
	public void ChangeActionStateAllChara(CharacterScript.ActionState _state, int _teamNo = -1)
	{
		// チーム指定がある場合
		if (_teamNo != -1)
		{
			// A team number other than -1 changes only that team's members and returns.
			for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
			{
				charaList[_teamNo].charas[i].SetActionState(_state);
			}
			return;
		}

		// 全チームのメンバー分を参照する
		for (int i = 0; i < charaList.Length; i++)
		{
			for (int j = 0; j < charaList[i].charas.Length; j++)
			{
				charaList[i].charas[j].SetActionState(_state);
			}
		}
	}

	#endregion

	#region Gauge

	/// <summary> コントローラーの操作結果  </summary>
	void TimingGaugeResult(TimingGauge.GaugeState _gaugeState, int _teamNo, Vector3 _perfectPos, float _perfectRatio)
	{
		#region 加速

		// Every gauge result, good or bad, becomes acceleration for the control character with a
		// factor of 1.
		controlChara[_teamNo].ControlAccel(_gaugeState, 1);

		#endregion
		// 操作可能なキャラが通常状態でそのタイミングがperfectならば
		if (controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.STANDARD) && _gaugeState == GaugeState.IMPACT)
		{
			// 加速エフェクトの生成
			controlChara[_teamNo].CreateAccelEffect(_perfectPos);
		}

		// もしチュートリアルならば
		if (CAC.MGM.IsTutorial == true)
		{
			// Marks that the diving input happened; _ChangeControlType checks this flag in the
			// tutorial.
			CAC.TM.IsDivingTouch = true;
		}
	}

	/// <summary>  タイミングゲージの種類を変更する  </summary>
	public void ChangeGaugeType(int _no, TimingGauge.GaugeMode _type)
	{
		// In gacha mode the gauge type is left unchanged.
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA))
		{
			return;
		}
		timingGauge[_no].SetGaugeType(_type);
	}

	/// <summary>  タイミングゲージの種類を変更する  </summary>
	public void ChangeGaugeSwimType(int _no, GameDataParams.SwimType _type)
	{
		timingGauge[_no].SetSwimType(_type);
	}

	#endregion

	#region Character

	/// <summary>  キャラクターの移動を止める </summary>
	public void CharacterStop()
	{
		for (int i = 0; i < charaList.Length; i++)
		{
			for (int j = 0; j < charaList[i].charas.Length; j++)
			{
				charaList[i].charas[j].RigidStop();
			}
		}
	}

	void CharaMove(int _no)
	{

	}

	#endregion

	#region SuperGauge

	/// <summary>  スーパーゲージを初期化する  </summary>
	public void ResetSuperGauge(int _no = -1)
	{
		// -1 resets every super gauge; any other value resets only that one.
		if (_no == -1)
		{
			for (int i = 0; i < SuperGaugeList.Length; i++)
			{
				SuperGaugeList[i].ResetGauge();
			}
		}
		else
		{
			SuperGaugeList[_no].ResetGauge();
		}

		// 誰もゲージがMAX値でなければ、SEを停止する
		bool isStopSE = true;
		// After the reset, the max-gauge sound stops only if no gauge is still at max.
		for (int i = 0; i < SuperGaugeList.Length; i++)
		{
			if (SuperGaugeList[i].IsGaugeMax())
			{
				isStopSE = false;
				break;
			}
		}

		if (isStopSE)
			SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.MAX_GAUGE);
	}

	/// <summary>  スーパーゲージ加算  </summary>
	public void AddSuperGauge(int _no, float _value, bool _setting = false)
	{
		SuperGaugeList[_no].AddGauge(_value, _setting);
	}

	/// <summary>  スーパーゲージがMAXか  </summary>
	public bool IsSuperGaugeMax(int _no)
	{
		return SuperGaugeList[_no].IsGaugeMax();
	}
	/// <summary>  スーパーショットを使用中か  </summary>
	public bool IsUseSuperShot(int _no) => SuperGaugeList[_no].IsUseSuperShot;

	/// <summary>  スーパーショットの準備  </summary>
	public void SuperShotReady(int _teamNo)
	{
	}

	/// <summary>  スーパーショットのキャンセル  </summary>
	public void SuperShotCancel(int _teamNo)
	{

	}

	#endregion

	#region Get/Set

	#region Character

	/// <summary>  操作キャラを設定する  </summary>
	public void SetControlChara(CharacterScript _chara)
	{
		// Unlike ChangeControlChara, this sets the control character directly and does not move
		// the cursor.
		controlChara[_chara.TeamNo] = _chara;
	}

	/// <summary> 指定したキャラがチームの操作キャラであるか  </summary>
	public bool CheckControlChara(CharacterScript _chara)
	{
		return controlChara[_chara.TeamNo] == _chara;
	}

	/// <summary>  タイミングゲージを取得するメソッド  </summary>
	public TimingGauge[] GetTimingGauge()
	{
		return timingGauge;
	}
	/// <summary>  カーソルの取得  </summary>
	public CharacterCursor GetCursor(int _teamNo)
	{
		return cursor[_teamNo];
	}

	/// <summary>  オブジェクトからキャラを取得する  </summary>
	public CharacterScript GetChara(GameObject _obj)
	{
		// Searches every team's members; each CharacterScript decides whether it matches the
		// object.
		for (int i = 0; i < charaList.Length; i++)
		{
			for (int j = 0; j < charaList[i].charas.Length; j++)
			{
				// キャラクターのゲームオブジェクトが指定したゲームオブジェクトと同じ場合
				if (charaList[i].charas[j].CheckObj(_obj))
				{
					// 一致したキャラクターを返す
					return charaList[i].charas[j];
				}
			}
		}
		// An unknown object logs an error and returns null.
		Debug.LogError("存在しないキャラです : " + _obj.name);
		return null;
	}
	/// <summary>  コントロールキャラクターを返す  </summary>
	public CharacterScript GetControlChara(int _teamNo)
	{
		return controlChara[_teamNo];
	}

    #endregion

    #region チーム情報

    /// <summary>  プレイヤーが操作するチームの場合  </summary>
    public bool IsPlayer(int _teamNo)
	{
		// ガチャモード、またはミニゲームならば
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA) || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME))
			return false;

		// isPlayer is sized by teamNum, while gauge and cursor loops can pass larger indexes;
		// those are treated as non-player.
		if (_teamNo >= isPlayer.Length)
		{
			return false;
		}
		return isPlayer[_teamNo];
	}

    #endregion

    #region Other

    /// <summary>  全メンバーのタイム取得  </summary>
    public float GetTotalTime(int _teamNo)
	{
		// Adds every member's SwimTime, whether or not that member has swum yet.
		float time = 0;
		// チームに所属しているメンバーの数分回す
		for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
		{
			// 総合タイムに、メンバーの泳いだ時間を加算する
			time += charaList[_teamNo].charas[i].SwimTime;
		}
		return time;
	}

    /// <summary>  現在の順位を取得する  </summary>
    public int GetNowRank(int _teamNo)
	{
		// ゴールした順から探す
		for (int i = 0; i < goalChara.Length; i++)
		{
			// まだゴールしていなければ終了
			if (goalChara[i] == null)
			{
				break;
			}
			if (goalChara[i].TeamNo == _teamNo)
			{
				// Finished teams get their zero-based finishing place first.
				return i;
			}

		}

		// 現在の順位情報から探す
		for (int i = 0; i < nowRankData.Length; i++)
		{
			// Unfinished teams get their zero-based place in the live ranking; a team found in
			// neither list gets 0.
			if (nowRankData[i].teamNo == _teamNo)
			{
				return i;
			}
		}
		return 0;
	}

	private void OnDrawGizmos()
	{
	}
	#endregion
	#endregion


	#region チュートリアル設定
	/// <summary>
	/// チュートリアルの初期化
	/// </summary>
	public void TutorialInit()
	{
		// チームの設定
		teamNum = 1;
		isPlayer = new bool[teamNum];
		isPlayer[0] = !isWatching;
		// The tutorial team is always player-controlled, whatever the watching flag says.
		isPlayer[0] = true;

		// CPUのAIを更新
		cpuAi.Init();

		// メンバーの数を設定
		memberNum = 1;
		// 泳ぐ距離を設定
		swimDistance = 25;

		// キャラクターの対戦メンバーを変更する
		settingSwimTypeList = new GameDataParams.SwimType[memberNum];
		swimCharaNo = new int[memberNum];

		// The tutorial always uses event index 3, whatever was selected before.
		GameSaveData.SetSelectEventIndex(3);

		for (int i = 0; i < settingSwimTypeList.Length; i++)
		{
			settingSwimTypeList[i] = (GameDataParams.SwimType)GameSaveData.GetSelectEvent();	// 種目のインデックスを配列化して取得する
		}

		#region ここの初期化以外は必要ないと思う(泳いで残りが減るやつ)

		// 全チームを初期化する
		swimmingNo = new int[teamNum];
		charaList = new CharacterList[teamNum];
		isPlayerAutoControl = new bool[teamNum];
		controlChangeInterval = new float[teamNum];
		controlChara = new CharacterScript[teamNum];
		goalChara = new CharacterScript[teamNum];

		// プール数を取得
		jumpStandAnchorNoList = new int[memberNum];
		// Same length count as Init, here from the fixed 25 distance.
		swimLaneTotalNum = (int)(swimDistance / CAC.FM.GetPoolDistance());
		swimLaneNum = swimLaneTotalNum / memberNum;
		for (int i = 0; i < jumpStandAnchorNoList.Length; i++)
		{
			// All dive sides are 0 in the tutorial.
			jumpStandAnchorNoList[i] = 0;
		}

		// 全チーム分、キャラクターの制作する
		for (int i = 0; i < charaList.Length; i++)
		{
			charaList[i].charas = new CharacterScript[memberNum];

			for (int j = 0; j < swimCharaNo.Length; j++)
			{
				swimCharaNo[j] = (int)settingSwimTypeList[j];
			}

			for (int j = 0; j < charaList[i].charas.Length; j++)
			{
				// キャラクター情報を取得
				charaList[i].charas[j] = (Instantiate(Resources.Load("Character"), transform.position, Quaternion.identity, CAC.FM.GetRootAnchor(jumpStandAnchorNoList[j])) as GameObject).GetComponent<CharacterScript>();
				// チームナンバー、メンバー取得
				charaList[i].charas[j].Init(i, j, jumpStandAnchorNoList[j], swimCharaNo[j], CAC.FM.GetJumpStandAnchor(i, jumpStandAnchorNoList[j]), settingSwimTypeList[j], (memberNum == 1 && CAC.MGM.IsMedley));
			}
			swimmingNo[i] = 0;
		}

		// 全チームのメンバー分
		for (int i = 0; i < charaList.Length; i++)
		{
			for (int j = 0; j < charaList[i].charas.Length; j++)
			{
				for (int k = 0; k < j; k++)
				{
					// 被っていたらActiveしない
					if (jumpStandAnchorNoList[j] == jumpStandAnchorNoList[k])
					{
						charaList[i].charas[j].gameObject.SetActive(false);
						break;
					}
				}
			}
		}

		#endregion


		for (int i = 0; i < timingGauge.Length; i++)
		{
			// 1P、または味方ならば、、、
			if (IsPlayer(i))
			{
				// タイミングゲージを初期化
				timingGauge[i].gameObject.SetActive(true);
				timingGauge[i].InitMethod(i, TimingGaugeResult, charaList[i].charas[swimmingNo[i]].GetSwimType(), TimingGauge.GaugeMode.DIVING, charaList[i].charas[0].PlayAni, charaList[i].charas[swimmingNo[i]].GetStatusData().cursorSpeedMag, CAC.MGM.IsMulti);


				// The gauge starts off screen with no tween; StartTutorial later slides it to Y 0
				// over 2 s.
				timingGauge[i].transform.SetLocalPositionY(timingGauge[i].transform.localPosition.y - timingGaugeMoveDistance);
			}
		}

		// 記録はなし
		recordTotalTime = 0;
		// A zero record keeps the tutorial's pace-line timing at zero.
		recordTime = 0;

		CAC.GUM.SetRaceData(memberNum, swimDistance, GameSaveData.GetSelectEvent());
	}


	/// <summary>
	/// チュートリアルを開始する
	/// </summary>
	public void StartTutorial()
    {
		// プレイヤーのタイミングゲージを画面内に移動する
		for (int i = 0; i < timingGauge.Length; i++)
		{

			// 1P、または味方なら、、、
			if (IsPlayer(i))
			{
				// タイミングゲージの動き
				iTween.MoveTo(timingGauge[i].gameObject, iTween.Hash(
					iTween.PARAM_LIST.IS_LOCAL, true,
					iTween.PARAM_LIST.Y, 0,
					iTween.PARAM_LIST.TIME, 2f,
					iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
				));
			}
		}
	}


	/// <summary>
	/// チュートリアルの更新
	/// </summary>
	public void TutorialUpdate()
    {
		// Skips the whole race update while the tutorial is waiting for play.
		if (CAC.TM.IsWaitPlay)
			return;

		UpdateMethod();
	}
	#endregion
}
