// The start: registers the scenes, loads the menu, then takes typed commands as the player's clicks.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Drives the game from standard input, one command per line, so a script can play it without a
/// screen.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// Checked before any scene is built, so code reading Advertisement.isSupported sees ads as
		// unavailable from the start.
		if (args.Contains("--no-ads")) Advertisement.isSupported = false;
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Execute(line);
		// Written once after the last command so every pref the commands changed reaches storage.
		PlayerPrefs.Save();
	}

	/// <summary>Registers both scenes and loads the menu, as Unity does at launch.</summary>
	public static void Start()
	{
		Scenes.Register();
		Application.LoadLevelAsync(0);
		EngineLoop.Tick(1f / 30f);
	}

	/// <summary>
	/// Invariant culture keeps the decimal point a dot in every locale; text that is not a number
	/// throws.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Execute(string line)
	{
		var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// The words after the command are rejoined with single spaces, so extra spaces in the
		// input do not change the name looked up.
		string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : "";
		switch (words[0])
		{
			case "wait": EngineLoop.Run(Number(arg)); break;
			case "click": Click(arg); break;
			// Enum.Parse is case-sensitive and throws on an unknown key name; one 1/30 s tick
			// follows the press.
			case "key": EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); EngineLoop.Tick(1f / 30f); break;
			case "stick":
				var stick = EngineLoop.FindAny("Joystick").GetComponent<Joystick>();
				// Reads the second and third words directly, as in "stick 0.5 -1"; with fewer
				// words this throws.
				stick.Horizontal = Number(words[1]);
				stick.Vertical = Number(words[2]);
				break;
			case "show": Show(arg); break;
			case "prefs":
				foreach (var p in PlayerPrefs.All()) Console.WriteLine("pref " + p.Key + " = " + p.Value);
				break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	static void Click(string name)
	{
		var go = EngineLoop.FindAny(name);
		var toggle = go != null ? go.GetComponent<Toggle>() : null;
		var button = go != null ? go.GetComponent<Button>() : null;
		// Checks run in order: unknown or non-clickable name, inactive object, then a toggle flips
		// with no interactable check, and only a plain button is checked for interactable before
		// its listeners run.
		if (go == null || (toggle == null && button == null)) Console.WriteLine("no button named " + name);
		else if (!go.activeInHierarchy) Console.WriteLine(name + " is not active");
		else if (toggle != null) toggle.isOn = !toggle.isOn;
		else if (!button.IsInteractable()) Console.WriteLine(name + " is not interactable");
		else button.onClick.Invoke();
	}

	static void Show(string name)
	{
		var go = EngineLoop.FindAny(name);
		if (go == null) { Console.WriteLine("nothing named " + name); return; }
		Console.WriteLine(string.Format("{0}: active={1} position={2} scale={3} (time {4:F1} s, timeScale {5:F2})", name, go.activeInHierarchy, go.transform.position, go.transform.localScale, Time.time, Time.timeScale));
		foreach (var c in go.GetComponents<Component>())
		{
			string state = null;
			if (c is Text t) state = "text \"" + t.text + "\" color " + t.color;
			else if (c is Image i) state = "sprite " + (i.sprite != null ? i.sprite.name : "none") + " color " + i.color;
			else if (c is Slider s) state = "value " + s.value.ToString("F2", CultureInfo.InvariantCulture);
			else if (c is Toggle tg) state = "isOn " + tg.isOn;
			else if (c is Button b) state = "interactable " + b.interactable;
			else if (c is Camera cam) state = "rect " + cam.rect;
			else if (c is Light l) state = "color " + l.color;
			else if (c is Animator a) state = "state " + a.state;
			else if (c is MHitpoints hp) state = string.Format("hitpoints {0:F2} / {1:F2} dead {2}", hp.GetHitPoints(), hp.GetTotalHitPoints(), hp.isDead);
			if (state != null) Console.WriteLine("  " + c.GetType().Name + ": " + state);
		}
	}
}
