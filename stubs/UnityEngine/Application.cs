// Stand-in for the Unity engine: Application, PlayerPrefs (file), Resources, TextAsset, audio, Debug, Time, Random.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		// Done at the end of the current frame, or at once outside a frame.
		public static void LoadLevel(string name) { Engine.RequestLoad(name, -1, false); }
		public static void LoadLevel(int index) { Engine.RequestLoad(null, index, false); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, -1, true); }
		public static void LoadLevelAdditive(int index) { Engine.RequestLoad(null, index, true); }
		public static int loadedLevel { get { return Engine.levelIndex; } }
		public static string loadedLevelName { get { return Engine.levelName; } }

		public static NetworkReachability internetReachability
		{
			get { return Engine.NetworkReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
		public static SystemLanguage systemLanguage { get { return Engine.Language; } }

		public static void OpenURL(string url) { Engine.Log("[url] " + url); }

		public static void Quit()
		{
			// Only logs and sets QuitRequested, so play goes on until the host acts on that flag,
			// whereas Unity closes the player.
			Engine.Log("[quit]");
			Engine.QuitRequested = true;
		}
	}

	// Typed values in memory; every change is written through to the opened file.
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, KeyValuePair<char, string>> data = new SortedDictionary<string, KeyValuePair<char, string>>(StringComparer.Ordinal);
		static string file;

		// Host side: loads that file (empty if missing) and keeps it up to date from now on.
		public static void Open(string path)
		{
			file = path;
			data.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] f = line.Split('\t');
				if (f.Length == 3 && f[0].Length == 1) data[Unescape(f[1])] = new KeyValuePair<char, string>(f[0][0], Unescape(f[2]));
			}
		}

		// Host side: key -> value, sorted by key.
		public static SortedDictionary<string, string> Entries
		{
			get
			{
				SortedDictionary<string, string> list = new SortedDictionary<string, string>(StringComparer.Ordinal);
				foreach (KeyValuePair<string, KeyValuePair<char, string>> e in data) list[e.Key] = e.Value.Value;
				return list;
			}
		}

		public static void SetInt(string key, int value) { Put(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Put(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Put(key, 's', value ?? ""); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, 's') ?? defaultValue;
		}

		public static bool HasKey(string key) { return data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (data.Remove(key)) Write(); }
		public static void DeleteAll() { data.Clear(); Write(); }
		public static void Save() { Write(); }

		static string Get(string key, char type)
		{
			KeyValuePair<char, string> v;
			return data.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		static void Put(string key, char type, string value)
		{
			data[key] = new KeyValuePair<char, string>(type, value);
			Write();
		}

		static void Write()
		{
			if (file == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> e in data)
				sb.Append(e.Value.Key).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
			string dir = Path.GetDirectoryName(Path.GetFullPath(file));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(file, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	public static class Resources
	{
		// A registered prefab, else Resources/<path>.txt or .csv beside the program, else null.
		public static Object Load(string path)
		{
			GameObject prefab;
			if (Engine.prefabs.TryGetValue(path, out prefab)) return prefab;
			foreach (string ext in new[] { ".txt", ".csv" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		/// <summary>
		/// Does nothing and returns nothing here, while Unity unloads unreferenced assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	// Playing logs "[sound] clip"; a muted source plays nothing.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool mute;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// In Unity a muted source still plays silently and reports isPlaying; here it is
			// skipped and isPlaying stays false. Once set, isPlaying stays true until Stop, even
			// without loop, since nothing here ends playback.
			if (mute || clip == null) return;
			isPlaying = true;
			Engine.Log("[sound] " + clip.name);
		}

		public void Stop() { isPlaying = false; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		/// <summary>
		/// volumeScale is ignored here, where Unity scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (mute || clip == null) return;
			Engine.Log("[sound] " + clip.name);
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Fixed at false here; Unity returns true in the Editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		// Developer console, not the player's: goes to the debugger trace only.
		public static void Log(object message) { System.Diagnostics.Debug.WriteLine(message); }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// Upper bound excluded.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		// Upper bound included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }
	}
}
