/*
 * These xUnit tests drive whole races through the Game harness, which starts the game, picks a
 * race mode, and then runs script steps such as "hold", "wait" and "touch" before checking kart
 * fields, game state, on-screen text and the PlayerPrefs save file. Each test calls Game.Start
 * first. Race(0) is a single-player race with eight karts, Race(1) is versus and Race(2) is time
 * attack. The game counter Game_TimePlus.gamef goes from 0 while the countdown runs, to 1 while
 * racing, to 2 once the race is over, and to 3 afterwards.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RaceTests
{
	[Fact]
	public void RaceStartsAfterTheCountdownAndAWinIsSaved()
	{
		Game.Start();
		Game.Race(0);
		// Kart positions are tile coordinates times 16, so kart 0 starts at tile (2, 7).
		Assert.Equal(8, Game_KartBorn.ktm);
		Assert.Equal(2 * 16f, Game.Kart(0).ktx);
		Assert.Equal(7 * 16f, Game.Kart(0).kty);
		Assert.Equal(5 * 16f, Game.Kart(7).ktx);
		Assert.Equal(2, Game.Kart(7).ktpn);
		// Accel is held through the countdown, but the kart does not move until it ends: 178 steps
		// leave gamef at 0, and 2 more steps (180 in all) switch it to 1 and start the race music.
		Game.Run("hold Accel 178");
		Assert.Equal(0, Game_TimePlus.gamef);
		Assert.Equal(2 * 16f, Game.Kart(0).ktx);
		Game.Run("hold Accel 2");
		Assert.Equal(1, Game_TimePlus.gamef);
		Assert.Contains("sound: bgm_0", Game.output.ToString());
		Game.Run("hold Accel 20");
		Assert.True(Game.Kart(0).kty > 7 * 16f);
		Assert.Equal(21, Game_TimePlus.time);
		Game_KartCtrl cpu = Game.Kart(7);	// a CPU kart turned away from its next checkpoint at speed brakes
		cpu.ktan = cpu.ktcpp + 180f;
		cpu.ktac = 60f;
		Game.Run("wait 1");
		Assert.True(cpu.ktbtn[3]);
		Assert.False(cpu.ktbtn[2]);
		// Game.Finishing sets the kart up to cross the goal, and a few steps later the goal is
		// scored.
		Game.Finishing(Game.Kart(0));
		Game.Run("wait 3");
		Assert.Equal("GOAL!", Game.Text("CharParent_State"));
		Assert.Equal(1, Game.Kart(0).ktgoal);
		Assert.Equal(2, Game_TimePlus.gamef);
		Assert.Equal(1, Title_ButtonCtrl.rplc);
		Assert.True(Title_ButtonCtrl.cwin[0]);
		// The win is written straight to the PlayerPrefs file, not only kept in memory.
		Assert.Contains("CourseWinFlag=1", File.ReadAllText(PlayerPrefs.path));
		// GOAL! is followed by 240 more steps before gamef reaches 3, and then 45 more before the
		// scene changes.
		Game.Run("wait 240");
		Assert.Equal(3, Game_TimePlus.gamef);
		Game.Run("wait 45");
		Assert.Contains("scene: modesel (not here)", Game.output.ToString());
	}

	[Fact]
	public void MirroredCourseStartsAtTheMirroredPlaces()
	{
		Game.Start();
		Game.Race(0, 3, true);
		// Mirroring flips columns across the 16-tile width, so start column 2 becomes 16 - 2 = 14.
		Assert.Equal((16 - 2) * 16f, Game.Kart(0).ktx);
		Assert.Equal(10, Game_CourseInit.goalx);
		// The field is a row-major 16-wide tile array, so index 7 * 16 + 13 = 125 is row 7, column
		// 13.
		Assert.Equal(27, Game_CourseInit.fld[7 * 16 + 13]);
		Assert.True(GameObject.Find("MiniMap").GetComponent<SpriteRenderer>().flipX);
		Game.Finishing(Game.Kart(0));
		Game.Run("wait 183");
		Assert.Equal(2, Game_TimePlus.gamef);
	}

	[Fact]
	public void VersusEndsWhenBothPlayersHaveFinished()
	{
		Game.Start();
		Game.Race(1);
		Assert.Equal(1, Game.Kart(1).ktpn);
		Assert.Equal(2, Game.Kart(2).ktpn);
		Assert.NotNull(GameObject.Find("BGParent_Main1"));
		// Only player 2 accelerates here, so player 1's speed staying 0 shows that the two karts
		// read separate inputs.
		Game.Run("wait 180", "hold 2P_Accel 10");
		Assert.Equal(0f, Game.Kart(0).ktac);
		Assert.True(Game.Kart(1).ktac > 0f);
		Game.Finishing(Game.Kart(0));
		Game.Run("hold 1P_Accel 3");
		Assert.Equal("GOAL!", Game.Text("CharParent_State0"));
		// One finisher out of two leaves the race running, and gamef only reaches 2 when the
		// second player also finishes.
		Assert.Equal(1, Game_TimePlus.gamef);
		Game.Finishing(Game.Kart(1));
		Game.Run("wait 3");
		Assert.Equal("GOAL!", Game.Text("CharParent_State1"));
		Assert.Equal(2, Game_TimePlus.gamef);
		Assert.Equal(1, Title_ButtonCtrl.rplc);
	}

	[Fact]
	public void TimeAttackKeepsABetterTimeOnly()
	{
		Game.Start();
		Game.Race(2);
		// Time attack spawns a single kart, and its field has no tiles of type 1 or 26 in the 256
		// cells.
		Assert.Equal(1, Game_KartBorn.ktm);
		Assert.DoesNotContain(1, Game_CourseInit.fld[0..256]);
		Assert.DoesNotContain(26, Game_CourseInit.fld[0..256]);
		Game.Run("wait 300");
		Game.Finishing(Game.Kart(0));
		Game.Run("wait 3");
		Assert.Equal("NEW RECORD!!", Game.Text("CharParent_State"));
		int t = Game_TimePlus.time;
		Assert.Equal(t, Title_ButtonCtrl.brec[0]);
		Assert.Equal(1, Title_ButtonCtrl.tplc);
		string saved = File.ReadAllText(PlayerPrefs.path);
		Assert.Contains("Record_00_00=" + t, saved);

		// The game restarts from the saved text to check that the record survives a reload.
		Game.Start(saved);
		Game.Run("scene bestrec", "wait 1");
		Assert.Equal("A 0'02\"" + t % 60 / 6, Game.Text("CharParent_BRec_0"));
		Game.Race(2);
		// The second run waits 400 steps instead of 300, so it is slower, and the stored record t
		// stays unchanged.
		Game.Run("wait 400");
		Game.Finishing(Game.Kart(0));
		Game.Run("wait 3");
		Assert.Equal("GOAL!", Game.Text("CharParent_State"));
		Assert.Equal(t, Title_ButtonCtrl.brec[0]);
		Assert.Equal(2, Title_ButtonCtrl.tplc);
	}

	[Fact]
	public void PauseStopsKartsAndTime()
	{
		Game.Start();
		Game.Race(0);
		Game.Run("wait 180", "hold Accel 30", "hold Pause 1");
		Assert.True(Game_TimePlus.pausef);
		float y = Game.Kart(0).kty, bg = GameObject.Find("BGParent_Main").transform.position.y;
		int t = Game_TimePlus.time;
		// While paused, 30 steps of Accel move neither the kart, nor the time, nor the background.
		Game.Run("hold Accel 30");
		Assert.Equal(y, Game.Kart(0).kty);
		Assert.Equal(t, Game_TimePlus.time);
		Assert.Equal(bg, GameObject.Find("BGParent_Main").transform.position.y);
		Game.Run("hold Pause 1", "hold Accel 5");
		Assert.False(Game_TimePlus.pausef);
		Assert.True(Game.Kart(0).kty > y);
	}

	[Fact]
	public void TouchButtonsDriveThePlayer()
	{
		Game.Start();
		// Touch support is switched on before Race so that the on-screen buttons are there when
		// the race is set up.
		Input.touchSupported = true;
		Game.Race(0);
		Game.Run("wait 180", "touch Button_Accel 20", "touch Button_Left 5");
		Assert.True(Game.Kart(0).ktac > 0f);
		Assert.True(Game.Kart(0).ktgr > 0f);
		Game.Run("touch Button_Pause 1");
		Assert.True(Game_TimePlus.pausef);
	}
}
