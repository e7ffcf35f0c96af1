using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 8 (main game) without the race's 3D content: the CPU strength table, the record times, the
/// result that ResultManager and MainGameManager take from the goal order, and a tournament result.
/// </summary>
public class MainGameTests : GameTest
{
	private static readonly string[] RESULT_EFFECTS = { "Scene_Title", "WinEffect", "LoseEffect", "DrawEffect", "ReMatchEffect" };

	public MainGameTests() : base(RESULT_EFFECTS)
	{
		foreach (string effect in RESULT_EFFECTS)
		{
			Boot.Add<ParticleSystem>(Resources.Prefabs[effect]);
		}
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
	[InlineData(new[] { 0, 1, 2, 3 }, ResultManager.ResultData.WIN, ResultManager.ResultData.WIN, "rank0")]
	[InlineData(new[] { 3, 1, 0, 2 }, ResultManager.ResultData.LOSE, ResultManager.ResultData.DRAW, "rank2")]
	[InlineData(new[] { 1, 2, 3, 0 }, ResultManager.ResultData.LOSE, ResultManager.ResultData.LOSE, "rank3")]
	public void SingleResultComesFromTheGoalOrder(int[] _goalOrder, ResultManager.ResultData _mainGame, ResultManager.ResultData _shown, string _rank)
	{
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
		Race(_goalOrder, 65.5f);
		ResultManager result = Build<ResultManager>(ResultScreen);

		result.Open();

		Assert.Equal(_mainGame, SingletonCustom<MainGameManager>.Instance.GetResultData());
		Assert.Equal(_shown, Get(result, "resultData"));
		Assert.Equal(_rank, ((tk2dSpriteController)Get(result, "rank")).TextureName);
		Assert.Equal("1:00:00", ((TextMeshPro[])Get(result, "timeText"))[1].text);   // team 0's total
		Assert.Equal("1:05:50", ((TextMeshPro)Get(result, "bestTimeText")).text);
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
		ResultManager result = Build<ResultManager>(ResultScreen);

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

	private static void ResultScreen(ResultManager _r)
	{
		GameObject go = _r.gameObject;
		Boot.Set(_r, "btnAnchor", new[] { Boot.Child(go, "Buttons0").transform, Boot.Child(go, "Buttons1").transform });
		foreach (string button in new[] { "rtnButton", "reMatchButton", "titleButton", "retryButton" })
		{
			Boot.Set(_r, button, Boot.Child(go, button));
		}
		Boot.Set(_r, "raceDataText", Boot.Child<TextMeshPro>(go, "RaceData"));
		Boot.Set(_r, "bestTimeText", Boot.Child<TextMeshPro>(go, "BestTime"));
		Boot.Set(_r, "bestTimeMark", Boot.Child<TextMeshPro>(go, "BestTimeMark"));
		Boot.Set(_r, "timeText", new[] { Boot.Child<TextMeshPro>(go, "Time0"), Boot.Child<TextMeshPro>(go, "Time1") });
		Boot.Set(_r, "dataText", new[] { Boot.Child<TextMeshPro>(go, "Data0"), Boot.Child<TextMeshPro>(go, "Data1") });
		tk2dSpriteController rank = Boot.SpriteController(go, "Rank");
		rank.TextureName = "rank0";
		Boot.Set(_r, "rank", rank);
		Boot.Set(_r, "effectAnchor", Boot.Child(go, "EffectAnchor").transform);
		Boot.Set(_r, "playerMarkBig", Boot.SpriteController(go, "PlayerMark"));
	}
}
