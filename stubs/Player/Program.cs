// The start: plays the Unity player's part. It registers the scene loader, loads the splash scene,
// runs the frame driver for the given seconds of game time (default 10) and exits 0. The game's
// Debug output goes to the console as it happens; the player adds "Player:" lines for the scenes
// it loads and for the states it watches after each frame (the game logs none of them itself).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
	private const float FRAME_TIME = 1f / 60f;

	public static int Main(string[] _args)
	{
		float seconds = 10f;
		if (_args.Length > 0 && !float.TryParse(_args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			Console.Error.WriteLine("usage: dotnet run --project stubs/Player -- [seconds]");
			return 2;
		}

		UnityEngine.SceneManagement.SceneManager.Loader = _sceneName =>
		{
			Say("load scene " + _sceneName);
			Say("scene " + _sceneName + ": " + Describe(Boot.LoadScene(_sceneName)));
		};
		Say("scene " + Boot.SPLASH_SCENE + ": " + Describe(Boot.BuildSplash()));
		Watch();

		int frames = (int)Math.Ceiling(seconds / FRAME_TIME - 1e-4);
		for (int i = 0; i < frames; i++)
		{
			PlayerLoop.Frame(FRAME_TIME);
			Watch();
		}
		Say("end after " + frames + " frames");
		return 0;
	}

	// ---- trace ----

	private static readonly Dictionary<string, string> s_last = new Dictionary<string, string>();

	private static void Say(string _text)
	{
		Console.Out.WriteLine("[" + Time.time.ToString("F2", CultureInfo.InvariantCulture) + "] Player: " + _text);
	}

	/// <summary>Prints "key: value" when the value differs from the last one printed.</summary>
	private static void Note(string _key, string _value)
	{
		if (_value == null) return;
		if (s_last.TryGetValue(_key, out string last) && last == _value) return;
		s_last[_key] = _value;
		Say(_key + ": " + _value);
	}

	/// <summary>The states along the boot path, read after each frame.</summary>
	private static void Watch()
	{
		Scene_Blank blank = UnityEngine.Object.FindObjectOfType<Scene_Blank>();
		if (blank != null)
		{
			tk2dSprite fade = (tk2dSprite)Field(blank, "spFade");
			// Quarter steps of the fade's alpha.
			Note("Scene_Blank fade", "alpha " + (Math.Ceiling(fade.color.a * 4f) / 4f).ToString("F2", CultureInfo.InvariantCulture));
		}

		AudioManager audio = UnityEngine.Object.FindObjectOfType<AudioManager>();
		if (audio != null)
		{
			Note("AudioManager", audio.IsLoadResource ? "clips loaded (" + Clips(audio) + ")" : "loading clips");
		}

		if (AdManager.Instance != null)
		{
			Note("AdManager", AdManager.Instance.IsAdActive() ? "SDKs started (IsAdActive)" : "awake");
		}

		SceneManager scene = UnityEngine.Object.FindObjectOfType<SceneManager>();
		if (scene != null && Field(scene, "mSceneObject") != null)
		{
			GameObject[] objects = (GameObject[])Field(scene, "mSceneObject");
			string[] prefabs = (string[])Field(scene, "LOAD_SCENE_NAME");
			int now = (int)scene.GetNowScene();
			Note("SceneManager", "now " + scene.GetNowScene() + ", next " + scene.GetNextScene()
				+ (scene.GetFadeFlg() ? ", fading" : "")
				+ ", scene object " + (objects[now] != null ? objects[now].name
					: Resources.Load(prefabs[now]) == null ? "none (prefab Resources/" + prefabs[now] + " is not here)" : "none"));

			LoadingManager loading = scene.mLoadingManager;
			tk2dSpriteController fade = (tk2dSpriteController)Field(loading, "mFade");
			LoadingObject picture = (LoadingObject)Field(loading, "mLoadingObject");
			Note("LoadingManager", (loading.gameObject.activeSelf ? "shown" : "hidden")
				+ (fade != null && fade.gameObject.activeSelf ? ", fade alpha " + fade.ColorA.ToString("F2", CultureInfo.InvariantCulture) : "")
				+ (picture != null && picture.gameObject.activeSelf ? ", loading picture " + ((tk2dSpriteController)Field(picture, "mSprite")).TextureName : ""));
		}
	}

	/// <summary>Clips per list: "BGM 3/3" = 3 of 3 loaded.</summary>
	private static string Clips(AudioManager _audio)
	{
		string text = "";
		foreach (string kind in new[] { "Bgm", "VoiceGirl", "VoiceBoy", "Se" })
		{
			AudioClip[] clips = (AudioClip[])Field(_audio, "m" + kind + "Resources");
			int loaded = 0;
			foreach (AudioClip c in clips) if (c != null) loaded++;
			text += (text == "" ? "" : ", ") + kind + " " + loaded + "/" + clips.Length;
		}
		return text;
	}

	/// <summary>The roots and the game's components under each.</summary>
	private static string Describe(GameObject[] _roots)
	{
		List<string> parts = new List<string>();
		foreach (GameObject root in _roots)
		{
			List<string> names = new List<string>();
			foreach (MonoBehaviour mb in root.transform.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (mb.GetType().Assembly != typeof(MonoBehaviour).Assembly) names.Add(mb.GetType().Name);
			}
			parts.Add(root.name + "[" + string.Join(" ", names) + "]");
		}
		return string.Join(", ", parts);
	}

	private static object Field(object _target, string _name)
	{
		for (Type t = _target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(_name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f.GetValue(_target);
		}
		return null;
	}
}
