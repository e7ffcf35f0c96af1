using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 15, Mini game: the five-hour gate of Scene_MiniGame (from the time saved at start), the
/// score total of MiniGameManager with its minimum, and the points MiniGameResult.ShowResult adds;
/// also the result's lines over each score band (issue 7.10).
/// </summary>
public class MiniGameTests : GameTest
{
	public MiniGameTests() : base("Scene_Title")
	{
	}

	// The scene's start dialog, time-check dialog and its text, the character and the camera anchors.
	private static Scene_MiniGame BuildScene()
	{
		return Build<Scene_MiniGame>(scene =>
		{
			GameObject go = scene.gameObject;
			Boot.Set(scene, "startDialog", Boot.Child(go, "StartDialog"));
			Boot.Set(scene, "timeCheckDialog", Boot.Child(go, "TimeCheckDialog"));
			Boot.Set(scene, "timeText", Boot.Child<TMPro.TextMeshPro>(go, "TimeText"));
			MiniGameCharacter chara = Boot.Child<MiniGameCharacter>(go, "Character");
			Boot.Set(chara, "diveEffect", Boot.Child<ParticleSystem>(chara.gameObject, "DiveEffect"));
			Boot.Set(scene, "character", chara);
			Boot.Set(scene, "titleLogo", Boot.Child(go, "TitleLogo"));
			Boot.Set(scene, "cameraRoot", Boot.Child(go, "CameraRoot").transform);
			Boot.Set(scene, "mainCamera", Boot.Child<Camera>(go, "Camera"));
			Boot.Set(scene, "cameraMoveAnchor", new Transform[] { Boot.Child(go, "CameraAnchor0").transform, Boot.Child(go, "CameraAnchor1").transform });
			Boot.Set(scene, "startCharaAnchor", Boot.Child(go, "StartCharaAnchor").transform);
		});
	}

	// MiniGameManager stays inactive: its Init lays out the slide's point panels (3D content).
	private static MiniGameManager BuildManager()
	{
		GameObject go = Boot.Root("MiniGameManager");
		MiniGameManager manager = Boot.Add<MiniGameManager>(go);
		Boot.Set(manager, "pointsUI", Boot.Child<TMPro.TextMeshPro>(go, "PointsUI"));
		return manager;
	}

	private static MiniGameResult BuildResult(MiniGameManager _manager)
	{
		return Build<MiniGameResult>(result =>
		{
			GameObject go = result.gameObject;
			Boot.Set(result, "resultObj", Boot.Child(go, "Result"));
			Boot.Set(result, "scoreText", Boot.Child<TMPro.TextMeshPro>(go, "ScoreText"));
			Boot.Set(result, "pointText", Boot.Child<TMPro.TextMeshPro>(go, "PointText"));
			Boot.Set(result, "charaAnchor", Boot.Child(go, "CharaAnchor").transform);
			Boot.Set(result, "confettiEffect", Boot.Child<ParticleSystem>(go, "Confetti"));
			Boot.Set(result, "crackerEffect", Boot.Child<ParticleSystem>(go, "Cracker"));
			Boot.Set(result, "miniGameManager", _manager);
		});
	}

	[Fact]
	public void PlayOpensFiveHoursAfterTheLastStart()
	{
		Scene_MiniGame scene = BuildScene();
		PlayerLoop.Run(1f);   // the boot fade ends; the start dialog state runs
		GameObject timeCheck = (GameObject)Get(scene, "timeCheckDialog");
		Assert.False(timeCheck.activeSelf);   // never played: open

		scene.ClickStartButton();
		Assert.True(scene.IsState(scene.StateStart));
		UnityEngine.Object.DestroyImmediate(scene.gameObject);   // the scene is left

		// Back in the scene right after: closed, with the time left.
		scene = BuildScene();
		PlayerLoop.Frame();
		timeCheck = (GameObject)Get(scene, "timeCheckDialog");
		Assert.True(timeCheck.activeSelf);
		Assert.StartsWith("遊べるまであと04:59:", ((TMPro.TextMeshPro)Get(scene, "timeText")).text);

		// The start saved five hours and a second ago: open again within the second's check.
		PlayerPrefs.SetString(Scene_MiniGame.PREF_MINIGAME_SAVE_TIME, DateTime.Now.AddSeconds(-Scene_MiniGame.PREF_MINIGAME_TIME_SPAN - 1).ToBinary().ToString());
		PlayerLoop.Run(1.1f);
		Assert.False(timeCheck.activeSelf);
	}

	[Fact]
	public void ScoreTotalHasAMinimumAndTheResultAddsIt()
	{
		MiniGameManager low = BuildManager();
		low.AddPoint(20);
		low.AddPoint(10);
		Assert.Equal(50, low.GetTotalPoint());

		GameSaveData.AddHavePoint(1000);
		MiniGameManager manager = BuildManager();
		manager.AddPoint(100);
		manager.AddPoint(350);
		MiniGameResult result = BuildResult(manager);

		result.ShowResult();

		Assert.Equal(1450, GameSaveData.GetHavePoint());
		Assert.Equal("1450 P", ((TMPro.TextMeshPro)Get(result, "pointText")).text);
		Assert.True(((GameObject)Get(result, "resultObj")).activeSelf);
	}

	// Issue 7.10: each score band's line is drawn over all of its cases: 700-899 lines 2-7,
	// 900 and up lines 0-2 (the last case of each was never drawn).
	[Fact]
	public void ResultLinesCoverTheirWholeBand()
	{
		MiniGameManager manager = BuildManager();
		MiniGameResult result = BuildResult(manager);
		string[] lines = (string[])Get(result, "wordList_0");
		TMPro.TextMeshPro word = (TMPro.TextMeshPro)Get(SingletonCustom<CharacterManager>.Instance, "wordText");
		UnityEngine.Random.InitState(5);

		manager.AddPoint(700);
		Assert.Equal(Sorted(lines[2..8]), SaidOver(result, word));
		manager.AddPoint(200);
		Assert.Equal(Sorted(lines[0..3]), SaidOver(result, word));
	}

	private static string[] SaidOver(MiniGameResult _result, TMPro.TextMeshPro _word)
	{
		System.Collections.Generic.HashSet<string> said = new System.Collections.Generic.HashSet<string>();
		for (int i = 0; i < 40; i++)
		{
			_result.ShowResult();
			said.Add(_word.text);
		}
		string[] words = new string[said.Count];
		said.CopyTo(words);
		return Sorted(words);
	}

	private static string[] Sorted(string[] _words)
	{
		Array.Sort(_words, StringComparer.Ordinal);
		return _words;
	}
}
