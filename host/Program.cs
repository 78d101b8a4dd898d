// The start: loads the Logo scene and drives the game from commands typed one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads one command per line from standard input and replies on standard output until the input
/// ends or "quit".
/// </summary>
public static class Program
{
	public const string USAGE = "commands: wait SECONDS | click PATH | press PATH [X Y] | release PATH | show | quit";

	public static void Main(string[] args_p)
	{
		// Invariant culture makes parsing and the "0.00" formats use '.' whatever the machine's
		// settings are.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// An optional first argument seeds UnityEngine.Random, so the same seed and commands
		// replay the same run.
		if (args_p.Length > 0) UnityEngine.Random.InitState(int.Parse(args_p[0]));
		Layouts.RegisterAll();
		Engine.Load("Logo");
		Console.WriteLine(USAGE);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			string reply = Execute(line);
			// Commands that reply with an empty string print nothing.
			if (reply.Length > 0) Console.WriteLine(reply);
		}
	}

	/// <summary>
	/// Runs one command and gives back what it prints.
	/// </summary>
	public static string Execute(string line_p)
	{
		// Spaces and tabs both separate words and repeats are dropped, so "
		// click\tTitle/btnStart" gives two words and a blank line gives "".
		string[] words = line_p.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		// The lookup runs whenever there is a second word, even for wait.
		GameObject target = words.Length > 1 ? Find(words[1]) : null;
		switch (words[0])
		{
			case "wait":
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				return "";
			case "show":
				return Show();
			case "click":
			case "press":
			case "release":
				// With no second word the reply is "no object " with nothing after it.
				if (target == null) return "no object " + (words.Length > 1 ? words[1] : "");
				if (words[0] == "click") UICamera.Click(target);
				else if (words[0] == "release") UICamera.Release(target);
				else if (words.Length > 3) UICamera.Press(target, new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
				else UICamera.Press(target, new Vector2(Screen.width / 2f, Screen.height / 2f));
				return "";
		}
		return "unknown command: " + words[0] + "\n" + USAGE;
	}

	/// <summary>
	/// A path of names from a root, joined by '/', or a bare name among the active objects.
	/// </summary>
	public static GameObject Find(string path_p)
	{
		// A single name matches the first active object with that name, at any depth. A path must
		// start at a root and take the first child with each name, and there active state is not
		// checked.
		string[] names = path_p.Split('/');
		foreach (GameObject go in Engine.objects)
		{
			if (names.Length == 1)
			{
				if (go.name == path_p && go.activeInHierarchy) return go;
				continue;
			}
			if (go.transform.parent != null || go.name != names[0]) continue;
			Transform t = go.transform;
			for (int i = 1; t != null && i < names.Length; i++)
			{
				Transform next = null;
				// The first child with the name wins; when none matches, t becomes null, the loop
				// ends and the search moves on to the next root.
				for (int c = 0; c < t.childCount && next == null; c++) if (t.GetChild(c).name == names[i]) next = t.GetChild(c);
				t = next;
			}
			if (t != null) return t.gameObject;
		}
		return null;
	}

	public static string PathOf(GameObject go_p)
	{
		// For example, btnShop under uis under Title gives "Title/uis/btnShop", the form Find
		// accepts.
		return go_p.transform.parent == null ? go_p.name : PathOf(go_p.transform.parent.gameObject) + "/" + go_p.name;
	}

	/// <summary>
	/// The scene's name, then each active object with what it shows.
	/// </summary>
	public static string Show()
	{
		StringBuilder text = new StringBuilder("scene " + Application.loadedLevelName);
		foreach (GameObject go in Engine.objects)
		{
			// Only roots start a walk, and ShowTree reaches the children, so each object is listed
			// once.
			if (go.transform.parent == null) ShowTree(go, text);
		}
		return text.ToString();
	}

	private static void ShowTree(GameObject go_p, StringBuilder text_p)
	{
		// An object switched off hides itself and its whole subtree.
		if (!go_p.activeSelf) return;
		text_p.Append("\n").Append(PathOf(go_p));
		foreach (string part in Describe(go_p)) text_p.Append("  ").Append(part);
		for (int i = 0; i < go_p.transform.childCount; i++) ShowTree(go_p.transform.GetChild(i).gameObject, text_p);
	}

	// The sprite's name and alpha, then its colour where it is not white.
	private static string SpriteText(string name_p, Color color_p)
	{
		string text = string.Format("sprite {0} a={1:0.00}", name_p, color_p.a);
		// For example, colour (1, 0.5, 0.5, 1) gives "sprite NAME a=1.00 rgb=1.00,0.50,0.50".
		if (color_p.r == 1f && color_p.g == 1f && color_p.b == 1f) return text;
		return text + string.Format(" rgb={0:0.00},{1:0.00},{2:0.00}", color_p.r, color_p.g, color_p.b);
	}

	private static IEnumerable<string> Describe(GameObject go_p)
	{
		UILabel label = go_p.GetComponent<UILabel>();
		// Newlines are escaped so each object stays on one output line.
		if (label != null) yield return "label \"" + label.text.Replace("\n", "\\n") + "\"";
		UISprite sprite = go_p.GetComponent<UISprite>();
		if (sprite != null) yield return SpriteText(sprite.spriteName, sprite.color);
		tk2dBaseSprite sprite2d = go_p.GetComponent<tk2dBaseSprite>();
		// Falls back to the sprite id when the sprite has no name.
		if (sprite2d != null) yield return SpriteText(sprite2d.spriteName ?? sprite2d.spriteId.ToString(), sprite2d.color);
		UIProgressBar bar = go_p.GetComponent<UIProgressBar>();
		if (bar != null) yield return string.Format("bar {0:0.00}", bar.value);
		UIButton button = go_p.GetComponent<UIButton>();
		if (button != null) yield return button.isEnabled ? "button on" : "button off";
		tk2dSpriteAnimator animator = go_p.GetComponent<tk2dSpriteAnimator>();
		if (animator != null && animator.CurrentClip != null) yield return "anim " + animator.CurrentClip.name + (animator.Playing ? "" : " (stopped)");
		Animation animation = go_p.GetComponent<Animation>();
		if (animation != null) yield return animation.isPlaying ? "animation playing" : "animation stopped";
		AudioSource audio = go_p.GetComponent<AudioSource>();
		if (audio != null) yield return string.Format("audio {0} vol={1:0.00}", audio.isPlaying ? "playing" : "stopped", audio.volume);
		Rigidbody2D body = go_p.GetComponent<Rigidbody2D>();
		// Positions are world coordinates, shown only for objects with a rigid body.
		if (body != null) yield return string.Format("at {0:0.00},{1:0.00}", go_p.transform.position.x, go_p.transform.position.y);
	}
}
