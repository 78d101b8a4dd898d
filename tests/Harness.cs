using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the real layouts from an empty world with prefs in a fresh temporary file.
/// </summary>
public static class Harness
{
	public static string prefsPath;

	/// <summary>
	/// Init, then Title (which loads the saves); "Play" goes on to the Play scene.
	/// </summary>
	public static void Begin(string scene_p = "Title", bool firstVisit_p = false, string culture_p = "en-US")
	{
		Fresh(firstVisit_p, culture_p);
		Engine.Load("Init");
		Engine.Step();
		Engine.Step();
		if (scene_p == "Play") Play();
	}

	/// <summary>
	/// An empty world, no saves, a fixed seed and the title's statics as at a first start.
	/// </summary>
	public static void Fresh(bool firstVisit_p = true, string culture_p = "en-US")
	{
		Engine.Reset();
		CultureInfo.CurrentUICulture = new CultureInfo(culture_p);
		prefsPath = Path.GetTempFileName();
		File.Delete(prefsPath);
		PlayerPrefs.path = prefsPath;
		UnityEngine.Random.InitState(7);
		typeof(Title).GetField("isFirstPlay", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, firstVisit_p);
		Title.endingEpisodeIndex = -1;
		Layouts.RegisterAll();
	}

	public static void Play()
	{
		Engine.Load("Play");
		Engine.Step();
	}

	public static GameObject Find(string path_p)
	{
		GameObject go = Program.Find(path_p);
		Assert.NotNull(go);
		return go;
	}

	public static T Get<T>(string path_p) where T : class { return Find(path_p).GetComponent<T>(); }

	public static void Click(string path_p) { UICamera.Click(Find(path_p)); }
	public static void Press(string path_p) { UICamera.Press(Find(path_p), new Vector2(Screen.width / 2f, Screen.height / 2f)); }
	public static void Release(string path_p) { UICamera.Release(Find(path_p)); }

	/// <summary>
	/// Steps frames until the condition holds, at most the given seconds; false if it never did.
	/// </summary>
	public static bool RunUntil(System.Func<bool> condition_p, float seconds_p)
	{
		for (int i = 0; i < seconds_p * Engine.FRAMES_PER_SECOND; i++)
		{
			if (condition_p()) return true;
			Engine.Step();
		}
		return condition_p();
	}
}
