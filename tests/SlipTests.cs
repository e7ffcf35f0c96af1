using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Plain slips mended on the jobs' paths (issues 7 and 8), each shown through the game's own code:
/// the rank badge fade of the race UI ends (7.6, job 8), a runtime singleton without its prefab
/// is null (7.8, jobs 17/19), the CPU's dive wait comes from its strength table (7.9, job 8),
/// item select keeps each player's pick (8.3, job 10), and the national-streak title 179 needs
/// five wins in a row (8.4, jobs 12/13). The gacha's first-item draw (7.3) is in GachaTests and
/// the mini-game result lines (7.10) in MiniGameTests.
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
}
