// Test helper: a new game from the example's own scene code, on a temporary copy of the course
// data and a temporary PlayerPrefs file; the commands are the example's.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static string dir;	// the temporary Assets folder
	public static StringWriter output;	// what the game printed: sounds and scene loads

	public static void Start(string prefs = "")
	{
		// The previous test's folder is removed before a new one is made.
		if (dir != null) Directory.Delete(dir, true);
		dir = Path.Combine(Path.GetTempPath(), "vk-" + Guid.NewGuid().ToString("N"));
		string from = Path.Combine(Scenes.Assets(), "Resources", "Courses");
		Directory.CreateDirectory(Path.Combine(dir, "Resources", "Courses"));
		// The course files are copied, so the course editor's writes never reach src/Assets.
		foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(dir, "Resources", "Courses", Path.GetFileName(f)));
		File.WriteAllText(Path.Combine(dir, "prefs.txt"), prefs);
		Scenes.Init(dir);
		PlayerPrefs.path = Path.Combine(dir, "prefs.txt");
		Input.held.Clear();
		Input.axes.Clear();
		Input.touches = new Touch[0];
		Input.touchSupported = false;
		// These statics outlive a scene, so each test resets them.
		Game_TimePlus.gamem = 0;
		Game_TimePlus.course = 0;
		Game_TimePlus.mirrorf = false;
		Game_TimePlus.pldn = new int[] { 0, 1 };
		FadeChange.isFadeIn = FadeChange.isFadeOut = false;
		// A fixed seed makes item draws and other random choices repeat from run to run.
		UnityEngine.Random.InitState(7);
		output = new StringWriter();
		// Sounds and scene loads are captured here for the tests to search.
		Console.SetOut(output);
		Engine.Load("title");
		Engine.Frame();
	}
	public static void Run(params string[] lines)
	{
		foreach (string l in lines) Program.Run(l.Split(' '));
	}
	public static string Text(string name) { return Program.Text(GameObject.Find(name).GetComponent<CharParent>()).TrimEnd(); }

	// A race scene of that mode, its first frame run (MapInit).
	public static void Race(int mode, int course = 0, bool mirror = false)
	{
		Game_TimePlus.gamem = mode;
		Game_TimePlus.course = course;
		Game_TimePlus.mirrorf = mirror;
		Run(mode == 1 ? "scene game2p" : "scene game", "wait 1");
	}
	public static Game_KartCtrl Kart(int i) { return Game_KartBorn.ktOB[i].GetComponent<Game_KartCtrl>(); }
	// The kart on its final lap, just below the goal line, moving up.
	public static void Finishing(Game_KartCtrl k)
	{
		k.ktlap = 4;
		k.ktrgl = false;
		// 16 pixels a tile; for example goalx = 10 gives ktx = 176.
		k.ktx = (Game_CourseInit.goalx + 1) * 16f;
		k.kty = k.ktoy = Game_CourseInit.goaly * 16f + 10f;
		k.ktan = 90f;
		k.ktac = 60f;
	}
}
