using UnityEngine;
using Xunit;

/// <summary>
/// Gacha: a draw costs its points and is refused without them, what it draws is unlocked,
/// and the item rarity split of Scene_Gacha.SelectGetItemData. There the scene stays inactive: its
/// Resume builds the race's swimmers, so the test opens its layer and puts it in the push-wait
/// state, as Resume ends, and presses the buttons. A draw again from the result goes through
/// SceneManager's reload of the scene prefab with its swimmer prefab (GachaPrefabs).
/// </summary>
public class GachaTests : GameTest
{
	public GachaTests() : base("Scene_Title")
	{
	}

	// The parts the draw touches: the capsule's move anchors, the result's uniform anchor, the
	// title logo and the point display.
	private static Scene_Gacha GachaParts(GameObject go)
	{
		Scene_Gacha gacha = Boot.Add<Scene_Gacha>(go);
		GachaCapsule capsule = Boot.Child<GachaCapsule>(go, "Capsule");
		Boot.Set(capsule, "moveAnchor", new Transform[] { Boot.Child(go, "Anchor0").transform, Boot.Child(go, "Anchor1").transform });
		Boot.Set(capsule, "lowerLid", Boot.Child<MeshRenderer>(go, "LowerLid").gameObject);
		GachaResult result = Boot.Child<GachaResult>(go, "Result");
		Boot.Set(result, "uniformObjAnchor", Boot.Child(go, "UniformAnchor").transform);
		Boot.Set(gacha, "capsuleObj", new GachaCapsule[] { capsule, capsule, capsule, capsule, capsule });
		Boot.Set(gacha, "result", result);
		Boot.Set(gacha, "titleLogo", Boot.Child(go, "TitleLogo"));
		HavePointDisplay display = Boot.Child<HavePointDisplay>(go, "HavePoint");
		Boot.Set(display, "havePointText", Boot.Child<TMPro.TextMeshPro>(go, "HavePointText"));
		Boot.Set(gacha, "havePointDisplay", display);
		return gacha;
	}

	private static Scene_Gacha BuildGacha()
	{
		Scene_Gacha gacha = GachaParts(Boot.Root("Scene_Gacha"));
		Call(gacha, "OpenLayer");
		gacha.SetState(gacha.StatePushWaitInit, gacha.StatePushWait);
		return gacha;
	}

	// The Scene_Gacha prefab that SceneManager loads, and its swimmer (GachaCharacter): what the
	// scene's Resume, Start and frames touch besides the draw's parts.
	private static void GachaPrefabs()
	{
		GameObject go = Boot.Root("Scene_Gacha");
		Scene_Gacha gacha = GachaParts(go);
		GachaResult result = (GachaResult)Get(gacha, "result");
		Boot.Set(result, "sceneGacha", gacha);
		Boot.Set(result, "getPointBtn", Boot.Child<tk2dButtonController>(go, "ResultGetPoint"));
		Boot.Set(gacha, "getPointBtn", Boot.Child<tk2dButtonController>(go, "GetPoint"));
		Boot.Set(gacha, "stageCamera", Boot.Child<Camera>(go, "StageCamera"));
		Boot.Set(gacha, "cutInCharaAnchor", Boot.Child(go, "CutInChara").transform);
		Boot.Set(gacha, "skipButton", Boot.Child(go, "Skip"));
		Boot.Set(gacha, "rareCutin", Boot.Child(go, "RareCutin"));
		Boot.Set(gacha, "rareCutinMask", new[] { Boot.Child(go, "Mask0"), Boot.Child(go, "Mask1") });
		GameObject dives = Boot.Child(go, "DiveEffects");
		Boot.Set(gacha, "allDiveEffectAnchor", dives.transform);
		Transform[] stands = new Transform[5];
		GameObject[] anchors = new GameObject[5];
		TMPro.TextMeshPro[] names = new TMPro.TextMeshPro[5];
		for (int i = 0; i < 5; i++)
		{
			Boot.Child<ParticleSystem>(dives, "DiveEffectAnchor" + i);
			stands[i] = Boot.Child(go, "JumpStand" + i).transform;
			anchors[i] = Boot.Child(go, "CharaAnchor" + i);
			names[i] = Boot.Child<TMPro.TextMeshPro>(go, "CharaName" + i);
		}
		Boot.Set(gacha, "charaAnchor", anchors);
		Boot.Set(gacha, "targetCharaNameText", names);
		Boot.Child<MainCharacterManager>(go, "MainCharacterManager");
		FieldManager field = Boot.Child<FieldManager>(go, "FieldManager");
		Boot.Set(field, "anchorList", new[] { new FieldManager.AnchorList { rootAnchor = Boot.Child(go, "Root").transform, jumpStandAnchor = stands } });
		PoolObj pool = Boot.Child<PoolObj>(go, "Pool");
		Boot.Set(pool, "waterSurfaceAnchor", Boot.Child(go, "WaterSurface").transform);
		Boot.Set(field, "poolObj", pool);
		object data = new FieldManager.FieldData();
		Boot.Set(data, "centerCircle", Boot.Child(go, "Center").transform);
		Boot.Set(field, "fieldData", data);
		Resources.Prefabs["Scene_Gacha"] = go;

		GameObject chara = Boot.Root("GachaCharacter", typeof(Rigidbody));
		GachaCharacter swimmer = Boot.Add<GachaCharacter>(chara);
		Boot.Set(Boot.Add<CharaUniform>(chara), "rootBone", chara.transform);
		CharacterPlayAnimation play = Boot.Child<CharacterPlayAnimation>(chara, "PlayAnimation");
		ParticleSystem splash = Boot.Child<ParticleSystem>(chara, "Splash");
		foreach (string effect in new[] { "waterEffectKick", "waterEffectArrivalRight", "waterEffectArrivalLeft", "waterEffectEntryRight", "waterEffectEntryLeft" })
		{
			object water = Get(play, effect);
			Boot.Set(water, "sprashEffect", splash);
			Boot.Set(water, "swimEffect", splash);
			Boot.Set(play, effect, water);
		}
		Boot.Set(swimmer, "playAni", play);
		Boot.Set(swimmer, "obj", chara.transform);
		Boot.Set(swimmer, "charaCollider", Boot.Child<CapsuleCollider>(chara, "Collider"));
		Boot.Set(swimmer, "swimEffectAnchor", Boot.Child(chara, "SwimEffects"));
		Boot.Set(swimmer, "bodyParts", new CharacterScript.BodyParts { bodyAnchor = chara, rendererList = new MeshRenderer[0] });
		Boot.Set(swimmer, "finishSwimTime", 6f);
		Resources.Prefabs["GachaCharacter"] = chara;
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

	// The result's 1x button reloads the scene through SceneManager; the new scene's Resume
	// starts the draw (ResetScene), which keeps its state.
	[Fact]
	public void DrawingAgainFromTheResultStartsTheDraw()
	{
		GachaPrefabs();
		GameSaveData.AddHavePoint(Scene_Gacha.PLAY_POINT);
		SceneManager scenes = SingletonCustom<SceneManager>.Instance;
		GameObject[] loaded = (GameObject[])Get(scenes, "mSceneObject");
		void Fade()
		{
			while (scenes.GetFadeFlg())
			{
				PlayerLoop.Frame();
			}
		}
		Fade();
		scenes.NextScene(SceneManager.SceneType.GACHA);
		Fade();
		GameObject first = loaded[(int)SceneManager.SceneType.GACHA];

		first.GetComponentInChildren<GachaResult>().ClickGacha1Btn();
		for (int i = 0; i < 600 && loaded[(int)SceneManager.SceneType.GACHA] == first; i++)
		{
			PlayerLoop.Frame();
		}

		Scene_Gacha retry = loaded[(int)SceneManager.SceneType.GACHA].GetComponent<Scene_Gacha>();
		Assert.True(retry.IsState(retry.StateCharaMove));
		Assert.Equal(0, GameSaveData.GetHavePoint());
	}
}
