/*
 * These tests check single game rules by putting karts and tiles into a known state and stepping
 * frames. The rules covered are the timing of state messages, item odds by rank, shell hits,
 * special tiles, and the rank order.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// Puts the kart at the centre of tile (tx, ty), for example (8, 12) is (136, 200). The
	/// previous position is set to match and speed is zeroed, so the next frame sees no motion.
	/// </summary>
	static void At(Game_KartCtrl k, int tx, int ty)
	{
		k.ktx = k.ktox = tx * 16 + 8f;
		k.kty = k.ktoy = ty * 16 + 8f;
		k.ktac = 0f;
	}

	[Fact]
	public void ALapMessageReplacesTheLastWholeAndATimedOneGoes()
	{
		Game.Start();
		Game.Race(0);
		Game_StateDraw sd = GameObject.Find("CharParent_State").GetComponent<Game_StateDraw>();
		sd.StateShow(0, 0f, "FINAL LAP", 1f, 1f, 1f);
		Game.Run("wait 1");
		// The GOAL! message is shown for 80 steps: 1 + 78 steps still show it, and the 80th
		// removes every child.
		sd.StateShow(80, 0f, "GOAL!", 1f, 1f, 1f);
		Game.Run("wait 1");
		Assert.Equal("GOAL!", Program.Text(sd.GetComponent<CharParent>()));
		Assert.Equal(-0.32f, sd.transform.position.x, 3);
		Game.Run("wait 78");
		Assert.Equal("GOAL!", Game.Text("CharParent_State"));
		Game.Run("wait 1");
		Assert.Equal(0, sd.transform.childCount);
	}

	[Fact]
	public void ItemOddsFollowTheRank()
	{
		Game.Start();
		Game.Race(0);
		Game_KartCtrl k = Game.Kart(0);
		HashSet<int> first = new HashSet<int>(), last = new HashSet<int>();
		// 170 steps stay under the 180-step countdown, and the rank alternates between first (0)
		// and last (7) on every step.
		for (int i = 0; i < 170; i++)	// in the countdown, where no recount changes the rank
		{
			At(k, 8, 12);
			k.ktitem = 0;
			k.ktrank = i % 2 == 0 ? 0 : 7;
			Engine.Frame();
			(i % 2 == 0 ? first : last).Add(k.ktitem);
		}
		Assert.Equal(0, Game_TimePlus.gamef);
		Assert.Empty(first.Intersect(new[] { 5, 6, 9, 10 }));
		Assert.Empty(last.Intersect(new[] { 1, 3, 7, 11, 13 }));
		Assert.Contains(1, first);
		Assert.Contains(5, last);
	}

	[Fact]
	public void AFiredShellDamagesTheKartItMeetsAndIsGone()
	{
		Game.Start();
		Game.Race(0);
		Game.Run("wait 180");
		Game_KartCtrl me = Game.Kart(0), cpu = Game.Kart(3);
		At(me, 2, 10);
		me.ktan = 90f;
		me.ktitem = 1;
		// The CPU kart sits three tiles below the shooter, which faces 90 degrees.
		At(cpu, 2, 13);
		cpu.ktpn = 0;	// held still by the player's own (released) buttons
		Game.Run("hold Item 1");
		Assert.Equal(0, me.ktitem);
		GameObject shell = Game_ItemBorn.itOB[0];
		Assert.Equal(0, shell.GetComponent<Game_ItemCtrl>().itn);
		Game.Run("wait 8");
		// Unity's overloaded == reports a destroyed object as null.
		Assert.True(shell == null);
		Assert.True(cpu.ktclashf);
		Assert.Equal(0f, cpu.ktac);
		Assert.True(cpu.ktdamg > 60);
	}

	[Fact]
	public void HoleTeleportAndStarTiles()
	{
		Game.Start();
		Game.Race(0);
		Game_KartCtrl k = Game.Kart(0);
		At(k, 8, 12);
		// The old position is 20 above the current one, so the kart is moving down onto the type-4
		// tile and ends up one tile (16) back from it.
		k.ktoy -= 20f;
		Game_CourseInit.fld[12 * 16 + 8] = 4;
		Game.Run("wait 1");
		Assert.Equal(12 * 16 + 8f - 16f, k.kty, 3);
		Assert.Equal(1, k.ktwhc);

		At(k, 13, 8);
		// A type-26 tile gives a star and turns into type 27.
		Game_CourseInit.fld[8 * 16 + 13] = 26;
		Game.Run("wait 1");
		Assert.Equal(1, k.ktstar);
		Assert.Equal(27, Game_CourseInit.fld[8 * 16 + 13]);

		At(k, 12, 12);
		Game_CourseInit.fld[12 * 16 + 12] = 5;
		Game.Run("wait 1");
		Assert.Equal(72, k.kttelp);
		int c = k.ktcl;
		Game.Run("wait 36");
		// Teleport time starts at 72, and after 36 steps the kart sits at checkpoint ktcl from
		// cpul, which holds x,y tile pairs.
		Assert.Equal(Game_CourseInit.cpul[c * 2] * 16f, k.ktx);
		Assert.Equal(Game_CourseInit.cpul[c * 2 + 1] * 16f, k.kty);
	}

	[Fact]
	public void RanksFollowLapThenCheckpoint()
	{
		Game.Start();
		Game.Race(0);
		Game.Run("wait 180");
		int[] laps = { 1, 0, 2, 0, 3, 0, 1, 0 };
		int[] cps = { 5, 0, 0, 0, 0, 0, 20, 0 };
		for (int i = 0; i < 8; i++)
		{
			Game_KartCtrl k = Game.Kart(i);
			k.ktlap = laps[i];
			k.ktrgl = laps[i] == 0;
			k.ktpn = 0;
			k.ktx = k.ktox = Game_CourseInit.cpul[cps[i] * 2] * 16 + 8f;
			// Karts still on lap 0 are offset by i * 4 so they do not stack on one point.
			k.kty = k.ktoy = Game_CourseInit.cpul[cps[i] * 2 + 1] * 16 + 8f + (laps[i] == 0 ? i * 4 : 0);
			k.ktac = 0f;
		}
		Game.Kart(1).ktgoal = 1;
		Game.Run("wait 2");
		// The kart that has finished ranks first. The others follow by lap (3, 2, 1), and on equal
		// laps a later checkpoint ranks higher (20 before 5).
		Assert.Equal(0, Game.Kart(1).ktrank);
		Assert.Equal(1, Game.Kart(4).ktrank);
		Assert.Equal(2, Game.Kart(2).ktrank);
		Assert.Equal(3, Game.Kart(6).ktrank);
		Assert.Equal(4, Game.Kart(0).ktrank);
	}
}
