using System;
using System.Collections.Generic;
using System.Linq;
using NCMB;
using UnityEngine;
using Xunit;
using TT = GameSaveData.TournamentType;

/// <summary>
/// Event select (Scene_EventSelect: the tournament's state on the server's date and the sign-up
/// gate) and the tournament (GameSaveData's open-day cycle, Scene_Tournament's first
/// entry through the team choice to the prefecture's bracket, and the bracket on the way back from a
/// race: the CPU matches, the player's result, the tier reward, a retire).
/// </summary>
public class TournamentTests : GameTest, IDisposable
{
	// The server's clock (UTC); the game's date is 2024-05-15 (UTC+9).
	private static readonly DateTime SERVER_NOW = new DateTime(2024, 5, 15, 3, 0, 0);
	private static readonly DateTime TODAY = new DateTime(2024, 5, 15, 12, 0, 0);

	public TournamentTests() : base("Scene_Title", "Scene_MainGame")
	{
		NCMBStore.Clock = () => SERVER_NOW;
		Resources.Prefabs["Scene_Tournament"] = TournamentPrefab();
		Resources.Prefabs["Scene_SchoolEditSelect"] = SchoolEditSelectPrefab();
	}

	void IDisposable.Dispose()
	{
		NCMBStore.Clock = () => DateTime.UtcNow;
		Dispose();
	}

	private static SceneManager Scenes => SingletonCustom<SceneManager>.Instance;

	// The server's time, as the title's first call fetches it (the boot fade ends meanwhile).
	private static void FetchServerTime()
	{
		SingletonCustom<NiftyNetwork>.Instance.CallTime(_ => { });
		PlayerLoop.Run(3.5f, 0.05f);
	}

	private static void GoTo(SceneManager.SceneType _scene, float _after = 0f)
	{
		while (Scenes.GetFadeFlg())
		{
			PlayerLoop.Frame();
		}
		Scenes.NextScene(_scene);
		for (int i = 0; i < 600 && !Scenes.CheckNowScene(_scene); i++)
		{
			PlayerLoop.Frame();
		}
		Assert.True(Scenes.CheckNowScene(_scene));
		PlayerLoop.Run(_after, 0.05f);
	}

	// The player is in today's prefectural tournament, bracket slot 0 (bench 0 every round).
	private static void EnteredPrefectural(int _battleNum)
	{
		GameSaveData.SetTournamentOpenDay(TODAY);
		GameSaveData.SetTournamentPt(true);
		GameSaveData.SetNowTournamentType(TT.PREFECTURAL_COMPE);
		GameSaveData.SetLoadTournamentOpponent(true, TT.PREFECTURAL_COMPE);
		GameSaveData.SetTournamentPtNo(0, TT.PREFECTURAL_COMPE);
		GameSaveData.SetTournamentBattleNum(_battleNum, TT.PREFECTURAL_COMPE);
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);
	}

	// Rounds already played and shown, bench 0 winning each match.
	private static void PlayedRounds(int _rounds)
	{
		for (int y = 0; y < _rounds; y++)
		{
			for (int x = 0; x < 4 >> y; x++)
			{
				GameSaveData.SetTournamentBattleResult(2, 0, y, x, TT.PREFECTURAL_COMPE, false);
				GameSaveData.SetTournamentBattled(true, y, x, TT.PREFECTURAL_COMPE);
			}
		}
	}

	private static object StartButton()
	{
		return Get(UnityEngine.Object.FindObjectOfType<Scene_Tournament>(), "startBtnType");
	}

	[Fact]
	public void EventSelectShowsTheTournamentOnTheServerDateAndNeedsASignUp()
	{
		FetchServerTime();
		GameObject[] panels = null;
		TMPro.TextMeshPro[] texts = null;
		Scene_EventSelect scene = Build<Scene_EventSelect>(s =>
		{
			panels = new[] { Boot.Child(s.gameObject, "Open"), Boot.Child(s.gameObject, "Closed") };
			texts = new[] { Boot.Child<TMPro.TextMeshPro>(panels[0], "Text"), Boot.Child<TMPro.TextMeshPro>(panels[1], "Text") };
			Boot.Set(s, "tournamentDataObj", panels);
			Boot.Set(s, "jointText", texts);
		});
		Assert.Equal("開催中", texts[0].text);
		Assert.True(panels[0].activeSelf);

		// Knocked out of yesterday's tournament: the next opens in two days.
		GameSaveData.SetTournamentOpenDay(TODAY.AddDays(-1));
		GameSaveData.SetTournamentLose(true);
		scene.gameObject.SetActive(false);
		scene.gameObject.SetActive(true);
		Assert.Equal("開催まであと 2 日", texts[1].text);
		Assert.True(panels[1].activeSelf);
		Assert.False(panels[0].activeSelf);

		// The tournament needs the online profile.
		scene.ClickEventBtn(1);
		Assert.True(SingletonCustom<DM>.Instance.IsOpen());
		Assert.False(Scenes.GetFadeFlg());
		SingletonCustom<DM>.Instance.DialogClose(SceneManager.LayerCloseType.BACK_KEY);
		PlayerPrefs.SetInt(NiftyNetwork.DEFINE_SIGN_UP, 1);
		scene.ClickEventBtn(1);
		Assert.Equal(SceneManager.SceneType.TOURNAMENT, Scenes.GetNextScene());
		Assert.Equal(GameSaveData.MainGameMode.TOURNAMENT, GameSaveData.GetSelectMainGameMode());
	}

	[Fact]
	public void OneTierOpensADayAndANewTournamentEveryThirdDay()
	{
		DateTime day0 = TODAY;
		Assert.Equal(TT.PREFECTURAL_COMPE, GameSaveData.CheckNeedTournamentOpponent(day0));

		// Entered on day 0: nothing new that day; the final still to be shown holds the next tier.
		GameSaveData.SetTournamentOpenDay(day0);
		GameSaveData.SetTournamentPt(true);
		GameSaveData.SetLoadTournamentOpponent(true, TT.PREFECTURAL_COMPE);
		Assert.Equal(TT.MAX, GameSaveData.CheckNeedTournamentOpponent(day0));
		GameSaveData.SetTournamentBattleResult(2, 0, 2, 0, TT.PREFECTURAL_COMPE, false);
		Assert.Equal(TT.MAX, GameSaveData.CheckNeedTournamentOpponent(day0.AddDays(1)));

		// Prefectural final won: the regional opens on day 1, the national on day 2.
		GameSaveData.SetTournamentBattled(true, 2, 0, TT.PREFECTURAL_COMPE);
		Assert.Equal(TT.REGIONAL_COMPE, GameSaveData.CheckNeedTournamentOpponent(day0.AddDays(1)));
		GameSaveData.SetNowTournamentType(TT.REGIONAL_COMPE);
		Assert.Equal(TT.MAX, GameSaveData.CheckNeedTournamentOpponent(day0.AddDays(1)));
		GameSaveData.SetTournamentBattleResult(2, 1, 2, 0, TT.REGIONAL_COMPE, false);
		GameSaveData.SetTournamentBattled(true, 2, 0, TT.REGIONAL_COMPE);
		Assert.Equal(TT.NATIONAL_COMPE, GameSaveData.CheckNeedTournamentOpponent(day0.AddDays(2)));

		// Knocked out: nothing until day 3, when a new prefectural tournament opens.
		GameSaveData.SetTournamentPt(false);
		GameSaveData.SetTournamentLose(true);
		Assert.Equal(TT.MAX, GameSaveData.CheckNeedTournamentOpponent(day0.AddDays(2)));
		Assert.Equal(1, GameSaveData.CheckNextTournamentOpenDays(day0.AddDays(2)));
		Assert.Equal(TT.PREFECTURAL_COMPE, GameSaveData.CheckNeedTournamentOpponent(day0.AddDays(3)));
	}

	[Fact]
	public void AFirstEntryPicksATeamThenTheBracketOfThePrefecturePlaysOn()
	{
		const int PREF = 13;
		FetchServerTime();
		int gender = SchoolData.GetGenderNo(1, SchoolData.DataType.OWN);
		SingletonCustom<NiftyNetwork>.Instance.CallSignUp("Minato High", PREF, 1990, "", 1, 0, 0, gender, 0, 0, 0, 0, _ => { });
		PlayerLoop.Run(3.5f, 0.05f);
		foreach ((string name, int pref) in new[] { ("Aoba High", PREF), ("Kita High", PREF), ("Nishi High", PREF), ("Far High", 5) })
		{
			NCMBObject row = new NCMBObject("WeeklyData");
			foreach ((string key, object value) in new (string, object)[] { ("schoolId", name), ("schoolName", name), ("address", pref),
				("genderNo", gender), ("noBattle", 0), ("ban", 0), ("oldData", 0), ("geoPoint", new NCMBGeoPoint(35, 139)) })
			{
				row[key] = value;
			}
			row.SaveAsync();
		}
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);   // Event select's tournament button

		// The first entry: the opening show, then the navigator until a tap, then the team choice.
		GoTo(SceneManager.SceneType.TOURNAMENT, 3.5f);
		Assert.True(((OpenProduction)Get(UnityEngine.Object.FindObjectOfType<Scene_Tournament>(), "openProduction")).IsPlay());
		PlayerLoop.Run(6f, 0.05f);
		Assert.True(Scenes.CheckNowScene(SceneManager.SceneType.TOURNAMENT));
		Tap(new Vector3(100f, 100f, 0f));
		PlayerLoop.Run(2f, 0.05f);
		Assert.True(Scenes.CheckNowScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT));

		UnityEngine.Object.FindObjectOfType<Scene_SchoolEditSelect>().ClickSelectBtn(1);
		PlayerLoop.Run(6f, 0.05f);   // the fade, the search's answer and the navigator

		// Back in the tournament: the player's school, the three of the prefecture and four dummies.
		Assert.True(Scenes.CheckNowScene(SceneManager.SceneType.TOURNAMENT));
		Assert.True(GameSaveData.IsLoadTournamentOpponent(TT.PREFECTURAL_COMPE));
		int mine = GameSaveData.GetTournamentPtNo(TT.PREFECTURAL_COMPE);
		var bracket = Enumerable.Range(0, 8).Select(n => SchoolData.GetSchoolData(n, SchoolData.DataType.TOURNAMENT)).ToList();
		Assert.Equal(SchoolData.GetSchoolData(1).schoolName, bracket[mine].schoolName);
		Assert.Equal(8, bracket.Select(b => b.schoolName).Distinct().Count());
		Assert.Subset(bracket.Select(b => b.schoolName).ToHashSet(), new HashSet<string> { "Aoba High", "Kita High", "Nishi High" });
		Assert.DoesNotContain("Far High", bracket.Select(b => b.schoolName));
		Assert.All(bracket.Where((b, n) => n != mine), b => Assert.Equal(PREF, b.prefectures));

		// This time a tap on the navigator starts the name roulette, not a second team choice.
		Tap(new Vector3(100f, 100f, 0f));
		PlayerLoop.Run(3f, 0.05f);
		Assert.True(Scenes.CheckNowScene(SceneManager.SceneType.TOURNAMENT));

		// Back from a won race: the bracket plays the other matches of the round.
		GoTo(SceneManager.SceneType.MAIN_GAME);
		GameSaveData.SetTournamentBattleResult(1, 0);   // as ResultManager writes a win
		GoTo(SceneManager.SceneType.TOURNAMENT);

		Assert.Equal(1, GameSaveData.GetTournamentBattleNum(TT.PREFECTURAL_COMPE));
		foreach (int x in Enumerable.Range(0, 4).Where(x => x != mine / 2))
		{
			int p0 = GameSaveData.GetTournamentResultPoint(0, 0, x, TT.PREFECTURAL_COMPE);
			int p1 = GameSaveData.GetTournamentResultPoint(1, 0, x, TT.PREFECTURAL_COMPE);
			Assert.Equal(2, Math.Max(p0, p1));   // CPU against CPU: best of three sets
			Assert.InRange(Math.Min(p0, p1), 0, 1);
			Assert.True(GameSaveData.IsTournamentBattled(0, x, TT.PREFECTURAL_COMPE));
		}
		Assert.Equal(-1, GameSaveData.GetTournamentBattleResult(1, mine / 4, TT.PREFECTURAL_COMPE));
		Assert.Equal(Scene_Tournament.StartBtnType.START_GAME, StartButton());
	}

	[Fact]
	public void WinningTheFinalGivesTheTierRewardOnce()
	{
		EnteredPrefectural(2);
		PlayedRounds(2);
		GoTo(SceneManager.SceneType.MAIN_GAME);
		GameSaveData.SetTournamentBattleResult(1, 0);
		int points = GameSaveData.GetHavePoint();

		GoTo(SceneManager.SceneType.TOURNAMENT);
		Assert.Equal(points + TournamentRewardDialog.REWARD_POINT[(int)TT.PREFECTURAL_COMPE], GameSaveData.GetHavePoint());
		Assert.Equal(1000, TournamentRewardDialog.REWARD_POINT[(int)TT.PREFECTURAL_COMPE]);
		Assert.Equal(1, GameSaveData.GetTournamentVictoryNum(TT.PREFECTURAL_COMPE));
		Assert.Equal(1, GameSaveData.GetTournamentContinuityVictoryNum(TT.PREFECTURAL_COMPE));
		Assert.Equal(Scene_Tournament.StartBtnType.VICTORY, StartButton());

		// Shown again (back from the title): no second reward.
		GoTo(SceneManager.SceneType.TITLE);
		GoTo(SceneManager.SceneType.TOURNAMENT, 3.5f);
		Assert.Equal(points + 1000, GameSaveData.GetHavePoint());
		Assert.Equal(1, GameSaveData.GetTournamentVictoryNum(TT.PREFECTURAL_COMPE));
	}

	[Fact]
	public void ARetireLosesTheTournament()
	{
		FetchServerTime();
		EnteredPrefectural(1);
		PlayedRounds(1);
		GameSaveData.SetTournamentContinuityVictoryNum(2, TT.PREFECTURAL_COMPE);
		GameSaveData.TournamentRetire();   // PauseManager's retire in the race, then back to the title
		int points = GameSaveData.GetHavePoint();

		GoTo(SceneManager.SceneType.TOURNAMENT, 3.5f);   // from the title: the server is asked first

		Assert.Equal(1, GameSaveData.GetTournamentBattleResult(1, 0, TT.PREFECTURAL_COMPE));
		Assert.True(GameSaveData.IsTournamentLose());
		Assert.False(GameSaveData.IsTournamentPt());
		Assert.Equal(0, GameSaveData.GetTournamentContinuityVictoryNum(TT.PREFECTURAL_COMPE));
		Assert.Equal(points, GameSaveData.GetHavePoint());
		Assert.Equal(Scene_Tournament.StartBtnType.LOSE, StartButton());
	}

	// ---- the scene prefab: what Resume and the bracket update touch, as blank objects ----

	private static GameObject TournamentPrefab()
	{
		GameObject root = Boot.Root("Scene_Tournament");
		Scene_Tournament scene = Boot.Add<Scene_Tournament>(root);
		Boot.Set(scene, "backGround", Boot.Child<tk2dTiledSprite>(root, "BackGround"));
		Boot.Set(scene, "headlineBack", Boot.Child<tk2dSlicedSprite>(root, "HeadlineBack"));
		Boot.Set(scene, "headLineBack", Boot.SlicedController(root, "HeadLineBack"));
		Boot.Set(scene, "headLineBall", Boot.Child(root, "HeadLineBall").transform);
		Boot.Set(scene, "headLineText", Boot.Child<TMPro.TextMeshPro>(root, "HeadLineText"));
		Boot.Set(scene, "block", Boot.Child(root, "Block"));
		Boot.Set(scene, "startBtnText", Boot.Child<tk2dSprite>(root, "StartBtnText"));
		Boot.Set(scene, "navigatorBack", Boot.SpriteController(root, "NavigatorBack"));
		Boot.Set(scene, "navigatorAnchor", Boot.Child(root, "NavigatorAnchor").transform);
		Boot.Set(scene, "victoryTextEffect", Boot.Child<ParticleSystem>(root, "VictoryTextEffect"));
		Boot.Set(scene, "loseProduction", Boot.Child<LoseProduction>(root, "LoseProduction"));
		Boot.Set(scene, "openProduction", Boot.Child<OpenProduction>(root, "OpenProduction"));

		VictoryProduction victory = Boot.Child<VictoryProduction>(root, "VictoryProduction");
		Boot.Set(victory, "fireWorksManagerFade", Boot.SpriteController(victory.gameObject, "FireWorksFade"));
		Boot.Set(victory, "navigatorBack", Boot.SpriteController(victory.gameObject, "NavigatorBack"));
		Boot.Set(victory, "victorySchoolNameBack", Boot.SlicedController(victory.gameObject, "SchoolNameBack"));
		Boot.Set(victory, "victorySchoolName", Boot.Child<TMPro.TextMeshPro>(victory.gameObject, "SchoolName"));
		Boot.Set(scene, "victoryProduction", victory);

		TournamentSchoolData[] schools = new TournamentSchoolData[8];
		for (int i = 0; i < schools.Length; i++)
		{
			TournamentSchoolData school = Boot.Child<TournamentSchoolData>(root, "School" + i);
			Boot.Set(school, "schoolNameText", new[] { Boot.Child<TMPro.TextMeshPro>(school.gameObject, "Name") });
			tk2dButtonController button = Boot.Child<tk2dButtonController>(school.gameObject, "Button");
			button.clickEvent = button.clickEvent ?? new UnityEngine.UI.Button.ButtonClickedEvent();
			Boot.Set(school, "button", button);
			Boot.Set(school, "dataBack", Boot.SlicedController(school.gameObject, "DataBack"));
			Boot.Set(school, "dataText", Boot.Child<TMPro.TextMeshPro>(school.gameObject, "DataText"));
			schools[i] = school;
		}
		Boot.Set(scene, "schoolData", schools);

		var lines = new System.Collections.Generic.List<Scene_Tournament.TournamentLineList>();
		for (int y = 0; y < 3; y++)
		{
			TournamentLine[] row = new TournamentLine[4 >> y];
			for (int x = 0; x < row.Length; x++)
			{
				row[x] = Boot.Child<TournamentLine>(root, "Line" + y + "_" + x);
			}
			lines.Add(new Scene_Tournament.TournamentLineList { line = row });
		}
		Boot.Set(scene, "tournamentLineList", lines);
		return root;
	}

	// The team choice: the four school buttons (each with its uniform model) and what ResetData sets.
	private static GameObject SchoolEditSelectPrefab()
	{
		CharaUniformPrefab();
		GameObject root = Boot.Root("Scene_SchoolEditSelect");
		Scene_SchoolEditSelect select = Boot.Add<Scene_SchoolEditSelect>(root);
		SchoolSelectBtn[] buttons = new SchoolSelectBtn[4];
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i] = Boot.Child<SchoolSelectBtn>(root, "School" + i);
			Boot.Set(buttons[i], "schoolName", Boot.Child<TMPro.TextMeshPro>(buttons[i].gameObject, "Name"));
			Boot.Set(buttons[i], "charaAnchor", buttons[i].transform);
			Boot.Set(buttons[i], "joinObj", new[] { Boot.Child(buttons[i].gameObject, "Join0"), Boot.Child(buttons[i].gameObject, "Join1"), Boot.Child(buttons[i].gameObject, "Join2") });
		}
		Boot.Set(select, "selectBtnList", buttons);
		foreach (string name in new[] { "decisionBtn", "areaSelectBtn" })
		{
			Boot.Set(select, name, Boot.Child<tk2dButtonController>(root, name));
		}
		foreach (string name in new[] { "layoutAnchor", "selectFrameAnchor", "leaveBtn" })
		{
			Boot.Set(select, name, Boot.Child(root, name).transform);
		}
		foreach (string name in new[] { "gameWatchingAnchor", "playerBtnAnchor", "pleaseChoiceEditSchool" })
		{
			Boot.Set(select, name, Boot.Child(root, name));
		}
		Boot.Set(select, "playerMark", new[] { Boot.SpriteController(root, "Mark0"), Boot.SpriteController(root, "Mark1") });
		Boot.Set(select, "playerBtn", new[] { Boot.Child<tk2dButtonController>(root, "Btn0"), Boot.Child<tk2dButtonController>(root, "Btn1") });
		Boot.Set(select, "pleaseChoiceSchool", Boot.SpriteController(root, "PleaseChoice"));
		Boot.Set(select, "pleaseChoiceEditSchoolText", Boot.Child<TMPro.TextMeshPro>(root, "PleaseChoiceText"));
		return root;
	}
}
