using System;
using System.Collections.Generic;
using NCMB;
using UnityEngine;
using Xunit;

/// <summary>
/// Online battle: NiftyNetwork over the NCMB stand-in (sign-up, login, rival search, a
/// battle result on both records), the result points of OnlineBattleDialog, the five battles of a
/// day (OnlineMain/OnlinePointDialog), the weekly ranking reward (OnlineRankingRewardManager), a
/// profile edit (OnlineProfile) and the access-failed dialog when the server answers an error.
/// </summary>
public class OnlineTests : GameTest, IDisposable
{
	// The server's clock (UTC): 2024-05-15 12:00 in the game's time (UTC+9), a Wednesday.
	private static readonly DateTime SERVER_NOW = new DateTime(2024, 5, 15, 3, 0, 0);

	public OnlineTests()
	{
		NCMBStore.Clock = () => SERVER_NOW;
	}

	void IDisposable.Dispose()
	{
		NCMBStore.Clock = () => DateTime.UtcNow;
		Dispose();
	}

	private static NiftyNetwork Network => SingletonCustom<NiftyNetwork>.Instance;

	// A call's answer: NCMB answers on the next frame, the access dialog stays up at least 3 s.
	private static NiftyNetwork.ReturnData Answer(Action<NiftyNetwork.CallBackData> _call)
	{
		NiftyNetwork.ReturnData? answer = null;
		_call(d => answer = d);
		PlayerLoop.Run(3.5f, 0.05f);
		Assert.True(answer.HasValue, "no answer");
		return answer.Value;
	}

	// What the server holds (read by the host, not by the game).
	private static List<NCMBObject> Rows(string _class, string _key, object _value)
	{
		List<NCMBObject> found = null;
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(_class);
		query.WhereEqualTo(_key, _value);
		query.FindAsync((l, e) => found = l);
		PlayerLoop.Frame();
		PlayerLoop.Frame();
		return found;
	}

	// Another player's record as its own sign-up left it, from last week (weeklyNum - 1).
	private static void SaveRival(int _weeklyNum)
	{
		NCMBObject rival = new NCMBObject("WeeklyData");
		var fields = new Dictionary<string, object>
		{
			{ "schoolId", "rivalSchool01" }, { "schoolName", "Rival High" }, { "address", 5 }, { "foundationDay", 1950 },
			{ "teamData", "rival-team" }, { "tactics", 2 }, { "achieve1", 3 }, { "achieve2", 0 }, { "achieveLink", 0 },
			{ "uniformNo", 1 }, { "formationNo", 3 }, { "genderNo", 1 }, { "totalBattle", 10 }, { "totalWin", 6 },
			{ "totalLose", 4 }, { "totalDraw", 0 }, { "totalScore", 0 }, { "battleChallenged", 0 },
			{ "editableTime", SERVER_NOW }, { "loginTime", SERVER_NOW }, { "platform", 0 }, { "takeoverId", "rivalTake" },
			{ "noBattle", 0 }, { "ban", 0 }, { "geoPoint", new NCMBGeoPoint(35, 139) }, { "weeklyNum", _weeklyNum },
			{ "weeklyBattle", 3 }, { "weeklyWin", 2 }, { "weeklyLose", 1 }, { "weeklyDraw", 0 }, { "weeklyScore", 0 },
			{ "weeklyScoreRate", 0 }, { "oldData", 0 }, { "weeklyWinTime", SERVER_NOW }, { "weeklyScoreTime", SERVER_NOW },
			{ "weeklyScoreRateTime", SERVER_NOW },
		};
		foreach (KeyValuePair<string, object> f in fields)
		{
			rival[f.Key] = f.Value;
		}
		rival.SaveAsync();
		PlayerLoop.Frame();
		PlayerLoop.Frame();
	}

	// Scene_Online as the prefab holds it; left inactive (its Start would open the whole scene).
	private static Scene_Online SceneOnline()
	{
		Scene_Online scene = Boot.Add<Scene_Online>(Boot.Root("Scene_Online"));
		scene.myData = Build<OnlineUserData>();
		scene.rivalData = Build<OnlineUserData>();
		return scene;
	}

	[Fact]
	public void SignUpLoginFindRivalAndBattleResultGoThroughTheServer()
	{
		string me = Network.GetSchoolId();

		NiftyNetwork.ReturnData signUp = Answer(cb => Network.CallSignUp("Minato High", 12, 1990, "my-team", 1, 0, 2, 0, 4, 0, 0, 0, cb));

		Assert.Equal(NiftyNetwork.RESULT.SUCCESS, signUp.result);
		Assert.Equal(1, PlayerPrefs.GetInt(NiftyNetwork.DEFINE_SIGN_UP, 0));
		Assert.Equal("Minato High", Rows("WeeklyData", "schoolId", me)[0]["schoolName"]);
		Assert.Equal("my-team", Rows("UserData", "schoolId", me)[0]["teamData"]);

		// A later session logs in with the saved id and reads the school back from the server.
		Network.myData = new NiftyNetwork.TeamData();
		Assert.Equal(NiftyNetwork.RESULT.SUCCESS, Answer(Network.CallLogin).result);
		Assert.Equal("Minato High", Network.myData.schoolName);
		Assert.Equal(12, Network.myData.address);
		Assert.Equal("my-team", Network.myData.teamData);
		Assert.Equal(2, Network.myData.formationNo);

		// A failed login is sent again by Retry and answers the first call's callback.
		NiftyNetwork.ReturnData login = default;
		NCMBStore.FailNext = 1;
		Network.CallLogin(d => login = d);
		PlayerLoop.Run(3.5f, 0.05f);
		Assert.Equal(NiftyNetwork.RESULT.FALSE, login.result);
		Network.Retry();
		PlayerLoop.Run(3.5f, 0.05f);
		Assert.Equal(NiftyNetwork.RESULT.SUCCESS, login.result);

		// The rival signed up last week: the search finds it, never the player's own school.
		SaveRival(Network.weeklyNum - 1);
		Assert.Equal(NiftyNetwork.RESULT.SUCCESS, Answer(Network.CallFindRival).result);
		Assert.Equal("Rival High", Network.rivalData.schoolName);
		Assert.Equal("rival-team", Network.rivalData.teamData);

		// A win: the player's weekly record counts it; the rival's old week is closed and its new
		// weekly record keeps its formation, gender and total battles and counts the loss.
		Assert.Equal(NiftyNetwork.RESULT.SUCCESS, Answer(cb => Network.CallBattleResult(NiftyNetwork.BATTLE_RESULT.WIN, 3, 1, cb)).result);
		NCMBObject mine = Rows("WeeklyData", "schoolId", me)[0];
		Assert.Equal(1L, mine["weeklyWin"]);
		Assert.Equal(1L, mine["weeklyBattle"]);
		List<NCMBObject> rival = Rows("WeeklyData", "schoolId", "rivalSchool01");
		Assert.Equal(2, rival.Count);
		NCMBObject thisWeek = rival.Find(r => Convert.ToInt32(r["oldData"]) == 0);
		Assert.Equal((long)Network.weeklyNum, thisWeek["weeklyNum"]);
		Assert.Equal(3L, thisWeek["formationNo"]);
		Assert.Equal(1L, thisWeek["genderNo"]);
		Assert.Equal(11L, thisWeek["totalBattle"]);
		Assert.Equal(1L, thisWeek["weeklyLose"]);
		Assert.Equal(1L, thisWeek["weeklyBattle"]);

		// Taken over with the school's code: the server and the device keep the same new code.
		string code = (string)Rows("UserData", "schoolId", me)[0]["takeoverId"];
		Assert.Equal(NiftyNetwork.RESULT.SUCCESS, Answer(cb => Network.CallTakeOver(code, cb)).result);
		string kept = PlayerPrefs.GetString(NiftyNetwork.DEFINE_TAKEOVER_ID);
		Assert.NotEqual(code, kept);
		Assert.Equal(kept, Rows("UserData", "schoolId", me)[0]["takeoverId"]);
	}

	// The profile screen as the prefab holds it: the form (OnlineProfileUser) and the fields the
	// edit lock greys out.
	private static OnlineProfile ProfileScreen(Scene_Online _scene)
	{
		CharaUniformPrefab();
		OnlineProfileUser user = Build<OnlineProfileUser>(u =>
		{
			GameObject go = u.gameObject;
			foreach (string text in new[] { "textName", "textAddress", "textTactics", "textAchieve1", "textAchieve2", "textAchieveLink" })
			{
				Boot.Set(u, text, Boot.Child<UnityEngine.UI.Text>(go, text));
			}
			Boot.Set(u, "textfoundationDay", Boot.Child<UnityEngine.UI.InputField>(go, "FoundationDay"));
			Boot.Set(u, "noBattleButton", Boot.Child<tk2dSlicedSprite>(go, "NoBattle"));
			Boot.Set(u, "noBattleTextSentence", Boot.Child<TMPro.TextMeshPro>(go, "NoBattleSentence"));
			Boot.Set(u, "noBattleTextOnOff", Boot.Child<TMPro.TextMeshPro>(go, "NoBattleOnOff"));
			Boot.Set(u, "charaAnchor", Boot.Child(go, "CharaAnchor").transform);
			Boot.Set(u, "sceneOnline", _scene);
		});
		return Build<OnlineProfile>(p =>
		{
			GameObject go = p.gameObject;
			Boot.Set(p, "sceneOnline", _scene);
			Boot.Set(p, "profileUser", user);
			foreach (string frame in new[] { "Frame", "touchBlock", "eraserFrame", "profileFrame", "buttonFrame", "changeButtonFrame" })
			{
				Boot.Set(p, frame, Boot.Child(go, frame));
			}
			foreach (string button in new[] { "tactics", "achieve1", "achieve2", "achieveLink" })
			{
				Boot.Set(p, button, Boot.Child<UnityEngine.UI.Button>(go, button));
			}
			UnityEngine.UI.Button address = Boot.Child<UnityEngine.UI.Button>(go, "Address");
			Boot.Child<UnityEngine.UI.Text>(address.gameObject, "AddressText");
			Boot.Set(p, "address", address);
			UnityEngine.UI.InputField founding = Boot.Child<UnityEngine.UI.InputField>(go, "SchoolFounding");
			Boot.Child<UnityEngine.UI.Text>(founding.gameObject, "SchoolFoundingText");
			Boot.Set(p, "schoolFounding", founding);
			tk2dSlicedSprite team = Boot.Child<tk2dSlicedSprite>(go, "TeamSelect");
			Boot.Child<TMPro.TextMeshPro>(team.gameObject, "Text");
			Boot.Set(p, "teamSelect", team);
		});
	}

	[Fact]
	public void AProfileEditSendsItsFoundingYear()
	{
		// Signed up, the profile help seen; the lobby's login left the school's year in myData.
		PlayerPrefs.SetInt(NiftyNetwork.DEFINE_SIGN_UP, 1);
		PlayerPrefs.SetInt("DEFINE_FIRST_HELP_PROFILE", 1);
		Scene_Online scene = SceneOnline();
		scene.myData.foundationDay = 1987;
		OnlineProfile profile = ProfileScreen(scene);

		profile.Show();
		PlayerLoop.Run(0.5f, 0.05f);
		profile.Entry();

		Assert.Equal(1987, Network.myData.foundationDay);   // what CallUpdateUserData sends

		// A cleared field reads as no year, and the rest of the frame's update still runs.
		OnlineProfileUser user = (OnlineProfileUser)Get(profile, "profileUser");
		user.seInterval = 1f;
		((UnityEngine.UI.InputField)Get(user, "textfoundationDay")).text = "";
		PlayerLoop.Run(0.5f, 0.05f);
		Assert.Equal(0, user.workFoundationDay);
		Assert.True(user.seInterval < 1f);
	}

	[Fact]
	public void BattleResultDialogGivesItsPoints()
	{
		Scene_Online scene = SceneOnline();
		OnlineBattleDialog dialog = Build<OnlineBattleDialog>(d =>
		{
			GameObject go = d.gameObject;
			Boot.Set(d, "sceneOnline", scene);
			Boot.Set(d, "dialog", new[] { Boot.Child(go, "Win"), Boot.Child(go, "Lose"), Boot.Child(go, "Draw"), Boot.Child(go, "Left") });
			foreach (string text in new[] { "battleLeftNum", "battleLeftResult", "battleLeftReward", "battleWinResult", "battleWinReward",
				"battleLoseResult", "battleLoseReward", "battleDrawResult", "battleDrawReward" })
			{
				Boot.Set(d, text, Boot.Child<UnityEngine.UI.Text>(go, text));
			}
			Boot.Set(d, "Frame", Boot.Child(go, "Frame"));
			Boot.Set(d, "charaAnchor", Boot.Child(go, "CharaAnchor").transform);
		});

		var expected = new[]
		{
			(OnlineBattleDialog.DIALOG_TYPE.BATTLE_WIN, 150), (OnlineBattleDialog.DIALOG_TYPE.BATTLE_LOSE, 50), (OnlineBattleDialog.DIALOG_TYPE.BATTLE_DRAW, 70),
		};
		foreach ((OnlineBattleDialog.DIALOG_TYPE type, int points) in expected)
		{
			int before = GameSaveData.GetHavePoint();
			dialog.Show(type);
			Assert.Equal(before + points, GameSaveData.GetHavePoint());
		}

		// Battles fought while away: 50 a win, 10 a loss, each kind counted up to 20.
		scene.myData.totalWin = 25;
		scene.myData.totalLose = 3;
		int start = GameSaveData.GetHavePoint();
		dialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_LEFT);
		Assert.Equal(start + 20 * 50 + 3 * 10, GameSaveData.GetHavePoint());
		Assert.True(dialog.IsShowDialog());
	}

	[Fact]
	public void FiveBattlesADayThenAHundredPointsBuyOneMore()
	{
		Scene_Online scene = SceneOnline();
		OnlineMain main = null;
		OnlinePointDialog points = null;
		main = Build<OnlineMain>(m =>
		{
			Boot.Set(m, "sceneOnline", scene);
			Boot.Set(m, "japan", Boot.InactiveChild<OnlineJapan>(m.gameObject, "Japan"));
			Boot.Set(m, "vs", Boot.Child(m.gameObject, "Vs"));
			Boot.Set(m, "newAchieveIcon", Boot.Child(m.gameObject, "NewAchieve"));
		});
		points = Build<OnlinePointDialog>(p =>
		{
			Boot.Set(p, "onlineMain", main);
			Boot.Set(p, "dialog", Boot.Child(p.gameObject, "Dialog"));
			Boot.Set(p, "pointText", Boot.Child<UnityEngine.UI.Text>(p.gameObject, "PointText"));
			Boot.Set(p, "Frame", Boot.Child(p.gameObject, "Frame"));
		});
		scene.pointDialog = points;
		string todayKey = "DEFINE_BATTLE_NUM_" + Network.GetClock().ToString("yyyy/MM/dd");

		// Each battle start counts for the server's date (OnlineMain.Fase1 calls this).
		for (int i = 0; i < 5; i++)
		{
			Call(main, "PlusDayBattleNum");
		}
		Assert.Equal(5, PlayerPrefs.GetInt(todayKey, 0));

		main.ClickFind();
		Assert.Equal(OnlineMain.STATE_TYPE.POINT_DIALOG, main.StateType);
		Assert.True(((GameObject)Get(points, "Frame")).activeSelf);

		// Without 100 P the extra battle is refused.
		GameSaveData.ReduceHavePoint(GameSaveData.GetHavePoint());
		Call(points, "ClickPoint");
		Assert.Equal(5, PlayerPrefs.GetInt(todayKey, 0));
		Assert.True(SingletonCustom<DM>.Instance.IsOpen());

		// With 100 P: paid, one battle given back and the rival search starts.
		GameSaveData.AddHavePoint(130);
		main.StateType = OnlineMain.STATE_TYPE.POINT_DIALOG;
		Call(points, "ClickPoint");
		Assert.Equal(30, GameSaveData.GetHavePoint());
		Assert.Equal(4, PlayerPrefs.GetInt(todayKey, 0));
		Assert.True(Network.GetAccessFlg());
	}

	[Fact]
	public void WeeklyRankingRewardIsGivenOnce()
	{
		OnlineRankingRewardManager Manager() => Build<OnlineRankingRewardManager>(m =>
		{
			Boot.Set(m, "mRewardDialog", Boot.Child(m.gameObject, "RewardDialog"));
			Boot.Set(m, "rankingTypeText", Boot.Child<TMPro.TextMeshPro>(m.gameObject, "RankingType"));
		});
		int points = GameSaveData.GetHavePoint();
		int items = GameSaveData.GetItemHaveNum(19);

		// 5th in last week's win ranking: within 10 -> 1000 P and item 19.
		Assert.True(Manager().CheckRankingReward(5, 9999));
		Assert.Equal(points + 1000, GameSaveData.GetHavePoint());
		Assert.Equal(items + 1, GameSaveData.GetItemHaveNum(19));

		// The next login in the same week checks again: nothing more.
		Assert.False(Manager().CheckRankingReward(5, 9999));
		Assert.Equal(points + 1000, GameSaveData.GetHavePoint());
		Assert.Equal(items + 1, GameSaveData.GetItemHaveNum(19));
	}

	[Fact]
	public void ServerErrorShowsTheAccessFailedDialog()
	{
		Scene_Online scene = SceneOnline();
		OnlineAccessFailedDialog failed = Build<OnlineAccessFailedDialog>(f =>
		{
			GameObject dialog = Boot.Child(f.gameObject, "Dialog");
			dialog.SetActive(false);
			Boot.Set(f, "sceneOnline", scene);
			Boot.Set(f, "dialog", dialog);
			Boot.Set(f, "frame", Boot.Child(dialog, "Frame"));
		});
		scene.accessFailedDialog = failed;
		OnlineMain main = Build<OnlineMain>(m =>
		{
			GameObject go = m.gameObject;
			OnlineJapan japan = Boot.InactiveChild<OnlineJapan>(go, "Japan");
			Boot.Set(japan, "target", Boot.Child(japan.gameObject, "Target"));
			Boot.Set(m, "sceneOnline", scene);
			Boot.Set(m, "japan", japan);
			foreach (string frame in new[] { "Frame", "vs", "newAchieveIcon", "japanFrame", "rivalUserFrame", "myUserFrame", "buttonFrame" })
			{
				Boot.Set(m, frame, Boot.Child(go, frame));
			}
			Boot.Set(m, "rivalUser", Boot.InactiveChild<OnlineUser>(go, "RivalUser"));
			Boot.Set(m, "onlineRanking", Boot.InactiveChild<OnlineRanking>(go, "Ranking"));
		});

		// Back from a battle, the lobby logs in; the server answers an error.
		PlayerPrefs.SetInt(OnlineMain.DEFINE_BATTLE, 1);
		NCMBStore.FailNext = 1;
		main.Show();
		PlayerLoop.Run(3.5f, 0.05f);

		Assert.True(((GameObject)Get(failed, "dialog")).activeSelf);
		Assert.Equal(OnlineAccessFailedDialog.FAILED_TYPE.TITLE, failed.FailedType);
		Assert.False(Network.GetAccessFlg());
		Assert.Equal(0, PlayerPrefs.GetInt(OnlineMain.DEFINE_BATTLE, 1));

		// A lost connection pauses the game once its dialog is open; closing it before then still
		// unpauses, closes the dialog and goes back to the title.
		failed.Show(OnlineAccessFailedDialog.FAILED_TYPE.DISCONNECT);
		PlayerLoop.Run(0.1f, 0.05f);
		failed.ClickHide();
		PlayerLoop.Run(0.5f, 0.05f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(((GameObject)Get(failed, "dialog")).activeSelf);
		Assert.Equal(SceneManager.SceneType.TITLE, Get(SingletonCustom<SceneManager>.Instance, "mNextScene"));
	}
}
