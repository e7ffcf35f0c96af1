using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Game settings, ball select, area select and the tutorial: each screen is built
/// as its prefab holds it and driven through its buttons after the boot fade has reached the title;
/// the tutorial (the race's prefabs, RaceScene) also by taps on its push button and gauge.
/// </summary>
public class SettingsTests : GameTest
{
	public SettingsTests() : base("Scene_Title")
	{
		// The boot fade ends on the title; only then does a screen's layer sit on top.
		PlayerLoop.Run(1.2f);
	}

	[Fact]
	public void GameSettingButtonsSavePerModeAndReadBackAfterARestart()
	{
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
		Scene_GameSetting screen = Build<Scene_GameSetting>(GameSettingScreen);

		screen.ClickSetSwimmersNumBtn(1);      // relay: backstroke and 50 m are locked
		screen.ClickSetPoolSizeBtn(1);         // long pool: 100 m is locked too
		screen.ClickEnemyPowerSettingBtn(3);
		screen.ClickEnemyPowerDecideBtn();

		GameSaveData.SetCpuStrength(0, false); // the strength lives in memory: a restart forgets it
		screen.gameObject.SetActive(false);
		Restart();
		screen.gameObject.SetActive(true);

		Assert.Equal(4, GameSaveData.GetSelectSwimmersNum());
		Assert.Equal((int)GameDataParams.SwimType.BREAST, GameSaveData.GetSelectEvent());
		Assert.Equal(50, GameSaveData.GetSelectPoolSize());
		Assert.Equal(200, GameSaveData.GetSelectSwimmingDistance());
		Assert.Equal(3, GameSaveData.GetCpuStrength());
		Assert.Equal(1, GameSaveData.GetSelectSwimmersNum(false, GameSaveData.MainGameMode.MULTI));
		Assert.Equal(25, GameSaveData.GetSelectPoolSize(false, GameSaveData.MainGameMode.MULTI));
	}

	[Fact]
	public void BallSelectKeepsTheBallPerModeWithItsSpeedFactor()
	{
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
		Scene_BallSelect screen = Build<Scene_BallSelect>(BallSelectScreen);
		PlayerLoop.Frame();                    // Start lays out one button per ball

		screen.ClickSelectBtn(5, 5);
		screen.ClickDecisionBtn();

		Assert.Equal(5, GameSaveData.GetSelectBallNo((int)GameSaveData.MainGameMode.SINGLE));
		Assert.Equal(GameDataParams.BALL_SPEED_TABLE[(int)GameDataParams.BallSpeedType.SLOW], GameSaveData.GetSelectBallSpeedMag((int)GameSaveData.MainGameMode.SINGLE));
		Assert.Equal(2, GameSaveData.GetSelectBallNo((int)GameSaveData.MainGameMode.MULTI));
		Assert.Equal(GameDataParams.BALL_SPEED_TABLE[(int)GameDataParams.BallSpeedType.SLOW], GameSaveData.GetSelectBallSpeedMag((int)GameSaveData.MainGameMode.MULTI));
		Assert.Equal(SceneManager.SceneType.GAME_SETTING, Get(SingletonCustom<SceneManager>.Instance, "mNextScene"));
	}

	[Fact]
	public void AreaSelectSavesTheAreaPerModeAndTheRandomButtonAsMinusOne()
	{
		GameSaveData.SetSelectArea(1, GameSaveData.MainGameMode.MULTI);
		GameSaveData.SetSelectArea(3, GameSaveData.MainGameMode.SINGLE);
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
		Scene_AreaSelect screen = Build<Scene_AreaSelect>(AreaSelectScreen);
		AreaSelectButton[] buttons = (AreaSelectButton[])Get(screen, "selectBtnList");
		PlayerLoop.Frame();

		// The first start keeps the saved area, with the frame on its button.
		Assert.Equal(3, GameSaveData.GetSelectArea());
		Assert.Same(buttons[3].Button().transform, ((Transform)Get(screen, "selectFrameAnchor")).parent);

		screen.ClickAreaBtn(2, false);
		Assert.Equal(2, GameSaveData.GetSelectArea());

		screen.ClickAreaBtn(STAGE_NUM, false); // the button after the stages: random
		Assert.Equal(-1, GameSaveData.GetSelectArea());
		Assert.Equal(1, GameSaveData.GetSelectArea(GameSaveData.MainGameMode.MULTI));

		// Coming back, the saved -1 is shown on the random button.
		screen.gameObject.SetActive(false);
		screen.gameObject.SetActive(true);
		Assert.Same(buttons[STAGE_NUM].Button().transform, ((Transform)Get(screen, "selectFrameAnchor")).parent);
	}

	[Fact]
	public void TutorialSetsItsOwnModeBallAreaAndCpuAndEndsByTaps()
	{
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
		GameSaveData.SetCpuStrength(GameDataParams.AiStrength.VERY_STRONG);
		GameSaveData.SetCpuTacticsType(GameDataParams.AiTacticsType.TECHNIC);
		GameSaveData.SetSelectBallNo(5, (int)GameSaveData.MainGameMode.TUTORIAL);
		GameSaveData.SetSelectArea(2, GameSaveData.MainGameMode.TUTORIAL);
		Assert.True(GameSaveData.GetTutorial());
		RaceScene.Put("Scene_Tutorial", RaceScene.Tutorial);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TUTORIAL);
		PlayerLoop.Run(1f);
		Assert.Equal(GameSaveData.MainGameMode.TUTORIAL, GameSaveData.GetSelectMainGameMode());
		Assert.Equal(0, GameSaveData.GetSelectBallNo((int)GameSaveData.MainGameMode.TUTORIAL));
		Assert.Equal(0, GameSaveData.GetSelectArea(GameSaveData.MainGameMode.TUTORIAL));
		// The tutorial CPU is COMMON and BALANCE whatever the saved strength and tactics.
		Assert.Equal(GameDataParams.AiStrength.COMMON, CAC.CAI.ListAiStrength[1]);

		// The talk's fade is its button: tapped on while shown (dive talk, swim talk, the end);
		// between the talks the player dives (push button) and swims (the gauge) to the goal.
		TutorialManager tm = SingletonCustom<TutorialManager>.Instance;
		GameObject talk = (GameObject)Get(tm, "tutorialFade");
		while (GameSaveData.GetTutorial() && Time.time < 120f)
		{
			if (talk.activeInHierarchy && Time.frameCount % 30 == 0)
			{
				tm.ClickTutorial();
			}
			RaceScene.Play(CAC.MCM.GetTimingGauge()[0]);
		}
		Assert.True(CAC.MCM.GetControlChara(0).CheckActionState(CharacterScript.ActionState.GOAL));
		Assert.False(GameSaveData.GetTutorial());
		Assert.Equal(SceneManager.SceneType.TITLE, Get(SingletonCustom<SceneManager>.Instance, "mNextScene"));
	}

	// ---- the prefabs' content ----

	private static void GameSettingScreen(Scene_GameSetting _s)
	{
		GameObject go = _s.gameObject;
		Boot.Set(_s, "headLine", Boot.Child(go, "HeadLine").transform);
		GameObject back = Boot.Child(go, "BackDialog");
		Boot.Add<tk2dSlicedSprite>(back);
		Boot.Set(_s, "backDialog", Boot.Add<tk2dSlicedController>(back));
		foreach (string row in new[] { "swimmersNumSetting", "eventSetting", "cpuStrengthSetting", "poolSizeSetting", "swimmingDistanceSetting" })
		{
			Boot.Set(_s, row, Boot.Child(go, row).transform);
		}
		Boot.Set(_s, "layoutOffset", Boot.Child<BoxCollider>(go, "LayoutOffset"));
		Boot.Set(_s, "swimmersNumBtnList", Buttons(go, "Swimmers", 2));
		Boot.Set(_s, "eventBtnList", Buttons(go, "Event", 5));
		Boot.Set(_s, "poolSizeBtnList", Buttons(go, "Pool", 2));
		Boot.Set(_s, "swimmingDistanceBtnList", Buttons(go, "Distance", 3));
		foreach (string frame in new[] { "swimmersNumBtnFrame", "eventBtnFrame", "poolSizeBtnFrame", "swimmingDistanceBtnFrame" })
		{
			Boot.Set(_s, frame, Boot.Child(go, frame).transform);
		}
		foreach (string blocker in new[] { "DontPushButtonBack", "DontPushButton50", "DontPushButton100", "enemyPowerDialog", "powerSelectFrame" })
		{
			Boot.Set(_s, blocker, Boot.Child(go, blocker));
		}
		Boot.Set(_s, "settingText", Boot.Child<TextMeshPro>(go, "SettingText"));
		Boot.Set(_s, "enemyPowerBtnSprite", Boot.Child<tk2dSlicedSprite>(go, "EnemyPowerBtn"));
		GameObject[] power = new GameObject[5];
		TextMeshPro[] powerText = new TextMeshPro[5];
		for (int i = 0; i < 5; i++)
		{
			power[i] = Boot.Child(go, "Power" + i);
			powerText[i] = Boot.Child<TextMeshPro>(go, "PowerText" + i);
		}
		Boot.Set(_s, "powerButton", power);
		Boot.Set(_s, "enemyPowerBtnTextMeshPro", powerText);
	}

	private static tk2dButtonController[] Buttons(GameObject _parent, string _name, int _num)
	{
		tk2dButtonController[] buttons = new tk2dButtonController[_num];
		for (int i = 0; i < _num; i++)
		{
			GameObject b = Boot.Child(_parent, _name + i);
			Boot.Add<tk2dSlicedSprite>(b);
			buttons[i] = Boot.Add<tk2dButtonController>(b);
			buttons[i].text = Boot.Child<TextMeshPro>(b, "Text");
		}
		return buttons;
	}

	private static void BallSelectScreen(Scene_BallSelect _s)
	{
		GameObject go = _s.gameObject;
		Boot.Set(_s, "btnCreateAnchor", Boot.Child(go, "Anchor").transform);
		BallSelectBtn prefab = Boot.InactiveChild<BallSelectBtn>(go, "BallSelectBtn");
		Boot.Set(prefab, "frame", Buttons(prefab.gameObject, "Frame", 1)[0]);
		Boot.Set(prefab, "ballThumbnail", Boot.Child<tk2dSprite>(prefab.gameObject, "Thumbnail"));
		Boot.Set(_s, "selectBtnPref", prefab);
		BallSelectManager preview = Boot.Child<BallSelectManager>(go, "BallSelectManager");
		Boot.Set(preview, "rootBatOperation", Boot.Child(preview.gameObject, "Root").transform);
		MeshRenderer ball = Boot.Child<MeshRenderer>(preview.gameObject, "Ball");
		Boot.Add<MeshFilter>(ball.gameObject);
		Boot.Set(preview, "obj", ball);
		Boot.Set(preview, "speedText", Boot.Child<TextMeshPro>(preview.gameObject, "Speed"));
		Boot.Set(_s, "ballSelectManager", preview);
		Boot.Set(_s, "selectFrame", Boot.Child(go, "SelectFrame").transform);
		Boot.Set(_s, "scrollManager", Scroll(go));
		Boot.Set(_s, "scrollBar", Boot.Child(go, "ScrollBar"));
	}

	private static ScrollManager Scroll(GameObject _parent)
	{
		ScrollManager scroll = Boot.Child<ScrollManager>(_parent, "Scroll");
		scroll.scrollObj = scroll.gameObject;
		return scroll;
	}

	// One button per stage, the random button, and one more: the screen pages by two.
	private static void AreaSelectScreen(Scene_AreaSelect _s)
	{
		GameObject go = _s.gameObject;
		AreaSelectButton[] buttons = new AreaSelectButton[STAGE_NUM + 2];
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i] = Boot.Child<AreaSelectButton>(go, "Area" + i);
			tk2dButtonController frame = Buttons(buttons[i].gameObject, "Frame", 1)[0];
			Boot.Add<SpriteRenderer>(frame.gameObject);
			Boot.Set(buttons[i], "frame", frame);
		}
		Boot.Set(_s, "selectBtnList", buttons);
		Boot.Set(_s, "selectFrameAnchor", Boot.Child(go, "SelectFrame").transform);
		Boot.Set(_s, "arrowBtn", Buttons(go, "Arrow", 1)[0]);
		Boot.Set(_s, "pageArrowBtn", Buttons(go, "PageArrow", 2));
		Boot.Set(_s, "scrollManager", Scroll(go));
	}
}
