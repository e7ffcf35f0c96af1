using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part for the race: the prefabs that Scene_MainGame (and Scene_Tutorial) hold and
/// load, as blank objects with their components and field values, put at their Resources paths.
/// The field: a pool of POOL_LENGTH along z, jump stands on its two ends, the water's surface at
/// y = 0, and at each end a wall (collider) and just before it a turn trigger, both tagged "Goal".
/// The UI (timing gauges) sits in front of the boot scene's main camera, away from the pool.
/// </summary>
public static class RaceScene
{
	public const float POOL_LENGTH = 12f;
	private const int LANES = 8;

	/// <summary>Puts the race's prefabs at their Resources paths; the scene itself at _scenePath, built by _scene.</summary>
	public static void Put(string _scenePath, Func<GameObject, StateBaseClass> _scene)
	{
		Prefab("Character", Character);
		Prefab("Stage/Stage0", Stage);
		foreach (string effect in new[] { "KickOffEffect", "TakeYourMarksEffect", "StartEffect", "GoalEffect", "EndGameEffect" })
		{
			Prefab(effect, go => Fill(Boot.Add<KickOffEffect>(go), "textAnchor"));
		}
		Prefab("Effect/AccelEffect", go => Fill(Boot.Add<AccelEffect>(go), "ballEffect", "hitEffect"));
		foreach (string effect in new[] { "WinEffect", "LoseEffect", "DrawEffect", "ReMatchEffect" })
		{
			Prefab(effect, go => Boot.Add<ParticleSystem>(go));
		}
		Prefab("ResultManager", go => ResultScreen(Boot.Add<ResultManager>(go)));
		Prefab(_scenePath, go => Managers(_scene(go)));
	}

	/// <summary>Scene_MainGame as its prefab holds it.</summary>
	public static StateBaseClass MainGame(GameObject _go)
	{
		return Fill(Boot.Add<Scene_MainGame>(_go), "uiAnchor");
	}

	/// <summary>Scene_Tutorial as its prefab holds it, with its TutorialManager (talk, hints, touch block and fade).</summary>
	public static StateBaseClass Tutorial(GameObject _go)
	{
		TutorialManager tm = Boot.Child<TutorialManager>(_go, "TutorialManager");
		Fill(tm, "spCursor", "charaAnchor", "tutorialTouchBlock", "tutorialFade", "themeDescBack", "themeDescText");
		((GameObject)GameTest.Get(tm, "tutorialFade")).SetActive(false);   // the talk's fade and its button, shown with the talk
		TutorialAnimation hints = Fill(Boot.Child<TutorialAnimation>(tm.gameObject, "Animation"), "arrow", "finger", "cursor", "bar", "diveButton", "diveText");
		FillArray(hints, "arrowAnchor", 1);
		FillArray(hints, "fingerAnchor", 1);
		FillArray(hints, "gaugeTex", 2);
		TutorialAnimation.GaugeArrow[] arrows = new TutorialAnimation.GaugeArrow[3];
		for (int i = 0; i < arrows.Length; i++)
		{
			arrows[i].arrow = new[] { Boot.SpriteController(hints.gameObject, "GaugeArrow" + i) };
		}
		Boot.Set(hints, "gaugeArrow", arrows);
		Boot.Set(tm, "animation", hints);
		return Fill(Boot.Add<Scene_Tutorial>(_go), "uiAnchor");
	}

	private static void Prefab(string _path, Action<GameObject> _build)
	{
		GameObject go = new GameObject(_path);
		go.SetActive(false);
		_build(go);
		Resources.Prefabs[_path] = go;
	}

	// ---- the scene's managers ----

	private static void Managers(StateBaseClass _scene)
	{
		GameObject go = _scene.gameObject;
		Fill(Boot.Child<MainGameManager>(go, "MainGameManager"), "effectAnchor", "skipText");
		Field(Boot.Child<FieldManager>(go, "FieldManager"));

		MainCharacterManager mcm = Boot.Child<MainCharacterManager>(go, "MainCharacterManager");
		Fill(mcm, "recordLine");
		CharacterCursor[] cursors = new CharacterCursor[LANES];
		for (int i = 0; i < LANES; i++)
		{
			cursors[i] = Fill(Boot.Child<CharacterCursor>(mcm.gameObject, "Cursor" + i), "shootGauge", "arrow", "arrowAnchor", "cursorCircle");
		}
		Boot.Set(mcm, "cursor", cursors);
		Transform ui = (Transform)GameTest.Get(_scene, "uiAnchor");
		Boot.Set(mcm, "timingGauge", new[] { Gauge(ui.gameObject, 0), Gauge(ui.gameObject, 1) });

		CharacterNameManager names = Boot.Child<CharacterNameManager>(go, "CharacterNameManager");
		Fill(names, "hideMask");
		Transform[] teamAnchor = new Transform[LANES];
		CharacterNameManager.CharacterNameList[] nameList = new CharacterNameManager.CharacterNameList[LANES];
		for (int i = 0; i < LANES; i++)
		{
			teamAnchor[i] = Boot.Child(names.gameObject, "Team" + i).transform;
		}
		CharacterName name = Fill(Boot.Child<CharacterName>(teamAnchor[0].gameObject, "Name"), "charaName", "charaNameBack", "playerMark", "centerAnchor");
		Boot.Set(name, "gauge", new[] { Boot.SlicedController(name.gameObject, "Gauge") });
		Boot.Set(name, "gaugeColor", new[] { Color.white, Color.white, Color.white });
		for (int i = 1; i < LANES; i++)
		{
			nameList[i].characterName = new CharacterName[0];
		}
		nameList[0].characterName = new[] { name };
		Boot.Set(names, "characterNameList", nameList);
		Boot.Set(names, "teamAnchor", teamAnchor);

		GameUiManager gum = Boot.Child<GameUiManager>(go, "GameUiManager");
		Fill(gum, "pauseBtn", "pauseBtnTournament", "singleSchoolNameText", "uiObject", "singleUiAnchor", "multiUiAnchor", "networkUiAnchor", "fade", "goalCameraBorderLine", "nowRank", "effectAnchor");
		((tk2dSpriteController)GameTest.Get(gum, "nowRank")).gameObject.SetActive(false);   // shown by Init in SINGLE
		FillArray(gum, "schoolNameText", 2);
		FillArray(gum, "schoolNameTextNetwork", 2);
		FillArray(gum, "raceData", 3);
		FillArray(gum, "totalTime", 2);
		FillArray(gum, "timingGaugeAnchor", 2);
		SwimData[] swim = FillArray<SwimData>(gum, "swimData", 2);
		foreach (SwimData s in swim)
		{
			Fill(s, "swimDistance", "swimDistanceAnchor");
		}
	}

	// The field: FieldManager with its pool, lanes, cameras and desks.
	private static void Field(FieldManager _fm)
	{
		GameObject go = _fm.gameObject;
		Fill(_fm, "objAnchor", "backgroundAnchor", "floor", "fieldLight");
		((Transform)GameTest.Get(_fm, "objAnchor")).localPosition = new Vector3(0f, -2f, 0f);
		PoolObj pool = Fill(Boot.Child<PoolObj>(go, "Pool"), "waterSurfaceAnchor", "poolObj", "water", "backJumpStandBaseAnchor");
		Transform[] bases = FillArray<Transform>(pool, "jumpStandBaseObj", 2);
		bases[0].localPosition = new Vector3(0f, -2f, 0f);
		bases[1].localPosition = new Vector3(0f, -2f, POOL_LENGTH);
		for (int end = 0; end < 2; end++)
		{
			float dir = end == 0 ? -1f : 1f;
			Box(bases[end].gameObject, "Wall", "Goal", false, new Vector3(0f, 1.5f, dir * 0.5f), new Vector3(20f, 3f, 1f));
			Box(bases[end].gameObject, "TurnTrigger", "Goal", true, new Vector3(0f, 1.5f, -dir * 0.075f), new Vector3(20f, 3f, 0.15f));
		}
		Boot.Set(_fm, "poolObj", pool);

		FieldManager.FieldData field = new FieldManager.FieldData();
		field.fieldAnchor = Boot.Child(go, "FieldAnchor").transform;
		field.frontLeft = Boot.Child(go, "FrontLeft").transform;
		field.frontLeft.localPosition = new Vector3(-7f, 0f, 0f);
		field.backRight = Boot.Child(go, "BackRight").transform;
		field.backRight.localPosition = new Vector3(7f, 0f, POOL_LENGTH);
		field.waterSurfaceAnchor = (Transform)GameTest.Get(pool, "waterSurfaceAnchor");
		field.divingLimitAnchor = Boot.Child(go, "DivingLimit").transform;
		field.divingLimitAnchor.localPosition = new Vector3(0f, 0f, 1.5f);
		field.turnStartAnchor = Boot.Child(go, "TurnStart").transform;
		field.turnStartAnchor.localPosition = new Vector3(0f, 0f, 1f);
		object boxed = field;
		Boot.Set(boxed, "centerCircle", Boot.Child(go, "CenterCircle").transform);
		Boot.Set(_fm, "fieldData", boxed);

		FieldManager.AnchorList[] anchors = new FieldManager.AnchorList[2];
		for (int end = 0; end < 2; end++)
		{
			anchors[end].rootAnchor = Boot.Child(go, "Root" + end).transform;
			anchors[end].jumpStandAnchor = new Transform[LANES];
			for (int lane = 0; lane < LANES; lane++)
			{
				anchors[end].jumpStandAnchor[lane] = Boot.Child(go, "JumpStand" + end + "_" + lane).transform;
				anchors[end].jumpStandAnchor[lane].localEulerAngles = new Vector3(0f, end * 180f, 0f);
			}
		}
		Boot.Set(_fm, "anchorList", anchors);

		FieldManager.CameraData cameras = new FieldManager.CameraData();
		cameras.root = Boot.Child(go, "CameraRoot").transform;
		cameras.rotationAnchor = cameras.root;
		cameras.camera = Boot.Child<Camera>(cameras.root.gameObject, "Camera3d");
		cameras.wipeCamera = Boot.InactiveChild<Camera>(go, "WipeCamera");
		Boot.Set(_fm, "cameraData", cameras);
		BoxCollider[] desks = new BoxCollider[2];
		for (int i = 0; i < desks.Length; i++)
		{
			desks[i] = Boot.Child<BoxCollider>(go, "Desk" + i);
			Boot.Add<MeshRenderer>(desks[i].gameObject);
			desks[i].transform.localPosition = new Vector3(0f, -10f, 0f);
		}
		desks[1].gameObject.SetActive(false);
		Boot.Set(_fm, "desk", desks);
		go.transform.localPosition = new Vector3(100f, 0f, 0f);
	}

	/// <summary>A box collider (a wall or a trigger) tagged _tag on its own child at the parent's place: the pool's ends, the mini game's pool.</summary>
	public static void Box(GameObject _parent, string _name, string _tag, bool _trigger, Vector3 _center, Vector3 _size)
	{
		BoxCollider box = Boot.Child<BoxCollider>(_parent, _name);
		box.transform.localPosition = Vector3.zero;
		box.gameObject.tag = _tag;
		box.isTrigger = _trigger;
		box.center = _center;
		box.size = _size;
	}

	// The stage (Stage/<objName>): its two jump stands, their tops a little above the water.
	private static void Stage(GameObject _go)
	{
		StageData stage = Boot.Add<StageData>(_go);
		Transform[] stands = FillArray<Transform>(stage, "jumpStand", 2);
		Transform[] tops = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			tops[i] = Boot.Child(stands[i].gameObject, "Top").transform;
			tops[i].localPosition = new Vector3(0f, 2.3f, 0f);
		}
		Boot.Set(stage, "jumpStandTop", tops);
	}

	// The swimmer (Resources "Character"): body, capsule, animation player and effects.
	private static void Character(GameObject _go)
	{
		Rigidbody body = Boot.Add<Rigidbody>(_go);
		body.useGravity = false;   // it stands on its jump stand; JumpInAction turns gravity on for the dive
		CapsuleCollider capsule = Boot.Add<CapsuleCollider>(_go);
		capsule.radius = 0.25f;
		capsule.height = 1f;
		CharacterScript chara = Boot.Add<CharacterScript>(_go);
		Fill(chara, "obj", "diveEffect", "swimEffectAnchor", "shadow");
		Boot.Set(chara, "charaCollider", capsule);
		Boot.Set(chara, "playAni", Fill(Boot.Add<CharacterPlayAnimation>(_go), "waterEffectKick", "waterEffectArrivalRight", "waterEffectArrivalLeft", "waterEffectEntryRight", "waterEffectEntryLeft"));
		CharacterScript.BodyParts parts = new CharacterScript.BodyParts();
		parts.bodyAnchor = Boot.Child(((Transform)GameTest.Get(chara, "obj")).gameObject, "Body");
		parts.rendererList = new MeshRenderer[Enum.GetValues(typeof(CharacterScript.BodyPartsList)).Length];
		parts.filterList = new MeshFilter[parts.rendererList.Length];
		for (int i = 0; i < parts.rendererList.Length; i++)
		{
			parts.rendererList[i] = Boot.Child<MeshRenderer>(parts.bodyAnchor, ((CharacterScript.BodyPartsList)i).ToString());
			parts.filterList[i] = Boot.Add<MeshFilter>(parts.rendererList[i].gameObject);
		}
		Boot.Set(chara, "bodyParts", parts);
	}

	// A timing gauge under the UI anchor, in front of the main camera: the swimming touch area
	// and the diving push button have their colliders.
	private static TimingGauge Gauge(GameObject _ui, int _no)
	{
		TimingGauge gauge = Boot.InactiveChild<TimingGauge>(_ui, "TimingGauge" + _no);
		Fill(gauge, "traAreaBase", "traCursor", "tk2dCursor", "tk2dGaugeBase", "tk2dImpactArea", "tk2dCommonArea", "objArea",
			"objSwimmingMode", "objDivingMode", "tk2dPushText", "tk2dPushArrow", "traEffectAnchor", "traEffectPushAnchor",
			"effectImpact", "effectCommon", "effectBad", "effectMiss", "effectPush", "tk2dCursorAfterimage");
		((tk2dSlicedSprite)GameTest.Get(gauge, "tk2dGaugeBase")).dimensions = new Vector2(330f, 40f);
		GameObject swimming = (GameObject)GameTest.Get(gauge, "objSwimmingMode");
		BoxCollider touch = Boot.Child<BoxCollider>(swimming, "TouchArea");
		touch.size = new Vector3(4f, 1f, 0.1f);
		Boot.Set(gauge, "touchAreaSwimmingMode", touch.gameObject);
		Boot.Set(gauge, "touchArea", new[] { touch });
		tk2dSprite push = Boot.Child<tk2dSprite>((GameObject)GameTest.Get(gauge, "objDivingMode"), "PushButton");
		BoxCollider pushArea = Boot.Add<BoxCollider>(push.gameObject);
		pushArea.size = new Vector3(4f, 1f, 0.1f);
		Boot.Set(gauge, "tk2dPushButton", push);
		Boot.Set(gauge, "touchAreaDiving", pushArea);
		gauge.transform.position = new Vector3(0f, -2f - 3f * _no, 10f);
		return gauge;
	}

	/// <summary>ResultManager's screen as its prefab holds it.</summary>
	public static void ResultScreen(ResultManager _r)
	{
		GameObject go = _r.gameObject;
		Boot.Set(_r, "btnAnchor", new[] { Boot.Child(go, "Buttons0").transform, Boot.Child(go, "Buttons1").transform });
		Fill(_r, "rtnButton", "reMatchButton", "titleButton", "retryButton", "raceDataText", "bestTimeText", "bestTimeMark", "rank", "effectAnchor", "playerMarkBig");
		FillArray(_r, "timeText", 2);
		FillArray(_r, "dataText", 2);
		// The rank sprite's collection: rank0 (first) to rank7, showing rank0.
		tk2dSpriteCollectionData ranks = Boot.Child<tk2dSpriteCollectionData>(go, "RankCollection");
		ranks.spriteDefinitions = new tk2dSpriteDefinition[LANES];
		for (int i = 0; i < LANES; i++)
		{
			ranks.spriteDefinitions[i] = new tk2dSpriteDefinition { name = "rank" + i };
		}
		((tk2dSpriteController)GameTest.Get(_r, "rank")).GetComponent<tk2dSprite>().Collection = ranks;
	}

	// ---- the player's hand ----

	/// <summary>A tap on the object: the mouse pressed at its screen position (the boot scene's main camera) for a frame, then released for a frame.</summary>
	public static void Tap(GameObject _target)
	{
		GameTest.Tap(ScreenPoint(_target));
	}

	/// <summary>Where the object is on the screen (the boot scene's main camera), in pixels.</summary>
	public static Vector3 ScreenPoint(GameObject _target)
	{
		return SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().WorldToScreenPoint(_target.transform.position);
	}

	/// <summary>
	/// A frame (or a tap's two) of a player who watches the timing gauge: while diving, the push
	/// button is tapped every fourth frame (unless _dives is false); while swimming, the gauge is
	/// tapped when the cursor is over an impact area.
	/// </summary>
	public static void Play(TimingGauge _gauge, bool _dives = true)
	{
		BoxCollider push = (BoxCollider)GameTest.Get(_gauge, "touchAreaDiving");
		if (_dives && _gauge.nowGaugemode == TimingGauge.GaugeMode.DIVING && push.enabled && Time.frameCount % 4 == 0)
		{
			Tap(push.gameObject);
			return;
		}
		Transform cursor = (Transform)GameTest.Get(_gauge, "traCursor");
		foreach (tk2dSlicedSprite area in _gauge.GetComponentsInChildren<tk2dSlicedSprite>())
		{
			if (_gauge.nowGaugemode == TimingGauge.GaugeMode.SWIMMING && area.name.StartsWith("tk2dImpactArea(")
				&& Mathf.Abs(cursor.position.x - area.transform.position.x) < area.dimensions.x * 0.5f - 3f)
			{
				Tap((GameObject)GameTest.Get(_gauge, "touchAreaSwimmingMode"));
				return;
			}
		}
		PlayerLoop.Frame();
	}

	// ---- blank parts: each named field gets a child object named after it, with a component of the field's type ----

	/// <summary>Each named field gets a blank child of its type (a GameObject, a Transform or a component).</summary>
	public static T Fill<T>(T _c, params string[] _fields) where T : Component
	{
		foreach (string f in _fields)
		{
			Boot.Set(_c, f, Blank(_c.gameObject, f, Field(_c, f).FieldType));
		}
		return _c;
	}

	/// <summary>The named array field gets _num blank children of its element type.</summary>
	public static E[] FillArray<E>(Component _c, string _field, int _num) where E : class
	{
		Type type = Field(_c, _field).FieldType.GetElementType();
		Array array = Array.CreateInstance(type, _num);
		for (int i = 0; i < _num; i++)
		{
			array.SetValue(Blank(_c.gameObject, _field + i, type), i);
		}
		Boot.Set(_c, _field, array);
		return (E[])(object)array;
	}

	private static object[] FillArray(Component _c, string _field, int _num)
	{
		return FillArray<object>(_c, _field, _num);
	}

	private static object Blank(GameObject _parent, string _name, Type _type)
	{
		if (_type == typeof(GameObject)) return Boot.Child(_parent, _name);
		if (_type == typeof(Transform)) return Boot.Child(_parent, _name).transform;
		if (_type == typeof(tk2dSpriteController)) return Boot.SpriteController(_parent, _name);
		if (_type == typeof(tk2dSlicedController)) return Boot.SlicedController(_parent, _name);
		if (_type == typeof(Renderer)) _type = typeof(MeshRenderer);
		if (_type.IsValueType)
		{
			// A struct of parts: each of its object fields gets a blank child.
			object parts = Activator.CreateInstance(_type);
			foreach (FieldInfo f in _type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) f.SetValue(parts, Blank(_parent, _name + "." + f.Name, f.FieldType));
			}
			return parts;
		}
		return typeof(Boot).GetMethod("Child", 1, new[] { typeof(GameObject), typeof(string) }).MakeGenericMethod(_type).Invoke(null, new object[] { _parent, _name });
	}

	private static FieldInfo Field(object _c, string _field)
	{
		for (Type t = _c.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(_field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f;
		}
		throw new MissingFieldException(_c.GetType().Name, _field);
	}
}
