// Stand-in for the Unity player's scene loading and for the two scene files the game starts with
// (the splash Scene_Blank and the boot scene Scene_Main), plain: it creates the objects, adds the
// game's components and sets their serialized fields to blank objects, as the editor's scene file
// would, then activates them (Awake/OnEnable run then, Start on the next frame). No game logic.
// Used by the start (Program.cs) and by the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>Builds the game's scenes the way the Unity player loads them from the scene files.</summary>
public static class Boot
{
	/// <summary>The splash scene (the first scene of the build).</summary>
	public const string SPLASH_SCENE = "Scene_Blank";
	/// <summary>The boot scene that Scene_Blank loads.</summary>
	public const string MAIN_SCENE = "Scene_Main";

	private const BindingFlags FIELDS = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>Registers the player's scene loader with the Unity stand-in.</summary>
	public static void RegisterLoader()
	{
		UnityEngine.SceneManagement.SceneManager.Loader = _sceneName => LoadScene(_sceneName);
	}

	/// <summary>
	/// The player's part of SceneManager.LoadScene: builds the named scene (the old scene's roots
	/// are already gone). Returns the new scene's roots; a scene not in the build is an error.
	/// </summary>
	public static GameObject[] LoadScene(string _sceneName)
	{
		switch (_sceneName)
		{
			case SPLASH_SCENE:
				return BuildSplash();
			case MAIN_SCENE:
				return BuildMainScene();
			default:
				Debug.LogError("Scene '" + _sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return new GameObject[0];
		}
	}

	// ------------------------------------------------------------------
	// Scene_Blank
	// ------------------------------------------------------------------

	/// <summary>The splash scene: Scene_Blank with its fade sprite, and the AudioManager.</summary>
	public static GameObject[] BuildSplash()
	{
		GameObject blank = Root("Scene_Blank");
		Scene_Blank scene = Add<Scene_Blank>(blank);
		Set(scene, "spFade", Child<tk2dSprite>(blank, "Fade"));

		GameObject audio = AudioManagerRoot();
		return Activate(blank, audio);
	}

	/// <summary>
	/// The AudioManager alone (it lives in the splash scene and survives the loads), active. Its
	/// clip name lists hold one name per enum entry.
	/// </summary>
	public static AudioManager BuildAudioManager()
	{
		return Activate(AudioManagerRoot())[0].GetComponent<AudioManager>();
	}

	private static GameObject AudioManagerRoot()
	{
		GameObject go = Root("AudioManager");
		AudioManager audio = Add<AudioManager>(go);
		Set(audio, "arrayBgmName", EnumNames(typeof(AudioManager.BGM_INDEX), "MAX_NUM"));
		Set(audio, "arrayVoiceGirlName", EnumNames(typeof(AudioManager.VOICE_GIRL_INDEX), "MAX_NUM"));
		Set(audio, "arrayVoiceBoyName", EnumNames(typeof(AudioManager.VOICE_BOY_INDEX), "MAX_NUM"));
		Set(audio, "arraySeName", EnumNames(typeof(AudioManager.SE_INDEX), "MAX_NUM"));
		return go;
	}

	// ------------------------------------------------------------------
	// Scene_Main
	// ------------------------------------------------------------------

	/// <summary>
	/// The boot scene: SceneManager with its LoadingManager, the managers the scripts find with
	/// SingletonCustom, AdManager and DebugManager. The list managers come first, because the
	/// GameSaveData that ItemListManager/BatListManager wake needs Uniform/FormationListManager.
	/// Returns the roots, active. _beforeAwake (tests) gets the roots while they are still
	/// inactive, to fill what the scene file would hold (catalogues...) before any Awake.
	/// </summary>
	public static GameObject[] BuildMainScene(Action<GameObject[]> _beforeAwake = null)
	{
		List<GameObject> roots = new List<GameObject>();

		roots.Add(Root("UniformListManager", typeof(UniformListManager)));
		roots.Add(Root("FormationListManager", typeof(FormationListManager)));
		roots.Add(Root("ItemListManager", typeof(ItemListManager)));
		roots.Add(Root("BallListManager", typeof(BallListManager)));
		roots.Add(Root("BatListManager", typeof(BatListManager)));
		roots.Add(Root("StageListManager", typeof(StageListManager)));
		roots.Add(Root("CutomCharacterList", typeof(CutomCharacterList)));

		roots.Add(SceneManagerRoot());
		roots.Add(DMRoot());
		roots.Add(CharacterManagerRoot());
		roots.Add(HouseAdManagerRoot());
		roots.Add(NiftyNetworkRoot());
		roots.Add(Root("TouchManager", typeof(TouchManager)));
		roots.Add(GlobalCameraManagerRoot());
		roots.Add(AdManagerRoot());
		roots.Add(DebugManagerRoot());

		_beforeAwake?.Invoke(roots.ToArray());
		return Activate(roots.ToArray());
	}

	/// <summary>SceneManager; its LoadingManager child starts inactive (SceneManager.Start shows it).</summary>
	private static GameObject SceneManagerRoot()
	{
		GameObject go = Root("SceneManager");
		SceneManager scene = Add<SceneManager>(go);

		GameObject loadingGo = Child(go, "LoadingManager");
		loadingGo.SetActive(false);
		LoadingManager loading = Add<LoadingManager>(loadingGo);
		Set(loading, "mFade", SpriteController(loadingGo, "Fade"));
		LoadingObject picture = Child<LoadingObject>(loadingGo, "LoadingObject");
		Set(picture, "mSprite", SpriteController(picture.gameObject, "Sprite"));
		Set(loading, "mLoadingObject", picture);
		Set(loading, "mLoadingText", Child(loadingGo, "LoadingText"));
		scene.mLoadingManager = loading;
		return go;
	}

	/// <summary>DM with its root, text, frame, back fade and the button original (with its text and back) that it copies.</summary>
	private static GameObject DMRoot()
	{
		GameObject go = Root("DM");
		DM dm = Add<DM>(go);
		GameObject root = Child(go, "Root");
		Set(dm, "mRoot", root);
		Set(dm, "mText", Child<TMPro.TextMeshPro>(root, "Text"));
		Set(dm, "mFrame", SlicedController(root, "Frame"));
		Set(dm, "mBackFade", Child(go, "BackFade"));
		DMButton button = Child<DMButton>(root, "DMButtonBase");
		button.mText = Child<TMPro.TextMeshPro>(button.gameObject, "Text");
		button.mTexture = SlicedController(button.gameObject, "Back");
		Set(dm, "mButtonBase", button);
		return go;
	}

	/// <summary>CharacterManager with the body, face, hand sprites, effects and word bubble that Hide/HideWord touch.</summary>
	private static GameObject CharacterManagerRoot()
	{
		GameObject go = Root("CharacterManager");
		CharacterManager chara = Add<CharacterManager>(go);
		tk2dSprite body = Child<tk2dSprite>(go, "Chara");
		Set(chara, "charaSprite", body);
		Set(chara, "faceSprite", Child<tk2dSprite>(body.gameObject, "Face"));
		Set(chara, "girlHandSprite", new tk2dSprite[0]);
		Set(chara, "boyHandSprite", Child<tk2dSprite>(body.gameObject, "BoyHand"));
		Set(chara, "shineEffect", Child(go, "ShineEffect"));
		Set(chara, "exclamationEffect", Child(go, "ExclamationEffect"));
		GameObject foggy = Child(go, "FoggyEffect");
		Add<ParticleScaler>(Child<ParticleSystem>(foggy, "Foggy").gameObject);   // the lose face's fog (ShowEffect finds "Foggy")
		Set(chara, "foggyEffect", foggy);
		tk2dSlicedSprite word = Child<tk2dSlicedSprite>(go, "Word");
		Set(chara, "wordObj", word);
		Set(chara, "wordText", Child<TMPro.TextMeshPro>(word.gameObject, "WordText"));
		Set(chara, "wordBackStartBorder", Child(word.gameObject, "WordBackStartBorder").transform);
		return go;
	}

	/// <summary>
	/// HouseAdManager with one app entry per HouseAdType (blank icon and native textures) and its
	/// native ad object; myType is this game's own entry.
	/// </summary>
	private static GameObject HouseAdManagerRoot()
	{
		GameObject go = Root("HouseAdManager");
		HouseAdManager houseAd = Add<HouseAdManager>(go);
		houseAd.myType = HouseAdManager.HouseAdType.SWIMMING_ON_DESK;
		HouseAdManager.AppData[] apps = new HouseAdManager.AppData[(int)HouseAdManager.HouseAdType.MAX];
		for (int i = 0; i < apps.Length; i++)
		{
			string name = ((HouseAdManager.HouseAdType)i).ToString();
			apps[i] = new HouseAdManager.AppData(name, "", "", "", Texture(name), Texture(name));
		}
		houseAd.appDataList = apps;
		houseAd.adObj = InactiveChild<NativeAdManager>(go, "NativeAd");
		return go;
	}

	/// <summary>NiftyNetwork with its NCMBSettings and the online access dialog (shown by each call).</summary>
	private static GameObject NiftyNetworkRoot()
	{
		GameObject go = Root("NiftyNetwork");
		NiftyNetwork network = Add<NiftyNetwork>(go);
		Set(network, "ncmbSettings", Child<NCMB.NCMBSettings>(go, "NCMBSettings"));

		OnlineAccessDialog access = Child<OnlineAccessDialog>(go, "OnlineAccessDialog");
		GameObject dialog = Child(access.gameObject, "Dialog");
		dialog.SetActive(false);
		Set(access, "dialog", dialog);
		Set(access, "frame", Child(dialog, "Frame"));
		Set(access, "loadingDot", new SpriteRenderer[]
		{
			Child<SpriteRenderer>(dialog, "Dot0"), Child<SpriteRenderer>(dialog, "Dot1"), Child<SpriteRenderer>(dialog, "Dot2"),
		});
		Set(access, "text2", Child<TextMesh>(dialog, "Text"));
		AccessAnimation anim = Child<AccessAnimation>(dialog, "AccessAnimation");
		Set(anim, "chara", Child<SpriteRenderer>(anim.gameObject, "Chara"));
		Set(anim, "charaSpriteList", new Sprite[] { Blank<Sprite>("chara") });
		Set(anim, "charaMoveAnchor", new Transform[] { Child(anim.gameObject, "Anchor0").transform, Child(anim.gameObject, "Anchor1").transform });
		Set(anim, "splashAnchor", Child(anim.gameObject, "SplashAnchor").transform);
		Set(access, "accessAnimation", anim);
		Set(network, "accessDialog", access);
		return go;
	}

	/// <summary>GlobalCameraManager with its main camera.</summary>
	private static GameObject GlobalCameraManagerRoot()
	{
		GameObject go = Root("GlobalCameraManager");
		GlobalCameraManager cameras = Add<GlobalCameraManager>(go);
		Set(cameras, "mainCamera", Child<Camera>(go, "MainCamera"));
		return go;
	}

	/// <summary>DebugManager with its "DebugText" child, which Start finds by name and Update shows while DEBUG is on.</summary>
	private static GameObject DebugManagerRoot()
	{
		GameObject go = Root("DebugManager", typeof(DebugManager));
		Child(go, "DebugText");
		return go;
	}

	/// <summary>AdManager with its two native ad objects (hidden) and the app quit dialog (active, its panel with the ad image hidden).</summary>
	private static GameObject AdManagerRoot()
	{
		GameObject go = Root("AdManager");
		AdManager ads = Add<AdManager>(go);
		ads.imNativeAdParam_0.adObj = InactiveChild<NativeAdManager>(go, "NativeAd_0");
		ads.imNativeAdParam_1.adObj = InactiveChild<NativeAdManager>(go, "NativeAd_1");
		AppQuitDialog quit = Child<AppQuitDialog>(go, "AppQuitDialog");
		GameObject panel = Child(quit.gameObject, "DialogAnchor");
		panel.SetActive(false);
		Set(quit, "dialogAnchor", panel);
		Set(quit, "adImage", Child<UnityEngine.UI.RawImage>(panel, "AdImage"));
		ads.appQuitDialog = quit;
		return go;
	}

	// ------------------------------------------------------------------
	// Helpers: what the editor does with a scene file
	// ------------------------------------------------------------------

	/// <summary>A scene root, inactive until Activate, with the given components added.</summary>
	public static GameObject Root(string _name, params Type[] _components)
	{
		GameObject go = new GameObject(_name);
		go.SetActive(false);
		foreach (Type t in _components)
		{
			typeof(Boot).GetMethod("Add").MakeGenericMethod(t).Invoke(null, new object[] { go });
		}
		return go;
	}

	/// <summary>Activates the roots in order (Awake/OnEnable run now) and returns them.</summary>
	public static GameObject[] Activate(params GameObject[] _roots)
	{
		foreach (GameObject go in _roots)
		{
			go.SetActive(true);
		}
		return _roots;
	}

	/// <summary>
	/// Adds a component with its serialized fields as a scene file leaves them: strings, arrays,
	/// lists and [Serializable] classes never null. Add to an inactive object, so that Awake waits
	/// until the fields are set.
	/// </summary>
	public static T Add<T>(GameObject _go) where T : Component
	{
		T c = _go.AddComponent<T>();
		FillBlanks(c, c.GetType(), 0);
		return c;
	}

	/// <summary>A blank child object (active in itself).</summary>
	public static GameObject Child(GameObject _parent, string _name)
	{
		GameObject go = new GameObject(_name);
		go.transform.SetParent(_parent.transform);
		return go;
	}

	/// <summary>A blank child object holding a T.</summary>
	public static T Child<T>(GameObject _parent, string _name) where T : Component
	{
		return Add<T>(Child(_parent, _name));
	}

	/// <summary>A blank child object holding a T, inactive in itself (a panel shown later).</summary>
	public static T InactiveChild<T>(GameObject _parent, string _name) where T : Component
	{
		GameObject go = Child(_parent, _name);
		go.SetActive(false);
		return Add<T>(go);
	}

	/// <summary>A blank child sprite with the game's controller over it (tk2dSprite + tk2dSpriteController).</summary>
	public static tk2dSpriteController SpriteController(GameObject _parent, string _name)
	{
		GameObject go = Child(_parent, _name);
		Add<tk2dSprite>(go);
		return Add<tk2dSpriteController>(go);
	}

	/// <summary>A blank child sliced sprite with the game's controller over it (tk2dSlicedSprite + tk2dSlicedController).</summary>
	public static tk2dSlicedController SlicedController(GameObject _parent, string _name)
	{
		GameObject go = Child(_parent, _name);
		Add<tk2dSlicedSprite>(go);
		return Add<tk2dSlicedController>(go);
	}

	/// <summary>A blank asset (texture, sprite, clip...) named as given.</summary>
	public static T Blank<T>(string _name) where T : UnityEngine.Object, new()
	{
		T asset = new T();
		asset.name = _name;
		return asset;
	}

	private static Texture2D Texture(string _name)
	{
		return Blank<Texture2D>(_name);
	}

	/// <summary>Sets a field (any access level, declared on the type or a base) as the inspector does.</summary>
	public static void Set(object _target, string _field, object _value)
	{
		for (Type t = _target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(_field, FIELDS);
			if (f != null)
			{
				f.SetValue(_target, _value);
				return;
			}
		}
		throw new MissingFieldException(_target.GetType().Name, _field);
	}

	/// <summary>The enum's member names in value order, up to (not including) the given end member.</summary>
	private static List<string> EnumNames(Type _enum, string _end)
	{
		List<string> names = new List<string>();
		int end = (int)Enum.Parse(_enum, _end);
		for (int i = 0; i < end; i++)
		{
			names.Add(Enum.GetName(_enum, i) ?? i.ToString());
		}
		return names;
	}

	// ---- Unity's serializer: a field a scene file holds is never null unless it is an Object reference ----

	private static void FillBlanks(object _obj, Type _type, int _depth)
	{
		if (_depth > 7) return;
		for (Type t = _type; t != null && t != typeof(MonoBehaviour) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
		{
			if (t.Assembly == typeof(MonoBehaviour).Assembly) break;   // the engine's own types
			foreach (FieldInfo f in t.GetFields(FIELDS))
			{
				if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
				object value = f.GetValue(_obj);
				object filled = Filled(value, f.FieldType, _depth);
				if (!ReferenceEquals(filled, value) || Custom(f.FieldType)) f.SetValue(_obj, filled);
			}
		}
	}

	/// <summary>The value with its blanks filled (a new object where it was null).</summary>
	private static object Filled(object _value, Type _type, int _depth)
	{
		if (_type == typeof(string)) return _value ?? "";
		if (_type.IsArray)
		{
			Type elem = _type.GetElementType();
			if (_type.GetArrayRank() != 1 || !Element(elem)) return _value;
			Array array = (Array)_value ?? Array.CreateInstance(elem, 0);
			FillElements(array, elem, _depth);
			return array;
		}
		if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>))
		{
			Type elem = _type.GetGenericArguments()[0];
			if (!Element(elem)) return _value;
			IList list = (IList)_value ?? (IList)Activator.CreateInstance(_type);
			FillElements(list, elem, _depth);
			return list;
		}
		if (_value == null && typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(_type) && !_type.IsAbstract) return Activator.CreateInstance(_type);   // UnityEvents: never null
		if (Custom(_type))
		{
			object obj = _value;
			if (obj == null)
			{
				if (_type.IsAbstract || _type.GetConstructor(Type.EmptyTypes) == null) return null;
				obj = Activator.CreateInstance(_type);
			}
			FillBlanks(obj, _type, _depth + 1);
			return obj;
		}
		return _value;
	}

	private static void FillElements(IList _list, Type _elem, int _depth)
	{
		if (_elem != typeof(string) && !Custom(_elem)) return;
		for (int i = 0; i < _list.Count; i++)
		{
			_list[i] = Filled(_list[i], _elem, _depth);
		}
	}

	/// <summary>An array or list element type the serializer keeps (no nested collections).</summary>
	private static bool Element(Type _t)
	{
		return !_t.IsArray && !(_t.IsGenericType && _t.GetGenericTypeDefinition() == typeof(List<>));
	}

	/// <summary>A [Serializable] class or struct of the game's own (not the runtime's or a stand-in's, not a delegate).</summary>
	private static bool Custom(Type _t)
	{
		return !_t.IsPrimitive && !_t.IsEnum && !_t.IsInterface && !_t.IsGenericType
			&& _t.IsDefined(typeof(SerializableAttribute), false)
			&& !typeof(UnityEngine.Object).IsAssignableFrom(_t)
			&& !typeof(Delegate).IsAssignableFrom(_t)
			&& _t.Assembly != typeof(object).Assembly
			&& _t.Assembly != typeof(MonoBehaviour).Assembly;
	}
}
