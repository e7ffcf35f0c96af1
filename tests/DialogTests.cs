using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// DM dialogs (text, buttons, callbacks, the back key through SceneManager's layer-close stack),
/// PauseManager (stops and resumes the state machines' updates) and the app quit dialog.
/// </summary>
public class DialogTests : GameTest
{
	// The boot loads the title (a blank one here) behind its fade.
	public DialogTests() : base("Scene_Title")
	{
	}

	[Fact]
	public void DialogShowsItsTextAndButtonsAndAButtonCallsBackAndCloses()
	{
		DM dm = SingletonCustom<DM>.Instance;
		string answer = null;

		dm.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "保存しますか？",
			DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
			DM.PARAM_LIST.CALL_BACK, DM.List(new Action(() => answer = "yes"), new Action(() => answer = "no")));

		Assert.True(((GameObject)Get(dm, "mRoot")).activeSelf);
		Assert.Equal("保存しますか？", ((TMPro.TextMeshPro)Get(dm, "mText")).text);
		List<DMButton> buttons = DialogParts.Buttons(dm);
		Assert.Equal(new[] { "はい", "いいえ" }, buttons.ConvertAll(b => b.mText.text));

		buttons[0].ClickButton();

		Assert.Equal("yes", answer);
		Assert.False(dm.IsOpen());
		Assert.Null(SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
	}

	[Fact]
	public void BackKeyClosesTheTopDialogAsItsBackButton()
	{
		DM dm = SingletonCustom<DM>.Instance;
		string answer = null;
		dm.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "終了しますか？",
			DM.PARAM_LIST.CALL_BACK, DM.List(new Action(() => answer = "yes"), new Action(() => answer = "no")));

		// The back key stands for the right-hand (back) button.
		Input.SetKeyDown(KeyCode.Escape);
		PlayerLoop.Frame();

		Assert.Equal("no", answer);
		Assert.False(dm.IsOpen());

		// A scene change closes it without any callback.
		answer = null;
		dm.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "OK?", DM.PARAM_LIST.CALL_BACK, new Action(() => answer = "ok"));
		dm.DialogClose(SceneManager.LayerCloseType.CHANGE_SCENE);
		Assert.False(dm.IsOpen());
		Assert.Null(answer);
	}

	[Fact]
	public void AppQuitDialogOpensAndItsCancelClosesIt()
	{
		AppQuitDialog quit = AdManager.Instance.appQuitDialog;
		GameObject panel = (GameObject)Get(quit, "dialogAnchor");
		// Show ignores calls for its first 0.1 s.
		PlayerLoop.Run(0.2f);

		Assert.True(AdManager.Instance.ShowAppQuitDialog());
		Assert.True(panel.activeSelf);
		Assert.NotNull(((UnityEngine.UI.RawImage)Get(quit, "adImage")).texture);

		PlayerLoop.Run(0.2f);
		quit.ClickCancelBtn();
		Assert.False(panel.activeSelf);
	}

	[Fact]
	public void PauseStopsTheGamesStateUpdatesUntilItCloses()
	{
		// The boot's fade to the title ends: the pause that NextScene set is lifted.
		PlayerLoop.Run(1f, 0.1f);
		int updates = 0;
		StateBaseClass game = Build<StateBaseClass>();
		game.SetState(() => updates++);
		PauseManager pause = BuildPauseManager();
		PlayerLoop.Frame();
		Assert.Equal(1, updates);

		pause.Open();
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.Equal(1, updates);

		pause.ClickCloseButton();
		PlayerLoop.Frame();
		Assert.Equal(2, updates);

		// The back key closes the pause menu too (its layer is the top one).
		pause.Open();
		Assert.True(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		Input.SetKeyDown(KeyCode.Escape);
		PlayerLoop.Frame();
		Assert.False(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME));
		Assert.False(((GameObject)Get(pause, "pauseObj")).activeSelf);
	}

	/// <summary>
	/// The PauseManager prefab (Scene_MainGame loads it) with its pause panel and score table, and
	/// the race's MainCharacterManager that ClosePause sets the control assist on.
	/// </summary>
	private static PauseManager BuildPauseManager()
	{
		Build<MainCharacterManager>();
		return Build<PauseManager>(p =>
		{
			GameObject go = p.gameObject;
			Boot.Set(p, "underButton", Boot.Child(go, "UnderButton"));
			Boot.Set(p, "pauseObj", Boot.Child(go, "Pause"));
			ScoreTable table = Boot.Child<ScoreTable>(go, "ScoreTable");
			Boot.Set(table, "schoolNameText", Texts(go, 2));
			Boot.Set(table, "scorePlayerTM0", Texts(go, 5));
			Boot.Set(table, "scorePlayerTM1", Texts(go, 5));
			Boot.Set(table, "slashAnchorList", new[] { Boot.Child(go, "S0"), Boot.Child(go, "S1"), Boot.Child(go, "S2"), Boot.Child(go, "S3"), Boot.Child(go, "S4") });
			Boot.Set(table, "setFadeSprite", Boot.Child<tk2dSlicedSprite>(go, "SetFade"));
			Boot.Set(p, "scoreTable", table);
		});
	}

	private static TMPro.TextMeshPro[] Texts(GameObject _parent, int _num)
	{
		TMPro.TextMeshPro[] texts = new TMPro.TextMeshPro[_num];
		for (int i = 0; i < _num; i++)
		{
			texts[i] = Boot.Child<TMPro.TextMeshPro>(_parent, "Text" + i);
		}
		return texts;
	}
}

/// <summary>The open dialog's buttons.</summary>
internal static class DialogParts
{
	/// <summary>The buttons the open dialog shows, in order.</summary>
	public static List<DMButton> Buttons(DM _dm)
	{
		return ((List<DMButton>)typeof(DM).GetField("mButtonList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(_dm))
			.FindAll(b => b.gameObject.activeSelf);
	}
}
