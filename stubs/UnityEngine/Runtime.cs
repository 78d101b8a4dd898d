// Stand-in for the Unity engine's runtime services: Time, Debug, Application, Screen, Resources
// and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Fixed frames: deltaTime is 1/30 s times timeScale, and time adds it up.
	/// </summary>
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
		public static int frameCount;

		internal static void Advance()
		{
			frameCount++;
			deltaTime = timeScale / Engine.FRAMES_PER_SECOND;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message_p) { Console.WriteLine(message_p); }
		public static void LogError(object message_p) { Console.WriteLine("ERROR: " + message_p); }
	}

	public enum SystemLanguage { English, Korean }

	public static class Application
	{
		public static string loadedLevelName;

		/// <summary>
		/// From the machine's UI culture: "ko" gives Korean, anything else English.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English; }
		}

		/// <summary>
		/// Both load at the end of the current frame.
		/// </summary>
		public static void LoadLevel(string name_p) { Engine.LoadLevel(name_p); }
		public static void LoadLevelAsync(string name_p) { Engine.LoadLevel(name_p); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	/// <summary>
	/// No art ships here: each path gives a blank placeholder asset named after its last part, the
	/// same one for the same path.
	/// </summary>
	public static class Resources
	{
		private static Dictionary<string, Object> _assets = new Dictionary<string, Object>();

		public static Object Load(string path_p, Type type_p)
		{
			Object asset;
			if (!_assets.TryGetValue(path_p, out asset))
			{
				string name = path_p.Substring(path_p.LastIndexOf('/') + 1);
				if (typeof(Component).IsAssignableFrom(type_p))
				{
					asset = new GameObject(name, true).AddComponent(type_p);
				}
				else
				{
					asset = (Object)Activator.CreateInstance(type_p);
					asset.name = name;
				}
				_assets[path_p] = asset;
			}
			return asset;
		}
	}

	/// <summary>
	/// Kept in a text file, one "key value" line each (escaped), written on every change.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string _path = "PlayerPrefs.txt";
		private static Dictionary<string, string> _values;

		/// <summary>
		/// Setting it (again) reads the file anew.
		/// </summary>
		public static string path { get { return _path; } set { _path = value; _values = null; } }

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, string>();
					if (File.Exists(_path))
					{
						foreach (string line in File.ReadAllLines(_path))
						{
							string[] parts = line.Split(' ');
							if (parts.Length == 2) _values[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
						}
					}
				}
				return _values;
			}
		}

		private static void Set(string key_p, string value_p)
		{
			Values[key_p] = value_p;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in _values) lines.Add(Uri.EscapeDataString(pair.Key) + " " + Uri.EscapeDataString(pair.Value));
			File.WriteAllLines(_path, lines);
		}

		public static bool HasKey(string key_p) { return Values.ContainsKey(key_p); }

		public static void DeleteAll()
		{
			Values.Clear();
			File.Delete(_path);
		}

		public static void SetString(string key_p, string value_p) { Set(key_p, value_p); }
		public static void SetInt(string key_p, int value_p) { Set(key_p, value_p.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key_p, float value_p) { Set(key_p, value_p.ToString("R", CultureInfo.InvariantCulture)); }

		public static string GetString(string key_p, string default_p = "")
		{
			string value;
			return Values.TryGetValue(key_p, out value) ? value : default_p;
		}

		public static int GetInt(string key_p, int default_p = 0)
		{
			int value;
			return int.TryParse(GetString(key_p), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : default_p;
		}

		public static float GetFloat(string key_p, float default_p = 0f)
		{
			float value;
			return float.TryParse(GetString(key_p), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : default_p;
		}
	}
}
