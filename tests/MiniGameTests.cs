using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Mini game: a ride from the title to its result (the scene prefab's slide holds the
/// rider, taps steer it through rings), the five-hour gate of Scene_MiniGame (from the time saved
/// at start), the score total of MiniGameManager with its minimum, and the points
/// MiniGameResult.ShowResult adds; also the result's lines over each score band.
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
			MiniGameCharacter chara = Boot.Child<MiniGameCharacter>(Parts(scene), "Character");
			Boot.Set(chara, "diveEffect", Boot.Child<ParticleSystem>(chara.gameObject, "DiveEffect"));
			Boot.Set(scene, "character", chara);
		});
	}

	// The scene's dialogs, title logo and cameras.
	private static GameObject Parts(Scene_MiniGame _scene)
	{
		GameObject go = _scene.gameObject;
		Boot.Set(_scene, "startDialog", Boot.Child(go, "StartDialog"));
		Boot.Set(_scene, "timeCheckDialog", Boot.Child(go, "TimeCheckDialog"));
		Boot.Set(_scene, "timeText", Boot.Child<TMPro.TextMeshPro>(go, "TimeText"));
		Boot.Set(_scene, "titleLogo", Boot.Child(go, "TitleLogo"));
		Boot.Set(_scene, "cameraRoot", Boot.Child(go, "CameraRoot").transform);
		Boot.Set(_scene, "mainCamera", Boot.Child<Camera>(go, "Camera"));
		Boot.Set(_scene, "cameraMoveAnchor", new Transform[] { Boot.Child(go, "CameraAnchor0").transform, Boot.Child(go, "CameraAnchor1").transform });
		Boot.Set(_scene, "startCharaAnchor", Boot.Child(go, "StartCharaAnchor").transform);
		return go;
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
		return Build<MiniGameResult>(result => Boot.Set(Result(result), "miniGameManager", _manager));
	}

	private static MiniGameResult Result(MiniGameResult _result)
	{
		return RaceScene.Fill(_result, "resultObj", "scoreText", "pointText", "charaAnchor", "confettiEffect", "crackerEffect");
	}

	// The ride's world in the scene prefab, away from the UI: the slide along z from 0 to
	// SLIDE_LENGTH, HALF_WIDTH each side of its centre line (a flat mesh with its MeshCollider; the
	// panels' anchor), the rider resting on its start, the area where Init lays out the point
	// panels, and past the slide's end the pool with its "Field" and "CheckCollider" triggers.
	private const float SLIDE_LENGTH = 60f;
	private const float HALF_WIDTH = 5f;
	private static readonly Vector3 FIELD_POS = new Vector3(100f, 0f, 0f);

	/// <summary>Scene_MiniGame as its prefab holds it, at its Resources path, with the point panel and start effect prefabs.</summary>
	private static void RidePrefabs()
	{
		GameObject prefab = new GameObject("Scene_MiniGame");
		prefab.SetActive(false);
		Scene_MiniGame scene = Boot.Add<Scene_MiniGame>(prefab);
		Parts(scene);
		GameObject field = Boot.Child(prefab, "Field");
		MeshCollider slide = Boot.Child<MeshCollider>(field, "Waterslide");
		slide.sharedMesh = new Mesh
		{
			vertices = new[] { new Vector3(-HALF_WIDTH, 0f, 0f), new Vector3(HALF_WIDTH, 0f, 0f), new Vector3(-HALF_WIDTH, 0f, SLIDE_LENGTH), new Vector3(HALF_WIDTH, 0f, SLIDE_LENGTH) },
			triangles = new[] { 0, 2, 1, 1, 2, 3 },
		};

		MiniGameManager manager = Boot.Child<MiniGameManager>(prefab, "MiniGameManager");
		RaceScene.Fill(manager, "getPointsObj", "pointsUI", "startEffectAnchor", "skyAreaJudgment", "skyArea");
		((Transform)Get(manager, "skyAreaJudgment")).localPosition = new Vector3(0f, 20f, 0f);
		((Transform)Get(manager, "skyArea")).localPosition = new Vector3(0f, 15f, 0f);
		Transform area = Boot.Child(field, "TargetCreateArea").transform;
		area.localPosition = new Vector3(0f, 5f, 35f);   // a plane of 10 x 40: z 15 to 55
		area.localScale = new Vector3(1f, 1f, 4f);
		Boot.Set(manager, "targetCreateArea", area);
		Boot.Set(manager, "targetAnchor", slide.gameObject);
		Boot.Set(manager, "miniGame", scene);
		Boot.Set(manager, "cameraRoot", Get(scene, "cameraRoot"));
		Boot.Set(manager, "pointPanelMaterial", new[] { new Material(), new Material(), new Material(), new Material(), new Material() });
		Boot.Set(manager, "point", new[] { 200, 150, 100, 60, 30 });
		Boot.Set(manager, "pointPanel", PointPanel());

		MiniGameCharacter rider = Boot.Child<MiniGameCharacter>(field, "Character");
		rider.gameObject.tag = "Character";
		Boot.Add<Rigidbody>(rider.gameObject);
		Boot.Child<BoxCollider>(rider.gameObject, "Body");
		rider.transform.localPosition = new Vector3(0f, 0.5f, 1f);
		RaceScene.Fill(rider, "diveEffect", "splashEffectRight", "splashEffectLeft");
		Boot.Set(rider, "miniGame", scene);
		Boot.Set(rider, "miniGameManager", manager);
		Boot.Set(rider, "movementForce", 20f);
		float[] edges = { 0f, -HALF_WIDTH, HALF_WIDTH };
		string[] anchors = { "centerAnchor", "leftEdgeAnchor", "rightEdgeAnchor" };
		for (int i = 0; i < anchors.Length; i++)
		{
			Transform anchor = Boot.Child(field, anchors[i]).transform;
			anchor.localPosition = new Vector3(edges[i], 0f, 0f);
			Boot.Set(rider, anchors[i], anchor);
		}
		// The screen's halves: touch areas in front of the boot scene's main camera.
		GameObject[] halves = new GameObject[2];
		for (int i = 0; i < halves.Length; i++)
		{
			BoxCollider half = Boot.Child<BoxCollider>(prefab, "TouchArea" + i);
			half.transform.localPosition = new Vector3(i == 0 ? -2f : 2f, 0f, 10f);
			half.size = new Vector3(4f, 6f, 0.1f);
			halves[i] = half.gameObject;
		}
		Boot.Set(rider, "touchAreaAnchors", halves);
		Boot.Set(manager, "character", rider);
		Boot.Set(scene, "character", rider);

		RaceScene.Box(field, "Water", "Field", true, new Vector3(0f, -6f, SLIDE_LENGTH + 10f), new Vector3(4f * HALF_WIDTH, 8f, 20f));
		RaceScene.Box(field, "Finish", "CheckCollider", true, new Vector3(0f, -2.5f, SLIDE_LENGTH + 10f), new Vector3(4f * HALF_WIDTH, 1f, 20f));
		field.transform.localPosition = FIELD_POS;   // its parts keep their places under it
		MiniGameResult result = Result(Boot.Child<MiniGameResult>(prefab, "MiniGameResult"));
		Boot.Set(result, "miniGameManager", manager);
		Boot.Set(scene, "miniGameResult", result);
		Resources.Prefabs["Scene_MiniGame"] = prefab;
		GameObject effect = new GameObject("StartEffect");
		effect.SetActive(false);
		Resources.Prefabs["StartEffect"] = effect;
	}

	// The point panel (a prefab the manager refers to): the panel (MiniGameTarget, held in place
	// without gravity until the rider passes) and its ring (a trigger) with the ring's model.
	private static GameObject PointPanel()
	{
		GameObject panel = new GameObject("PointPanel");
		panel.SetActive(false);
		MiniGameTarget target = Boot.Child<MiniGameTarget>(panel, "Target");
		Boot.Add<MeshRenderer>(target.gameObject);
		Boot.Add<Rigidbody>(target.gameObject).useGravity = false;
		RaceScene.Fill(target, "hitEffect");
		MiniGameRing ring = Boot.Child<MiniGameRing>(target.gameObject, "Ring");
		BoxCollider hole = Boot.Add<BoxCollider>(ring.gameObject);
		hole.isTrigger = true;
		hole.size = new Vector3(2f, 2f, 0.5f);
		Boot.Set(ring, "panel", target);
		Boot.Child(ring.gameObject, "Model");
		Resources.Prefabs["MiniGame/PointPanel"] = panel;   // an asset: kept inactive, its copies active
		return panel;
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

	// A ride from the title: the start button, then the finger held on the screen's left half
	// steers the rider into the lane a quarter of the slide's width from its left edge; it rides
	// to the finish by itself, scoring each ring it passes once, and the result adds the score.
	[Fact]
	public void ARideScoresTheRingsOfItsLane()
	{
		RidePrefabs();
		GameSaveData.AddHavePoint(1000);
		UnityEngine.Random.InitState(3);   // the panels' layout
		PlayerLoop.Run(1.2f);   // the boot fade
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MINI_GAME);
		PlayerLoop.Run(2f);
		Scene_MiniGame scene = UnityEngine.Object.FindObjectOfType<Scene_MiniGame>();
		MiniGameCharacter rider = (MiniGameCharacter)Get(scene, "character");
		Assert.Equal(0.5f, rider.transform.localPosition.y, 2);   // resting on the slide
		MiniGameRing[] rings = scene.GetComponentsInChildren<MiniGameRing>();   // on the panels Init laid out
		Vector3[] ringPos = Array.ConvertAll(rings, r => r.transform.position);
		float[] riderX = new float[rings.Length];   // the rider's x as it reaches each ring
		Array.Fill(riderX, float.NaN);
		MiniGameResult screen = (MiniGameResult)Get(scene, "miniGameResult");
		GameObject result = (GameObject)Get(screen, "resultObj");

		scene.ClickStartButton();
		GameObject left = ((GameObject[])Get(rider, "touchAreaAnchors"))[0];
		Input.PressMouse(RaceScene.ScreenPoint(left));
		while (!result.activeSelf && Time.time < 30f)
		{
			PlayerLoop.Frame();
			for (int i = 0; i < rings.Length; i++)
			{
				if (float.IsNaN(riderX[i]) && rider.transform.position.z >= ringPos[i].z)
				{
					riderX[i] = rider.transform.position.x;
				}
			}
		}
		Input.ReleaseMouse();

		// A ring (1.4 wide as placed) is passed when the rider (1 wide) overlaps it.
		int passed = 0, points = 0;
		for (int i = 0; i < rings.Length; i++)
		{
			if (Mathf.Abs(riderX[i] - ringPos[i].x) < 1.2f)
			{
				passed++;
				points += ((MiniGameTarget)Get(rings[i], "panel")).Point;
			}
		}
		Assert.True(result.activeSelf);
		Assert.Equal(FIELD_POS.x - HALF_WIDTH / 2f, rider.transform.position.x, 1);
		Assert.InRange(passed, 1, rings.Length - 1);
		int shown = Math.Max(50, points);
		Assert.StartsWith("<color=#FFE648>" + shown + "<", ((TMPro.TextMeshPro)Get(screen, "scoreText")).text);
		Assert.Equal(1000 + shown, GameSaveData.GetHavePoint());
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

	// Each score band's line is drawn over all of its cases: 700-899 lines 2-7,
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
