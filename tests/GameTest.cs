using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game and the Unity stand-in keep static state (singletons, PlayerPrefs, the frame driver).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean process state: no objects, PlayerPrefs and the NCMB store empty, no
/// pause. Then the host's part: the boot scene as the start builds it (Boot), with the catalogue
/// data that the scene file holds (uniforms, items, formations, balls, stages), and one frame so
/// that every Start has run.
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>Catalogue sizes of the scene file (the same for every test: GameSaveData sizes its tables once).</summary>
	public const int UNIFORM_NUM = 60;
	public const int ITEM_NUM = 21;
	public const int FORMATION_NUM = 4;
	public const int BALL_NUM = 8;
	public const int STAGE_NUM = 4;

	protected GameObject[] mainScene;

	/// <param name="_blankPrefabs">Resources paths of prefabs (engine scenes) that the test needs in place, as blank objects.</param>
	protected GameTest(params string[] _blankPrefabs)
	{
		PlayerLoop.Reset();
		foreach (string path in _blankPrefabs)
		{
			GameObject prefab = new GameObject(path);
			prefab.SetActive(false);
			Resources.Prefabs[path] = prefab;
		}
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		PlayerPrefs.DeleteAll();
		NCMB.NCMBStore.Clear();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		Boot.RegisterLoader();
		Boot.BuildAudioManager();
		mainScene = Boot.BuildMainScene(Catalogues);
		// The game's statics that a new process starts with.
		GameSaveData.SetEditSchoolData(false);
		PlayerLoop.Frame();
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
	}

	/// <summary>The host's part for a scene component: an inactive object, the component, then _setup (serialized fields), then active.</summary>
	protected static T Build<T>(Action<T> _setup = null) where T : Component
	{
		GameObject go = Boot.Root(typeof(T).Name);
		T component = Boot.Add<T>(go);
		_setup?.Invoke(component);
		Boot.Activate(go);
		return component;
	}

	/// <summary>A restart: what was saved is read again from the file.</summary>
	protected static void Restart()
	{
		string path = Application.persistentDataPath;
		Application.persistentDataPath = path + "-elsewhere";
		PlayerPrefs.HasKey("");
		Application.persistentDataPath = path;
		PlayerPrefs.HasKey("");
	}

	/// <summary>A tap: the mouse pressed at the screen position (pixels) for a frame, then released for a frame.</summary>
	protected internal static void Tap(Vector3 _screen)
	{
		Input.PressMouse(_screen);
		PlayerLoop.Frame();
		Input.ReleaseMouse();
		PlayerLoop.Frame();
	}

	/// <summary>The blank swimmer model prefab (CharaUniform) that screens showing a school's uniform load.</summary>
	protected static void CharaUniformPrefab()
	{
		GameObject uniform = Boot.Root(ResourceName.CHARA_UNIFORM);
		Boot.Set(Boot.Add<CharaUniform>(uniform), "rootBone", uniform.transform);
		Resources.Prefabs[ResourceName.CHARA_UNIFORM] = uniform;
	}

	/// <summary>Reads a private field (a test looks at what the game keeps).</summary>
	protected internal static object Get(object _target, string _field)
	{
		for (Type t = _target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(_field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null)
			{
				return f.GetValue(_target);
			}
		}
		throw new MissingFieldException(_target.GetType().Name, _field);
	}

	/// <summary>Calls a private method the scene wires to a button or an event.</summary>
	protected static object Call(object _target, string _method, params object[] _args)
	{
		for (Type t = _target.GetType(); t != null; t = t.BaseType)
		{
			var m = t.GetMethod(_method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (m != null)
			{
				return m.Invoke(_target, _args);
			}
		}
		throw new MissingMethodException(_target.GetType().Name, _method);
	}

	// The scene file's catalogues: uniforms, items (normal, rare, super rare), formations, balls, stages.
	private static void Catalogues(GameObject[] _roots)
	{
		foreach (GameObject root in _roots)
		{
			UniformListManager uniforms = root.GetComponent<UniformListManager>();
			if (uniforms != null)
			{
				for (int i = 0; i < UNIFORM_NUM; i++)
				{
					uniforms.uniforms.Add(new UniformListManager.Uniform { boyMaterial = new Material(), girlMaterial = new Material(), colorTypeBoy = i % 10, colorTypeGirl = i % 10 });
				}
				// The swimmers' shoulder meshes, left and right.
				uniforms.boyShoulderMesh = uniforms.boyShoulderMeshNoneOutLine = new[] { new Mesh(), new Mesh() };
				uniforms.girlShoulderMesh = uniforms.girlShoulderMeshNoneOutLine = new[] { new Mesh(), new Mesh() };
			}
			ItemListManager items = root.GetComponent<ItemListManager>();
			if (items != null)
			{
				items.itemList = new System.Collections.Generic.List<ItemList>();
				for (int i = 0; i < ITEM_NUM; i++)
				{
					ItemData data = Boot.Child<ItemData>(root, "Item" + i);
					data.name = "item" + i;
					data.rarity = i < 10 ? GameDataParams.Rarity.NORMAL : i < 16 ? GameDataParams.Rarity.RARE : GameDataParams.Rarity.SUPER_RARE;
					data.status = new StatusType { speed = i % 3, technique = i % 2, accel = 1, stamina = 0 };
					items.itemList.Add(new ItemList { itemData = data });
				}
			}
			FormationListManager formations = root.GetComponent<FormationListManager>();
			if (formations != null)
			{
				var list = new System.Collections.Generic.List<FormationData>();
				for (int i = 0; i < FORMATION_NUM; i++)
				{
					FormationData data = Boot.Child<FormationData>(root, "Formation" + i);
					data.name = "formation" + i;
					list.Add(data);
				}
				Boot.Set(formations, "formationList", list);
			}
			BallListManager balls = root.GetComponent<BallListManager>();
			if (balls != null)
			{
				balls.ballDataList = new System.Collections.Generic.List<BallListManager.BallData>();
				for (int i = 0; i < BALL_NUM; i++)
				{
					balls.ballDataList.Add(new BallListManager.BallData { material = new Material(), speedType = (GameDataParams.BallSpeedType)(i % 3), texNo = i });
				}
			}
			StageListManager stages = root.GetComponent<StageListManager>();
			if (stages != null)
			{
				stages.thumbnails = new System.Collections.Generic.List<StageListManager.StageThumbnail>();
				for (int i = 0; i < STAGE_NUM; i++)
				{
					stages.thumbnails.Add(new StageListManager.StageThumbnail { objName = "Stage" + i, thumbnail = new Sprite() });
				}
			}
		}
	}
}
