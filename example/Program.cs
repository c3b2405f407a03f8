// The host's part: starts the game with the title scene, as Unity would, then reads commands from
// standard input, one a line, and runs frames (60 a second) through the engine stand-in:
//   scene NAME | mode N | driver N [M] | click [OBJECT] | hold NAME [NAME...] FRAMES
//   touch OBJECT FRAMES | wait FRAMES | show
// Options: --prefs FILE (where PlayerPrefs are kept), --touch (a touch screen).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Init(Scenes.Assets());
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs") PlayerPrefs.path = args[++i];
			if (args[i] == "--touch") Input.touchSupported = true;
		}
		Engine.Load("title");
		Engine.Frame();	// the title's first frame (its Start reads the saved data) comes before any input
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length > 0) Run(w);
		}
		Show();
	}

	public static void Run(string[] w)
	{
		switch (w[0])
		{
		case "scene": Engine.Load(w[1]); break;
		case "mode": Game_TimePlus.gamem = int.Parse(w[1]); break;
		case "driver":
			Game_TimePlus.pldn[0] = int.Parse(w[1]);
			if (w.Length > 2) Game_TimePlus.pldn[1] = int.Parse(w[2]);
			break;
		case "click":
			Input.mousePosition = w.Length > 1 ? Screen(w[1]) : new Vector3(240f, 160f, 0f);
			Input.mouseDown = true;
			Engine.Frame();
			break;
		case "hold":
			int n = int.Parse(w[w.Length - 1]);
			List<string> held = new List<string>(w[1..^1]);
			foreach (string h in held)
			{
				if (h.EndsWith("+") || h.EndsWith("-")) Input.axes[h[..^1]] = h.EndsWith("+") ? 1f : -1f;
				else if (Enum.TryParse(h, out KeyCode k)) { Input.held.Add(h); Input.down.Add(h); }
				else Input.held.Add(h);
			}
			Frames(n);
			foreach (string h in held) { Input.held.Remove(h); Input.axes.Remove(h.TrimEnd('+', '-')); }
			break;
		case "touch":
			Input.touches = new[] { new Touch { position = Screen(w[1]) } };
			Frames(int.Parse(w[2]));
			Input.touches = new Touch[0];
			break;
		case "wait": Frames(int.Parse(w[1])); break;
		case "show": Show(); break;
		default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.Frame();
	}
	static Vector3 Screen(string name)
	{
		return Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
	}

	// A CharParent's text, read back from its font chips; a character not in the font shows nothing.
	public static string Text(CharParent cp)
	{
		string decode = Scenes.Decode(), s = "";
		foreach (Transform c in cp.transform)
		{
			Sprite sp = c.GetComponent<SpriteRenderer>().sprite;
			s += sp == null ? ' ' : decode[int.Parse(sp.name.Substring(5))];
		}
		return s;
	}

	// The screen: the texts, read back from their font chips, then the other sprites that show.
	public static void Show()
	{
		Console.WriteLine("screen at frame " + Engine.frame + ":");
		foreach (CharParent cp in UnityEngine.Object.FindObjectsOfType<CharParent>())
		{
			string s = Text(cp);
			if (s.Trim() == "") continue;
			Color c0 = cp.transform.GetChild(0).GetComponent<SpriteRenderer>().color;
			string rgb = c0.r == 1f && c0.g == 1f && c0.b == 1f ? "" : "  (colour " + c0.r.ToString("0.00") + "," + c0.g.ToString("0.00") + "," + c0.b.ToString("0.00") + ")";
			Console.WriteLine("  " + cp.gameObject.name + ": " + s + rgb);
		}
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine("  " + t.gameObject.name + ": " + t.text);
		foreach (SpriteRenderer sr in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
		{
			if (sr.sprite == null || sr.color.a <= 0f || sr.GetComponent<CharChip>() != null || sr.GetComponent<BGChip>() != null) continue;
			Vector3 p = sr.transform.position;
			Console.WriteLine("  " + sr.gameObject.name + " " + sr.sprite.name + (sr.flipX ? " flipped" : "") + " at " + p.x.ToString("0.000") + "," + p.y.ToString("0.000"));
		}
	}
}
