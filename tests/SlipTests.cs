using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Plain slips mended on the game's paths, each shown through the game's own code: the rank badge
/// fade of the race UI ends, a runtime singleton without its prefab is null, the CPU's dive wait
/// comes from its strength table, item select keeps each player's pick and puts the CPU's mark on
/// its item's button, and the national-streak title 179 needs five wins in a row. The gacha's
/// first-item draw is in GachaTests and the mini-game result lines in MiniGameTests, the end
/// count-down's skip text and tap in MainGameTests' race. Then two-player effects sit at 77, a
/// tournament rival with no record gets a random rate, the lobby's login keeps the profile's draws,
/// the VS badge keeps its z scale and Serializable's load hands the saved data back.
/// </summary>
public class SlipTests : GameTest
{
	public SlipTests() : base("Scene_Title")
	{
	}

	[Fact]
	public void RankBadgeFadeEndsAfterASecond()
	{
		GameUiManager ui = Build<GameUiManager>(g => Boot.Set(g, "nowRank", Boot.SpriteController(g.gameObject, "NowRank")));
		tk2dSpriteController badge = (tk2dSpriteController)Get(ui, "nowRank");

		ui.ShowNowRank();
		PlayerLoop.Run(0.5f);
		Assert.InRange(badge.ColorA, 0.4f, 0.6f);
		PlayerLoop.Run(0.6f);
		Assert.Equal(1f, badge.ColorA);

		// Ended: nothing holds the alpha any more.
		badge.ColorA = 0.3f;
		PlayerLoop.Frame();
		Assert.Equal(0.3f, badge.ColorA);
	}

	[Fact]
	public void RuntimeSingletonWithoutItsPrefabIsNull()
	{
		// The prefab is not in Resources: a warning and null, not a throw.
		Assert.Null(SingletonRuntime<PointGetProduction>.Instance);
		Assert.False(SingletonRuntime<PointGetProduction>.HasInstance());
	}

	[Fact]
	public void CpuDiveWaitComesFromItsStrengthTable()
	{
		const int TEAM = 3;
		Build<MainCharacterManager>();
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
		GameSaveData.SetCpuTacticsType(GameDataParams.AiTacticsType.BALANCE);
		CpuArtificialIntelligence ai = new CpuArtificialIntelligence();

		// The weakest table: 0.1-0.3 s (its per-team adjustment is 0).
		GameSaveData.SetCpuStrength(GameDataParams.AiStrength.VERY_WEAK, false);
		ai.Init();
		ai.InitCharacter(TEAM);
		Assert.InRange(DiveWait(ai, TEAM), 0.1f, 0.3f);

		// The tutorial's table: 0.1-0.2 s plus 0.1 s a team number.
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL);
		ai.Init();
		ai.InitCharacter(TEAM);
		Assert.InRange(DiveWait(ai, TEAM), 0.1f + 0.1f * TEAM, 0.2f + 0.1f * TEAM);
	}

	private static float DiveWait(CpuArtificialIntelligence _ai, int _teamNo)
	{
		object data = ((System.Array)Get(_ai, "aiSwimDatas")).GetValue(_teamNo);
		return (float)Get(data, "diveWaitTime");
	}

	[Fact]
	public void ItemSelectKeepsEachPlayersPick()
	{
		GameObject go = Boot.Root("Scene_ItemSelect");   // inactive: only its save and read of the pick
		Scene_ItemSelect scene = Boot.Add<Scene_ItemSelect>(go);
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.MULTI);

		Call(scene, "SetSelectItemData", 1, 5);
		Call(scene, "SetSelectItemData", 0, 3);

		Assert.Equal(5, Call(scene, "GetSelectItemNo", 1));
		Assert.Equal(3, Call(scene, "GetSelectItemNo", 0));
	}

	// The item select screen as its prefab holds it: the button prefab, the preview and the marks.
	private static Scene_ItemSelect ItemSelect()
	{
		return Build<Scene_ItemSelect>(s =>
		{
			GameObject go = s.gameObject;
			ItemSelectBtn btn = Boot.Add<ItemSelectBtn>(Boot.Root("ItemSelectBtn"));
			Boot.Set(btn, "frame", Boot.Child<tk2dButtonController>(btn.gameObject, "Frame"));
			Boot.Set(btn, "lockObjBack", Boot.Child(btn.gameObject, "LockBack"));
			Boot.Set(btn, "lockObj", Boot.Child<tk2dSprite>(btn.gameObject, "Lock"));
			Boot.Set(btn, "noUseFade", Boot.Child<tk2dSprite>(btn.gameObject, "NoUseFade"));
			Boot.Set(s, "selectItemBtnPref", btn);
			Boot.Set(s, "comingSoonPref", Boot.Root("ComingSoon"));
			ItemSelectManager preview = Boot.InactiveChild<ItemSelectManager>(go, "Preview");
			foreach (string f in new[] { "rootItemOperation", "itemCreateAnchor" }) Boot.Set(preview, f, Boot.Child(go, f).transform);
			foreach (string f in new[] { "itemHaveNumAnchor", "itemCanUseNumAnchor", "rarityAnchor" }) Boot.Set(preview, f, Boot.Child(go, f));
			foreach (string f in new[] { "itemNameText", "itemInfoText", "itemHaveNumText", "itemCanUseNumText" })
			{
				Boot.Set(preview, f, Boot.Child<TMPro.TextMeshPro>(Boot.Child<tk2dSlicedSprite>(go, f).gameObject, "Text"));
			}
			Boot.Set(preview, "itemPlate", Boot.Child<MeshRenderer>(go, "Plate"));
			Boot.Set(preview, "rarity", new[] { Boot.Child<tk2dSprite>(go, "Star0").gameObject, Boot.Child<tk2dSprite>(go, "Star1").gameObject, Boot.Child<tk2dSprite>(go, "Star2").gameObject });
			Boot.Set(s, "itemSelectManager", preview);
			Boot.Set(s, "playerMark", new[] { Boot.Child(go, "Mark1P").transform, Boot.Child(go, "Mark2P").transform });
			foreach (string f in new[] { "itemBtnCreateAnchor", "selectItemFrame" }) Boot.Set(s, f, Boot.Child(go, f).transform);
			Boot.Set(s, "pleaseChoiceItem", Boot.SpriteController(go, "PleaseChoice"));
			Boot.Set(s, "decisionBtn", Boot.Child<tk2dButtonController>(go, "Decision"));
			Boot.Set(s, "scrollManager", Boot.Child<ScrollManager>(go, "Scroll"));
		});
	}

	[Fact]
	public void CpuMarkSitsOnItsItemsButton()
	{
		// Item 20 placed after item 0: the buttons run 0, 20, 1, 2...
		ItemListManager items = SingletonCustom<ItemListManager>.Instance;
		Boot.Set(items, "selectItemOrderInsertData", new List<ItemListManager.OrderInsertData> { new ItemListManager.OrderInsertData(0, new[] { 20 }) });
		Boot.Child<tk2dSprite>(items.GetData(0).gameObject, "Panel");   // the preview card's panel
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.MULTI);
		GameSaveData.SetIsVsCpu(true);
		GameSaveData.SetCpuStrength(GameDataParams.AiStrength.VERY_WEAK, false);
		Scene_ItemSelect scene = ItemSelect();
		PlayerLoop.Frame();

		// 1P takes item 0 (the first button) and confirms; the CPU then picks a normal item.
		Random.InitState(1);
		scene.ClickItemSelectBtn(0, 0);
		scene.ClickDecisionBtn();

		// Not item 0, the one item whose button number is its own; the CPU's mark is on its item's button.
		int cpuItem = GameSaveData.GetSelectItemNo(1);
		Assert.NotEqual(0, cpuItem);
		Transform mark = ((Transform[])Get(scene, "playerMark"))[1];
		Assert.Equal(cpuItem, Get(mark.parent.parent.GetComponent<ItemSelectBtn>(), "itemNo"));
	}

	[Fact]
	public void NationalStreakTitleNeedsFiveInARow()
	{
		GameObject go = Boot.Root("OnlineMain");
		OnlineMain main = Boot.Add<OnlineMain>(go);
		Scene_Online online = Boot.Child<Scene_Online>(go, "Scene_Online");
		online.myData = Boot.Child<OnlineUserData>(go, "MyData");
		Boot.Set(main, "sceneOnline", online);

		for (int streak = 1; streak <= 5; streak++)
		{
			GameSaveData.AddTournamentContinuityVictoryNum(1, GameSaveData.TournamentType.NATIONAL_COMPE);
			main.CheckAchieve(true);
			Assert.Equal(streak >= 3, OnlineUserData.CheckOpenAchieve(178));
			Assert.Equal(streak >= 5, OnlineUserData.CheckOpenAchieve(179));
		}
	}

	// ---- the race: effect anchor ----

	private static MainGameManager Race()
	{
		return Build<MainGameManager>(m =>
		{
			Boot.Set(m, "effectAnchor", Boot.Child(m.gameObject, "EffectAnchor").transform);
			Boot.Set(m, "skipText", Boot.Child<TMPro.TextMeshPro>(m.gameObject, "SkipText"));
		});
	}

	[Fact]
	public void TwoPlayerEffectsSitAt77()
	{
		MainGameManager mgm = Race();
		Transform anchor = (Transform)Get(mgm, "effectAnchor");

		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.MULTI);
		mgm.Init(null);
		Assert.Equal(77f, anchor.localPosition.y);

		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
		mgm.Init(null);
		Assert.Equal(55f, anchor.localPosition.y);
	}

	// ---- the tournament's start button ----

	[Fact]
	public void TournamentRivalWithoutARecordGetsARandomRate()
	{
		GameSaveData.SetNowTournamentType(GameSaveData.TournamentType.PREFECTURAL_COMPE);
		GameSaveData.SetTournamentPtNo(0, GameSaveData.TournamentType.PREFECTURAL_COMPE);
		GameSaveData.SetTournamentBattleNum(0, GameSaveData.TournamentType.PREFECTURAL_COMPE);
		GameObject go = Boot.Root("Scene_Tournament");   // inactive: only the start button's path
		Scene_Tournament scene = Boot.Add<Scene_Tournament>(go);
		Boot.Set(scene, "battleStartProduction", Build<BattleStartProduction>());
		Boot.Set(scene, "startBtnType", Scene_Tournament.StartBtnType.START_GAME);
		((List<int[]>)Get(scene, "tournamentSchoolList")).Add(new[] { 0, 1, 2, 3, 4, 5, 6, 7 });
		Call(scene, "OpenLayer");

		// The first round's rival, school 1, has no record (0-0-0): a rate of 0 to 0.8, as the
		// bracket simulation gives, not the "no record" -1 that always meant the weakest CPU.
		scene.ClickStartBtn();
		Assert.Equal(-1f, SchoolData.GetWinningPercentage(0, SchoolData.DataType.BATTLE_OPPONENT));
		Assert.InRange((float)Get(scene, "winningPercentage"), 0f, 0.8f);
	}

	// ---- the online lobby: login and the VS badge ----

	// A user card as the lobby prefab holds it, inactive (shown later).
	private static OnlineUser User(GameObject _parent, string _name)
	{
		OnlineUser user = Boot.InactiveChild<OnlineUser>(_parent, _name);
		GameObject go = user.gameObject;
		foreach (string text in new[] { "textAchieve", "textName", "textAddress", "textFoundationDay" })
		{
			Boot.Set(user, text, Boot.Child<TextMesh>(go, text));
		}
		Boot.Set(user, "textWeekBattle", Boot.Child<TMPro.TextMeshPro>(go, "WeekBattle"));
		Boot.Set(user, "textTotalBattle", Boot.Child<TMPro.TextMeshPro>(go, "TotalBattle"));
		Boot.Set(user, "textTactics", Boot.Child<TextMesh>(Boot.Child(go, "Tactics"), "Text"));
		Boot.Set(user, "charaAnchor", Boot.Child(go, "CharaAnchor").transform);
		user.frame = Boot.Child(go, "Frame");
		user.lobbyFrame = Boot.Child(go, "LobbyFrame");
		Boot.Child(user.lobbyFrame, "Card");
		return user;
	}

	private static OnlineMain Lobby()
	{
		Scene_Online scene = Boot.Add<Scene_Online>(Boot.Root("Scene_Online"));
		scene.myData = Build<OnlineUserData>();
		scene.rivalData = Build<OnlineUserData>();
		return Build<OnlineMain>(m =>
		{
			GameObject go = m.gameObject;
			OnlineJapan japan = Boot.Child<OnlineJapan>(go, "Japan");
			Boot.Set(japan, "target", Boot.Child(japan.gameObject, "Target"));
			Boot.Set(japan, "targetEffect", Boot.Child<ParticleSystem>(japan.gameObject, "TargetEffect"));
			japan.fadeEffect = Boot.Child<ParticleSystem>(japan.gameObject, "FadeEffect");
			japan.japan = Boot.Child<UnityEngine.UI.Image>(japan.gameObject, "Map");
			Boot.Set(m, "sceneOnline", scene);
			Boot.Set(m, "japan", japan);
			foreach (string frame in new[] { "Frame", "vs", "newAchieveIcon", "japanFrame", "rivalUserFrame", "myUserFrame", "buttonFrame" })
			{
				Boot.Set(m, frame, Boot.Child(go, frame));
			}
			Boot.Set(m, "remainingText", Boot.Child<TextMesh>(go, "Remaining"));
			Boot.Set(m, "myUser", User(go, "MyUser"));
			Boot.Set(m, "rivalUser", User(go, "RivalUser"));
			Boot.Set(m, "onlineRanking", Boot.InactiveChild<OnlineRanking>(go, "Ranking"));
		});
	}

	[Fact]
	public void LobbyLoginKeepsTheProfilesDraws()
	{
		NiftyNetwork network = SingletonCustom<NiftyNetwork>.Instance;
		network.CallSignUp("Minato High", 12, 1990, "my-team", 1, 0, 2, 0, 4, 0, 0, 1, _ => { });
		PlayerLoop.Run(3.5f, 0.05f);
		// The server's record after some battles: 10-4-7.
		NCMB.NCMBQuery<NCMB.NCMBObject> query = new NCMB.NCMBQuery<NCMB.NCMBObject>("WeeklyData");
		query.WhereEqualTo("schoolId", network.GetSchoolId());
		query.FindAsync((_rows, _e) => _rows.ForEach(r =>
		{
			r["totalWin"] = 10;
			r["totalLose"] = 4;
			r["totalDraw"] = 7;
			r.SaveAsync();
		}));
		PlayerLoop.Run(0.1f);
		PlayerPrefs.SetInt(OnlineMain.DEFINE_BEFORE_LOSE, 4);   // as seen at the last visit: no battles while away
		PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN", 1);
		OnlineMain main = Lobby();

		// Back to the lobby from the lobby: Show logs in and keeps the server's profile.
		((Scene_Online)Get(main, "sceneOnline")).StateType = Scene_Online.STATE_TYPE.MAIN;
		main.Show();
		PlayerLoop.Run(3.5f, 0.05f);

		SchoolData.SchoolTeamData profile = SchoolData.GetSchoolData(0, SchoolData.DataType.NETWORK_PROFILE);
		Assert.Equal(10, profile.gameRecordWin);
		Assert.Equal(4, profile.gameRecordLose);
		Assert.Equal(7, profile.gameRecordDraw);
	}

	[Fact]
	public void VersusBadgeKeepsItsDepthScale()
	{
		OnlineMain main = Lobby();
		GameObject vs = (GameObject)Get(main, "vs");
		vs.transform.localPosition = new Vector3(0f, 0f, -30f);

		main.PlayFase1();                  // a rival was found
		PlayerLoop.Run(8.5f, 0.05f);      // the badge comes in at 8.3 s

		Assert.True(vs.activeSelf);
		Assert.Equal(1f, vs.transform.localScale.z);
	}

	[Fact]
	public void SerializedDataLoadsBackIntoTheCallersVariable()
	{
		Serializable.SaveData("KEY", new List<int> { 3, 5 });
		List<int> loaded = null;
		Serializable.Loaddata("KEY", ref loaded);
		Assert.Equal(new List<int> { 3, 5 }, loaded);
	}
}
