/*
 * Drives the level through text commands, then checks what the engine stub recorded: the labels
 * and buttons of the last frame in GUI.drawn, and the sounds, level loads and prefs in
 * Engine.reports. xUnit builds a new instance for each test, so the constructor gives every test a
 * fresh Game.start, and some tests call Game.start again midway to replay from a clean level.
 * Buttons are pressed by reading the rectangles they were drawn at, so a press only reaches a
 * button that the previous frame drew.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, through example/'s level, its commands and the engine's loop
public class LevelTests {
	
	/// <summary>
	/// Clearing first means reported() counts only lines written from this test's start onward.
	/// </summary>
	public LevelTests () {
		Engine.reports.Clear();
		Game.start(1024, 768);
	}
	
	static void play (params string[] lines) {
		foreach (string line in lines)
			Game.command(line);
	}
	
	/// <summary>
	/// Lines are joined with newlines, so a multi-line expected string checks several drawn lines
	/// of the last frame in that order.
	/// </summary>
	static string shown { get { return string.Join("\n", GUI.drawn); } }
	
	static int reported (string line) {
		return Engine.reports.Count(r => r == line);
	}
	
	// Clicks the button drawn with that style, then plays a frame to draw what it shows
	static void press (string style) {
		// Splits "button NAME X Y W H" on spaces, so a style name holding a space would shift the
		// indices, and First throws when the last frame drew no such button. Clicking one unit
		// past the top-left corner, for example 901 11 for a button at 900 10, lands inside any
		// button wider and taller than one unit.
		string[] button = GUI.drawn.First(d => d.StartsWith("button " + style + " ")).Split(' ');
		play("click " + (float.Parse(button[2]) + 1) + " " + (float.Parse(button[3]) + 1), "wait 0.02");
	}
	
	[Fact]
	public void objectivesScreenStartsOnSpaceOrATouchInsideIt () {
		Assert.Contains("Back Flips: 1\nFront Flips: 1\nWheelie Distance: 5\nFinish in: 60 seconds\nTouch the screen to start the game.", shown);
		// The corner point 10 10 is expected to leave the game unstarted, while the screen centre
		// 512 384 further down starts it.
		play("touch 10 10");
		Assert.False(defines.gameStarted);
		play("space");
		Assert.True(defines.gameStarted);
		Game.start(1024, 768);
		play("touch 512 384");
		Assert.True(defines.gameStarted);
	}
	
	[Fact]
	public void timerRunsOnceStartedAndStopsWhilePaused () {
		play("wait 1");
		Assert.Equal(0, defines.currentTime);
		play("space", "wait 1");
		// The precision argument compares to 3 decimal places, which allows for float drift in the
		// one second of frames.
		Assert.Equal(1, defines.currentTime, 3);
		press("pause");
		float paused = defines.currentTime;
		play("wait 1");
		Assert.Equal(paused, defines.currentTime);
	}
	
	[Fact]
	public void flipsThroughTheBandCountAndScore () {
		play("space", "tilt 215", "tilt 330");
		Assert.Equal(1, defines.currentNrOfBackFlips);
		Assert.Contains("Score: 100", shown);
		play("tilt 215", "tilt 10");
		Assert.Equal(1, defines.currentNrOfFrontFlips);
		Assert.Contains("Score: 250", shown);
		// A tilt to 200 rather than 215 is expected not to count, so the flip count and the score
		// stay where they were.
		play("tilt 200", "tilt 330");
		Assert.Equal(1, defines.currentNrOfBackFlips);
		Assert.Contains("Score: 250", shown);
	}
	
	[Fact]
	public void wheelieAddsTheRearWheelsTravelWhenTheFrontLands () {
		play("space", "land rear", "move 3");
		Assert.Equal(0, defines.currentWheelieDistance);
		play("land front");
		Assert.Equal(3, defines.currentWheelieDistance, 3);
		Game.start(1024, 768);
		// Expects 5, not 8: the 3 travelled before "lift rear" is dropped, and only the 5 after it
		// counts when the front lands.
		play("space", "land rear", "land rear", "move 3", "lift rear", "move 5", "land front");
		Assert.Equal(5, defines.currentWheelieDistance, 3);
	}
	
	[Fact]
	public void inGamePanelShowsEachGoalTimeAndScore () {
		play("space");
		Assert.Contains("Back Flips: NONE\nFront Flips: NONE\nWheelie Distance: NONE\nTime: NONE\nScore: 0", shown);
		play("tilt 215", "tilt 330", "wait 1");
		Assert.Contains("Back Flips: COMPLETED\nFront Flips: NONE\nWheelie Distance: NONE\nTime: 1/60\nScore: 100", shown);
		Assert.Equal(1, reported("sound objective complete"));
	}
	
	[Fact]
	public void timeOutFailsStopsTimeListsWhatIsShortAndSpaceReloads () {
		// 61 seconds is past the 60 second limit that the objectives screen shows.
		play("space", "wait 61");
		Assert.Contains("Time: FAILED", shown);
		float stopped = defines.currentTime;
		play("wait 1");
		Assert.Equal(stopped, defines.currentTime);
		Assert.Contains("Incomplete Objectives: \nBack Flips: 0/1\nFront Flips: 0/1\nWheelie Distance: 0/5\n", shown);
		play("space");
		// The second Level1 line is the reload that space asked for.
		Assert.Equal(2, reported("level Level1"));
	}
	
	[Fact]
	public void pauseMenuResumesStartsOverOrGoesToTheMainMenu () {
		play("space");
		press("pause");
		press("resume");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, reported("prefs RequestInterstitial 1"));
		press("pause");
		press("restart");
		Assert.Equal(2, reported("level Level1"));
		press("pause");
		press("mainmenu");
		Assert.Equal(1, reported("level MainMenu1"));
	}
	
	[Fact]
	public void cameraStaysBehindAndAboveTheBodyLookingAtIt () {
		play("move 10", "wait 5");
		Transform camera = GameObject.Find("camera").transform;
		Vector3 body = GameObject.Find("body").transform.position;
		Vector3 offset = body - camera.position;
		// The offset body minus camera of (0, -5, 10) puts the camera 5 above the body and 10
		// behind it along z.
		Assert.Equal(0, Vector3.Distance(offset, new Vector3(0, -5, 10)), 3);
		// For that offset the distance is √125 ≈ 11.18, so the camera's forward axis, turned by
		// its rotation, must be about (0, -0.447, 0.894), pointing at the body.
		Assert.Equal(0, Vector3.Distance(camera.rotation * Vector3.forward * Vector3.Distance(body, camera.position), offset), 3);
	}
	
	[Fact]
	public void finishWithEveryGoalMetShowsTheWinScreenOnce () {
		play("space", "tilt 215", "tilt 330", "tilt 215", "tilt 10", "land rear", "move 6", "land front", "finish");
		// The time is read at the finish and again a second later, to show that the clock stopped.
		float finished = defines.currentTime;
		play("wait 1");
		Assert.Contains("Level Complete!", shown);
		Assert.Equal(1, reported("sound applause"));
		Assert.Equal(finished, defines.currentTime);
	}
	
	[Fact]
	public void finishShortOfAGoalListsOnlyTheGoalsShort () {
		play("space", "tilt 215", "tilt 330", "finish");
		float finished = defines.currentTime;
		play("wait 1");
		// Back Flips, which was already met, is expected to be left out of the list.
		Assert.Contains("Incomplete Objectives: \nFront Flips: 0/1\nWheelie Distance: 0/5\n", shown);
		Assert.Equal(finished, defines.currentTime);
	}
}
