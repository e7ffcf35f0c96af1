/*
 * Drives the school screens and the save data behind them, and checks what is stored. The screens'
 * private fields are set directly with Boot.Set instead of through their prefab's UI. After a
 * screen's decision button, Restart runs before the asserts, so they check the values read back
 * from the save and not only those in memory. Screen<T> makes each screen on its own root and
 * opens only its layer, so its click methods can be called straight away.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// School edit and school select; uniform, team status and item select; formation select and
/// position check.
/// </summary>
public class SchoolTests : GameTest
{
	public SchoolTests() : base("Scene_Title")
	{
		// The boot fade ends on the title; only then does a screen's layer sit on top.
		PlayerLoop.Run(1.2f);
	}

	[Fact]
	public void SchoolEditDecisionSavesTheSchoolAndItReadsBackAfterARestart()
	{
		// School 1 is marked as in a tournament, so the decision also writes into the tournament's
		// own data, checked at the end.
		SchoolData.SetIsUseTournament(1, true, SchoolData.DataType.OWN);
		Scene_SchoolEdit edit = Screen<Scene_SchoolEdit>();
		Boot.Set(edit, "schoolNo", 1);
		InputFieldCustom name = Boot.Add<InputFieldCustom>(edit.gameObject);
		// The saved name joins this decision text to the type text below: "若葉" + "学園" gives the
		// "若葉学園" asserted after the restart.
		Boot.Set(name, "decisionText", "若葉");
		Boot.Set(edit, "schoolName", name);
		TextMeshPro type = Boot.Add<TextMeshPro>(Boot.Child(edit.gameObject, "Type"));
		type.text = "学園";
		Boot.Set(edit, "schoolTypeText", type);
		Boot.Set(edit, "uniformNo", 7);
		edit.genderType = SchoolData.GenderType.FEMALE;
		// Plate i carries name 選手i, item i and number i + 1, and only plate 2 is the medley
		// swimmer; each of these is read back after the restart.
		CharacterDataPlate[] plates = new CharacterDataPlate[SchoolData.CHARACTER_MAX];
		for (int i = 0; i < plates.Length; i++)
		{
			plates[i] = Boot.Add<CharacterDataPlate>(Boot.Child(edit.gameObject, "Plate" + i));
			SchoolData.CharacterData chara = plates[i].GetCharacterData();
			chara.name = "選手" + i;
			chara.itemNo = i;
			chara.uniformNumber = i + 1;
			chara.isMedleyChara = i == 2;
		}
		Boot.Set(edit, "characterDataPlates", plates);
		Boot.Set(edit, "statusParams", new[] { 6, 3, 2, 1 });

		edit.ClickDecisionBtn();
		Restart();

		SchoolData.SchoolTeamData school = SchoolData.GetSchoolData(1);
		Assert.Equal("若葉学園", school.schoolName);
		Assert.Equal(7, school.uniformNo);
		Assert.Equal(SchoolData.GenderType.FEMALE, SchoolData.GetGenderType(1));
		Assert.Equal(new[] { "選手0", "選手1", "選手2", "選手3" }, school.characters.Select(c => c.name));
		Assert.Equal(3, school.characters[3].itemNo);
		Assert.True(school.characters[2].isMedleyChara);
		Assert.Equal(new[] { 6, 3, 2, 1 }, school.teamStatus.statusParams);
		// A school in a tournament takes the edit there too.
		Assert.Equal("若葉学園", SchoolData.GetSchoolData(0, SchoolData.DataType.TOURNAMENT_OWN).schoolName);
		// The normal slot 0 keeps its own name; only the tournament copy takes the edit.
		Assert.NotEqual("若葉学園", SchoolData.GetSchoolData(0).schoolName);
	}

	[Fact]
	public void SchoolSelectSavesEachPlayersSchoolAndOmakaseFillsAWholeSchool()
	{
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
		Scene_SchoolEditSelect select = Screen<Scene_SchoolEditSelect>();
		Boot.Set(select, "selectSchoolNo", new[] { 4, 2 });     // player 0: おまかせ, COM: school 2
		// Only player 0's choice is marked as made; the COM's school 2 is still saved.
		Boot.Set(select, "isSelectSchool", new[] { true, false });

		select.ClickDecisionBtn();
		Restart();

		Assert.Equal(4, SchoolData.GetSelectSchoolNo(0));
		Assert.Equal(2, SchoolData.GetSelectSchoolNo(1));
		// With no argument, the call returns player 0's choice, 4.
		Assert.Equal(4, SchoolData.GetSelectSchoolNo());
		Assert.Equal(SceneManager.SceneType.AREA_SELECT, Get(SingletonCustom<SceneManager>.Instance, "mNextScene"));
		// School 4 is the おまかせ slot. It must carry the single mode's common name, a name unlike
		// schools 0 to 3, named swimmers, unlocked items and uniform, and status that spends every
		// team status point.
		SchoolData.SchoolTeamData leave = SchoolData.GetSchoolData(4);
		Assert.Equal(leave.schoolName, SchoolData.GetCommonSchoolName(0, GameSaveData.MainGameMode.SINGLE));
		Assert.DoesNotContain(leave.schoolName, Enumerable.Range(0, 4).Select(n => SchoolData.GetSchoolData(n).schoolName));
		Assert.All(leave.characters, c => Assert.NotEqual("", c.name));
		Assert.All(leave.characters, c => Assert.True(GameSaveData.IsUnlockItem(c.itemNo)));
		Assert.True(GameSaveData.IsUnlockUniform(leave.uniformNo));
		Assert.Equal(GameSaveData.GetTeamStatusPoint(), leave.teamStatus.statusParams.Sum());
	}

	[Fact]
	public void TeamStatusSpendsItsPointsWithinTheCaps()
	{
		GameSaveData.SetEditSchoolData(true);
		// The gauges and both texts are set on the screen before Build returns it, so its clicks
		// have something to update.
		Scene_TeamStatus screen = Build<Scene_TeamStatus>(s =>
		{
			TeamStatusParamGauge[] gauges = new TeamStatusParamGauge[SchoolData.STATUS_PARAM_MAX];
			for (int i = 0; i < gauges.Length; i++)
			{
				gauges[i] = Boot.Child<TeamStatusParamGauge>(s.gameObject, "Gauge" + i);
			}
			Boot.Set(s, "teamStatusParamGauge", gauges);
			Boot.Set(s, "teamStatusPointText", Boot.Child<TextMeshPro>(s.gameObject, "Point"));
			Boot.Set(s, "schoolNameText", Boot.Child<TextMeshPro>(s.gameObject, "SchoolName"));
		});
		Assert.Equal(12, GameSaveData.GetTeamStatusPoint());

		// Setting stat 0 to 10 spends 10 of the 12 points and leaves 2.
		screen.ClickGaugeScaleBtn(0, 10);
		screen.ClickRightArrow(0);             // 10 is a stat's cap
		screen.ClickLeftArrow(2);              // nothing to take back
		for (int i = 0; i < 3; i++)
		{
			// Of these three clicks only two take, so stat 1 ends at 2 and the point text shows
			// "0".
			screen.ClickRightArrow(1);         // only 2 points are left
		}
		screen.ClickDecisionBtn();

		Assert.Equal(new[] { 10, 2, 0, 0 }, GameSaveData.GetSchoolEditTeamStatus());
		Assert.Equal("0", ((TextMeshPro)Get(screen, "teamStatusPointText")).text);
		Assert.Equal(SceneManager.SceneType.SCHOOL_EDIT, Get(SingletonCustom<SceneManager>.Instance, "mNextScene"));
		// Adding 100 to the starting 12 stops at 40.
		GameSaveData.AddTeamStatusPoint(100);
		Assert.Equal(40, GameSaveData.GetTeamStatusPoint());
	}

	[Fact]
	public void UniformsAndItemsStartOwnedOrLockedAndStopAtTheirCaps()
	{
		// Uniform 3 starts with 4 and uniform 4 starts locked; adding 9 to it stops at 4, which
		// raises the unlocked count to 5.
		Assert.Equal(4, GameSaveData.GetUniformHaveNum(3));
		Assert.False(GameSaveData.IsUnlockUniform(4));
		GameSaveData.AddUniformHaveNum(4, 9);
		Assert.Equal(4, GameSaveData.GetUniformHaveNum(4));
		Assert.Equal(5, GameSaveData.GetNumUnlockUniform());

		// Item 0 starts at 99. Adding 150 to item 1 stops at 99, unlocking item 2 gives it 1, and
		// the unlocked count becomes 3.
		Assert.Equal(99, GameSaveData.GetItemHaveNum(0));
		Assert.False(GameSaveData.IsUnlockItem(1));
		GameSaveData.AddItemHaveNum(1, 150);
		GameSaveData.SetUnlockItem(2, true);
		Assert.Equal(99, GameSaveData.GetItemHaveNum(1));
		Assert.Equal(1, GameSaveData.GetItemHaveNum(2));
		Assert.Equal(3, GameSaveData.GetNumUnlockItem());
	}

	[Fact]
	public void CpuItemsGetRarerWithStrengthAndNeverTakeARewardItem()
	{
		// A fixed seed makes both sets of 200 draws the same on every run.
		Random.InitState(6);
		int[] weak = GameDataParams.GetRandomCpuItem(200, (int)GameDataParams.AiStrength.VERY_WEAK);
		int[] strong = GameDataParams.GetRandomCpuItem(200, (int)GameDataParams.AiStrength.VERY_STRONG);

		Assert.All(weak, n => Assert.InRange(n, 0, 9));            // normal items only
		Assert.Contains(16, strong);                               // the one super rare not kept for rewards
		Assert.Contains(strong, n => n >= 10 && n <= 15);
		Assert.DoesNotContain(strong, n => GameDataParams.ITEM_REWORD_UNLOCK_DESC.ContainsKey(n));
	}

	[Fact]
	public void FormationListAndHaveCounts()
	{
		FormationListManager formations = SingletonCustom<FormationListManager>.Instance;

		Assert.Equal(FORMATION_NUM, formations.GetNum());
		Assert.Equal("formation2", formations.GetName(2));
		Assert.Same(formations.GetData(0), formations.GetData(FORMATION_NUM));   // out of range: formation 0
		Assert.Equal(new[] { 0, 1, 2, 3 }, formations.GetSelectFormationOrder());
		Assert.Equal(4, GameSaveData.GetFormationHaveNum(3));
		Assert.Equal(0, GameSaveData.GetFormationHaveNum(4));
		// Formation 1 is emptied and formation 4 is added up to its cap of 4, and the unlocked
		// count then comes to FORMATION_NUM - 1.
		GameSaveData.SetFormationHaveNum(1, 0);
		GameSaveData.AddFormationHaveNum(4, 9);
		Assert.Equal(4, GameSaveData.GetFormationHaveNum(4));
		Assert.Equal(FORMATION_NUM - 1, GameSaveData.GetNumUnlockFormation());
	}

	/// <summary>
	/// A screen as the scene holds it, without running its OnEnable (which lays out its whole
	/// prefab): only its layer is opened, so that its buttons answer.
	/// </summary>
	private static T Screen<T>() where T : Component
	{
		// The component sits on a root object named after its type.
		T screen = Boot.Add<T>(Boot.Root(typeof(T).Name));
		Call(screen, "OpenLayer");
		return screen;
	}
}
