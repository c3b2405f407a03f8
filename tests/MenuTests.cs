/*
 * Plays each menu scene through the example's own commands and checks the results. Every test
 * starts with Game.Start, a new game whose saved PlayerPrefs are the given text, with the title's
 * first frame already run; Game.Run hands each line to Program.Run, where a click is one frame and
 * a wait runs frames one at a time. The checks read texts back from font chips, static fields,
 * sprite names, the saved files and the sound and scene lines printed into Game.output.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TitleLoadsTheSavesAndAClickGoesToModeSelect()
	{
		// One key=value per line; Record_03_04 is expected at brec index 3 * 20 + 4 = 64.
		Game.Start("RacePlayCount=5\nTAttackPlayCount=10\nCourseWinFlag=2\nRecord_03_04=4000\n");
		Assert.Equal("CLICK SCREEN!", Game.Text("CharParent_TapSNC"));
		Assert.StartsWith("(C) TJ-ralvedor 2018-", GameObject.Find("Copyright").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(4000, Title_ButtonCtrl.brec[3 * 20 + 4]);
		Assert.True(Title_ButtonCtrl.crem[10]);
		Assert.False(Title_ButtonCtrl.crem[11]);
		Assert.True(Title_ButtonCtrl.drem[54]);
		Assert.True(Title_ButtonCtrl.drem[21]);
		Game.Run("click");
		Assert.Contains("sound: se_1", Game.output.ToString());
		// After 44 frames the fade has begun but no load: a load request only sets Engine.next,
		// which Frame acts on at its end, and two more frames bring it.
		Game.Run("wait 44");
		Assert.True(FadeChange.isFadeOut);
		Assert.DoesNotContain("modesel", Game.output.ToString());
		Game.Run("wait 2");
		Assert.Contains("scene: modesel (not here)", Game.output.ToString());
	}

	[Fact]
	public void DriverBanUnlocksAtItsThresholdsAndSavesTheFlags()
	{
		Game.Start();
		Title_ButtonCtrl.rplc = 4;
		Title_ButtonCtrl.tplc = 45;
		Title_ButtonCtrl.cwin[3] = true;
		Title_ButtonCtrl.DriverBan(true);
		Assert.False(Title_ButtonCtrl.crem[10]);
		Assert.True(Title_ButtonCtrl.crem[19]);
		Assert.False(Title_ButtonCtrl.drem[59]);
		Assert.True(Title_ButtonCtrl.drem[23]);
		Assert.False(Title_ButtonCtrl.drem[62]);
		// The file, read only at the end, must hold the count 4 set before DriverBan(true), not
		// the 5 set before DriverBan(false).
		Title_ButtonCtrl.rplc = 5;
		Title_ButtonCtrl.DriverBan(false);
		Assert.True(Title_ButtonCtrl.crem[10]);
		string saved = File.ReadAllText(Path.Combine(Game.dir, "prefs.txt"));
		Assert.Contains("RacePlayCount=4", saved);
		Assert.Contains("TAttackPlayCount=45", saved);
		Assert.Contains("CourseWinFlag=8", saved);
	}

	[Fact]
	public void CourseSelectPicksStartsAndRefusesLockedCourses()
	{
		Game.Start();
		// The wait runs the scene's first frame, with its Start calls, before anything is read.
		Game.Run("scene coursesel", "wait 1");
		Assert.Equal("A", Game.Text("CharParent_Course_0"));
		Assert.Equal(0.5f, GameObject.Find("CharParent_Course_12").transform.GetChild(0).GetComponent<SpriteRenderer>().color.r);
		// Course 12 starts dimmed, red 0.5; two clicks on it and 60 more frames set course 12 and
		// the last minimap sprite, yet load no game scene.
		Game.Run("click CharParent_Course_12", "click CharParent_Course_12", "wait 60");
		Assert.Equal(12, Game_TimePlus.course);
		Assert.Equal("course_20", GameObject.Find("MiniMap").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Contains("sound: se_3", Game.output.ToString());
		Assert.DoesNotContain("scene: game", Game.output.ToString());
		Game.Run("click CharParent_Course_6", "click Button_NG");
		Assert.Equal("SOIL FIELD", Game.Text("CharParent_Road"));
		Assert.True(Game_TimePlus.mirrorf);
		Assert.True(GameObject.Find("MiniMap").GetComponent<SpriteRenderer>().flipX);
		Game_TimePlus.gamem = 1;
		Game.Run("click CharParent_Course_6", "wait 46");
		Assert.Contains("scene: game2p", Game.output.ToString());
	}

	[Fact]
	public void CourseSelectHasNoMirrorInTimeAttackAndGoesBack()
	{
		Game.Start();
		Game_TimePlus.gamem = 2;
		Game.Run("scene coursesel", "wait 1", "click Button_NG");
		Assert.False(Game_TimePlus.mirrorf);
		Game.Run("click Button_OK", "wait 46");
		Assert.Contains("scene: driversel (not here)", Game.output.ToString());
	}

	[Fact]
	public void BestRecordsShowTimesAndStepThroughUnlockedDrivers()
	{
		Game.Start("Record_00_00=3723\n");
		Game.Run("scene bestrec", "wait 1");
		Assert.Equal("A 1'02\"0", Game.Text("CharParent_BRec_0"));
		Assert.Equal("B -'--\"-", Game.Text("CharParent_BRec_1"));
		Assert.Equal("NAITOU HORIZON", GameObject.Find("DName").GetComponent<UnityEngine.UI.Text>().text);
		Game.Run("click Button_BPrev");
		// With empty saves, one step back from driver 0 lands on 19, whose course A has no record.
		Assert.Equal(19, Game_TimePlus.pldn[0]);
		Assert.Equal("A -'--\"-", Game.Text("CharParent_BRec_0"));
		Game.Run("click Button_BNext");
		Assert.Equal(0, Game_TimePlus.pldn[0]);
		Assert.Equal("icon_0", GameObject.Find("Icon").GetComponent<SpriteRenderer>().sprite.name);
		Game.Run("click Button_OK", "wait 46");
		Assert.Contains("scene: modesel (not here)", Game.output.ToString());
	}

	[Fact]
	public void SoundTestWrapsAndPlays()
	{
		Game.Start();
		// One step back from the first track shows 06 and plays bgm_5; one step forward from the
		// last effect, 16, shows 00.
		Game.Run("scene soundtest", "wait 1", "click Button_BPrev", "click Button_BPlay");
		Assert.Equal("06", Game.Text("CharParent_BGMTrack"));
		Assert.Contains("sound: bgm_5", Game.output.ToString());
		Game.Run("click Button_BNext", "click Button_BPlay");
		Assert.Contains("sound: stop bgm_5", Game.output.ToString());
		Game.Run("click Button_SPrev", "click Button_SPlay");
		Assert.Equal("16", Game.Text("CharParent_SETrack"));
		Assert.Contains("sound: se_16", Game.output.ToString());
		Game.Run("click Button_SNext");
		Assert.Equal("00", Game.Text("CharParent_SETrack"));
		Game.Run("click Button_OK", "wait 46");
		Assert.Contains("scene: option (not here)", Game.output.ToString());
	}

	[Fact]
	public void StaffRollShowsTheDriversAndLeavesOnlyAfterTheMusic()
	{
		Game.Start();
		Game.Run("scene staffroll", "wait 100");
		Assert.Equal("VIPPER KART", Game.Text("CharParent_VipK"));
		Game.Run("wait 300");
		Assert.Equal("NAITOU HORIZON", Game.Text("CharParent_DName_0"));
		Assert.Equal("NO_04", Game.Text("CharParent_DNum_3"));
		Game.Run("wait 5700");
		Assert.Equal("STAFF", Game.Text("CharParent_SR(Clone)"));
		while (StaffR_ButtonCtrl.srf != 4) Engine.Frame();
		// Once srf reaches 4 the music is started by hand so the clicks are timed against it: a
		// click within its first 60 frames loads nothing, one after 3600 more frames, the clip's
		// 60 seconds, loads option.
		GameObject.Find("SoundManager").GetComponent<SoundManager>().bgmPlay(0, 5, 0.5f);
		Game.Run("click", "wait 60");
		Assert.DoesNotContain("option", Game.output.ToString());
		Game.Run("wait 3600", "click", "wait 46");
		Assert.Contains("scene: option (not here)", Game.output.ToString());
	}

	[Fact]
	public void CourseEditorWritesCheckpointsThatTheRaceReadsBack()
	{
		Game.Start();
		// Each hold puts its KeyCode names in both held and down; down is cleared after the first
		// frame, so GetKeyDown fires once per hold while GetKey lasts all its frames.
		Game.Run("scene cset", "wait 1", "hold Z RightArrow 3", "hold Z UpArrow 8", "hold Space 1", "hold UpArrow Space 1",
			"hold RightArrow Space 1", "hold RightControl 1", "hold Return 1", "hold Return 1");
		string dir = Path.Combine(Game.dir, "Resources", "Courses");
		Assert.Equal(new[] { "3,7", "3,6" }, File.ReadAllLines(Path.Combine(dir, "l20.csv")));
		Assert.Equal(17, File.ReadAllLines(Path.Combine(dir, "n20.csv")).Length);
		Assert.Contains("sound: bgm_2", Game.output.ToString());
		// Course 19 reads back the l20 and n20 files the editor just wrote; their two lines give
		// cpull 2.
		Game.Race(0, 19);
		Assert.Equal(2, Game_CourseInit.cpull);
		Assert.Equal(9, Game_CourseInit.cpul[3]);
		Assert.Equal(0, Game_CourseInit.cpuf[0]);
		Assert.Equal(1, Game_CourseInit.cpuf[15 * 16 + 3]);
	}
}
