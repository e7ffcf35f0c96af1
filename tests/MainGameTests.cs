using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// The main game: a single race run to its result through the game's own code (the race's
/// prefabs from RaceScene, started by SceneManager, the player tapping the timing gauge), the CPU
/// strength table, the record times, and a tournament result.
/// </summary>
public class MainGameTests : GameTest
{
	public MainGameTests() : base("Scene_Title")
	{
		RaceScene.Put("Scene_MainGame", RaceScene.MainGame);
	}

	[Fact]
	public void CpuStrengthTableComesFromTheSavedStrengthAndTactics()
	{
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
		GameSaveData.SetCpuStrength(GameDataParams.AiStrength.STRONG);
		GameSaveData.SetCpuTacticsType(GameDataParams.AiTacticsType.OFFENSIVE);
		Build<MainCharacterManager>();
		// What MainCharacterManager.Init leaves: team 0 is the player's.
		FieldInfo isPlayer = typeof(MainCharacterManager).GetField("isPlayer", BindingFlags.NonPublic | BindingFlags.Static);
		object before = isPlayer.GetValue(null);
		isPlayer.SetValue(null, new[] { true, false });

		CpuArtificialIntelligence ai = new CpuArtificialIntelligence();
		ai.Init();
		isPlayer.SetValue(null, before);

		Assert.Equal(GameDataParams.AiStrength.VERY_STRONG, ai.ListAiStrength[0]);
		Assert.Equal(GameDataParams.AiStrength.STRONG, ai.ListAiStrength[7]);
		Assert.Equal(1f - 0.025f, ai.GetMoveSpeedAdjustment(1));   // the STRONG row
		Assert.Equal(1f - 0.0125f, ai.GetMoveSpeedAdjustment(0));  // the player: the VERY_STRONG row
		// OFFENSIVE: perfect odds + 5% of themselves + 5% of the bad odds (80 + 4 + 1); the
		// player's BALANCE: + 2.5% of each (85 + 2.125 + 0.375).
		var table = (CpuArtificialIntelligence.StrengthParams[])Get(ai, "strengthParams");
		Assert.Equal(85f, table[1].swimData.perfectOdds, 3);
		Assert.Equal(87.5f, table[0].swimData.perfectOdds, 3);

		// Backstroke's gauge has no first or fourth area: the checks are spaced by the sized areas alone.
		ai.SetSwimParam(1, GameDataParams.SwimType.BACK);
		Assert.True(ai.GetGaugeCheckInterval(1) > 0f);
		Assert.Equal(85f, table[1].swimData.perfectOdds, 3);   // the tactic's odds stay for the swim
	}

	[Fact]
	public void RecordTimesAreKeptPerRaceAndReadBackAfterARestart()
	{
		int free = (int)GameDataParams.SwimType.FREE;
		Assert.Equal(GameSaveData.NOT_PLAY_TIME, GameSaveData.GetRecordTime(1, free, 100, 25));

		GameSaveData.SetRecordTime(61.25f, 1, free, 100, 25);
		string path = Application.persistentDataPath;
		Application.persistentDataPath = path + "-elsewhere";
		PlayerPrefs.HasKey("");
		Application.persistentDataPath = path;

		Assert.Equal(61.25f, GameSaveData.GetRecordTime(1, free, 100, 25));
		Assert.Equal(GameSaveData.NOT_PLAY_TIME, GameSaveData.GetRecordTime(1, free, 100, 50));
		Assert.Equal(GameSaveData.NOT_PLAY_TIME, GameSaveData.GetRecordTime(4, free, 100, 25));
	}

	[Theory]
	[InlineData(2, 0f, ResultManager.ResultData.WIN, "rank0")]    // dive and strokes tapped: first; the first record is saved
	[InlineData(1, 1f, ResultManager.ResultData.DRAW, "rank2")]   // strokes only: third; slower than the record, which stays
	[InlineData(0, 0f, ResultManager.ResultData.LOSE, "rank7")]   // no taps, then the end count-down's skip: time-up, last
	public void SingleRaceRunsToItsResult(int _taps, float _record, ResultManager.ResultData _shown, string _rank)
	{
		int free = (int)GameDataParams.SwimType.FREE;
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
		GameSaveData.SetSelectEventIndex(free);
		if (_record > 0f)
		{
			GameSaveData.SetRecordTime(_record, 1, free, 50, 25);
		}
		GameSaveData.SetCpuStrength(GameDataParams.AiStrength.WEAK);
		GameSaveData.SetCpuTacticsType(GameDataParams.AiTacticsType.BALANCE);
		Random.InitState(7);       // the CPUs' strokes
		PlayerLoop.Run(1.2f);      // the boot fade
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME);
		PlayerLoop.Run(1f);
		MainCharacterManager mcm = SingletonCustom<MainCharacterManager>.Instance;
		GameObject skip = ((TMPro.TextMeshPro)Get(CAC.MGM, "skipText")).gameObject;
		float cpuGoal = -1f;
		while (Object.FindObjectOfType<ResultManager>() == null && Time.time < 120f)
		{
			if (_taps > 0)
			{
				RaceScene.Play(mcm.GetTimingGauge()[0], _taps > 1);
				continue;
			}
			if (cpuGoal < 0f && mcm.GoalChara[0] != null)
			{
				cpuGoal = Time.time;
			}
			if (cpuGoal > 0f && Time.time > cpuGoal + 1f && skip.activeSelf)
			{
				RaceScene.Tap(skip);       // the skip text shown through the end count-down
				Assert.False(skip.activeSelf);
			}
			PlayerLoop.Frame();
		}
		ResultManager result = Object.FindObjectOfType<ResultManager>();

		// The goal order is the order of the swim times; the others stopped where the time ran out.
		CharacterScript[] goal = System.Array.FindAll(mcm.GoalChara, c => c != null);
		for (int i = 1; i < goal.Length; i++)
		{
			Assert.True(goal[i - 1].SwimTime <= goal[i].SwimTime);
		}
		foreach (MainCharacterManager.CharacterList team in mcm.CharaList)
		{
			Assert.True(team.charas[0].CheckActionState(CharacterScript.ActionState.GOAL) || team.charas[0].CheckActionState(CharacterScript.ActionState.FREEZE));
		}
		Assert.Equal(_shown, Get(result, "resultData"));
		Assert.Equal(_rank, ((tk2dSpriteController)Get(result, "rank")).TextureName);
		if (_taps > 0)
		{
			Assert.Equal(0, goal[int.Parse(_rank.Substring(4))].TeamNo);
			Assert.Equal(_record > 0f ? _record : mcm.GetTotalTime(0), GameSaveData.GetRecordTime(1, free, 50, 25));
		}
		else
		{
			Assert.DoesNotContain(goal, c => c.TeamNo == 0);
			Assert.True(mcm.CharaList[0].charas[0].CheckActionState(CharacterScript.ActionState.FREEZE));
			Assert.Equal(GameSaveData.NOT_PLAY_TIME, GameSaveData.GetRecordTime(1, free, 50, 25));
		}
	}

	[Theory]
	[InlineData(new[] { 0, 1 }, 1, 1)]     // a win: the player on bench 1 scores 1
	[InlineData(new[] { 1, 0 }, 0, 0)]     // a loss: bench 0 (the rival) wins
	public void TournamentResultIsWrittenForThePlayersBench(int[] _goalOrder, int _playerPoint, int _winnerBench)
	{
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);
		GameSaveData.SetNowTournamentType(GameSaveData.TournamentType.PREFECTURAL_COMPE);
		GameSaveData.SetTournamentPtNo(1);     // first round, match 0, bench 1
		Race(_goalOrder, 0f);
		ResultManager result = Build<ResultManager>(RaceScene.ResultScreen);

		result.Open();

		Assert.Equal(_playerPoint, GameSaveData.GetTournamentResultPoint(1));
		Assert.Equal(1 - _playerPoint, GameSaveData.GetTournamentResultPoint(0));
		Assert.Equal(_winnerBench, GameSaveData.GetTournamentBattleResult());
	}

	/// <summary>
	/// The race's end state as MainCharacterManager and FieldManager hold it: one swimmer a team,
	/// finishing in _goalOrder (team numbers), team 0 in 60 s; a short pool.
	/// </summary>
	private static void Race(int[] _goalOrder, float _record)
	{
		Build<MainGameManager>(m => Boot.Set(m, "isOneOnOne", _goalOrder.Length == 2));
		Build<FieldManager>();
		MainCharacterManager mcm = Build<MainCharacterManager>();
		CharacterScript[] goal = new CharacterScript[_goalOrder.Length];
		MainCharacterManager.CharacterList[] teams = new MainCharacterManager.CharacterList[_goalOrder.Length];
		for (int i = 0; i < goal.Length; i++)
		{
			goal[i] = Boot.Add<CharacterScript>(Boot.Root("Swimmer" + i));
			goal[i].TeamNo = _goalOrder[i];
			Boot.Set(goal[i], "swimTime", 60f + 10f * _goalOrder[i]);
			teams[_goalOrder[i]].charas = new[] { goal[i] };
		}
		Boot.Set(mcm, "goalChara", goal);
		Boot.Set(mcm, "charaList", teams);
		Boot.Set(mcm, "memberNum", 1);
		Boot.Set(mcm, "swimDistance", 100);
		Boot.Set(mcm, "recordTotalTime", _record);
	}
}
