using UnityEngine;
using Xunit;

/// <summary>
/// Job 14, Gacha: a draw costs its points and is refused without them, what it draws is unlocked,
/// and the item rarity split of Scene_Gacha.SelectGetItemData. The scene stays inactive: its
/// Resume builds the race's swimmers (3D content that is not here), so the test opens its layer
/// and puts it in the push-wait state, as Resume ends, and presses the buttons.
/// </summary>
public class GachaTests : GameTest
{
	public GachaTests() : base("Scene_Title")
	{
	}

	// The parts the draw touches: the capsule's move anchors, the result's uniform anchor, the
	// title logo and the point display.
	private static Scene_Gacha BuildGacha()
	{
		GameObject go = Boot.Root("Scene_Gacha");
		Scene_Gacha gacha = Boot.Add<Scene_Gacha>(go);
		GachaCapsule capsule = Boot.Child<GachaCapsule>(go, "Capsule");
		Boot.Set(capsule, "moveAnchor", new Transform[] { Boot.Child(go, "Anchor0").transform, Boot.Child(go, "Anchor1").transform });
		GachaResult result = Boot.Child<GachaResult>(go, "Result");
		Boot.Set(result, "uniformObjAnchor", Boot.Child(go, "UniformAnchor").transform);
		Boot.Set(gacha, "capsuleObj", new GachaCapsule[] { capsule, capsule, capsule, capsule, capsule });
		Boot.Set(gacha, "result", result);
		Boot.Set(gacha, "titleLogo", Boot.Child(go, "TitleLogo"));
		HavePointDisplay display = Boot.Child<HavePointDisplay>(go, "HavePoint");
		Boot.Set(display, "havePointText", Boot.Child<TMPro.TextMeshPro>(go, "HavePointText"));
		Boot.Set(gacha, "havePointDisplay", display);
		Call(gacha, "OpenLayer");
		gacha.SetState(gacha.StatePushWaitInit, gacha.StatePushWait);
		return gacha;
	}

	private static bool Unlocked(Scene_Gacha.GetItemType _type, int _no)
	{
		return _type == Scene_Gacha.GetItemType.ITEM ? GameSaveData.IsUnlockItem(_no) : GameSaveData.IsUnlockUniform(_no);
	}

	[Fact]
	public void DrawsCostTheirPointsAndUnlockWhatTheyDraw()
	{
		GameSaveData.AddHavePoint(Scene_Gacha.PLAY_POINT + Scene_Gacha.PLAY_POINT_FIVE);
		Random.InitState(3);

		Scene_Gacha single = BuildGacha();
		single.ClickGacha1Btn();

		Assert.Equal(Scene_Gacha.PLAY_POINT_FIVE, GameSaveData.GetHavePoint());
		Assert.True(single.IsState(single.StateCharaMove));
		int singleNo = single.CheckGetItemType(Scene_Gacha.GetItemType.ITEM) ? single.getItemNo : single.getUniformNo;
		Assert.True(Unlocked(single.GetGetItemType(), singleNo));

		Scene_Gacha five = BuildGacha();
		five.ClickGacha5Btn();

		Assert.Equal(0, GameSaveData.GetHavePoint());
		bool uniformDrawn = single.CheckGetItemType(Scene_Gacha.GetItemType.UNIFORM);
		for (int i = 0; i < Scene_Gacha.FIVE; i++)
		{
			Assert.True(Unlocked(five.GetGet5ItemType(i), five.Get5ItemNo(i)));
			uniformDrawn |= five.CheckGet5ItemType(Scene_Gacha.GetItemType.UNIFORM, i);
		}
		Assert.True(uniformDrawn);   // this seed draws items and uniforms
	}

	[Fact]
	public void ADrawWithoutEnoughPointsIsRefused()
	{
		GameSaveData.AddHavePoint(Scene_Gacha.PLAY_POINT - 1);
		Scene_Gacha gacha = BuildGacha();

		gacha.ClickGacha1Btn();

		Assert.Equal(Scene_Gacha.PLAY_POINT - 1, GameSaveData.GetHavePoint());
		Assert.True(gacha.IsState(gacha.StatePushWait));
		Assert.True(SingletonCustom<DM>.Instance.IsOpen());   // 「ポイントが足りません」
		Assert.Equal(1, GameSaveData.GetNumUnlockItem());      // item 0, owned from the start
		Assert.Equal(4, GameSaveData.GetNumUnlockUniform());   // uniforms 0-3
	}

	// Rarity: a first roll of 0-10 (11%) is SUPER_RARE, else a second roll gives 10% SUPER_RARE,
	// 20% RARE, 70% NORMAL: SR 19.9%, R 17.8%, N 62.3%. Within a rarity every item not kept for a
	// reward is drawn, the first one too, and SUPER_RARE, with 17-20 kept for rewards, has one (16).
	[Fact]
	public void ItemDrawsSplitByRarityOverEveryDrawableItem()
	{
		const int DRAWS = 400;
		Scene_Gacha gacha = BuildGacha();
		Random.InitState(11);
		int[] count = new int[ITEM_NUM];
		for (int i = 0; i < DRAWS; i++)
		{
			gacha.SelectGetItemData();
			count[gacha.getItemNo]++;
		}

		int normal = 0, rare = 0, superRare = 0;
		for (int i = 0; i < ITEM_NUM; i++)
		{
			if (i < 10) normal += count[i];
			else if (i < 16) rare += count[i];
			else superRare += count[i];
		}
		Assert.InRange(superRare / (float)DRAWS, 0.15f, 0.25f);
		Assert.InRange(rare / (float)DRAWS, 0.13f, 0.23f);
		Assert.InRange(normal / (float)DRAWS, 0.55f, 0.70f);
		for (int i = 0; i < ITEM_NUM; i++)
		{
			Assert.Equal(!GameDataParams.ITEM_REWORD_UNLOCK_DESC.ContainsKey(i), count[i] > 0);
		}
		Assert.Equal(count[10], GameSaveData.GetItemHaveNum(10));   // each draw is kept
	}
}
