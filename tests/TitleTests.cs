using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The title's first start (the pre-registration points once, the first-start mark) and the login
/// bonus over the server's time answer. The title and the login bonus dialog are prefabs the
/// game loads (Scene_Title through SceneManager, LoginBonusDialog from Scene_Title.Start).
/// </summary>
public class TitleTests : GameTest
{
	// A blank title for the boot's first load (in the base constructor); the title test makes the real one.
	public TitleTests() : base("Scene_Title")
	{
		Resources.Prefabs["LoginBonusDialog"] = LoginBonusPrefab();
		Resources.Prefabs["LoginBonusPointText"] = Boot.Root("LoginBonusPointText", typeof(TextMesh));
		Resources.Prefabs["LoginBonusCheckMark"] = Boot.Root("LoginBonusCheckMark", typeof(tk2dSprite));
	}

	[Fact]
	public void TitleFirstStartGivesThePreRegistrationPointsOnce()
	{
		// The title prefab as SceneManager.LoadScene makes it; Start runs on the next frame.
		Resources.Prefabs["Scene_Title"] = TitlePrefab();
		Scene_Title title = NewTitle();

		Assert.Equal(2000, GameSaveData.GetHavePoint());
		Assert.Equal(1, PlayerPrefs.GetInt("PREF_FIRST_START_UP"));
		Assert.True((bool)Get(title, "isFirstStartUp"));

		// The next launch: a new title over the saved prefs.
		UnityEngine.Object.Destroy(title.gameObject);
		PlayerLoop.Frame();
		Scene_Title second = NewTitle();

		Assert.Equal(2000, GameSaveData.GetHavePoint());
		Assert.False((bool)Get(second, "isFirstStartUp"));
	}

	[Fact]
	public void LoginBonusGivesTheDaysPointOnceADayAndRestartsInANewMonth()
	{
		Assert.Equal(500, Login(new DateTime(2024, 5, 10, 12, 0, 0), out bool opened));
		Assert.True(opened);
		Assert.Equal(0, Login(new DateTime(2024, 5, 10, 20, 0, 0), out opened));
		Assert.False(opened);
		Assert.Equal(100, Login(new DateTime(2024, 5, 11, 12, 0, 0), out _));
		Assert.Equal(2, PlayerPrefs.GetInt("DEFINE_ROGIN_COUNT"));

		// A new month starts the table again at day 1.
		Assert.Equal(500, Login(new DateTime(2024, 6, 1, 12, 0, 0), out _));
		Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_ROGIN_COUNT"));
	}

	[Fact]
	public void LoginBonusStopsAfter25AndAFailedTimeAnswerGivesNothing()
	{
		// 24 logins this month already, the last one yesterday.
		Login(new DateTime(2024, 6, 23, 12, 0, 0), out _);
		PlayerPrefs.SetInt("DEFINE_ROGIN_COUNT", 24);

		NCMB.NCMBStore.FailNext = 1;
		Assert.Equal(0, Login(new DateTime(2024, 6, 24, 12, 0, 0), out bool opened));
		Assert.False(opened);

		// The same day tries again: the 25th login gives the table's last point, then no more.
		Assert.Equal(3000, Login(new DateTime(2024, 6, 24, 13, 0, 0), out _));
		Assert.Equal(0, Login(new DateTime(2024, 6, 25, 12, 0, 0), out opened));
		Assert.False(opened);
	}

	private static Scene_Title NewTitle()
	{
		GameObject go = UnityEngine.Object.Instantiate(Resources.Load("Scene_Title"), SingletonCustom<SceneManager>.Instance.transform) as GameObject;
		PlayerLoop.Frame();
		return go.GetComponent<Scene_Title>();
	}

	/// <summary>
	/// One title start's login bonus: the dialog asks the server's time (the NCMB store's clock, given
	/// here in Japan time) and runs its callback. Returns the points given; _opened tells whether the
	/// bonus dialog opened (when it does not, the end callback runs at once).
	/// </summary>
	private static int Login(DateTime _japanTime, out bool _opened)
	{
		int before = GameSaveData.GetHavePoint();
		bool ended = false;
		Func<DateTime> clock = NCMB.NCMBStore.Clock;
		NCMB.NCMBStore.Clock = () => DateTime.SpecifyKind(_japanTime.AddHours(-9), DateTimeKind.Utc);
		GameObject go = UnityEngine.Object.Instantiate(Resources.Load("LoginBonusDialog")) as GameObject;
		try
		{
			go.GetComponent<LoginBonus>().SetCallBackEndProcess(() => ended = true);
			PlayerLoop.Run(4f, 0.1f);
		}
		finally
		{
			NCMB.NCMBStore.Clock = clock;
		}
		UnityEngine.Object.Destroy(go);
		PlayerLoop.Frame();
		_opened = !ended;
		return GameSaveData.GetHavePoint() - before;
	}

	/// <summary>The LoginBonusDialog prefab: the dialog parts that LoginBonus shows and scales.</summary>
	private static GameObject LoginBonusPrefab()
	{
		GameObject go = Boot.Root("LoginBonusDialog");
		LoginBonus bonus = Boot.Add<LoginBonus>(go);
		foreach (string part in new[] { "listDialog", "dialogBack", "getPointDialog", "getPointFade", "videoAdButton", "videoAdInfoText", "videoAdInfoExText", "getPointInfo", "getPointCloseBtn", "lockCloseFade" })
		{
			Boot.Set(bonus, part, Boot.Child(go, part));
		}
		Boot.Set(bonus, "monthSprite", Boot.Child<tk2dSprite>(go, "Month"));
		Boot.Set(bonus, "cellBaseAnchor", Boot.Child(go, "CellBase").transform);
		Boot.Set(bonus, "cellParentObj", Boot.Child(go, "Cells").transform);
		Boot.Set(bonus, "checkEffect", Boot.Child<ParticleSystem>(go, "CheckEffect"));
		Boot.Set(bonus, "getPointText", Boot.Child<TMPro.TextMeshPro>(go, "GetPointText"));
		return go;
	}

	/// <summary>The Scene_Title prefab: the buttons, icons and anchors that its OnEnable and Start touch.</summary>
	private static GameObject TitlePrefab()
	{
		GameObject go = Boot.Root("Scene_Title");
		Scene_Title title = Boot.Add<Scene_Title>(go);
		Boot.Set(title, "option", Boot.Child<OptionButton>(go, "OptionButton"));
		Boot.Set(title, "tutorialStartManager", Boot.InactiveChild<TutorialStartManager>(go, "TutorialStart"));
		Boot.Set(title, "charaAnchor", new[] { Boot.Child(go, "Anchor0").transform, Boot.Child(go, "Anchor1").transform });
		Boot.Set(title, "schoolSeriesBtn", Boot.Child(go, "SchoolSeries"));
		Boot.Set(title, "schoolSeriesCheck", Boot.SpriteController(go, "SchoolSeriesCheck"));
		Boot.Set(title, "miniGameIcon", Boot.Child<tk2dSprite>(go, "MiniGameIcon"));
		Boot.Set(title, "gachaIcon", Boot.Child<tk2dSprite>(go, "GachaIcon"));
		GameObject recommend = Boot.Child(go, "RecommendApp");
		Boot.Add<tk2dSprite>(recommend);
		Boot.Set(title, "recommendAppIcon", Boot.Add<tk2dButtonController>(recommend));
		Boot.Set(title, "recommendAppText", Boot.SpriteController(go, "RecommendText"));
		return go;
	}
}
