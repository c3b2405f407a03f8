// The host's part, which Unity does for the real game: the prefabs, the blank placeholder art and
// sound, and each scene, built from the objects, tags, colliders, layers and inspector arrays that
// the scripts look up. Positions are in world units (100 screen pixels a unit).
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the Unity editor would provide: Init fills Resources and gives Engine the Build
/// callback, which Engine.Load calls for each scene to create the objects by the names, tags,
/// layers and arrays the scripts look up.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Resources keeps what it is given across Init calls, so only the first Init makes sprites and
	/// prefabs; later new games, such as each test's Game.Start, reuse them.
	/// </summary>
	static bool made;

	// The game's Assets folder: src/Assets above the running program.
	public static string Assets()
	{
		// Walks up from the program's folder through every parent, so a nested build folder still
		// finds it; reaching the root without one throws.
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
		{
			if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets"))) return Path.Combine(d.FullName, "src", "Assets");
		}
		throw new DirectoryNotFoundException("src/Assets");
	}

	// A new game: an empty scene, the engine pointed at these Assets, the prefabs and placeholders made once.
	public static void Init(string dataPath)
	{
		// Clear also removes objects kept across loads, so nothing of an earlier game survives;
		// the data path and the callback are set on every call, before the early return.
		Engine.Clear();
		Application.dataPath = dataPath;
		Engine.build = Build;
		if (made) return;
		made = true;
		// One font sprite per character of CharParent's table, so font_N exists for every index
		// the table can give; Program.Text reads N back after the five-letter font_ prefix.
		for (int i = 0; i < Decode().Length; i++) Resources.Add("Images/font/font_" + i, new Sprite("font_" + i));
		for (int i = 0; i < 104; i++) Resources.Add("Images/backg/game_backg_" + i, new Sprite("game_backg_" + i));
		for (int a = 0; a < 63; a++)
		{
			// Resources.Add files each sprite under its path up to the last slash, so LoadAll on
			// Images/drivers/driver_3/ returns that folder's 16 sprites in this order.
			for (int b = 0; b < 16; b++) Resources.Add("Images/drivers/driver_" + a + "/game_driver_" + a + "_" + b, new Sprite("game_driver_" + a + "_" + b));
		}
		for (int i = 0; i < 9; i++) Resources.Add("Images/other/game_itemc_" + i, new Sprite("game_itemc_" + i));

		// Resources.Add takes each prefab out of the scene through Engine.Leave, so the prefab's
		// own scripts get no Awake, Start or Update.
		GameObject p = new GameObject("BGChip");
		p.AddComponent<SpriteRenderer>();
		p.AddComponent<BGChip>();
		Resources.Add("Prefabs/BGChip", p);
		p = new GameObject("CharChip");
		p.AddComponent<SpriteRenderer>();
		p.AddComponent<CharChip>();
		Resources.Add("Prefabs/CharChip", p);
		p = new GameObject("Kart");
		p.AddComponent<SpriteRenderer>().sprite = new Sprite("kart");
		// Collider2D.Meets needs the centres closer than half the summed sizes, so two karts meet
		// only within 0.005 units on both axes, and a kart meets a default 0.16 collider within
		// 0.0825.
		p.AddComponent<Collider2D>().size = new Vector2(0.005f, 0.005f);
		p.AddComponent<Game_KartCtrl>();
		Resources.Add("Prefabs/Kart", p);
		p = new GameObject("KartD");
		p.AddComponent<SpriteRenderer>();
		Resources.Add("Prefabs/KartD", p);
		p = new GameObject("Item");
		p.AddComponent<SpriteRenderer>().sprite = new Sprite("item");
		p.AddComponent<Collider2D>().size = new Vector2(0.005f, 0.005f);
		p.AddComponent<Game_ItemCtrl>();
		Resources.Add("Prefabs/Item", p);
		p = new GameObject("ItemD");
		p.AddComponent<SpriteRenderer>();
		Resources.Add("Prefabs/ItemD", p);
		p = Chars("CharParent_SR", 0f, 0f).gameObject;
		p.AddComponent<StaffR_ObjectScrl>();
		Resources.Add("Prefabs/CharParent_SR", p);
	}

	// CharParent's character table: font_N is its Nth character.
	public static string Decode()
	{
		return (string)typeof(CharParent).GetField("_decode", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	// Builds the named scene; false for a screen of the larger game that is not here.
	public static bool Build(string name)
	{
		// Any other name creates nothing and returns false, so Engine.Load prints it as not here
		// and the scene holds only objects kept from before.
		if (Array.IndexOf(new[] { "title", "coursesel", "bestrec", "soundtest", "staffroll", "game", "game2p", "cset" }, name) < 0) return false;
		// With the camera at the origin, an object at world (x, y) is at screen (240 + 100x, 160 +
		// 100y), and a click with no object named lands on world (0, 0).
		GameObject cam = Make("Main Camera", 0f, 0f);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		// Build runs after Load has destroyed every unkept object, so a SoundManager still found
		// here was kept through the load and is reused with its sources.
		if (GameObject.Find("SoundManager") == null)
		{
			GameObject s = Make("SoundManager", 0f, 0f);
			SoundManager sm = s.AddComponent<SoundManager>();
			// Music clips last 60 seconds, so a source playing one without loop stops counting as
			// playing 3600 frames after Play; effects last 30 frames.
			for (int i = 0; i < sm.bgmtrack.Length; i++) sm.bgmtrack[i] = new AudioClip("bgm_" + i, 60f);
			for (int i = 0; i < sm.setrack.Length; i++) sm.setrack[i] = new AudioClip("se_" + i, 0.5f);
			sm.bgmSource[0] = s.AddComponent<AudioSource>();
			sm.bgmSource[1] = s.AddComponent<AudioSource>();
			sm.seSource = s.AddComponent<AudioSource>();
		}
		// no script of the course editor fades
		if (name != "cset")
		{
			GameObject f = Make("Fade", 0f, 0f);
			SpriteRenderer fsr = f.AddComponent<SpriteRenderer>();
			fsr.sprite = new Sprite("fade");
			fsr.color = new Color(0f, 0f, 0f, 1f);
			fsr.sortingOrder = 200;
			f.AddComponent<FadeChange>();
		}
		switch (name)
		{
		case "title":
			Chars("CharParent_TapSNC", -0.96f, -0.8f);
			Make("Copyright", 0f, -1.4f).AddComponent<Text>();
			Make("Title", 0f, 0f).AddComponent<Title_ButtonCtrl>();
			break;
		case "coursesel":
			Chars("CharParent_CourseSelNC", -0.96f, 1.3f);
			Chars("CharParent_ButtonBackNC", 1.4f, -1.3f);
			Chars("CharParent_Road", 0.4f, -0.7f);
			// Column i % 10, row i / 10: course 12 sits at (-1.36, 0.48) and is clicked at screen
			// (104, 208); the default 0.16 collider takes the clicks.
			for (int i = 0; i < 20; i++) Chars("CharParent_Course_" + i, -2f + i % 10 * 0.32f, 0.8f - i / 10 * 0.32f).gameObject.AddComponent<Collider2D>();
			Make("MiniMap", 1.2f, -0.2f).AddComponent<SpriteRenderer>();
			Make("Cursor", 0f, 0f).AddComponent<SpriteRenderer>().sprite = new Sprite("cursor");
			Button("Button_OK", 1.64f, -1.3f);
			Button("Button_NG", -1.6f, -0.7f);
			Make("CourseSel", 0f, 0f).AddComponent<CourseSel_ButtonCtrl>().cmChr = Sprites("course_", 21);
			break;
		case "bestrec":
			Chars("CharParent_BestRecNC", -0.88f, 1.3f);
			Chars("CharParent_ButtonBackNC", 1.4f, -1.3f);
			// Here the column is i / 10 and the row i % 10, so record 13 sits at (-0.56, 0.3).
			for (int i = 0; i < 20; i++) Chars("CharParent_BRec_" + i, -2f + i / 10 * 1.44f, 0.9f - i % 10 * 0.2f);
			Make("Icon", 1.6f, 0.6f).AddComponent<SpriteRenderer>();
			Make("DName", 1.6f, 0.2f).AddComponent<Text>();
			Button("Button_OK", 1.64f, -1.3f);
			Button("Button_BNext", 2f, 0.6f);
			Button("Button_BPrev", 1.2f, 0.6f);
			Make("BestRec", 0f, 0f).AddComponent<BestRec_ButtonCtrl>().icChr = Sprites("icon_", 63);
			break;
		case "soundtest":
			Chars("CharParent_STestNC", -1.12f, 1.3f);
			Chars("CharParent_BGMNC", -1.6f, 0.6f);
			Chars("CharParent_SENC", -1.6f, 0f);
			Chars("CharParent_BGMTrack", -0.4f, 0.6f);
			Chars("CharParent_SETrack", -0.4f, 0f);
			Chars("CharParent_ButtonBGMPlayNC", 1.2f, 0.6f);
			Chars("CharParent_ButtonSEPlayNC", 1.2f, 0f);
			Chars("CharParent_ButtonOKNC", 1.4f, -1.3f);
			Button("Button_BPrev", -0.8f, 0.6f);
			Button("Button_BNext", 0.4f, 0.6f);
			Button("Button_BPlay", 1.44f, 0.6f);
			Button("Button_SPrev", -0.8f, 0f);
			Button("Button_SNext", 0.4f, 0f);
			Button("Button_SPlay", 1.44f, 0f);
			Button("Button_OK", 1.64f, -1.3f);
			Make("STest", 0f, 0f).AddComponent<STest_ButtonCtrl>();
			break;
		case "staffroll":
			for (int i = 0; i < 4; i++)
			{
				Make("Kart_" + i, -1.8f + i % 2 * 3.6f, 0.9f - i * 0.5f).AddComponent<SpriteRenderer>();
				Chars("CharParent_DNum_" + i, -1.6f + i % 2 * 2.4f, 1f - i * 0.5f);
				Chars("CharParent_DName_" + i, -1.6f, 0.8f - i * 0.5f);
			}
			Chars("CharParent_VipK", -0.8f, 0.3f);
			Chars("CharParent_AllD", -0.8f, -0.1f);
			Make("StaffR", 0f, 0f).AddComponent<StaffR_ButtonCtrl>().ktChr = Sprites("staff_", 64);
			break;
		case "game":
		case "game2p":
			bool two = name == "game2p";
			// first, so that the scripts read this frame's buttons
			GameObject g = Make("GameCtrl", 0f, 0f);
			g.AddComponent<Game_CourseInit>().cmChr = Sprites("course_", 20);
			g.AddComponent<Game_FieldScrl>();
			Game_GetButton gb = g.AddComponent<Game_GetButton>();
			// Buttons take layers 8 to 15 in tb's order and each mask holds only its button's bit,
			// so OverlapPoint with ckLM[4] (Accel, layer 12, mask 4096) finds only Button_Accel.
			gb.ckLM = new LayerMask[8];
			string[] tb = { "Up", "Down", "Left", "Right", "Accel", "Brake", "Item", "Pause" };
			for (int i = 0; i < tb.Length; i++)
			{
				GameObject b = Button("Button_" + tb[i], -2.1f + i * 0.6f, -1.45f);
				b.layer = 8 + i;
				gb.ckLM[i] = 1 << b.layer;
			}
			// One background and state line per player; only the two-player scene numbers the
			// names, and only the first background gets Game_TimePlus.
			for (int i = 0; i < (two ? 2 : 1); i++)
			{
				GameObject bg = Make(two ? "BGParent_Main" + i : "BGParent_Main", 0f, 0f);
				bg.AddComponent<BGParent>();
				if (i == 0) bg.AddComponent<Game_TimePlus>();
				GameObject st = Chars(two ? "CharParent_State" + i : "CharParent_State", 0f, 0.4f).gameObject;
				st.AddComponent<Game_StateDraw>();
			}
			Make("KartParent", 0f, 0f).AddComponent<Game_KartBorn>();
			Make("ItemParent", 0f, 0f).AddComponent<Game_ItemBorn>();
			Make("MiniMap", two ? -0.12f : -1.76f, 0.72f).AddComponent<SpriteRenderer>();
			break;
		case "cset":
			Make("BGParent_Main", 0f, 0f).AddComponent<BGParent>();
			Make("BGParent_CSet", 0f, 0f).AddComponent<BGParent>();
			Make("CSet", 0f, 0f).AddComponent<_CSet_Main>();
			break;
		}
		return true;
	}

	/// <summary>
	/// Only names and places the object; Engine.Load runs Awake on the scene's objects after Build
	/// returns, so every script's Awake sees the whole scene.
	/// </summary>
	static GameObject Make(string name, float x, float y)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0f);
		return g;
	}
	// A line of text, its characters 0.16 apart.
	static CharParent Chars(string name, float x, float y)
	{
		GameObject g = Make(name, x, y);
		g.transform.localScale = new Vector3(2f, 2f, 1f);
		return g.AddComponent<CharParent>();
	}
	/// <summary>
	/// The tag is the name, and the 0.48 by 0.24 box takes clicks within 24 screen pixels across
	/// and 12 up or down of the centre.
	/// </summary>
	static GameObject Button(string name, float x, float y)
	{
		GameObject g = Make(name, x, y);
		g.tag = name;
		g.AddComponent<Collider2D>().size = new Vector2(0.48f, 0.24f);
		return g;
	}
	static Sprite[] Sprites(string name, int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++) s[i] = new Sprite(name + i);
		return s;
	}
}
