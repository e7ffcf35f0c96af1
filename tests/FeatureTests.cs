using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Options, the video-ad reward through PointGetManager, the review prompt, the first-play help,
/// house ads and the LINE friend present, and the share texts and URLs.
/// </summary>
public class FeatureTests : GameTest
{
	public FeatureTests() : base("Scene_Title")
	{
		Resources.Prefabs["PointGetProduction"] = PointGetProductionPrefab();
	}

	// ---- Options ----

	[Fact]
	public void OptionSwitchesAreSavedAndReadBack()
	{
		PlayerLoop.Run(1f, 0.1f);   // the boot's fade to the title ends (the button waits for it)
		OptionButton option = Build<OptionButton>(b =>
		{
			Boot.Set(b, "prefab", OptionDialogPrefab());
			Boot.Set(b, "dialogAnchor", b.transform);
		});
		OptionDialog dialog = OpenOptions(option);

		// Each switch's button, as tk2dButton sends it its click.
		foreach (string button in Switches)
		{
			Call(Get(dialog, button), "ButtonClick");
		}
		dialog.ClickCloseBtn();
		PlayerLoop.Run(0.6f, 0.1f);

		Assert.False(GameSaveData.GetCharaControlAssist());
		// The next launch: a new AudioManager reads the saved switches, and the dialog shows them.
		UnityEngine.Object.Destroy(SingletonCustom<AudioManager>.Instance.gameObject);
		PlayerLoop.Frame();
		AudioManager audio = Boot.BuildAudioManager();
		Assert.False(audio.IsBgmFlg());
		Assert.False(audio.IsSeFlg());
		Assert.False(audio.IsVoiceFlg());
		dialog = OpenOptions(option);
		foreach (string button in Switches)
		{
			Assert.Equal("pad_off", ((tk2dButtonController)Get(dialog, button)).TextureName);
		}
	}

	private static readonly string[] Switches = { "ctrlAssistButton", "bgmButton", "seButton", "voiceButton" };

	private static OptionDialog OpenOptions(OptionButton _option)
	{
		_option.OpenDialog();
		PlayerLoop.Run(0.6f, 0.1f);
		return (OptionDialog)Get(_option, "dialog");
	}

	// ---- Video-ad reward ----

	[Fact]
	public void CompletedVideoGivesItsPointsOnceThenWaitsItsCoolDown()
	{
		PointGetManager points = BuildPointGetManager();
		AdManager ads = AdManager.Instance;
		points.OpenDialog();
		PlayerLoop.Run(0.6f, 0.1f);

		// The stand-in alone: no ad network fills, the video button does nothing.
		Assert.False(ads.IsCanPlayVideoAds());
		points.ClickMovieAdButton();
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.Equal(0, GameSaveData.GetHavePoint());

		// maio plays a video to its end and closes it, as the network calls back.
		ads.SetCompleteVideoAdCallBack(Reward(points));
		ads.OnMaioStartAd("zone");
		ads.OnMaioFinishedAd("zone", 30, false, "");
		ads.OnMaioClosedAd("zone");
		ads.OnMaioClosedAd("zone");
		PlayerLoop.Frame();

		Assert.Equal(100, GameSaveData.GetHavePoint());
		Assert.False((bool)Call(ads, "IsCanPlayElapsedTime"));
	}

	[Fact]
	public void FailedOrSkippedVideoGivesNothingAndNoCoolDown()
	{
		PointGetManager points = BuildPointGetManager();
		AdManager ads = AdManager.Instance;

		ads.SetCompleteVideoAdCallBack(Reward(points));
		ads.OnMaioFailedAd("zone", Maio.FailReason.AdStockOut);
		ads.SetCompleteVideoAdCallBack(Reward(points));
		ads.OnMaioStartAd("zone");
		ads.OnMaioFinishedAd("zone", 3, true, "");
		ads.OnMaioClosedAd("zone");
		PlayerLoop.Frame();

		Assert.Equal(0, GameSaveData.GetHavePoint());
		Assert.True((bool)Call(ads, "IsCanPlayElapsedTime"));
	}

	/// <summary>The callback PointGetManager gives PlayVideoAds (its video button's).</summary>
	private static AdManager.CompleteVideoAdCallBack Reward(PointGetManager _points)
	{
		return (AdManager.CompleteVideoAdCallBack)typeof(PointGetManager)
			.GetMethod("CompleteVideoAd", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.CreateDelegate(typeof(AdManager.CompleteVideoAdCallBack), _points);
	}

	// ---- Review prompt ----

	[Fact]
	public void ReviewPromptShowsAtItsCountsAndNeverAgainOnceRated()
	{
		DM dm = SingletonCustom<DM>.Instance;
		// The player has already registered as a LINE friend, so that prompt does not take turns.
		SingletonCustom<HouseAdManager>.Instance.LineFriendRegister = true;
		List<int> shown = new List<int>();

		for (int count = 1; count <= 16; count++)
		{
			ReviewDialog.Show();
			if (dm.IsOpen())
			{
				shown.Add(count);
				// "Not now" twice, then "Rate now".
				DialogParts.Buttons(dm)[shown.Count < 3 ? 1 : 0].ClickButton();
			}
		}

		Assert.Equal(new[] { 2, 4, 8 }, shown);
		Assert.False(ReviewDialog.IsOpen());
	}

	// ---- Help ----

	[Fact]
	public void FirstPlayHelpShowsOnceThenCallsBackAtOnce()
	{
		Resources.Prefabs["Scene_Help"] = HelpPrefab();
		int closed = 0;

		SingletonRuntime<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, () => closed++, true);
		Scene_Help help = SingletonRuntime<Scene_Help>.Instance;
		Assert.True(help.IsOpen());
		PlayerLoop.Run(0.6f, 0.1f);
		help.ClickHelp();   // the last page: closes
		PlayerLoop.Run(0.6f, 0.1f);
		Assert.False(help.IsOpen());
		Assert.Equal(1, closed);

		help.ShowHelp(Scene_Help.HelpType.PLAY_DESC, () => closed++, true);
		Assert.False(help.IsOpen());
		Assert.Equal(2, closed);
	}

	// ---- House ads and the LINE friend present ----

	[Fact]
	public void LineFriendHouseAdGivesItsPresentOnce()
	{
		HouseAdManager houseAd = SingletonCustom<HouseAdManager>.Instance;
		// The scene's app list: the LINE account's link and another app's store page.
		houseAd.appDataList[(int)HouseAdManager.HouseAdType.LORMERIO_LINE].otherURL = "https://line.me/R/ti/p/@example";
		houseAd.appDataList[0].packageId = "jp.example.other";
		UnityEngine.UI.Button adButton = Boot.Child<UnityEngine.UI.Button>(houseAd.adObj.gameObject, "AdButton");
		houseAd.adObj.adButton = Boot.Add<UnityEngine.UI.Image>(adButton.gameObject);

		// The LINE prompt (a native house ad) comes on the third check.
		Assert.False(houseAd.CheckShowLineFriendRegister());
		Assert.False(houseAd.CheckShowLineFriendRegister());
		Assert.True(houseAd.CheckShowLineFriendRegister());
		Assert.True(houseAd.IsShowNative());

		// Another app's ad gives nothing; the LINE ad gives the present, once.
		houseAd.adObj.ClickCheck(houseAd.GetAppUrl(0));
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.Equal(0, GameSaveData.GetHavePoint());
		adButton.onClick.Invoke();
		PlayerLoop.Run(0.5f, 0.1f);
		adButton.onClick.Invoke();
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.Equal(1000, GameSaveData.GetHavePoint());

		// The prompt does not come back.
		houseAd.adObj.ClickClose();
		for (int i = 0; i < 10; i++)
		{
			Assert.False(houseAd.CheckShowLineFriendRegister());
		}
	}

	// ---- Share ----

	[Fact]
	public void LineShareOpensTheShareTextWithTheStoreUrl()
	{
		List<string> urls = OpenedUrls(() =>
		{
			PostShare.ToLINE();
			PostShare.ToLINE("1位でゴール！");
		});

		const string LINE = "http://line.naver.jp/R/msg/text/?";
		Assert.Equal(2, urls.Count);
		Assert.All(urls, u => Assert.StartsWith(LINE, u));
		Assert.Equal(Define.SHARE_TEXT + Define.URL_ANDROID_STORE, Unescape(urls[0].Substring(LINE.Length)));
		Assert.Equal(Define.SHARE_TEXT + "1位でゴール！" + Environment.NewLine + Define.URL_ANDROID_STORE, Unescape(urls[1].Substring(LINE.Length)));
	}

	/// <summary>The URLs that Application.OpenURL was given (the stand-in logs each one).</summary>
	private static List<string> OpenedUrls(Action _action)
	{
		const string OPEN = "Log: Application.OpenURL: ";
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			_action();
		}
		finally
		{
			Console.SetOut(console);
		}
		List<string> urls = new List<string>();
		foreach (string line in log.ToString().Split('\n'))
		{
			int at = line.IndexOf(OPEN, StringComparison.Ordinal);
			if (at >= 0)
			{
				urls.Add(line.Substring(at + OPEN.Length).TrimEnd('\r'));
			}
		}
		return urls;
	}

	private static string Unescape(string _query)
	{
		return Uri.UnescapeDataString(_query.Replace('+', ' '));
	}

	// ---- What the scene and the prefabs hold ----

	/// <summary>PointGetManager with its pop-up, point display and video button (it lives in the scene).</summary>
	private static PointGetManager BuildPointGetManager()
	{
		return Build<PointGetManager>(p =>
		{
			GameObject go = p.gameObject;
			GameObject anchor = Boot.Child(go, "DialogAnchor");
			anchor.SetActive(false);
			Boot.Set(p, "mDialogAnchor", anchor);
			HavePointDisplay display = Boot.Child<HavePointDisplay>(anchor, "HavePoint");
			Boot.Set(display, "havePointText", Boot.Child<TMPro.TextMeshPro>(display.gameObject, "Text"));
			Boot.Set(p, "mHavePointText", display);
			Boot.Set(p, "mTouchBlock", Boot.Child(go, "TouchBlock"));
			Boot.Set(p, "offerWallButton", Boot.Child(anchor, "OfferWall"));
			Boot.Set(p, "videoAdButton", Boot.Child<tk2dSprite>(anchor, "VideoAd"));
		});
	}

	/// <summary>The PointGetProduction prefab (SingletonRuntime loads it): the sliding point text and its effect.</summary>
	private static GameObject PointGetProductionPrefab()
	{
		GameObject go = Boot.Root("PointGetProduction");
		PointGetProduction production = Boot.Add<PointGetProduction>(go);
		GameObject anchor = Boot.Child(go, "PointAnchor");
		GameObject textAnchor = Boot.Child(anchor, "TextAnchor");
		TMPro.TextMeshPro text = Boot.Child<TMPro.TextMeshPro>(textAnchor, "Point");
		Boot.Add<MeshRenderer>(text.gameObject);
		Boot.Set(production, "pointAnchor", anchor.transform);
		Boot.Set(production, "textAnchor", textAnchor.transform);
		Boot.Set(production, "getPoint", text);
		Boot.Set(production, "getEffect", Boot.Child<ParticleSystem>(go, "Effect"));
		return go;
	}

	/// <summary>The option dialog prefab: the four switch buttons, the tutorial button and the frame.</summary>
	private static OptionDialog OptionDialogPrefab()
	{
		GameObject go = Boot.Root("OptionDialog");
		OptionDialog dialog = Boot.Add<OptionDialog>(go);
		GameObject panel = Boot.Child(go, "Dialog");
		panel.SetActive(false);
		dialog.SetDialog(panel);
		foreach (string button in Switches)
		{
			GameObject b = Boot.Child(panel, button);
			Boot.Add<tk2dSprite>(b);
			Boot.Set(dialog, button, Boot.Add<tk2dButtonController>(b));
		}
		Boot.Set(dialog, "tutorial", Boot.Child(panel, "Tutorial"));
		GameObject back = Boot.Child(panel, "Back");
		Boot.Add<tk2dSlicedSprite>(back);
		Boot.Set(dialog, "back", Boot.Add<tk2dSlicedController>(back));
		Boot.Set(dialog, "underBtn", Boot.Child(panel, "UnderButtons"));
		Resources.Prefabs["OptionDialog"] = go;   // an asset: its copies come out active
		return dialog;
	}

	/// <summary>The Scene_Help prefab with one page of play help (SingletonRuntime loads it).</summary>
	private static GameObject HelpPrefab()
	{
		GameObject go = Boot.Root("Scene_Help");
		Scene_Help help = Boot.Add<Scene_Help>(go);
		Scene_Help.HelpList[] pages = new Scene_Help.HelpList[(int)Scene_Help.HelpType.END];
		pages[(int)Scene_Help.HelpType.PLAY_DESC].tex = new[] { Boot.Blank<Sprite>("help_play_01") };
		Boot.Set(help, "helpList", pages);
		tk2dSpriteController backGround = Boot.SpriteController(go, "BackGround");
		backGround.gameObject.SetActive(false);
		Boot.Set(help, "backGround", backGround);
		GameObject dialog = Boot.Child(go, "Dialog");
		dialog.SetActive(false);
		Boot.Set(help, "dialog", dialog);
		Boot.Set(help, "help", Boot.Child<SpriteRenderer>(dialog, "Help"));
		Boot.Set(help, "frame", Boot.Child<tk2dSlicedSprite>(dialog, "Frame"));
		Boot.Set(help, "pageDotsObj", Boot.Child(dialog, "PageDots"));
		Boot.Set(help, "pageDotSprite", new SpriteRenderer[0]);
		return go;
	}
}
