/*
 * Runs the title screen. Unity calls OnEnable before Start, so on the first showing OnEnable sets
 * the music, ads, animations and icons. Start then records first launch, grants one-time rewards
 * and opens a login-bonus dialog. Closing that dialog sets isfinishLoginBonusDialog. That flag
 * gates every menu button through IsButtonActive, and it also releases the title-call coroutine.
 * One-time release dialogs each keep their own PlayerPrefs flag and compare a fixed cutoff against
 * a network clock. OnDisable resets the first-launch and tutorial flags, so later showings count
 * as normal returns to the title.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Scene_Title : MonoBehaviour
{
	/// <summary>
	/// Set only on the very first launch and cleared in OnDisable. It holds back the start ad until
	/// the title has been left once.
	/// </summary>
	private bool isFirstStartUp;
	[SerializeField, Header("チュートリアル開始")]
	private TutorialStartManager tutorialStartManager;
	/// <summary>
	/// True while the first-launch tutorial is pending. It blocks every button, forces character 0
	/// and activates tutorialStartManager after the title call.
	/// </summary>
	private bool isStartTutorial;
	[SerializeField, Header("オプションボタン")]
	private OptionButton option;
	[SerializeField, Header("サウンドマネージャー")]
	private SoundManager soundManager;
	private float delayTime;
	private bool init;
	[SerializeField, Header("アニメーションさせるボタン")]
	private GameObject[] animBtn;
	[SerializeField, Header("キャラ座標アンカー")]
	private Transform[] charaAnchor;

	private const string PREF_YOYAKU_POINT_PRESENT = "PREF_YOYAKU_POINT_PRESENT";
	private const int YOYAKU_POINT_ANDROID = 2000;
	private const int YOYAKU_POINT_IOS = 2000;

	[SerializeField, Header("学校シリーズボタン")]
	private GameObject schoolSeriesBtn;
	[SerializeField, Header("学校シリーズチェック")]
	private tk2dSpriteController schoolSeriesCheck;
	[SerializeField, Header("お楽しみ可能アイコン")]
	private tk2dSprite miniGameIcon;
	[SerializeField, Header("ガチャ可能アイコン")]
	private tk2dSprite gachaIcon;

	/// <summary>
	/// Stays false until the login-bonus dialog reports closing. Buttons and the title voice wait
	/// on it.
	/// </summary>
	private bool isfinishLoginBonusDialog;

	[SerializeField, Header("おすすめアプリアイコン")]
	private tk2dButtonController recommendAppIcon;
	[SerializeField, Header("おすすめアプリテキスト")]
	private tk2dSpriteController recommendAppText;

	[SerializeField]
	private GameObject chara_girl;
	[SerializeField]
	private GameObject chara_boy;


	/// <summary>
	/// Registered as the current layer's close callback. Closing the title layer therefore asks
	/// whether to quit the app. The close type is ignored.
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		AdManager.Instance.ShowAppQuitDialog();
	}

	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private bool IsActive()
	{
		// Delegate equality holds for the same method on the same instance, so a freshly built
		// LayerEnd matches the registered one. This is true only while the title layer is on top
		// and no native ad is shown.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd && !SingletonCustom<HouseAdManager>.Instance.IsShowNative();
	}

	private bool IsButtonActive()
	{
		return IsActive() && isfinishLoginBonusDialog && !isStartTutorial;
	}

	private void QuitGame()
	{
		Application.Quit();
		Debug.Log("ゲーム終了");
	}

	/// <summary>
	/// お詫び表示済かどうか
	/// </summary>
	/// <param name="_no">お詫び連番</param>
	/// <returns>お詫びが表示済かどうか</returns>
	private bool IsApology(int _no)
	{
		// The key joins the number to the prefix, e.g. _no 3 reads "PREF_APOLOGY_3". A missing key
		// reads as 0, so an unseen apology returns false.
		return PlayerPrefs.GetInt(PREF_APOLOGY + "_" + _no, 0) == 1;
	}


	/// <summary>
	/// お詫びを表示済にする
	/// </summary>
	/// <param name="_no">お詫び連番</param>
	private void SetApology(int _no)
	{
		PlayerPrefs.SetInt(PREF_APOLOGY + "_" + _no, 1);
		PlayerPrefs.Save();
	}

	private string PREF_APOLOGY = "PREF_APOLOGY";

	private string PREF_FIRST_START_UP = "PREF_FIRST_START_UP";

	public static readonly string PREF_SELECT_CHARA_NO = "PREF_SELECT_CHARA_NO";


	private bool isImmediatelyStartup = true;

	/// <summary>
	/// スタート
	/// </summary>
	private void Start()
	{
		// 初回起動かどうか
		if (PlayerPrefs.GetInt(PREF_FIRST_START_UP, 0) == 0)
		{
			// The flag is written at once, so only the first run of Start ever takes this branch.
			// OnEnable has already shown the option button by now, so this hides it for the first
			// visit only.
			PlayerPrefs.SetInt(PREF_FIRST_START_UP, 1);
			isStartTutorial = true;
			isFirstStartUp = true;
			option.gameObject.SetActive(false);
		}

		// チュートリアルスキップ設定
		if (tutorialSkip)
		{
			Debug.Log("チュートリアルが無効になっています");
			// With tutorialSkip set, first launch still counts as first launch, but the tutorial
			// gate on the buttons stays open.
			isStartTutorial = false;
		}

		// 予約特典処理
		if (PlayerPrefs.GetInt(PREF_YOYAKU_POINT_PRESENT, 0) == 0)
		{
			PlayerPrefs.SetInt(PREF_YOYAKU_POINT_PRESENT, 1);
			// Granted once per install, guarded by its own flag.
			GameSaveData.AddHavePoint(YOYAKU_POINT_ANDROID, true);
		}

		// The dialog prefab is loaded from Resources and parented to this object. It needs a
		// LoginBonus component, or GetComponent returns null and the next lines throw.
		LoginBonus _loginBonus = (Instantiate(Resources.Load("LoginBonusDialog"),
			transform.position, Quaternion.identity, gameObject.transform) as GameObject)
			.GetComponent<LoginBonus>();

		// 正面に持ってくる
		_loginBonus.gameObject.transform.SetLocalPosition(0f, 0f, -300f);

		// CallBack設定
		_loginBonus.SetCallBackEndProcess(CallBackLoginBonusClose);

		// 選手のHAND付与
		GameSaveData.SetUniformHaveNum(50, 1);

		// Reset here so AnimationChara plays the title-call coroutine once for this run of Start.
		hasPlayTitleCall = false;

		// おすすめアプリを消す
		recommendAppIcon.ColorA = 0f;
		// Both stay transparent until UpdateRecommendAppIcon fades them in after the login bonus
		// closes.
		recommendAppText.ColorA = 0f;
	}

	private void CallBackLoginBonusClose()
	{
		// おすすめアプリのアイコン更新
		UpdateRecommendAppIcon();

		// Registers LayerEnd again so it is the current close callback, which IsActive needs
		// before any button responds.
		OpenLayer();
		isfinishLoginBonusDialog = true;
		if (!isStartTutorial)
		{
			// Called by name after 0.4 s, so renaming the method breaks this call without a
			// compile error. Skipped while the tutorial is pending.
			Invoke("ShowBicycleRaceReleaseDialog", 0.4f);
		}

		// 広告を見せる
		if (!isFirstStartUp)
		{
         ShowStartAd();
		}
	}

	/// <summary>
	/// 起動時広告表示
	/// </summary>
	private void ShowStartAd()
	{
		// Random.Range on ints excludes the max, giving 0–99. Values 0–39 skip, so 40% of launches
		// show nothing.
		if (Random.Range(0, 100) < 40)
		{
			// 40パーセント再生しない
			return;
		}

		// The remaining 60% split evenly: about 30% get the text popup and 30% the native
		// recommendation.
		if (Random.Range(0, 100) < 50)
		{
			AdManager.Instance.ShowiMobileTextPopUp();
		}
		else
		{
			SingletonCustom<HouseAdManager>.Instance.ShowRecommendNative(true);
		}
	}

	private void FirstHelpCallBack()
	{
	}


	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.M))
		{
			// Keyboard shortcut for the multi button. It goes through the same IsButtonActive
			// gate.
			ClickMultiBtn();
		}

	}
	#region 学校シリーズ

	private string SCHOOL_SERIES_CHECK_CNT = "SCHOOL_SERIES_CHECK_CNT";

	#endregion


	private void OnEnable()
	{
		OpenLayer();

		option.gameObject.SetActive(true);

		// 再生していない場合のみ
		if (SingletonCustom<AudioManager>.Instance.IsBgmFlg())
		{
			// The menu track restarts only when it isn't already playing, so returning to the
			// title keeps the music going.
			if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
			{
				SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
				SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0f, 0.75f, 1.0f, 0);
			}
		}
		else
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
		}

		// The first enable comes straight from launch and skips the full-screen ad. Every later
		// return to the title shows one.
		if (isImmediatelyStartup)
		{
			isImmediatelyStartup = false;
		}
		else
		{
			ShowAd();
		}

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

		TitleAnimation();

		// These scene-hand-off flags are reset on each visit. ClickRankingBtn sets
		// DEFINE_OPEN_RANKING to 1 just before leaving.
		PlayerPrefs.SetInt("DEFINE_BATTLE", 0);
		PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 0);

		// 学校シリーズ設定
		SettingsSchoolSeries();

		// ゲームアイコン表示
		miniGameIcon.gameObject.SetActive(MiniGameCheckTime());

		// ガチャアイコン表示
		gachaIcon.gameObject.SetActive(GameSaveData.GetHavePoint() >= 500);

		// 共通設定
		MainCharacterManager.SetGameWatchingMode(false);

		init = true;
	}


	private void OnDisable()
	{
		isFirstStartUp = false;
		isStartTutorial = false;
	}


	private bool MiniGameCheckTime()
	{
		DateTime _now = DateTime.Now;
		// The icon is true once the elapsed seconds reach the span. For example, if the save was
		// 30 minutes ago and the span is 3600, then 1800 < 3600 and the result is false.
		if ((_now - MiniGameGetSaveTime()).TotalSeconds >= Scene_MiniGame.PREF_MINIGAME_TIME_SPAN)
		{
			return true;
		}

		return false;
	}

	private DateTime MiniGameGetSaveTime()
	{
		// The fallback is a fixed local time long past, so a player who never played the mini game
		// sees the icon. The time is stored as a ToBinary long in string form because PlayerPrefs
		// has no long type.
		string _tmp = new DateTime(2000, 1, 1, 16, 32, 0, DateTimeKind.Local).ToBinary().ToString();
		// Convert.ToInt64 throws FormatException if the stored string isn't numeric.
		return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(Scene_MiniGame.PREF_MINIGAME_SAVE_TIME, _tmp)));
	}

	private void SettingsSchoolSeries()
	{
		// The running tween is stopped and the angle reset before restarting. Without this, each
		// OnEnable would stack another looping shake on the button.
		iTween.Stop(schoolSeriesBtn);
		schoolSeriesBtn.transform.SetLocalEulerAnglesZ(0f);
		// Shakes ±5° on local Z for 1 s, first after a 3 s delay, and loops.
		// SchoolSeriesBtnShakeEnd re-zeroes the angle at each cycle end.
		iTween.ShakeRotation(schoolSeriesBtn, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.Z, 5.0f,
			iTween.PARAM_LIST.TIME, 1.0f,
			iTween.PARAM_LIST.DELAY, 3f,
			iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.loop,
			iTween.PARAM_LIST.CALL_END_METHOD, "SchoolSeriesBtnShakeEnd",
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject
			)
		);

		// The check mark shows only when the stored count is 0.
		schoolSeriesCheck.gameObject.SetActive(PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0) == 0);

		// The counter cycles modulo 5. Stored 0 shows the mark and becomes 1; counts 1–3 hide it;
		// count 4 hides it and wraps to 0. The mark therefore shows on visits 1, 6, 11 and so on.
		PlayerPrefs.SetInt(SCHOOL_SERIES_CHECK_CNT, (PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0) + 1) % 5);

		if (schoolSeriesCheck.gameObject.activeSelf)
		{
			iTween.Stop(schoolSeriesCheck.gameObject);
			// The mark grows from zero to full size over 1 s.
			schoolSeriesCheck.transform.SetLocalScale(0f, 0f, 1.0f);

			schoolSeriesCheck.ColorA = 1f;

			iTween.ScaleTo(schoolSeriesCheck.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, 1f,
			iTween.PARAM_LIST.Y, 1f,
			iTween.PARAM_LIST.TIME, 1.0f,
			iTween.PARAM_LIST.DELAY, 0f
			));

			// The 1.25 s delay outlasts the 1 s grow, so the pulse starts from full scale.
			StartCoroutine(_LinesObjScaling(1.25f));
		}
	}

	private const string PREF_100000_DL = "PREF_100000_DL";

	private void Show100000DLDialog()
	{
		// The uniform and 2000 points are granted once, guarded by this flag.
		if (PlayerPrefs.GetInt(PREF_100000_DL, 0) == 0)
		{
			// ユニフォームのHAND付与
			GameSaveData.SetUniformHaveNum(50, 1);
			PlayerPrefs.Save();
			GameSaveData.AddHavePoint(2000, true);

			((GameObject)Instantiate(Resources.Load("DL100000Dialog"),
				transform.position, Quaternion.identity, transform))
				.transform.SetLocalPositionZ(100f);

			PlayerPrefs.SetInt(PREF_100000_DL, 1);
		}
	}

	private void SchoolSeriesBtnShakeEnd()
	{
		schoolSeriesBtn.transform.SetLocalEulerAnglesZ(0f);
	}

	IEnumerator _LinesObjScaling(float _delay)
	{
		yield return new WaitForSeconds(_delay);

		// Pulses between 1 and 1.1 scale forever with ping-pong looping.
		iTween.ScaleTo(schoolSeriesCheck.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, 1.1f,
			iTween.PARAM_LIST.Y, 1.1f,
			iTween.PARAM_LIST.TIME, 1.0f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutSine,
			iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong
			));
	}

	private string PREF_LINE_RELEASE = "PREF_LINE_RELEASE";
	private void ShowLineReleaseDialog()
	{
		// The flag is set whether or not the dialog appeared. After the cutoff passes, the dialog
		// never shows, even for new installs.
		if (PlayerPrefs.GetInt(PREF_LINE_RELEASE, 0) == 0)
		{
			if (CheckShowPeriod(new DateTime(2019, 8, 25)))
			{
				((GameObject)Instantiate(Resources.Load("LineReleaseDialog"),
				transform.position, Quaternion.identity, transform))
				.transform.SetLocalPositionZ(100f);
			}

			PlayerPrefs.SetInt(PREF_LINE_RELEASE, 1);
		}
	}

	private string PREF_RUGBY_RELEASE = "PREF_RUGBY_RELEASE";
	private void ShowRugbyReleaseDialog()
	{
		if (PlayerPrefs.GetInt(PREF_RUGBY_RELEASE, 0) == 0)
		{
			// Points and dialog are given only while the network clock is before the cutoff. The
			// same pattern holds for each release dialog below.
			if (CheckShowPeriod(new DateTime(2019, 10, 21)))
			{
				GameSaveData.AddHavePoint(2000, true);
				PlayerPrefs.Save();

				((GameObject)Instantiate(Resources.Load("RugbyReleaseDialog"),
					transform.position, Quaternion.identity, transform))
					.transform.SetLocalPositionZ(100f);
			}

			PlayerPrefs.SetInt(PREF_RUGBY_RELEASE, 1);
		}
	}

	private string PREF_BADOMINTON_RELEASE = "PREF_BADOMINTON_RELEASE";
	private void ShowBadomintonReleaseDialog()
	{
		if (PlayerPrefs.GetInt(PREF_BADOMINTON_RELEASE, 0) == 0)
		{
			if (CheckShowPeriod(new DateTime(2019, 12, 2)))
			{
				GameSaveData.AddHavePoint(2000, true);
				PlayerPrefs.Save();

				((GameObject)Instantiate(Resources.Load("BadomintonReleaseDialog"),
					transform.position, Quaternion.identity, transform))
					.transform.SetLocalPositionZ(100f);
			}

			PlayerPrefs.SetInt(PREF_BADOMINTON_RELEASE, 1);
		}
	}

	private string PREF_SKI_RELEASE = "PREF_SKI_RELEASE";

	private void ShowSkiReleaseDialog()
	{
		if (PlayerPrefs.GetInt(PREF_SKI_RELEASE, 0) == 0)
		{
			if (CheckShowPeriod(new DateTime(2020, 1, 14)))
			{
				GameSaveData.AddHavePoint(2000, true);
				// This release grants two amounts in sequence.
				GameSaveData.AddHavePoint(5000, true);
				PlayerPrefs.Save();

				((GameObject)Instantiate(Resources.Load("SkiReleaseDialog"),
					transform.position, Quaternion.identity, transform))
					.transform.SetLocalPositionZ(100f);
			}

			PlayerPrefs.SetInt(PREF_SKI_RELEASE, 1);
		}
	}
	private string PREF_HANDBALL_RELEASE = "PREF_HANDBALL_RELEASE";

	private void ShowHandballReleaseDialog()
	{
		if (PlayerPrefs.GetInt(PREF_HANDBALL_RELEASE, 0) == 0)
		{
			if (CheckShowPeriod(new DateTime(2020, 5, 7)))
			{
				GameSaveData.AddHavePoint(2000, true);
				PlayerPrefs.Save();

				((GameObject)Instantiate(Resources.Load("HandballReleaseDialog"),
					transform.position, Quaternion.identity, transform))
					.transform.SetLocalPositionZ(100f);
			}

			PlayerPrefs.SetInt(PREF_HANDBALL_RELEASE, 1);
		}
	}

	private string PREF_BICYCLE_RACE_RELEASE = "PREF_BICYCLE_RACE_RELEASE";
	private void ShowBicycleRaceReleaseDialog()
	{
		if (PlayerPrefs.GetInt(PREF_BICYCLE_RACE_RELEASE, 0) == 0)
		{
			// Only this release dialog is called from the shown code, via Invoke in
			// CallBackLoginBonusClose.
			if (CheckShowPeriod(new DateTime(2020, 9, 7)))
			{
				GameSaveData.AddHavePoint(2000, true);
				PlayerPrefs.Save();

				((GameObject)Instantiate(Resources.Load("BicycleRaceReleaseDialog"),
					transform.position, Quaternion.identity, transform))
					.transform.SetLocalPositionZ(100f);
			}

			PlayerPrefs.SetInt(PREF_BICYCLE_RACE_RELEASE, 1);
		}
	}

	private bool CheckShowPeriod(DateTime _checkTime)
	{
		// CompareTo returns a positive value when _checkTime is later than the clock. That means
		// true before the cutoff and false at or after it.
		return _checkTime.CompareTo(SingletonCustom<NiftyNetwork>.Instance.GetClock()) > 0;
	}

	/// <summary>
	/// タイトルアニメーション
	/// </summary>
	private void TitleAnimation()
	{
		// The method name comes from a delegate, so a rename keeps this string Invoke in step.
		Invoke(new System.Action(AnimationChara).Method.Name, 0.0f);

		// ボタン
		PlayBtnAnim();
	}

	// ボタンアニメーション
	private void PlayBtnAnim()
	{
		// 遅延時間
		float[] delay = new float[animBtn.Length];
		for (int i = 0; i < delay.Length; i++)
		{
			// Delays grow by 0.1 s per button: buttons 0, 1 and 2 start at 0.4, 0.5 and 0.6 s,
			// giving a staggered pop-in.
			delay[i] = 0.4f + (i * 0.1f);
		}


		for (int i = 0; i < animBtn.Length; i++)
		{
			iTween.Stop(animBtn[i]);
			animBtn[i].transform.SetLocalScale(0f, 0f, 1.0f);
			// Each button scales from 0 to 1 over 0.5 s. easeOutBack overshoots slightly before
			// settling.
			iTween.ScaleTo(animBtn[i], iTween.Hash("x", 1f, "y", 1f,
							"delay", delay[i], "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		}
	}

	// キャラクターアニメ
	private bool hasPlayTitleCall;

	private void AnimationChara()
	{
		// キャラクターをランダムに決める
		SingletonCustom<CharacterManager>.Instance.SetRandomChara();

		// The int range excludes 2, so the result is 0 or 1. charaAnchor needs at least two
		// entries.
		int charaNo = Random.Range(0, 2);

		if(isStartTutorial)
		{
			// Character 0 is fixed while the tutorial is pending.
			charaNo = 0;
		}

		SingletonCustom<CharacterManager>.Instance.Show(charaNo, charaAnchor[charaNo].position
			, CharacterManager.FaceType.NORMAL, 1.0f, true, 0.4f);
		SingletonCustom<CharacterManager>.Instance.ChangeTitleVer();

		// The voice plays once per Start, even though OnEnable runs this animation on every visit.
		if (!hasPlayTitleCall)
		{
			StartCoroutine(_PlayTitleCall(charaNo, 0.25f));

			hasPlayTitleCall = true;
		}
	}

	public IEnumerator _PlayTitleCall(int _no, float _delay)
	{
		// The special face shows at once; the voice waits until the dialogs are out of the way.
		SingletonCustom<CharacterManager>.Instance.Show(_no, charaAnchor[_no].position
			, CharacterManager.FaceType.SP_1, 1.0f, true, 0.4f);

		// Checks once per frame until the login-bonus dialog has closed.
		do
		{
			yield return null;
		}
		while (!isfinishLoginBonusDialog);

		// If a help screen exists, the voice also waits for it to close.
		if (SingletonRuntime<Scene_Help>.HasInstance())
		{
			do
			{
				yield return null;
			}
			while (SingletonRuntime<Scene_Help>.Instance.IsOpen());
		}

		yield return new WaitForSeconds(_delay);

		// Index 0 uses the girl's voice, any other index the boy's.
		if (_no == 0)
		{
			SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TITLE_CALL, false);
		}
		else
		{
			SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.TITLE_CALL, false);
		}

		// After 2.5 s the face goes back to normal.
		yield return new WaitForSeconds(2.5f);

		SingletonCustom<CharacterManager>.Instance.Show(_no, charaAnchor[_no].position
			, CharacterManager.FaceType.NORMAL, 1.0f, false, 0.5f);
		SingletonCustom<CharacterManager>.Instance.ChangeTitleVer();

		if (isStartTutorial)
		{
			// The tutorial opens only after the title call finishes.
			tutorialStartManager.gameObject.SetActive(true);
		}
	}
	#region ボタンStart
	// ボタン関係
	public void ClickSoundBtn()
	{
		if (!IsButtonActive())
		{
			return;
		}

		soundManager.ClickConfigBtn();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	public void ClickHelpBtn()
	{
		if (!IsButtonActive())
		{
			return;
		}

		SingletonRuntime<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, null, false);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	public void ClickSchoolSeriesBtn()
	{
		if (!IsButtonActive())
		{
			return;
		}

		Application.OpenURL("http://promo.example/Promotional/promo_android");

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	public void ClickSingleBtn()
	{
		if (!IsButtonActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack().Target);
			return;
		}

		// The scene change happens in ClickSingle, which the help screen calls back after showing.
		SingletonRuntime<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, ClickSingle, true);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}
	private void ClickSingle()
	{
		// Sets up a single-player match against a balanced CPU before moving to game settings.
		GameSaveData.SetIsVsCpu(true);
		GameSaveData.SetCpuTacticsType(GameDataParams.AiTacticsType.BALANCE);
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GAME_SETTING, LoadingManager.FADE_TYPE.OUT, false, 0);
	}

	public void ClickEventBtn()
	{
		if (!IsButtonActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}

		SingletonRuntime<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, ClickEvent, true);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}
	private void ClickEvent()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0);
	}

	public void ClickSchoolEditBtn()
	{
		if (!IsButtonActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}

		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT);

		// Unlike single, event and multi, this goes straight to the scene with no help screen in
		// between.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	public void ClickMultiBtn()
	{
		if (!IsButtonActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}

		SingletonRuntime<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, ClickMulti, true);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}
	public void ClickMulti()
	{
		// Turns off the CPU opponent for a local multiplayer match.
		GameSaveData.SetIsVsCpu(false);
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.MULTI);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GAME_SETTING, LoadingManager.FADE_TYPE.OUT, false, 0);
	}

	public void ClickRankingBtn()
	{
		if (!IsButtonActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}

		// Tells the online battle scene to open rankings. OnEnable resets this flag on the next
		// visit to the title.
		PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 1);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT, false, 0);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	public void ClickGachaBtn()
	{
		if (!IsButtonActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}

		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.GACHA);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT, false, 0);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	public void ClickPleasureBtn()
	{
		if (!IsButtonActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}

		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MINI_GAME, LoadingManager.FADE_TYPE.OUT, false, 0);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	private bool tutorialSkip = false;
	public void ClickTutorial()
	{
		// Checked before IsButtonActive, so the skip log appears even while buttons are blocked.
		if (tutorialSkip)
		{
			Debug.Log("チュートリアルが無効になっています");
			return;
		}

		if (!IsButtonActive())
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TUTORIAL, LoadingManager.FADE_TYPE.OUT, false, 0);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}
	#endregion

	private void ShowAd()
	{
		AdManager.Instance.ShowFullScreen();
	}


	private void UpdateRecommendAppIcon()
	{
		// Fades in the icon and text that Start made transparent. The house-ad manager fills their
		// sprites.
		iTween.ColorTo(recommendAppIcon.gameObject, iTween.Hash(
			iTween.PARAM_LIST.COLOR, Color.white,
			iTween.PARAM_LIST.TIME, 0.5f));

		iTween.ColorTo(recommendAppText.gameObject, iTween.Hash(
			iTween.PARAM_LIST.COLOR, Color.white,
			iTween.PARAM_LIST.TIME, 0.5f));
		SingletonCustom<HouseAdManager>.Instance.UpdateRecommendApp(recommendAppText.Sprite, recommendAppIcon.Sprite.Sprite);
	}

	// クリックイベント
	public void ClickRecommendAppButton()
	{
		// Gated only on the scene fade, not IsButtonActive, so this button works even before the
		// login bonus closes.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		SingletonCustom<HouseAdManager>.Instance.OpenRecommendAppStore(HouseAdManager.HouseAdType.MAX);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	public void ReverseDebugFlgBtn()
	{
		// デバッグ
		DebugManager.Instance.ReverseDebugFlg();

      SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	// デバッグモードを強制デバッグOFFにする
	public void ClickDebugOff()
	{
		// デバッグ中の時
		if (DebugManager.Instance.IsDebug(DebugManager.DEBUG_TYPE.MAX))
		{
			DebugManager.Instance.DebugOff(DebugManager.DEBUG_TYPE.MAX);
		}
	}

}
