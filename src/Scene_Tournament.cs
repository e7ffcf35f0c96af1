/*
 * Runs the screen for a knockout bracket of eight schools whose final is round index 2. On each
 * enable it branches on the previous scene: it resumes after a match, or it stores the newly
 * chosen team, or it fetches rival schools from the server and runs date checks against the server
 * clock. Rival data fills the TOURNAMENT school slots. InitTournamentData then draws the seating
 * once per stage, and UpdateTouenamentData replays saved results round by round, simulating CPU
 * matches and detecting the player's loss or title. The outcome sets startBtnType, which
 * ClickStartBtn turns into a match setup, a notice dialog or a reload of this scene. Lasting
 * progress is kept in GameSaveData, SchoolData and PlayerPrefs, while the fields here hold display
 * and flow state for one visit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using UnityEngine;

public class Scene_Tournament : MonoBehaviour {

	/// <summary>
	/// One entrant while the bracket is drawn: a copy of a TOURNAMENT school plus a rank flag that
	/// InitTournamentData sets to 1 when an earlier entrant shares its prefecture; the rank is
	/// saved per bracket slot.
	/// </summary>
	public struct TournamentPtSchoolData {
		public SchoolData.SchoolTeamData schoolTeamData;
		public int rank;
	}
	/// <summary>
	/// Eight working entries, one per source TOURNAMENT slot; InitTournamentData indexes this array
	/// with the drawn slot numbers, so every drawn value must stay below 8.
	/// </summary>
	private TournamentPtSchoolData[] tournamentPtSchoolDataList = new TournamentPtSchoolData[8];

	/// <summary>
	/// Decides what ClickStartBtn does. MAX means no mode chosen yet; CheckShowStartBtn keeps
	/// NEXT_TOURNAMENT and NEW_TOURNAMENT and otherwise picks a mode from the saved results.
	/// </summary>
	public enum StartBtnType {
		START_GAME,
		LOSE,
		VICTORY,
		RESUME_GAME,
		NEXT_TOURNAMENT,
		NEW_TOURNAMENT,
		MAX,
	}

	/// <summary>
	/// Public static and backed by PlayerPrefs, so the player's slot outlives the scene; it reads 0
	/// when never written.
	/// </summary>
	private static string PREF_TOURNAMENT_PT_NO = "PREF_TOURNAMENT_PT_NO";
	public static int TournamentPtNo {
		get {
			return PlayerPrefs.GetInt(PREF_TOURNAMENT_PT_NO, 0);
		}
		set {
			PlayerPrefs.SetInt(PREF_TOURNAMENT_PT_NO, value);
		}
	}

	/// <summary>
	/// Key prefix: the rank of bracket slot n is stored under this string with n appended, written
	/// by InitTournamentData and read back in Resume.
	/// </summary>
	private string PREF_SCHOOL_RANK = "PREF_SCHOOL_RANK";
	/// <summary>
	/// Holds the pool side (0 or 1) for the next match; ClickStartBtn stores the opposite of the
	/// side it used, so consecutive matches alternate sides.
	/// </summary>
	private string PREF_TOURNAMENT_SELECT_STAGE = "PREF_TOURNAMENT_SELECT_STAGE";

	[SerializeField, Header("背景")]
	private tk2dTiledSprite backGround;

	[SerializeField, Header("見出し背景")]
	private tk2dSlicedSprite headlineBack;

	[SerializeField, Header("日本地図")]
	private GameObject japanMap;

	[SerializeField, Header("トーナメント名背景")]
	private tk2dSlicedController headLineBack;
	/// <summary>
	/// Name-plate width and ball position captured once in Init; ShowTouenamentName widens the
	/// plate from these baselines, so repeated calls never add up.
	/// </summary>
	private float headLineBackWidth;

	[SerializeField, Header("トーナメント名ボール")]
	private Transform headLineBall;

	[SerializeField, Header("トーナメント名")]
	private TMPro.TextMeshPro headLineText;
	private Vector3 headLineBallDefPos;

	[SerializeField, Header("ブロック")]
	private GameObject block;

	private bool init;
	private bool isPlayOpenProduction;
	/// <summary>
	/// Slot where the player's school landed in the draw, or SCHOOL_MAX after a loss.
	/// </summary>
	private int mySchoolPtNo;
	/// <summary>
	/// Scratch value for the winning side (0 or 1) of the match being processed in
	/// UpdateTouenamentData.
	/// </summary>
	private int winSchoolNo;

	/// <summary>
	/// Whether the opening coroutine shows the navigator character and waits for a tap.
	/// </summary>
	private bool isShowStartNavigater = true;
	/// <summary>
	/// Cleared only for a prefectural stage whose bracket is not loaded yet; when false, the
	/// opening coroutine goes to team selection instead of starting the name roulettes.
	/// </summary>
	private bool isStartRoulette = true;

	/// <summary>
	/// Set by the date checks in FindRivalCompetition and consumed once by Resume, which opens the
	/// matching notice dialog over the drawn bracket.
	/// </summary>
	private bool isShowMessageNewTournament;
	private bool isShowMessageNextTournament;
	/// <summary>
	/// True when the stage the player would move on to has already ended by the server clock; it
	/// forces a forfeit, changes the dialog wording and is cleared after one dialog.
	/// </summary>
	private bool isAlreadyFinishNextTournament;

	/// <summary>
	/// Stage drawn on screen, refreshed from GameSaveData in Resume and FindRivalCompetition.
	/// </summary>
	private GameSaveData.TournamentType showTounamentType;

	/// <summary>
	/// Bracket by round: row 0 lists slots 0..7, and row r+1 holds the winners of row r, with -1
	/// until a match is decided.
	/// </summary>
	private List<int[]> tournamentSchoolList = new List<int[]>();

	[SerializeField, Header("学校名情報")]
	private TournamentSchoolData[] schoolData;

	[Serializable]
	public struct TournamentLineList {
		public TournamentLine[] line;
	}

	[SerializeField, Header("トーナメント線リスト")]
	private List<TournamentLineList> tournamentLineList;
	/// <summary>
	/// Delay queued before each newly revealed match animates; it grows round by round so rounds
	/// play in order.
	/// </summary>
	private float tournamentLineAnimaDelay;

	/// <summary>
	/// Two sets win a match; the same value is also compared with the battle count to detect the
	/// final.
	/// </summary>
	private const int NEED_SET_COUNT_WIN = 2;
	/// <summary>
	/// Scratch for simulated CPU matches: the win-rate seeds and the resulting set scores.
	/// </summary>
	private float[] settingPointSeed = new float[2];
	private int[] settingPoints = new int[2];
	/// <summary>
	/// Opponent win rate that ClickStartBtn uses to pick the CPU strength.
	/// </summary>
	private float winningPercentage;

	/// <summary>
	/// Parallel lists of names and slot numbers still open to the roulettes; an entry leaves both
	/// lists when a roulette stops on it.
	/// </summary>
	private List<string> schoolNameList = new List<string>();
	private List<int> schoolNoList = new List<int>();

	[SerializeField, Header("報酬ダイアログ")]
	private TournamentRewardDialog tournamentRewardDialog;

	private StartBtnType startBtnType;

	[SerializeField, Header("はじめるボタン")]
	private GameObject startBtn;
	[SerializeField, Header("はじめるボタンテキスト")]
	private tk2dSprite startBtnText;

	[SerializeField, Header("開催文字エフェクト")]
	private OpenProduction openProduction;

	[SerializeField, Header("優勝文字エフェクト")]
	private ParticleSystem victoryTextEffect;

	[SerializeField, Header("優勝演出")]
	private VictoryProduction victoryProduction;

	[SerializeField, Header("対戦開始演出")]
	private BattleStartProduction battleStartProduction;

	[SerializeField, Header("敗退演出")]
	private LoseProduction loseProduction;

	[SerializeField, Header("ナビゲーターアンカー")]
	private Transform navigatorAnchor;

	[SerializeField, Header("ナビゲーター背景")]
	private tk2dSpriteController navigatorBack;

	private bool showDescOpenTournament;

	[SerializeField,Header("ヘルプ")]
	private SimpleDialogBase helpDialog;

	/// <summary>
	/// Registers the layer callback, resets the lines and slot plates, then branches on the
	/// previous scene. Coming back from a match resumes at once; coming back from team selection
	/// records the chosen team and refetches with redraw; any other entry fetches and runs the date
	/// checks.
	/// </summary>
	private void OnEnable() {
		isAlreadyFinishNextTournament = false;

		OpenLayer();

		Init();

		// Lines are reset before any data is applied, so a re-enable starts from a blank bracket.
		for (int y = 0; y < tournamentLineList.Count; y++) {
			for (int x = 0; x < tournamentLineList[y].line.Length; x++) {
				tournamentLineList[y].line[x].Reset();
			}
		}

		// Every plate is blanked first; Resume later fills in real names and prefectures.
		for (int s = 0; s < schoolData.Length; s++) {
			schoolData[s].SetData(s, "", 0, 0,
				(_no) => ClickSchoolBtn(_no),
				(_name) => OnStopRouletteSchoolName(_name),
				false, true,
				GameSaveData.GetNowTournamentType());
		}

		// No button mode is chosen yet on this visit.
		startBtnType = StartBtnType.MAX;

		if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.MAIN_GAME)) {
			Resume();
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TOURNAMENT, true, 0.0f, AudioManager.BGM_VOLUME_MINI);
		} else if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT)) {

			// Clears every own-team flag, then sets only the team picked in team selection.
			for (int i = 0; i < SchoolData.USE_TOURNAMENT_DATA_MAX; i++) {
				SchoolData.SetIsUseTournament(i, false, SchoolData.DataType.OWN, true);
			}
			SchoolData.SetIsUseTournament(SchoolData.GetSelectSchoolNo(SchoolData.USE_TOURNAMENT_DATA_MAX), true, SchoolData.DataType.OWN, true);

			// Marks the player as participating before opponents are fetched.
			GameSaveData.SetTournamentPt(true);

			// The chosen team goes to TOURNAMENT_OWN slot 0, which InitTournamentData later copies
			// into TOURNAMENT slot 0 as the player's entrant.
			SchoolData.SetSchoolData(
				SchoolData.GetSchoolData(SchoolData.GetSelectSchoolNo(SchoolData.USE_TOURNAMENT_DATA_MAX), SchoolData.DataType.OWN),
				0, SchoolData.DataType.TOURNAMENT_OWN);

			// The prefecture comes from the network profile, not from the team record;
			// CheckTournamentName reads it to title the stage.
			SchoolData.SetPrefectures(
				0, SchoolData.GetPrefectures(0, SchoolData.DataType.NETWORK_PROFILE), SchoolData.DataType.TOURNAMENT_OWN, true
			);
			Debug.Log("県 = " + SchoolData.GetPrefectures(0, SchoolData.DataType.NETWORK_PROFILE));

			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TOURNAMENT, true, 0.0f, AudioManager.BGM_VOLUME_MINI / 2);

			GameSaveData.forceNeed_PREFECTURAL_COMPE = true;

			// Passing true skips the date checks and calls Resume once opponents are stored.
			FindRivalCompetition(true);
		} else {
			// Keeps the tournament music running across reloads of this scene and stops any other
			// track.
			if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TOURNAMENT)) {
				SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			}
			FindRivalCompetition();
		}

		AdManager.Instance.ShowBanner();
	}

	/// <summary>
	/// Asks the server for rival schools and fills TOURNAMENT slots 1 onward while opponent data is
	/// still needed. It then either resumes (redraw) or runs the date checks that decide between
	/// forfeit, moving on and a fresh cycle.
	/// </summary>
	public void FindRivalCompetition(bool _isRedrawing = false) {
		// Captured by the callback: only the first failure opens the dialog, and after a failure
		// any later callback for this request is ignored.
		bool isFalse = false;
		SingletonCustom<NiftyNetwork>.Instance.CallFindRivalCompetition(NiftyNetwork.COMPETITION.PREFECTURAL, (NiftyNetwork.ReturnData _data) => {
			if (_data.result == NiftyNetwork.RESULT.FALSE && !isFalse) {
				Debug.Log("通信失敗");

				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT,
					"通信に失敗しました" + Environment.NewLine + "通信環境のよい場所" + Environment.NewLine + "でお試しください",
					DM.PARAM_LIST.BUTTON_TEXT, DM.List("タイトル", "リトライ"),
					DM.PARAM_LIST.CALL_BACK, DM.List(
						new Action(() => {
							SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
						}),
						new Action(() => {
							// Retry starts a new request with a fresh flag and without redraw.
							FindRivalCompetition();
						})
					)
				);

				isFalse = true;
			} else if (!isFalse) {
				Debug.Log("通信成功");
				if (!GameSaveData.CheckTournamentNeedOpponentData(GameSaveData.TournamentType.MAX)) {
					// 対戦相手データを引っ張ってきた

					Debug.Log("対戦相手データを引っ張ってきた");

					// Takes the highest-numbered own team marked in use; its gender is passed on
					// to generate dummy schools.
					int nowUseNo = 0;
					for (int n = 0; n < SchoolData.USE_TOURNAMENT_DATA_MAX; n++) {
						if (SchoolData.IsUseTournament(n, SchoolData.DataType.OWN)) {
							nowUseNo = n;
						}
					}
					int genderNo = SchoolData.GetGenderNo(nowUseNo, SchoolData.DataType.OWN);

					// Slot 0 is the player, so rivals fill slots 1..SCHOOL_MAX-1. A missing or
					// nameless rival entry gets a generated dummy, so every slot is filled even
					// when the rival list is empty.
					for (int n = 0; n < SchoolData.SCHOOL_MAX - 1; n++) {
						if (n < SingletonCustom<NiftyNetwork>.Instance.rivalDataList.Length && SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].schoolName != null) {

							SchoolData.RestoreServerDatas(
								n + 1,
								SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].schoolName,
								SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].uniformNo,
								SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].formationNo,
								SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].genderNo,
								SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].teamData,
								SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].foundationDay,
								SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].address,
								SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].tactics,
								SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].totalWin,
								SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].totalLose,
								SingletonCustom<NiftyNetwork>.Instance.rivalDataList[n].totalDraw,
								SchoolData.DataType.TOURNAMENT

							);
						} else {
							SchoolData.CreateTournamentDamySchoolData(-1, genderNo);
							SchoolData.SetSchoolData(
								SchoolData.GetTournamentDamySchoolData(),
								n + 1,
								SchoolData.DataType.TOURNAMENT);
						}
					}

					// Marks opponent data as stored, so later visits skip this copy.
					GameSaveData.SetTournamentNeedOpponentData(GameSaveData.TournamentType.MAX, true);
				}

				// Redraw path, taken from team selection or a reload: the date checks are skipped.
				if (_isRedrawing) {
					Resume();
				} else {
					// Recomputes from the server clock whether opponents will be needed.
					GameSaveData.SetTournamentNeedOpponentData(
						GameSaveData.CheckNeedTournamentOpponent(SingletonCustom<NiftyNetwork>.Instance.GetClock()));

					if (!GameSaveData.CheckTournamentNeedOpponentData(GameSaveData.TournamentType.MAX)) {
						SchoolData.SetPrefectures(
							0, SchoolData.GetPrefectures(0, SchoolData.DataType.NETWORK_PROFILE), SchoolData.DataType.TOURNAMENT_OWN, true
						);
					}
					Debug.Log("GetTournamentNeedOpponentData = " + GameSaveData.GetTournamentNeedOpponentData());

					// A new open day has passed. The checks run in order: mid-stage without a
					// final result is a forfeit; a recorded but unshown final lets the player move
					// on unless the next stage already ended; a start day either moves a
					// still-participating player on or resets everything; a prior loss shows the
					// wait notice; otherwise the player moves on one stage.
					if (GameSaveData.CheckNextTournamentOpenDay(SingletonCustom<NiftyNetwork>.Instance.GetClock())) {
						// A final result (round 2, match 0) outside 0..1 means the final is
						// undecided.
						if (GameSaveData.IsTournamentPt() &&
							!GameSaveData.IsTournamentLose() &&
							!CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(2, 0, GameSaveData.TournamentType.MAX), 0, 1, true)
						) {
							Debug.Log("大会の途中で日をまたいだので敗退");
							Battlefield();

						} else if (
							GameSaveData.IsTournamentPt() &&
							(CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(2, 0, GameSaveData.TournamentType.MAX), 0, 1, true) &&
							!GameSaveData.IsTournamentBattled(2, 0, GameSaveData.TournamentType.MAX))) {

							if (GameSaveData.CheckNextTournamentOpenDay(SingletonCustom<NiftyNetwork>.Instance.GetClock())) {
								startBtnType = StartBtnType.NEXT_TOURNAMENT;
							}

							Debug.Log("参加日数 = " + (int)GameSaveData.GetNowTournamentType() + "日" + Environment.NewLine +
							"経過日数 = " + GameSaveData.CheckTournamentOpenElapsedDay(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日");
							// Elapsed days minus the stage's int value: a gap of 2 or more means
							// the following stage is over too, so the button becomes LOSE.
							if (GameSaveData.CheckTournamentOpenElapsedDay(SingletonCustom<NiftyNetwork>.Instance.GetClock()) - (int)GameSaveData.GetNowTournamentType() >= 2) {
								Debug.Log("既に次の大会が終わっている");
								isAlreadyFinishNextTournament = true;
								startBtnType = StartBtnType.LOSE;
							}
						} else if (GameSaveData.CheckStartTournamentOpenDay(SingletonCustom<NiftyNetwork>.Instance.GetClock())) {
							if (GameSaveData.IsTournamentPt() &&
								!GameSaveData.IsTournamentLose()) {
								Debug.Log("既に次の大会が終わっている");

								// Moves the stored stage on; the flag later makes
								// InitTournamentData record a forfeit when the new bracket is
								// drawn.
								GameSaveData.SetNowTournamentType(GameSaveData.GetNowTournamentType() + 1, true);

								isAlreadyFinishNextTournament = true;
								startBtnType = StartBtnType.NEW_TOURNAMENT;
							} else {
								Debug.Log("新しい大会へ進める");

								// Not participating or already out: all stages are cleared and the
								// cycle restarts at the current clock.
								GameSaveData.ResetTournamentData(GameSaveData.TournamentType.MAX);
								GameSaveData.SetTournamentOpenDay(SingletonCustom<NiftyNetwork>.Instance.GetClock(), true);

								isPlayOpenProduction = false;
							}
						} else if (GameSaveData.IsTournamentLose()) {
							Debug.Log("敗退している");
							// Deferred to Resume so the dialog appears over the drawn bracket.
							isShowMessageNewTournament = true;
						} else {
							Debug.Log("次の大会へ進める");

							isPlayOpenProduction = false;
							// Moves on one stage; here a gap of just 1 day already means that
							// stage has finished.
							GameSaveData.SetNowTournamentType(GameSaveData.GetNowTournamentType() + 1, true);

							Debug.Log("参加日数 = " + (int)GameSaveData.GetNowTournamentType() + "日" + Environment.NewLine +
							"経過日数 = " + GameSaveData.CheckTournamentOpenElapsedDay(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日");
							if (GameSaveData.CheckTournamentOpenElapsedDay(SingletonCustom<NiftyNetwork>.Instance.GetClock()) - (int)GameSaveData.GetNowTournamentType() >= 1) {
								Debug.Log("既に次の大会が終わっている");
								isAlreadyFinishNextTournament = true;
								startBtnType = StartBtnType.LOSE;
							}
						}
					} else if (GameSaveData.IsTournamentLose()) {
						Debug.Log("敗退している");
						isShowMessageNewTournament = true;
					} else if (
						CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(2, 0, GameSaveData.TournamentType.MAX), 0, 1, true) &&
						GameSaveData.IsTournamentBattled(2, 0, GameSaveData.TournamentType.MAX)) {
						// Final recorded and already shown: the player holds the title and waits
						// for the next stage.
						Debug.Log("優勝している");
						isShowMessageNextTournament = true;
					} else {
						Debug.Log("大会中");
					}

					showTounamentType = GameSaveData.GetNowTournamentType();

					// イベント開始時の場合
					Debug.Log("イベント開始時の場合 : showTounamentType = " + showTounamentType + " : IsLoadTournamentOpponent = " + GameSaveData.IsLoadTournamentOpponent(showTounamentType));
					// A prefectural tournament with no bracket loaded yet plays the opening show and
					// the navigator, then goes to the team choice; the bracket is built on the way back.
					if (showTounamentType == GameSaveData.TournamentType.PREFECTURAL_COMPE && !GameSaveData.IsLoadTournamentOpponent(showTounamentType)) {
						ShowTouenamentName();
						isPlayOpenProduction = false;
						isStartRoulette = false;
						StartCoroutine(_ShowDescOpenTournament());
					} else {
						// 対戦相手が保存されていないなら再読み込みする
						if (showTounamentType != GameSaveData.TournamentType.PREFECTURAL_COMPE && !GameSaveData.CheckTournamentNeedOpponentData(GameSaveData.TournamentType.MAX)) {
							// Later stages need stored opponents, so they are refetched with
							// redraw when missing.
							FindRivalCompetition(true);
						} else {
							Resume();
						}

						// Tournament music that is already playing is only turned down; otherwise
						// it is started.
						if (SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TOURNAMENT)) {
							SingletonCustom<AudioManager>.Instance.BgmVolumeChange(AudioManager.BGM_VOLUME_MINI);
						} else {
							SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TOURNAMENT, true, 0.0f, AudioManager.BGM_VOLUME_MINI);
						}
					}
				}
			}
		});
	}

	/// <summary>
	/// Called when this layer closes; it returns to event select unless a native ad is showing.
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType) {
		if (!AdManager.Instance.IsShowNativeAd()) {
			ReturnScene();
		}
	}

	private void OpenLayer() {
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	/// <summary>
	/// Buttons respond only while this scene's close callback is the current one, meaning no other
	/// layer sits on top.
	/// </summary>
	private bool IsActive() {
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	private bool IsButtonActive() {
		return IsActive();
	}

	/// <summary>
	/// Captures the layout baselines once per component lifetime; the flag survives disable and
	/// re-enable.
	/// </summary>
	private void Init() {
		if (init) {
			return;
		}
		init = true;

		headLineBackWidth = headLineBack.DimensionsX;
		headLineBallDefPos = headLineBall.transform.localPosition;

	}

	/// <summary>
	/// Draws the bracket once per stage. It copies the eight TOURNAMENT schools, places them,
	/// writes them back in drawn order, saves the player's slot and the ranks, and sets up the
	/// roulettes. It returns true when it drew and false when the stage was already loaded.
	/// </summary>
	private bool InitTournamentData() {
		if (!GameSaveData.IsLoadTournamentOpponent(showTounamentType)) {
			Debug.Log("まだ対戦相手を読み込んでいない場合");
			// まだ対戦相手を読み込んでいない場合

			SchoolData.SetSchoolData(
				0, SchoolData.DataType.TOURNAMENT_OWN,
				0, SchoolData.DataType.TOURNAMENT, true
			);

			// The own team was just copied into TOURNAMENT slot 0, so source index 0 is always the
			// player. tournamentPtNoData maps each bracket slot to a source index.
			int[] tournamentPtNoData = new int[SchoolData.SCHOOL_MAX];
			List<int> subPrefectureNoList = new List<int>();
			List<int> mainPrefectureNoList = new List<int>();

			int subPrefectureNum = 0;

			// Copies each source school into its working entry, allocating it on first use; rank
			// starts at 0 for every entry.
			for (int n = 0; n < tournamentPtSchoolDataList.Length; n++) {
				if (tournamentPtSchoolDataList[n].schoolTeamData == null) {
					tournamentPtSchoolDataList[n].schoolTeamData = new SchoolData.SchoolTeamData();
				}

				tournamentPtSchoolDataList[n].schoolTeamData.Copy(
					SchoolData.GetSchoolData(n, SchoolData.DataType.TOURNAMENT), true);

				tournamentPtSchoolDataList[n].rank = 0;
			}

			// 県の被りが発生したら、順位が低い方をシード化する
			for (int n = 0; n < tournamentPtSchoolDataList.Length; n++) {
				if (tournamentPtSchoolDataList[n].rank == 1) {
					mainPrefectureNoList.Add(n);
				} else {
					tournamentPtSchoolDataList[n].rank = 0;
					subPrefectureNoList.Add(n);
					for (int m = n; m < tournamentPtSchoolDataList.Length; m++) {
						if (n == m) {
							continue;
						}
						if (tournamentPtSchoolDataList[n].schoolTeamData.prefectures ==
							tournamentPtSchoolDataList[m].schoolTeamData.prefectures) {
							tournamentPtSchoolDataList[m].rank = 1;
							subPrefectureNum++;
							break;
						}
					}
				}
			}

			// Prefecture clashes change the draw only in the regional stage; every other case
			// takes a plain shuffle.
			if (subPrefectureNum > 0 && GameSaveData.CheckNowTournamentType(GameSaveData.TournamentType.REGIONAL_COMPE)) {
				// 地区大会で県が被った場合、被らないように配置する
				int[] t;
				t = subPrefectureNoList.ToArray();
				t = Shuffle(t);
				subPrefectureNoList.Clear();
				subPrefectureNoList.AddRange(t);

				t = mainPrefectureNoList.ToArray();
				t = Shuffle(t);
				mainPrefectureNoList.Clear();
				mainPrefectureNoList.AddRange(t);

				// -1 marks an empty slot; CheckCanSelectedSchool stops scanning at the first one.
				for (int n = 0; n < tournamentPtNoData.Length; n++) {
					tournamentPtNoData[n] = -1;
				}

				// Fills pair k (slots 2k and 2k+1) for k = 0..3. It takes the last sub entrant
				// that fits, then a main partner, or else an earlier sub partner. The break at the
				// end stops after the first sub entrant placed for that pair.
				for (int limitMaxFor = 0; limitMaxFor < 4; limitMaxFor++) {
					for (int n1 = subPrefectureNoList.Count - 1; n1 >= 0; n1--) {
						if (CheckCanSelectedSchool(
							subPrefectureNoList[n1],
							tournamentPtNoData, limitMaxFor)) {
							tournamentPtNoData[limitMaxFor * 2] = subPrefectureNoList[n1];
							Debug.Log(tournamentPtNoData[limitMaxFor * 2] + "が");
							subPrefectureNoList.RemoveAt(n1);

							if (mainPrefectureNoList.Count > 0) {
								for (int m2 = mainPrefectureNoList.Count - 1; m2 >= 0; m2--) {
									if (CheckCanSelectedSchool(
										mainPrefectureNoList[m2],
										tournamentPtNoData, limitMaxFor)) {
										tournamentPtNoData[limitMaxFor * 2 + 1] = mainPrefectureNoList[m2];
										Debug.Log(mainPrefectureNoList[m2] + "と戦う");
										mainPrefectureNoList.RemoveAt(m2);
										break;
									}
								}
							}

							// A main partner was found, so the sub-list search is skipped.
							if (tournamentPtNoData[limitMaxFor * 2 + 1] != -1) {
								break;
							}

							for (int n2 = n1 - 1; n2 >= 0; n2--) {
								if (CheckCanSelectedSchool(
									subPrefectureNoList[n2],
									tournamentPtNoData, limitMaxFor)) {
									tournamentPtNoData[limitMaxFor * 2 + 1] = subPrefectureNoList[n2];
									Debug.Log(subPrefectureNoList[n2] + "と戦う");
									subPrefectureNoList.RemoveAt(n2);
									break;
								}
							}
							break;
						}
					}
				}

				// Random flips: each pair may swap sides, then the two halves of four may swap,
				// then the two pairs inside each half may swap. None of these moves splits the
				// checked group of four slots.
				for (int n = 0; n < tournamentPtNoData.Length / 2; n++) {
					// 50％で左右反転
					if (UnityEngine.Random.Range(0, 100) <= 50) {
						CalcManager.mCalcInt = tournamentPtNoData[n * 2];
						tournamentPtNoData[n * 2] = tournamentPtNoData[n * 2 + 1];
						tournamentPtNoData[n * 2 + 1] = CalcManager.mCalcInt;
					}
				}
				// ブロック1と2をひっくり返す

				if (UnityEngine.Random.Range(0, 100) <= 50) {
					int[] tempList = new int[SchoolData.SCHOOL_MAX / 2];
					tempList[0] = tournamentPtNoData[0];
					tempList[1] = tournamentPtNoData[1];
					tempList[2] = tournamentPtNoData[2];
					tempList[3] = tournamentPtNoData[3];
					tournamentPtNoData[0] = tournamentPtNoData[4];
					tournamentPtNoData[1] = tournamentPtNoData[5];
					tournamentPtNoData[2] = tournamentPtNoData[6];
					tournamentPtNoData[3] = tournamentPtNoData[7];
					tournamentPtNoData[4] = tempList[0];
					tournamentPtNoData[5] = tempList[1];
					tournamentPtNoData[6] = tempList[2];
					tournamentPtNoData[7] = tempList[3];
				}

				// 1Pブロック
				if (UnityEngine.Random.Range(0, 100) <= 50) {
					int[] tempList = new int[SchoolData.SCHOOL_MAX / 4];
					tempList[0] = tournamentPtNoData[0];
					tempList[1] = tournamentPtNoData[1];
					tournamentPtNoData[0] = tournamentPtNoData[2];
					tournamentPtNoData[1] = tournamentPtNoData[3];
					tournamentPtNoData[2] = tempList[0];
					tournamentPtNoData[3] = tempList[1];
				}

				// 2Pブロック
				if (UnityEngine.Random.Range(0, 100) <= 50) {
					int[] tempList = new int[SchoolData.SCHOOL_MAX / 4];
					tempList[0] = tournamentPtNoData[4];
					tempList[1] = tournamentPtNoData[5];
					tournamentPtNoData[4] = tournamentPtNoData[6];
					tournamentPtNoData[5] = tournamentPtNoData[7];
					tournamentPtNoData[6] = tempList[0];
					tournamentPtNoData[7] = tempList[1];
				}

			} else {
				// No clash, or not the regional stage: identity order 0..7, shuffled.
				for (int n = 0; n < tournamentPtNoData.Length; n++) {
					tournamentPtNoData[n] = n;
				}

				tournamentPtNoData = Shuffle(tournamentPtNoData);
			}

			// Writes the schools in drawn order. Example: if tournamentPtNoData[5] is 0, the
			// player's school sits in slot 5, and both TournamentPtNo and mySchoolPtNo become 5.
			schoolNameList.Clear();
			for (int n = 0; n < SchoolData.SCHOOL_MAX; n++) {
				SchoolData.SetSchoolData(
					tournamentPtSchoolDataList[tournamentPtNoData[n]].schoolTeamData,
					n, SchoolData.DataType.TOURNAMENT, true);

				if (tournamentPtNoData[n] == 0) {
					TournamentPtNo = n;
				}

				PlayerPrefs.SetInt(PREF_SCHOOL_RANK + n, tournamentPtSchoolDataList[tournamentPtNoData[n]].rank);

				schoolNameList.Add(SchoolData.GetSchoolData(n, SchoolData.DataType.TOURNAMENT).schoolName);
				if (tournamentPtNoData[n] == 0) {
					mySchoolPtNo = n;
				}
			}

			// Roulette pool of slot numbers 0..SCHOOL_MAX-1, kept parallel to schoolNameList.
			schoolNoList.Clear();
			for (int n = 0; n < SchoolData.SCHOOL_MAX; n++) {
				schoolNoList.Add(n);
			}

			// After a loss no slot should show as the player's; SCHOOL_MAX lies past slots
			// 0..SCHOOL_MAX-1.
			if (GameSaveData.IsTournamentLose()) {
				mySchoolPtNo = SchoolData.SCHOOL_MAX;
			}
			// Saving the slot and the loaded flag makes later visits skip this draw.
			GameSaveData.SetTournamentPtNo(mySchoolPtNo, showTounamentType, true);
			GameSaveData.SetLoadTournamentOpponent(true, showTounamentType);

			// Each plate starts its roulette on its own name; the third value grows by 2 per slot
			// (5, 7, 9...).
			for (int n = 0; n < schoolData.Length; n++) {
				schoolData[n].SetRouletteData(n, schoolNameList[n], 5 + n * 2, schoolNameList.ToArray(), schoolNoList.ToArray());
			}

			// If the stage has already ended, the forfeit is recorded now and the mode falls back
			// to LOSE unless the date logic chose another; otherwise the opening and the roulettes
			// play.
			if (isAlreadyFinishNextTournament) {
				Battlefield();

				if (startBtnType == StartBtnType.MAX) {
					startBtnType = StartBtnType.LOSE;
				}
			} else {
				StartCoroutine(_ShowDescOpenTournament(false));
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns false when school _no shares a prefecture with any filled slot in pairs
	/// 0.._nowIndex; pairs 2 and 3 always pass. Example: _nowIndex 1 scans slots 0-3 and returns
	/// true at the first -1.
	/// </summary>
	private bool CheckCanSelectedSchool(int _no, int[] _list, int _nowIndex) {
		if (_nowIndex * 2 >= 4) {
			return true;
		}

		for (int n = 0; n < (_nowIndex + 1) * 2; n++) {
			if (_list[n] == -1) {
				return true;
			}
			if (tournamentPtSchoolDataList[_no].schoolTeamData.prefectures ==
				tournamentPtSchoolDataList[_list[n]].schoolTeamData.prefectures) {
				Debug.Log("都道府県が同じ : [" + _no + "] " +
					OnlineUserData.AddressList[tournamentPtSchoolDataList[_no].schoolTeamData.prefectures]+
					" : _list[" + n + "] = " + OnlineUserData.AddressList[tournamentPtSchoolDataList[_list[n]].schoolTeamData.prefectures]);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Redraws the screen from saved data: title, bracket draw if needed, plates, results, button
	/// mode and any pending notice. Opponent data must already be in the TOURNAMENT slots.
	/// </summary>
	private void Resume() {
		navigatorBack.gameObject.SetActive(false);

		// 保存されている最新のトーナメントの種類を代入
		showTounamentType = GameSaveData.GetNowTournamentType();

		ShowTouenamentName();

		// Both branches fill the plates the same way and differ only in the flag passed after the
		// player-slot test.
		if (InitTournamentData()) {
			for (int n = 0; n < schoolData.Length; n++) {
				schoolData[n].SetData(n, SchoolData.GetSchoolName(n, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT),
					SchoolData.GetPrefectures(n, SchoolData.DataType.TOURNAMENT),
					PlayerPrefs.GetInt(PREF_SCHOOL_RANK + n, 0),
					(_no) => ClickSchoolBtn(_no),
					(_name) => OnStopRouletteSchoolName(_name),
					n == GameSaveData.GetTournamentPtNo(showTounamentType),
					!isAlreadyFinishNextTournament, GameSaveData.GetNowTournamentType());
			}
		} else {
			for (int n = 0; n < schoolData.Length; n++) {
				schoolData[n].SetData(n, SchoolData.GetSchoolName(n, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT),
				SchoolData.GetPrefectures(n, SchoolData.DataType.TOURNAMENT),
				PlayerPrefs.GetInt(PREF_SCHOOL_RANK + n, 0),
				(_no) => ClickSchoolBtn(_no),
				(_name) => OnStopRouletteSchoolName(_name),
				n == GameSaveData.GetTournamentPtNo(showTounamentType), false, GameSaveData.GetNowTournamentType());
			}
		}
		
		// Must run after the plates are set up, since processing results calls Lose on them.
		UpdateTouenamentData();

		// Line and lose animations start one second later.
		Invoke(nameof(StartBattleResultAnimation), 1.0f);

		// Runs after the results are processed, because UpdateTouenamentData can change the lose
		// flag and startBtnType.
		CheckShowStartBtn();

		// メッセージ表示
		if (isShowMessageNewTournament) {
			// Cleared before showing, so a later Resume does not repeat the dialog.
			isShowMessageNewTournament = false;
			ShowMessageNewTournament();
		}

		if (isShowMessageNextTournament) {
			isShowMessageNextTournament = false;
			ShowMessageNextTournament();
		}


	}

	/// <summary>
	/// Opening sequence: the title production if not yet played, then the navigator until a tap,
	/// then either team selection or the roulettes.
	/// </summary>
	private IEnumerator _ShowDescOpenTournament(bool _showNavigator = false) {
		if ((!isPlayOpenProduction)) {
			isPlayOpenProduction = true;
			openProduction.Play(0.0f, headLineText.text, (int)showTounamentType,false);

			while (openProduction.IsPlay()) {
				yield return null;
			}
		}

		if (isShowStartNavigater) {
			navigatorBack.ColorA = 0.0f;
			navigatorBack.gameObject.SetActive(true);
			SingletonCustom<AudioManager>.Instance.BgmVolumeChange(AudioManager.BGM_VOLUME_MINI / 2);

			// Fade returns its duration, so the wait matches the fade.
			yield return new WaitForSeconds(Fade(navigatorBack, 0.5f));

			SingletonCustom<CharacterManager>.Instance.Show(0, navigatorAnchor.position,
				 CharacterManager.FaceType.SP_1, 1.0f, true, 0.5f,
				SchoolData.GetUniformNo(0, SchoolData.DataType.TOURNAMENT_OWN));
			// Picks a random start line; GetWordData then returns it for both the text and the
			// voice.
			TournamentManagerWordList.GetRandomTournamentStart();
			SingletonCustom<CharacterManager>.Instance.ShowWord(TournamentManagerWordList.GetWordData().word);
			SingletonCustom<AudioManager>.Instance.VoicePlay(TournamentManagerWordList.GetWordData().voice);
			yield return new WaitForSeconds(1.5f);
			// After the 1.5 s pause, waits for a touch-down before going on.
			while (!SingletonCustom<TouchManager>.Instance.CheckTouchDown(0)) {
				yield return null;
			}
		}

		// The flag is restored to its default before leaving for team selection.
		if (!isStartRoulette) {
			isStartRoulette = true;
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT);
		} else {
			SingletonCustom<CharacterManager>.Instance.Hide(0.0f, true, 0.5f);
			SingletonCustom<CharacterManager>.Instance.HideWord();

			SingletonCustom<AudioManager>.Instance.BgmVolumeChange(AudioManager.BGM_VOLUME_MINI);

			yield return new WaitForSeconds(Fade(navigatorBack, 0.0f));

			StartCoroutine(_CheckStopSchoolNameRoulette());
		}
	}

	/// <summary>
	/// Victory quote after a won match: fades the navigator in after _delay, waits for any review
	/// dialog to close and then for a tap, then fades out and hides the back plate.
	/// </summary>
	private IEnumerator _ShowNavigatorQuoteWin(float _delay) {

		navigatorBack.ColorA = 0.0f;
		navigatorBack.gameObject.SetActive(true);

		yield return new WaitForSeconds(_delay);
		SingletonCustom<AudioManager>.Instance.BgmVolumeChange(AudioManager.BGM_VOLUME_MINI / 2);

		yield return new WaitForSeconds(Fade(navigatorBack, 0.5f));

		SingletonCustom<CharacterManager>.Instance.Show(0, navigatorAnchor.position,
			 CharacterManager.FaceType.SP_1, 1.0f, true, 0.5f,
			SchoolData.GetUniformNo(0, SchoolData.DataType.TOURNAMENT_OWN));
		TournamentManagerWordList.GetRandomWin();
		SingletonCustom<CharacterManager>.Instance.ShowWord(TournamentManagerWordList.GetWordData().word);
		SingletonCustom<AudioManager>.Instance.VoicePlay(TournamentManagerWordList.GetWordData().voice);

		yield return new WaitForSeconds(1.5f);

		if (ReviewDialog.IsOpen()) {
			while (ReviewDialog.IsOpen()) {
				yield return null;
			}
		}

		while (!SingletonCustom<TouchManager>.Instance.CheckTouchDown(0)) {
			yield return null;
		}

		SingletonCustom<CharacterManager>.Instance.Hide(0.0f, true, 0.5f);
		SingletonCustom<CharacterManager>.Instance.HideWord();

		SingletonCustom<AudioManager>.Instance.BgmVolumeChange(AudioManager.BGM_VOLUME_MINI);

		yield return new WaitForSeconds(Fade(navigatorBack, 0.0f));

		navigatorBack.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts every roulette after 0.5 s and polls each frame until none is spinning, then hides
	/// the navigator plate.
	/// </summary>
	private IEnumerator _CheckStopSchoolNameRoulette() {
		yield return new WaitForSeconds(0.5f);
		for (int n = 0; n < schoolData.Length; n++) {
			schoolData[n].StartRoulette();
		}

		bool stopRoulette = false;
		do {
			stopRoulette = true;
			// Yields one frame whenever any plate is still spinning; the outer loop then rechecks
			// every plate.
			for (int n = 0; n < schoolData.Length; n++) {
				if (schoolData[n].IsRouletteAnimation()) {
					stopRoulette = false;
					yield return null;
					break;
				}
			}
		} while (!stopRoulette);

		navigatorBack.gameObject.SetActive(false);
	}

	public IEnumerator _PlayVictoryTextEffect(float _delay) {
		yield return new WaitForSeconds(_delay);
		victoryTextEffect.Play();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_1);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SLIDE_IN);
	}

	/// <summary>
	/// Sets the title text, stretches the name plate for long names and picks the stage art.
	/// </summary>
	private void ShowTouenamentName() {
		headLineText.text = CheckTournamentName(showTounamentType);
		if (headLineText.text.Length >= 4) {
			// Names of four characters or fewer keep the base width. Example: 7 characters at font
			// size 10 add (7-4)*1 = 3 to the width and move the ball 1.5 to the left.
			CalcManager.mCalcFloat = (headLineText.text.Length - 4) * (headLineText.fontSize * 0.1f);
			headLineBack.DimensionsX = headLineBackWidth + CalcManager.mCalcFloat;
			headLineBall.SetLocalPositionX(headLineBallDefPos.x - CalcManager.mCalcFloat * 0.5f);
		}

		// The background sprite name ends with the stage's int value; the headline plate picks
		// from three sprites, with the prefectural one as fallback.
		backGround.SetSprite("online_background_" + ((int)showTounamentType));
		string spriteNo = "03";
		switch (showTounamentType) {
			case GameSaveData.TournamentType.PREFECTURAL_COMPE:
				spriteNo = "03";
				break;
			case GameSaveData.TournamentType.REGIONAL_COMPE:
				spriteNo = "45";
				break;
			case GameSaveData.TournamentType.NATIONAL_COMPE:
				spriteNo = "46";
				break;
			default:
				spriteNo = "03";
				break;
		}
		headlineBack.SetSprite("underlay" + spriteNo);
	}

	/// <summary>
	/// Rebuilds the winners round by round from saved results. Matches already shown are drawn
	/// without animation; a newly recorded player match is processed once (loss, title or moving
	/// on), marked as shown and animated; CPU matches are simulated once the player's round has a
	/// result or the player is out; undecided matches are skipped.
	/// </summary>
	private void UpdateTouenamentData() {
		tournamentSchoolList.Clear();
		tournamentSchoolList.Add(new int[8]);

		tournamentLineAnimaDelay = 0.0f;

		for (int n = 0; n < tournamentSchoolList[0].Length; n++) {
			tournamentSchoolList[0][n] = n;
		}

		for (int y = 0; y < tournamentLineList.Count; y++) {
			// Row sizes: round 0 gives 4, round 1 gives 2, round 2 gives 8/6 = 1.
			tournamentSchoolList.Add(new int[8 / ((y + 1) * 2)]);
			for (int n = 0; n < tournamentSchoolList[tournamentSchoolList.Count-1].Length; n++) {
				tournamentSchoolList[tournamentSchoolList.Count-1][n] = -1;
			}

			for (int x = 0; x < tournamentLineList[y].line.Length; x++) {
				if (GameSaveData.IsTournamentBattled(y, x, showTounamentType)) {
					winSchoolNo = GameSaveData.GetTournamentBattleResult(y, x, GameSaveData.TournamentType.MAX);

					// If side 1 wins match x of round y, the winner is row[y][2x+1] and the loser
					// is the other side, (1+1)%2 = 0.
					tournamentSchoolList[y + 1][x] = tournamentSchoolList[y][x * 2 + winSchoolNo];
					schoolData[tournamentSchoolList[y][x * 2 + (winSchoolNo + 1) % 2]].Lose(false);

					tournamentLineList[y].line[x].SetData(
						GameSaveData.GetTournamentResultPoint(0, y, x, showTounamentType),
						GameSaveData.GetTournamentResultPoint(1, y, x, showTounamentType),
						false,
						tournamentSchoolList[y + 1][x] == GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX) ,
						0.0f
						);
					tournamentLineAnimaDelay = 0.0f;
				} else {
					// A result in 0..1 that has not been shown yet is the player's newly played
					// match.
					if (
						CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(y, x, showTounamentType), 0, 1, true)
						) {
						winSchoolNo = GameSaveData.GetTournamentBattleResult(y, x, GameSaveData.TournamentType.MAX);

						// The winner is not the player, so the player is out.
						if (tournamentSchoolList[y][x * 2 + winSchoolNo] != GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX)) {
							Debug.Log("敗退");
							loseProduction.SetData(y + 1,x + 1,
							SchoolData.GetSchoolName(GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX),
							SchoolData.SchoolNameType.NORMAL,
							SchoolData.DataType.TOURNAMENT)
							);

							GameSaveData.SetTournamentLose(true);
							GameSaveData.SetTournamentPt(false);

							// Clears win streaks from the national stage down to the current one,
							// inclusive.
							for (int n = (int)GameSaveData.TournamentType.NATIONAL_COMPE; n >= (int)GameSaveData.TournamentType.PREFECTURAL_COMPE; n--) {
								if (n < (int)showTounamentType) {
									break;
								}

								Debug.Log(n + " : 連勝データ初期化");
								GameSaveData.ResetTournamentContinuityVictoryNum((GameSaveData.TournamentType)n);
							}

							// Releases every own team from tournament use.
							for (int n = 0; n < SchoolData.USE_TOURNAMENT_DATA_MAX; n++) {
								SchoolData.SetIsUseTournament(n, false, SchoolData.DataType.OWN, true);
							}
						} else if (GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX) == NEED_SET_COUNT_WIN) {
							// The battle count is 2 at the final (rounds 0, 1, 2), so the player
							// has just won the title.
							Debug.Log("優勝");
							StartCoroutine(_PlayVictoryTextEffect(3.0f));
							GameSaveData.AddTournamentVictoryNum(1, showTounamentType);
							GameSaveData.AddTournamentContinuityVictoryNum(1, showTounamentType, true);

							victoryProduction.Play(4.5f, headLineText.text, () => {
								ShowMessageNextTournament();
							});

							// National title: grants the first key copied from the item reward
							// table, plus every tournament uniform whose win requirement is met
							// and that is not yet owned.
							if (showTounamentType == GameSaveData.TournamentType.NATIONAL_COMPE) {
								int[] reward_list = new int[GameDataParams.ITEM_REWORD_UNLOCK_DESC.Count];
								GameDataParams.ITEM_REWORD_UNLOCK_DESC.Keys.CopyTo(reward_list, 0);
								GameSaveData.AddItemHaveNum(reward_list[0], 1, true);

								GameSaveData.SetTournamentPt(false);

								int[] uniform_list = new int[GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM.Count];
								GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM.Keys.CopyTo(uniform_list, 0);
								for (int n = 0; n < uniform_list.Length; n++) {

									if (GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.NATIONAL_COMPE)
										 >= GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM[uniform_list[n]]) {
										if (GameSaveData.GetUniformHaveNum(uniform_list[n]) == 0) {
											GameSaveData.AddUniformHaveNum(uniform_list[n], 1, true);
										}
									}
								}
							}
							// Point reward indexed by stage.
							GameSaveData.AddHavePoint(TournamentRewardDialog.REWARD_POINT[(int)showTounamentType], true);

							// 優勝なので、対戦相手が明確なので保存しておく
							if (showTounamentType == GameSaveData.TournamentType.PREFECTURAL_COMPE) {
								// Prefectural final: copies the opponent, on the side opposite the
								// player's bench number, into TOURNAMENT slot SCHOOL_MAX.
								SchoolData.SetSchoolData(
									tournamentSchoolList[y][x * 2 + (1 - GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX))],
									SchoolData.DataType.TOURNAMENT, SchoolData.SCHOOL_MAX, SchoolData.DataType.TOURNAMENT, true);

								Debug.Log("決勝戦の相手を保存 : " +
									SchoolData.GetPrefectures(SchoolData.SCHOOL_MAX, SchoolData.DataType.TOURNAMENT) + "県の" +
 									SchoolData.GetSchoolName(SchoolData.SCHOOL_MAX, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT));

							}

							// The stage after this one already ended, so the title also ends the
							// run. Only streaks above the current stage are reset (the test is
							// <=), and the button depends on whether a new cycle has begun.
							if (isAlreadyFinishNextTournament) {
								Debug.Log("既に次の大会が終わっている");
								GameSaveData.SetTournamentLose(true);
								GameSaveData.SetTournamentPt(false);

								for (int n = (int)GameSaveData.TournamentType.NATIONAL_COMPE; n >= (int)GameSaveData.TournamentType.PREFECTURAL_COMPE; n--) {

									if (n <= (int)showTounamentType) {
										break;
									}
									GameSaveData.ResetTournamentContinuityVictoryNum((GameSaveData.TournamentType)n);
								}

								for (int n = 0; n < SchoolData.USE_TOURNAMENT_DATA_MAX; n++) {
									SchoolData.SetIsUseTournament(n, false, SchoolData.DataType.OWN, true);
								}

								if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) <= 0) {
									startBtnType = StartBtnType.NEW_TOURNAMENT;
								} else {
									startBtnType = StartBtnType.LOSE;
								}
							}

						} else {
							// A won match before the final: plays the quote and moves the battle
							// count on.
							if (!GameSaveData.IsTournamentLose()) {
								// The quote waits 4.2 s after round 0 and 3.2 s after later
								// rounds.
								StartCoroutine(_ShowNavigatorQuoteWin( y == 0 ? 4.2f : 3.2f));
								GameSaveData.AddTournamentBattleNum(GameSaveData.TournamentType.MAX, 1);
							}
						}

						Debug.Log(GameSaveData.GetTournamentResultPoint(0, y, x, showTounamentType) + " - " +
							GameSaveData.GetTournamentResultPoint(1, y, x, showTounamentType));

						tournamentLineList[y].line[x].SetData(
							GameSaveData.GetTournamentResultPoint(0, y, x, showTounamentType),
							GameSaveData.GetTournamentResultPoint(1, y, x, showTounamentType),
							true,
							tournamentSchoolList[y][x * 2 + winSchoolNo] == GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX),
							tournamentLineAnimaDelay
						);
					} else if (
						CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(y, -1, showTounamentType), 0, 1, true) ||
						GameSaveData.IsTournamentLose()) {
						// CPU match, run when this round's player match has a result (index -1) or
						// the player is out. A win rate below 0 becomes a random value in 0..0.8.
						settingPointSeed[0] = SchoolData.GetWinningPercentage(tournamentSchoolList[y][x * 2 + 0], SchoolData.DataType.TOURNAMENT);
						if (settingPointSeed[0] < 0.0f) {
							settingPointSeed[0] = UnityEngine.Random.Range(0.0f, 0.8f);
						}
						settingPointSeed[1] = SchoolData.GetWinningPercentage(tournamentSchoolList[y][x * 2 + 1], SchoolData.DataType.TOURNAMENT);
						if (settingPointSeed[1] < 0.0f) {
							settingPointSeed[1] = UnityEngine.Random.Range(0.0f, 0.8f);
						}
						settingPoints = CalcResultPoints(settingPointSeed[0], settingPointSeed[1]);
						// Stored as decided; the battled flag is set below.
						GameSaveData.SetTournamentBattleResult(
							settingPoints[0],
							settingPoints[1],
							y, x, showTounamentType, false, true
						);

						tournamentLineList[y].line[x].SetData(
							GameSaveData.GetTournamentResultPoint(0, y, x, showTounamentType),
							GameSaveData.GetTournamentResultPoint(1, y, x, showTounamentType),
							true,
							false,
							tournamentLineAnimaDelay
						);
					} else {
						// Undecided: skipped, so it is neither marked as shown nor moved on.
						continue;
					}
	
					// Set once per match, so the side effects above run only on the first visit.
					GameSaveData.SetTournamentBattled(true, y, x, showTounamentType);

					winSchoolNo = GameSaveData.GetTournamentBattleResult(y, x, GameSaveData.TournamentType.MAX);
					tournamentSchoolList[y + 1][x] = tournamentSchoolList[y][x * 2 + winSchoolNo];
					// The loser's plate animates after the queued delay.
					schoolData[tournamentSchoolList[y][x * 2 + (winSchoolNo + 1) % 2]].Lose(true, tournamentLineAnimaDelay);

					// After the last match of a round the delay grows (3.2 s after round 0, 2.2 s
					// after later rounds), so the next round animates after this one.
					if (x == tournamentLineList[y].line.Length - 1) {
						if (y == 0) {
							tournamentLineAnimaDelay += 3.2f;
						} else {
							tournamentLineAnimaDelay += 2.2f;
						}
					}
				}
			}
		}


		// Called on every rebuild with the total delay plus 1 s; its callback opens the wait
		// notice.
		loseProduction.Play(tournamentLineAnimaDelay + 1.0f, () => {
			ShowMessageNewTournament();
		});
	}

	/// <summary>
	/// Simulates a best-of-three match. For each set, Range(-p0, p1) below 0 gives the set to side
	/// 0, so side 0 wins a set with chance p0/(p0+p1); for example p0 = 0.6 and p1 = 0.2 give 0.75.
	/// When both are 0 the range yields 0, so side 1 takes every set. Possible scores: 2-0, 2-1,
	/// 1-2, 0-2.
	/// </summary>
	private int[] CalcResultPoints(float winningPer0, float winningPer1) {
		int[] points = new int[NEED_SET_COUNT_WIN];

		while (points[0] < NEED_SET_COUNT_WIN && points[1] < NEED_SET_COUNT_WIN) {
			if (UnityEngine.Random.Range(-winningPer0, winningPer1) < 0.0f) {
				points[0]++;
			} else {
				points[1]++;
			}
		}
		Debug.Log(points[0] + "-" + points[1]);

		return points;
	}

	/// <summary>
	/// Takes the landed name out of both pools and hands the smaller pools to every plate. The
	/// index is found before removal so the lists stay aligned, and duplicate names resolve to the
	/// first match in both.
	/// </summary>
	private void OnStopRouletteSchoolName(string _stopSchoolName) {
		schoolNoList.RemoveAt(schoolNameList.IndexOf(_stopSchoolName));
		schoolNameList.Remove(_stopSchoolName);
		for (int n = 0; n < schoolData.Length; n++) {
			schoolData[n].SetRouletteNameList(schoolNoList.ToArray(), schoolNameList.ToArray());
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SWITCH, false, 0.0f, 1.0f, 0.75f);
	}

	/// <summary>
	/// Chooses the label and mode by priority: a moving-on mode already set, then a loss, then a
	/// recorded final, then a pending rematch, else start.
	/// </summary>
	private void CheckShowStartBtn() {
		if (startBtnType == StartBtnType.NEW_TOURNAMENT || startBtnType == StartBtnType.NEXT_TOURNAMENT) {
			// 新しい大会に進む場合
			startBtnText.SetSprite("font_next_tournament");
		} else if (GameSaveData.IsTournamentLose()) {
			startBtnText.SetSprite("font_notice");
			startBtnType = StartBtnType.LOSE;
			Debug.Log("敗退");
		} else if (CalcManager.CheckRange(GameSaveData.GetTournamentBattleResult(2, -1, showTounamentType), 0, 1, true)) {
			// 決勝戦を戦った場合
			startBtnText.SetSprite("font_notice");
			startBtnType = StartBtnType.VICTORY;
			Debug.Log("決勝戦を戦った場合");
		} else if (GameSaveData.GetTournamentBattleResult(-1, -1, showTounamentType) == NEED_SET_COUNT_WIN) {
			// 試合結果が2勝いている場合 = 途中から復活してくると思われる
			startBtnText.SetSprite("font_rematch");
			startBtnType = StartBtnType.RESUME_GAME;
		} else {
			startBtnText.SetSprite("font_start");
			startBtnType = StartBtnType.START_GAME;
		}
	}

	/// <summary>
	/// Runs one second after Resume: starts every line and lose animation and blocks touches until
	/// all lines finish.
	/// </summary>
	private void StartBattleResultAnimation() {
		for (int y = 0; y < tournamentLineList.Count; y++) {
			for (int x = 0; x < tournamentLineList[y].line.Length; x++) {
				tournamentLineList[y].line[x].StartLineAnimation();
			}
		}

		block.SetActive(true);
		StartCoroutine(_HideLineAniTouchBlock());

		for (int n = 0; n < schoolData.Length; n++) {
			schoolData[n].StartLoseAnimation();
		}
	}

	/// <summary>
	/// Polls once per frame and keeps the block up until every line reports complete.
	/// </summary>
	private IEnumerator _HideLineAniTouchBlock() {
		bool isFinishLineAni = true;

		do {
			isFinishLineAni = true;
			for (int y = 0; y < tournamentLineList.Count; y++) {
				for (int x = 0; x < tournamentLineList[y].line.Length; x++) {
					if (!tournamentLineList[y].line[x].IsComp()) {
						isFinishLineAni = false;
					}
				}
			}
			yield return null;
		} while (!isFinishLineAni);

		block.SetActive(false);
	}

	/// <summary>
	/// Opens the detail dialog for the school in slot _no.
	/// </summary>
	public void ClickSchoolBtn(int _no) {
		if (!IsButtonActive()) {
			return;
		}

		CAC.SDD.OpenDialog(_no, SchoolData.DataType.TOURNAMENT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private void ReturnScene() {
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT);
	}

	/// <summary>
	/// Acts on startBtnType: reloads this scene to move on, shows a notice, or configures and
	/// launches the player's next match.
	/// </summary>
	public void ClickStartBtn() {
		if (!IsButtonActive()) {
			return;
		}

		switch (startBtnType) {
			case StartBtnType.NEXT_TOURNAMENT:
			case StartBtnType.NEW_TOURNAMENT:
				SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT);
				break;
			case StartBtnType.LOSE:
				ShowMessageNewTournament();

				break;
			case StartBtnType.VICTORY:
				ShowMessageNextTournament();
				break;
			case StartBtnType.START_GAME:
			case StartBtnType.RESUME_GAME:
				GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);

				// 大会は3本勝負
				GameSaveData.SetSelectSetNumIndex(1, GameSaveData.MainGameMode.MAX);
				GameSaveData.SetSelectPointIndex(0, GameSaveData.MainGameMode.MAX);

				// The bench number is stored before the opponent lookup below, which also depends
				// on it.
				GameSaveData.SetTournamentBenchNo(GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX));

				Debug.Log("第" + (int)(GameSaveData.GetTournamentPtNo(GameSaveData.GetNowTournamentType()) /
					Mathf.Pow(2, GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX) + 1)) + "試合");
				Debug.Log("バトル回数 = " + GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX));
				Debug.Log("参加番号 = " + GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX));
				Debug.Log("学校番号 = " +
					((int)(GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX) /
					Mathf.Pow(2, GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX))) + 1 -
					GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX) *2));

				// Opponent slot in the current round's row: floor(ptNo / 2^round) + 1 - 2*bench.
				// Example: player slot 5, round 0, bench 1 gives 5 + 1 - 2 = 4; in round 1 with
				// bench 0, (int)2.5 = 2 and 2 + 1 = 3. mCalcInt keeps this index for the name
				// lookup in battleStartProduction.Play.
				CalcManager.mCalcInt =
					tournamentSchoolList[GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX)]
					[(int)(GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX) /
					Mathf.Pow(2, GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX))) + 1 - 
					GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX) * 2];

				// Copies the opponent into BATTLE_OPPONENT slot 0 for the match scene.
				SchoolData.SetSchoolData(
					CalcManager.mCalcInt, SchoolData.DataType.TOURNAMENT,
					0, SchoolData.DataType.BATTLE_OPPONENT, false);

				winningPercentage = SchoolData.GetWinningPercentage(0, SchoolData.DataType.BATTLE_OPPONENT);
				// 戦績なし（負の値）は上のシミュレーションと同じく0～0.8の乱数
				if (winningPercentage < 0.0f) {
					winningPercentage = UnityEngine.Random.Range(0.0f, 0.8f);
				}


				// The first visit picks 0 or 1 at random, since integer Range excludes its upper
				// bound.
				int selectStage = PlayerPrefs.GetInt(PREF_TOURNAMENT_SELECT_STAGE, UnityEngine.Random.Range(0, 2));
				// Each stage fixes the match settings, an area pair and a CPU tier. Prefectural
				// uses areas 0/1, galleries 0..1 and win-rate tiers >= 0.8 strong, >= 0.5 common,
				// else weak. Example: a win rate of 0.6 gives common here, common in the regional
				// stage and strong in the national stage.
				switch (showTounamentType) {
					case GameSaveData.TournamentType.PREFECTURAL_COMPE:
						// ラウンド数
						GameSaveData.SetSelectSwimmersNumIndex(1, GameSaveData.MainGameMode.MAX);
						// 抽選する競技
						GameSaveData.SetSelectEventIndex(4, GameSaveData.MainGameMode.MAX);
						// プールの大きさ
						GameSaveData.SetSelectPoolSizeIndex(0, GameSaveData.MainGameMode.MAX);
						// 泳ぐ距離
						GameSaveData.SetSelectSwimmingDistanceIndex(1, GameSaveData.MainGameMode.MAX);

						// キャラの立ち位置を選択
						if (selectStage == 0) {
							// ブロックの:プール北側
							GameSaveData.SetSelectArea(0, GameSaveData.MainGameMode.MAX);
						} else {
							// ブロックの:プール南側
							GameSaveData.SetSelectArea(1, GameSaveData.MainGameMode.MAX);
						}
						// CPUの強さ
						if (winningPercentage >= 0.8f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.STRONG, true);
						} else if (winningPercentage >= 0.5f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.COMMON, true);
						} else {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.WEAK, true);
						}

						// 使用するギャラリー
						GameSaveData.SetSelectBallNo(UnityEngine.Random.Range(0, 2), GameSaveData.MAIN_GAME_GALLARY_NUM, true);
						
						break;
					// Regional: areas 2/3, galleries 2..5, tier limits 0.7 and 0.3.
					case GameSaveData.TournamentType.REGIONAL_COMPE:
						// ラウンド数
						GameSaveData.SetSelectSwimmersNumIndex(1, GameSaveData.MainGameMode.MAX);
						// 抽選する競技
						GameSaveData.SetSelectEventIndex(4, GameSaveData.MainGameMode.MAX);
						// プールの大きさ
						GameSaveData.SetSelectPoolSizeIndex(0, GameSaveData.MainGameMode.MAX);
						// 泳ぐ距離
						GameSaveData.SetSelectSwimmingDistanceIndex(1, GameSaveData.MainGameMode.MAX);

						// キャラの立ち位置を選択
						if (selectStage == 0) {
							// ブロックの:プール北側
							GameSaveData.SetSelectArea(2, GameSaveData.MainGameMode.MAX);
						} else {
							// ブロックの:プール南側
							GameSaveData.SetSelectArea(3, GameSaveData.MainGameMode.MAX);
						}
						// CPUの強さ
						if (winningPercentage >= 0.7f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.STRONG, true);
						}else if (winningPercentage >= 0.3f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.COMMON, true);
						} else {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.WEAK, true);
						}
						
						// 使用するギャラリー
						GameSaveData.SetSelectBallNo(UnityEngine.Random.Range(2, 6), GameSaveData.MAIN_GAME_GALLARY_NUM, true);

						break;
					// National: larger pool and distance indices, areas 4/5, galleries 6..7, and
					// the same limits as regional, one tier higher.
					case GameSaveData.TournamentType.NATIONAL_COMPE:
						// ラウンド数
						GameSaveData.SetSelectSwimmersNumIndex(1, GameSaveData.MainGameMode.MAX);
						// 抽選する競技
						GameSaveData.SetSelectEventIndex(4, GameSaveData.MainGameMode.MAX);
						// プールの大きさ
						GameSaveData.SetSelectPoolSizeIndex(1, GameSaveData.MainGameMode.MAX);
						// 泳ぐ距離
						GameSaveData.SetSelectSwimmingDistanceIndex(2, GameSaveData.MainGameMode.MAX);
						// キャラの立ち位置を選択
						if (selectStage == 0) {
							// ブロックの:プール北側
							GameSaveData.SetSelectArea(4, GameSaveData.MainGameMode.MAX);
						} else {
							// ブロックの:プール南側
							GameSaveData.SetSelectArea(5, GameSaveData.MainGameMode.MAX);
						}
						// CPUの強さ
						if(winningPercentage >= 0.7f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.VERY_STRONG, true);
						} else if(winningPercentage >= 0.3f) {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.STRONG, true);
						} else {
							GameSaveData.SetCpuStrength(GameDataParams.AiStrength.COMMON, true);
						}
						
						// 使用するギャラリー
						GameSaveData.SetSelectBallNo(UnityEngine.Random.Range(6, 8), GameSaveData.MAIN_GAME_GALLARY_NUM, true);
						break;
				}

				// Stores the opposite side, so the next match uses the other area.
				PlayerPrefs.SetInt(PREF_TOURNAMENT_SELECT_STAGE, selectStage == 0 ? 1 : 0);

				// CPU tactics come from the opponent's record.
				GameSaveData.SetCpuTacticsType((GameDataParams.AiTacticsType)
					SchoolData.GetTacticsType(0, SchoolData.DataType.BATTLE_OPPONENT));

				// The player's name is shown on the side given by the bench number; the end
				// callback shows a native ad and loads the match.
				battleStartProduction.Play(
					GameSaveData.GetTournamentBattleNum(showTounamentType) + 1,
					GameSaveData.ConvertPtNoToBattleNo(-1, -1, showTounamentType) + 1,
					GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX) == 0 ?
						SchoolData.GetSchoolName(GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX),
						SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT) :
						SchoolData.GetSchoolName(CalcManager.mCalcInt, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT),
					GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX) == 0 ?
						SchoolData.GetSchoolName(CalcManager.mCalcInt,
						SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT) :
						SchoolData.GetSchoolName(GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX),
						SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT),
					GameSaveData.ConvertPtNoToBenchNo(-1, -1, GameSaveData.TournamentType.MAX),
					0.0f, FinishBattleStartProduction);
				break;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Wait notice after elimination. The wording depends on days until the next stage: 0 or less,
	/// more than 1, or exactly 1.
	/// </summary>
	private void ShowMessageNewTournament() {
		Debug.Log("次の大会まで" + GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日");
		if (isAlreadyFinishNextTournament) {
			if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) <= 0) {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT,
					CheckTournamentName(showTounamentType) + "は" + Environment.NewLine +
					"終了しました" + Environment.NewLine +
					"次の大会が開催中です"
				);
			} else if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) > 1) {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT,
					CheckTournamentName(showTounamentType) + "は" + Environment.NewLine +
					"終了しました" + Environment.NewLine +
					"次の大会は" + GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日後に" + Environment.NewLine +
					"開催されます" + Environment.NewLine +
					"今しばらくお待ち下さい"
				);
			} else {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT,
					CheckTournamentName(showTounamentType) + "は" + Environment.NewLine +
					"終了しました" + Environment.NewLine +
					"次の大会は明日開催されます" + Environment.NewLine +
					"今しばらくお待ち下さい"
				);
			}
			// Cleared so the "has ended" wording appears only once.
			isAlreadyFinishNextTournament = false;
		} else {
			if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) <= 0) {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT,
					"次の大会が開催中です"
				);
			} else if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) > 1) {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT,
					"次の大会は" + GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日後に" + Environment.NewLine +
					"開催されます" + Environment.NewLine +
					"今しばらくお待ち下さい"
				);
			} else {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT,
					"次の大会は明日開催されます" + Environment.NewLine +
					"今しばらくお待ち下さい"
				);
			}
		}
	}
	/// <summary>
	/// Notice after a title, naming the next stage. If that stage already ended, the wording
	/// follows days to the next cycle; otherwise 1 or more elapsed days beyond this stage means the
	/// next one is running now.
	/// </summary>
	private void ShowMessageNextTournament() {
		Debug.Log("大会まで" + GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日");
		if (isAlreadyFinishNextTournament) {
			if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) <= 0) {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT,
					CheckTournamentName(showTounamentType + 1) + "は" + Environment.NewLine +
					"既に終了しています" + Environment.NewLine +
					"新しい大会が開催中です"
				);
			} else if (GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) > 1) {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT,
					CheckTournamentName(showTounamentType + 1) + "は" + Environment.NewLine +
					"既に終了しています" + Environment.NewLine +
					"次の大会は" + GameSaveData.CheckNextTournamentOpenDays(SingletonCustom<NiftyNetwork>.Instance.GetClock()) + "日後に" + Environment.NewLine +
					"開催されます" + Environment.NewLine +
					"今しばらくお待ち下さい"
				);
			} else {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT,
					CheckTournamentName(showTounamentType + 1) + "は" + Environment.NewLine +
					"既に終了しています" + Environment.NewLine +
					"次の大会は明日開催されます" + Environment.NewLine +
					"今しばらくお待ち下さい"
				);
			}
			isAlreadyFinishNextTournament = false;
		} else {
			if (GameSaveData.CheckTournamentOpenElapsedDay(SingletonCustom<NiftyNetwork>.Instance.GetClock()) - (int)showTounamentType >= 1) {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT,
					"次の大会が開催中です"
				);
			} else {
				// After the national stage there is no named next stage.
				if (showTounamentType == GameSaveData.TournamentType.NATIONAL_COMPE) {
					SingletonCustom<DM>.Instance.OpenDialog(
						DM.PARAM_LIST.DIALOG_TEXT,
						"次の大会は明日開催されます" + Environment.NewLine +
						"今しばらくお待ち下さい"
					);
				} else {
					SingletonCustom<DM>.Instance.OpenDialog(
						DM.PARAM_LIST.DIALOG_TEXT,
						CheckTournamentName(showTounamentType + 1) + "は" + Environment.NewLine +
						"明日開催されます" + Environment.NewLine +
						"今しばらくお待ち下さい"
					);
				}
			}
		}
	}

	/// <summary>
	/// Shows a native ad and starts loading; StartCallBack then moves to the match.
	/// </summary>
	private void FinishBattleStartProduction() {
		AdManager.Instance.ShowNativeAd();
		AdManager.Instance.NativeLoadStart(StartCallBack);
	}

	private Color colorTemp;
	/// <summary>
	/// Tweens the sprite's alpha after stopping any tween already running on it; a negative time
	/// means 0.5 s. Returns the duration so callers can yield on it.
	/// </summary>
	private float Fade(tk2dSpriteController _sprite, float _alpha, float _time = -1.0f) {
		if (_time < 0.0f) {
			_time = 0.5f;
		}

		colorTemp = _sprite.Color;
		colorTemp.a = _alpha;
		iTween.Stop(_sprite.gameObject);
		iTween.ColorTo(_sprite.gameObject, iTween.Hash(
			iTween.PARAM_LIST.COLOR, colorTemp,
			iTween.PARAM_LIST.TIME, _time
		));

		return _time;
	}

	/// <summary>
	/// Area indices that match the values passed to SetSelectArea for each stage.
	/// </summary>
	private const int STAGE_PRE1 = 0;
	private const int STAGE_PRE2 = 1;
 	private const int STAGE_REG1 = 2;
	private const int STAGE_REG2 = 3;
	private const int STAGE_NAT1 = 4;
	private const int STAGE_NAT2 = 5;

	/// <summary>
	/// Title by stage: prefectural uses the player's prefecture full name, regional uses its region
	/// name with prefecture 0 named directly, and any other value gets the national title.
	/// </summary>
	private string CheckTournamentName(GameSaveData.TournamentType _typ) {
		switch (_typ) {
			case GameSaveData.TournamentType.PREFECTURAL_COMPE:
				return GameDataParams.GetPrefecturalFullName(
					SchoolData.GetPrefectures(0, SchoolData.DataType.TOURNAMENT_OWN)) + "大会";
			case GameSaveData.TournamentType.REGIONAL_COMPE:
				if(SchoolData.GetPrefectures(0, SchoolData.DataType.TOURNAMENT_OWN) == 0) {
					return "北海道東北大会";
				} else {
					return GameDataParams.GetRegionalName(
						SchoolData.GetPrefectures(0, SchoolData.DataType.TOURNAMENT_OWN)) + "大会";
				}
			case GameSaveData.TournamentType.NATIONAL_COMPE:
			default:
				return "全国大会";
		}
	}

	/// <summary>
	/// Records a forfeit at the player's first round without a stored result, then marks the player
	/// out, frees own teams, clears streaks from national down to the current stage, and switches
	/// to NEW_TOURNAMENT on a start day.
	/// </summary>
	private void Battlefield() {
		int nowBattleNum = GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX);

		// Example: results stored for rounds 0 and 1 but not 2 place the forfeit at round 2.
		while (CalcManager.CheckRange(
				GameSaveData.GetTournamentBattleResult(nowBattleNum, GameSaveData.ConvertPtNoToBattleNo(-1, nowBattleNum, GameSaveData.TournamentType.MAX), GameSaveData.TournamentType.MAX), 0, 1, true)) {
			Debug.Log("未反映の試合結果があったので、試合回数を加算");
			nowBattleNum++;
		}

		Debug.Log((nowBattleNum + 1) + "回戦不戦敗");
		GameSaveData.SetTournamentBattleResult(-2, -1 , nowBattleNum, GameSaveData.ConvertPtNoToBattleNo(-1,nowBattleNum, GameSaveData.TournamentType.MAX), GameSaveData.TournamentType.MAX, true, true);

		for (int n = 0; n < SchoolData.USE_TOURNAMENT_DATA_MAX; n++) {
			SchoolData.SetIsUseTournament(n, false, SchoolData.DataType.OWN, true);
		}
		GameSaveData.SetTournamentLose(true);
		GameSaveData.SetTournamentPt(false);
		for (int n = (int)GameSaveData.TournamentType.NATIONAL_COMPE; n >= (int)GameSaveData.TournamentType.PREFECTURAL_COMPE; n--) {
			if (n < (int)GameSaveData.GetNowTournamentType()) {
				break;
			}

			GameSaveData.ResetTournamentContinuityVictoryNum((GameSaveData.TournamentType)n);
		}

		if (GameSaveData.CheckStartTournamentOpenDay(SingletonCustom<NiftyNetwork>.Instance.GetClock())) {
			startBtnType = StartBtnType.NEW_TOURNAMENT;
		}
	}

	public void ClickReturnBtn() {
		if (!IsButtonActive()) {
			return;
		}

		ReturnScene();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private void StartCallBack() {
		SingletonCustom<SceneManager>.Instance.HideLoadingText();
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME);
	}

	public void ClickRewardBtn() {
		if (!IsButtonActive()) {
			return;
		}

		tournamentRewardDialog.Open(showTounamentType);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickHelpBtn() {
		if (!IsButtonActive()) {
			return;
		}

		helpDialog.Open();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Debug panel objects, toggled by ClickDebugBtn and hidden by each debug action.
	/// </summary>
	public GameObject[] debugBtnList;
	public void ClickDebugBtn() {
		if (!IsButtonActive()) {
			return;
		}

		for (int n = 0; n < debugBtnList.Length; n++) {
			debugBtnList[n].SetActive(!debugBtnList[n].activeSelf);
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Each debug action below edits saved data and reloads this scene, so OnEnable processes the
	/// change.
	/// </summary>
	public void ClickDebugNowDataClearBtn() {
		if (!IsButtonActive()) {
			return;
		}

		for (int n = 0; n < debugBtnList.Length; n++) {
			debugBtnList[n].SetActive(false);
		}

		GameSaveData.ResetTournamentData(showTounamentType);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickDebugAllDataClearBtn() {
		if (!IsButtonActive()) {
			return;
		}

		for (int n = 0; n < debugBtnList.Length; n++) {
			debugBtnList[n].SetActive(false);
		}

		GameSaveData.ResetTournamentData(GameSaveData.TournamentType.MAX);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Moves the stored open day back by num days, so the clock checks see num extra days elapsed.
	/// </summary>
	public void ClickDebugNextDayBtn(int num) {
		if (!IsButtonActive()) {
			return;
		}

		for (int n = 0; n < debugBtnList.Length; n++) {
			debugBtnList[n].SetActive(false);
		}

		DateTime inDate = GameSaveData.GetTournamentOpenDay();
		Debug.Log(inDate.Year + "/" + inDate.Month + "/" + inDate.Day + "から");
		inDate = inDate.AddDays(-num);
		Debug.Log(inDate.Year + "/" + inDate.Month + "/" + inDate.Day + "に変更");
		GameSaveData.SetTournamentOpenDay(inDate, true);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Records a 1-0 result for the current match.
	/// </summary>
	public void ClickDebugWinBtn() {
		if (!IsButtonActive()) {
			return;
		}

		for (int n = 0; n < debugBtnList.Length; n++) {
			debugBtnList[n].SetActive(false);
		}

		GameSaveData.SetTournamentBattleResult(
			1, 0, -1, -1, GameSaveData.TournamentType.MAX, true, true
		);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickDebugVictoryBtn() {
		if (!IsButtonActive()) {
			return;
		}

		for (int n = 0; n < debugBtnList.Length; n++) {
			debugBtnList[n].SetActive(false);
		}

		// Records wins for every round from the current battle count through the final.
		for (int n = 0; n < 3; n++) {
			if (n >= GameSaveData.GetTournamentBattleNum(GameSaveData.TournamentType.MAX)) {
				GameSaveData.SetTournamentBattleResult(
					1, 0, n, -1,
					GameSaveData.TournamentType.MAX, true, true
				);

			}
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickDebugLoseBtn() {
		if (!IsButtonActive()) {
			return;
		}

		for (int n = 0; n < debugBtnList.Length; n++) {
			debugBtnList[n].SetActive(false);
		}

		// Records a 0-1 result for the current match.
		GameSaveData.SetTournamentBattleResult(
			0, 1, -1, -1, GameSaveData.TournamentType.MAX, true, true
		);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Fisher-Yates shuffle on a copy, leaving the input untouched; arrays of length 0 or 1 come
	/// back as copies in the same order.
	/// </summary>
	public static T[] Shuffle<T>(T[] array) {
		int inLength = array.Length;
		T[] inArray = new T[inLength];
		Array.Copy(array, inArray, inLength);
		int i = inLength;
		while (1 < i) {
			--i;
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = inArray[j];
			inArray[j] = inArray[i];
			inArray[i] = tmp;
		}
		return inArray;
	}
}
