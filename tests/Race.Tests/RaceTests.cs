/*
 * Plays the game through Race, which loads a level and runs text commands such as touch, frames,
 * enter and click, then checks static race state, GUIText strings, components and printed output.
 * Play resets the game's statics, input and time scale before each load, because static fields
 * keep their values between tests. Parallel runs are off because all tests share those statics,
 * Engine.scene and the console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, played through the example's scene and the stand-in's frame step.
/// </summary>
public class RaceTests
{
	/// <summary>
	/// Touching go for one frame starts the countdown. The 155 frames cover its three 51-frame
	/// steps (153, as CountdownStartsTheRace checks) with two to spare, so whatever follows runs in
	/// a started race.
	/// </summary>
	const string Started = "touch go;frames 1;untouch go;frames 155";
	/// <summary>
	/// Ten player entries, Cube1 then Cube12 to Cube28 in steps of two, which
	/// CheckpointsCountTowardTheFinish shows are enough to finish level one.
	/// </summary>
	static readonly string Checkpoints = string.Concat(new[] { 1, 12, 14, 16, 18, 20, 22, 24, 26, 28 }.Select(cube => "enter Motorcycle Cube" + cube + " 0 0;"));
	/// <summary>
	/// Two more Cube1 entries make twelve, which finishes levels two and three in the tests below.
	/// </summary>
	static readonly string TwelveCheckpoints = Checkpoints + "enter Motorcycle Cube1 0 0;enter Motorcycle Cube1 0 0;";
	Race race = new Race();
	/// <summary>
	/// xUnit builds a new instance for each test, so output starts empty per test but keeps growing
	/// across several Play calls within one.
	/// </summary>
	StringWriter output = new StringWriter();

	/// <summary>
	/// Loads the level from the race state that the game's own Restart leaves, then runs the
	/// example's commands.
	/// </summary>
	void Play (int level, string commands)
	{
		// Statics outlive a test, so a value left over, such as RaceFinished true or timeScale 0
		// after a pause, would carry into the next test.
		MotorControl.RaceFinished = false;
		MotorControl.start = false;
		MotorControl.pos = 1;
		MotorControl.CheckpointCount = 0;
		MotorControl.BotCheckpointPassed = 0;
		MotorControl.GameActive = false;
		MotorControl.Disqualified = false;
		MotorControl.UseTiltSteering = false;
		MotorControl.access = 1;
		Text.countdown = 3;
		Text.countdownActive = false;
		Text2.seconds = 0;
		Text2.minutes = 0;
		Text4.placeAnnounced = 0;
		Pause.pause = false;
		Time.timeScale = 1;
		Input.touchList.Clear();
		Input.axes.Clear();
		Console.SetOut(output);
		race.Load(level);
		Run(commands);
	}

	void Run (string commands)
	{
		foreach(string line in commands.Split(';'))
			race.Run(line);
	}

	int Printed (string line)
	{
		return output.ToString().Split(Environment.NewLine).Count(l => l.StartsWith(line));
	}

	string Shown (string name)
	{
		return race.Find(name).GetComponent<GUIText>().text;
	}

	MotorControl Motor (string name)
	{
		return race.Find(name).GetComponent<MotorControl>();
	}

	T[] Children<T> (string bike, string name) where T : Component
	{
		// Scene objects of this name whose parent is the bike, in Engine.scene order; the tests
		// expect index 0 to be the wheel that steers and index 1 the one that drives.
		return Engine.scene.Where(go => go.name == name && go.transform.parent == race.Find(bike).transform).Select(go => go.GetComponent<T>()).ToArray();
	}

	[Fact]
	public void LevelComesFromTheSpawnPoint ()
	{
		foreach(int level in new[] { 1, 2, 3 })
		{
			Text.Level = 0;
			Play(level, "frames 1");
			Assert.Equal(level, Text.Level);
		}
	}

	[Fact]
	public void CountdownStartsTheRace ()
	{
		Play(1, "touch go;frames 1;untouch go");
		Assert.Equal("3", Shown("Countdown"));
		Assert.True(MotorControl.GameActive);
		Assert.True(Motor("Motorcycle").brake);
		// Each 51 frames move the text on one step, and start turns true only when Start! shows.
		foreach(string count in new[] { "2", "1", "Start!" })
		{
			Assert.False(MotorControl.start);
			Run("frames 51");
			Assert.Equal(count, Shown("Countdown"));
		}
		Assert.True(MotorControl.start);
		Run("frames 153");
		Assert.Equal(string.Empty, Shown("Countdown"));
		Assert.False(Motor("Motorcycle").brake);
	}

	[Fact]
	public void RidingTurnsInputIntoTheWheels ()
	{
		Play(1, Started + ";touch accel;axis Horizontal 1;frames 2");
		MotorControl bike = Motor("Motorcycle");
		WheelCollider[] wheels = Children<WheelCollider>("Motorcycle", "WheelCollider");
		// Accel drives only the second wheel, and full Horizontal input turns the first wheel and
		// the handlebar by 30 degrees.
		Assert.True(wheels[1].motorTorque > 0);
		Assert.Equal(0, wheels[0].motorTorque);
		Assert.Equal(30, wheels[0].steerAngle);
		Assert.Equal(30, bike.bikeSteer.localEulerAngles.y);
		Run("speed Motorcycle 36;axis Jump 1;frames 3");
		Assert.Equal(2000, wheels[1].brakeTorque);
		Assert.NotEqual(2000, wheels[0].brakeTorque);
		Assert.True(bike.brakeLights[0].intensity > 0);
		// Angles are wrapped into 0 to 360 by Mathf.Repeat, so a negative z angle such as -10 is
		// read as 350 and falls in this range.
		Assert.InRange(bike.transform.eulerAngles.z, 180, 360);
		Assert.True(bike.audio.pitch > 1);
		ParticleEmitter[] smoke = Children<ParticleEmitter>("Motorcycle", "WheelParticle");
		Assert.False(smoke[0].emit);
		Assert.True(smoke[1].emit && smoke[1].audio.isPlaying);
		Run("axis Jump 0;untouch accel;touch reverse;frames 1");
		Assert.Equal(2000, wheels[0].brakeTorque);
	}

	[Fact]
	public void SwitchTogglesTiltSteering ()
	{
		// With tilt on, a tilt of 0.3 gives a steer of 0.6; touching switch again after releasing
		// it turns tilt off, and left then gives a full -1.
		Play(1, Started + ";touch switch;tilt 0.3;frames 1;touch left;frames 1");
		Assert.True(MotorControl.UseTiltSteering);
		Assert.Equal(0.6f, Motor("Motorcycle").steer, 3);
		Run("untouch switch;untouch left;frames 1;touch switch;frames 1;touch left;frames 1");
		Assert.False(MotorControl.UseTiltSteering);
		Assert.Equal(-1, Motor("Motorcycle").steer);
	}

	[Fact]
	public void GearsShiftByRpmAndByHand ()
	{
		Play(1, Started + ";touch accel;speed Motorcycle 60;frames 50");
		MotorControl bike = Motor("Motorcycle");
		Assert.Equal(2, bike.currentGear);
		Assert.True(bike.switchGear.isPlaying);
		// Page up right after the automatic shift leaves gear 2, the same key 50 frames later
		// takes it to 3, and 55 frames on the bike drops back to 2.
		Run("key page up;frames 1");
		Assert.Equal(2, bike.currentGear);
		Run("frames 50;key page up;frames 1");
		Assert.Equal(3, bike.currentGear);
		Run("frames 55");
		Assert.Equal(2, bike.currentGear);
		Run("frames 6;key page down;frames 1");
		Assert.Equal(1, bike.currentGear);
	}

	[Fact]
	public void AutomaticReverseBelowWalkingSpeed ()
	{
		Play(1, Started + ";touch reverse;frames 1");
		MotorControl bike = Motor("Motorcycle");
		Assert.Equal(0, bike.currentGear);
		Run("untouch reverse;touch accel;speed Motorcycle 10;frames 10");
		Assert.Equal(0, bike.currentGear);
		Run("speed Motorcycle 2;frames 2");
		Assert.Equal(1, bike.currentGear);
	}

	[Fact]
	public void BotsRideAndSteerByTheirLastTrigger ()
	{
		Play(1, "frames 1");
		MotorControl bot = Motor("Bot2");
		Assert.Equal(0, bot.accel);
		Run(Started + ";enter Bot2 Cube0 0 0;place Bot2 -10 0 0 0;frames 1");
		Assert.Equal(1, bot.accel);
		Assert.Equal(1, bot.steer);
		Run("enter Bot2 Cube1 0 0;place Bot2 0 0 0 90;frames 1");
		Assert.Equal(1, bot.steer);
		Assert.Equal(5, bot.trigger);
		Run("place Bot2 0 0 0 170;frames 1");
		Assert.Equal(3, bot.trigger);
		Assert.Equal(177, bot.zCur);
	}

	[Fact]
	public void BotsSquareUpOnZLinesEitherSide ()
	{
		Play(1, Started);
		// Each row is a cube, a heading and the expected steer: at Cube2 the bot turns toward 90
		// degrees, at Cube15 toward 270, and straight when already facing that way.
		foreach(int[] c in new[] { new[] { 2, 60, 1 }, new[] { 2, 120, -1 }, new[] { 2, 90, 0 }, new[] { 15, 300, -1 }, new[] { 15, 240, 1 }, new[] { 15, 270, 0 } })
		{
			Run("enter Bot Cube" + c[0] + " 0 50;place Bot 0 0 50 " + c[1] + ";frames 1");
			Assert.Equal(c[2], Motor("Bot").steer);
		}
	}

	[Fact]
	public void CheckpointsCountTowardTheFinish ()
	{
		// The player enters eleven cubes (Cube2 and the ten in Checkpoints) and the bot one, yet
		// the expected count is ten.
		Play(1, "frames 1;enter Bot Cube1 0 0;enter Motorcycle Cube2 0 0;" + Checkpoints + "enter Motorcycle Finish 0 0");
		Assert.Equal(10, MotorControl.CheckpointCount);
		Assert.True(MotorControl.RaceFinished);
	}

	[Fact]
	public void FinishNeedsTenCheckpointsOnLevelOneAndTwelveElsewhere ()
	{
		// level, checkpoints, finished, disqualified
		foreach(int[] c in new[] { new[] { 1, 1, 0, 1 }, new[] { 1, 0, 0, 0 }, new[] { 2, 12, 1, 0 }, new[] { 3, 4, 0, 1 }, new[] { 2, 3, 0, 0 } })
		{
			Play(c[0], "frames 1;" + string.Concat(Enumerable.Repeat("enter Motorcycle Cube1 0 0;", c[1])) + "enter Motorcycle Finish 0 0");
			Assert.Equal(c[2] == 1, MotorControl.RaceFinished);
			Assert.Equal(c[3] == 1, MotorControl.Disqualified);
		}
	}

	[Fact]
	public void BotsTakeThePlaceOnlyAfterCube3OrCube5 ()
	{
		Play(1, "frames 1;enter Bot Finish 0 0");
		Assert.Equal(1, MotorControl.pos);
		// After Bot2 passes Cube5, both bots' finishes count, Bot's too though it passed no cube,
		// taking the place from 1 to 3; Bot3 finishing after the player changes nothing.
		Run("enter Bot2 Cube5 0 0;enter Bot Finish 0 0;enter Bot2 Finish 0 0");
		Assert.Equal(3, MotorControl.pos);
		Run(Checkpoints + "enter Motorcycle Finish 0 0;enter Bot3 Finish 0 0");
		Assert.Equal(3, MotorControl.pos);
	}

	[Fact]
	public void ClockCountsSecondsUntilTheFinish ()
	{
		// 102 frames make two seconds, one tick per 51 frames; from 59 seconds one tick rolls over
		// to 1 min 0 sec, and after the finish the clock stops.
		Play(1, Started + ";frames 102");
		Assert.Equal("Time: 0 min 2 sec", Shown("Clock"));
		Text2.seconds = 59;
		Run("frames 51");
		Assert.Equal("Time: 1 min 0 sec", Shown("Clock"));
		Run(Checkpoints + "enter Motorcycle Finish 0 0;frames 102");
		Assert.Equal("Time: 1 min 0 sec", Shown("Clock"));
	}

	[Fact]
	public void SpeedometerShowsThePlayersSpeed ()
	{
		Play(1, Started + ";speed Motorcycle 36;frames 2");
		Assert.Equal("36 KM/H", Shown("Speed"));
	}

	[Fact]
	public void WinAnnouncesThePlaceOnceAndUnlocksTheNextLevel ()
	{
		foreach(int level in new[] { 1, 2 })
		{
			Play(level, "frames 1;" + TwelveCheckpoints + "enter Motorcycle Finish 0 0;frames 1");
			Assert.Equal("1-st place", Shown("Place"));
			Assert.Equal(level + 1, MotorControl.access);
			Assert.Contains("ac=" + (level + 1), File.ReadAllLines("PlayerPrefs.txt"));
		}
		// Changing pos after the place is shown and running a frame leaves the text as it was, so
		// the place is set only once.
		MotorControl.pos = 2;
		Run("frames 1");
		Assert.Equal("1-st place", Shown("Place"));
	}

	[Fact]
	public void WinOnLevelOneOffersNext ()
	{
		// On the win screen the click at 400, 330 loads level 2; the same point restarts after a
		// second place and leaves from the pause menu.
		Play(1, "frames 1;" + Checkpoints + "enter Motorcycle Finish 0 0;frames 1;click 400 330;frames 2");
		Assert.Equal(1, Printed("level 2"));
		Assert.Equal(2, Text.Level);
		Assert.False(MotorControl.RaceFinished);
	}

	[Fact]
	public void ResultIsDisqualifiedWinOrRestart ()
	{
		Play(1, "frames 1;enter Motorcycle Cube1 0 0;enter Motorcycle Finish 0 0;frames 1");
		Assert.Equal("You were disqualified for cutting corners!", Shown("Result"));
		Play(3, "frames 1;" + TwelveCheckpoints + "enter Motorcycle Finish 0 0;frames 1");
		// The level three win is drawn as a GUI text field, so it is looked for in GUI.drawn
		// rather than in a GUIText.
		Assert.Contains("textfield 301 301 222 70 You win!!!", GUI.drawn);
		Play(2, "frames 1;enter Bot Cube3 0 0;enter Bot Finish 0 0;" + TwelveCheckpoints + "enter Motorcycle Finish 0 0;frames 1");
		Assert.Equal("2-nd place", Shown("Place"));
		Run("click 400 330;frames 2");
		Assert.Equal(2, Printed("level 2"));
		Assert.Equal(1, MotorControl.pos);
	}

	[Fact]
	public void PauseMenuResumesRestartsAndLeaves ()
	{
		// Escape pauses with timeScale 0 and stops MusicOne; then 400, 80 resumes, the pause
		// button with 400, 160 restarts level 1, and Escape with 400, 330 leaves, removing
		// Motorcycle.
		Play(1, "key Escape;frames 1");
		Assert.Equal(0, Time.timeScale);
		Assert.False(race.Find("MusicOne").audio.isPlaying);
		Run("click 400 80;frames 2");
		Assert.Equal(1, Time.timeScale);
		Assert.True(race.Find("MusicOne").audio.isPlaying);
		Run("touch pause;frames 1;untouch pause;click 400 160;frames 1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(2, Printed("level 1"));
		Run("key Escape;frames 1;click 400 330;frames 1");
		Assert.Null(race.Find("Motorcycle"));
		Assert.Equal(1, Printed("level 0"));
	}

	[Fact]
	public void PauseFreezesTheClockAndCountdown ()
	{
		// One second passes in 51 frames, and 200 frames under Escape's pause add none.
		Play(1, Started + ";frames 51;key Escape;frames 200");
		Assert.Equal("Time: 0 min 1 sec", Shown("Clock"));
		Run("key Escape;frames 51");
		Assert.Equal("Time: 0 min 2 sec", Shown("Clock"));
	}

	[Fact]
	public void MoreShowsAnAd ()
	{
		Play(1, "key Escape;frames 1;click 400 250;frames 1");
		Assert.Matches("com.unity.wrapper.LeadBoltUnity loadAd YOUR_LEADBOLT_SECTION_ID_[123]", output.ToString());
	}

	[Fact]
	public void RearMirrorFacesAwayFromItsTarget ()
	{
		Play(1, "frames 1");
		Assert.Equal(180, race.Find("RearCamera").transform.localEulerAngles.y);
	}

	[Fact]
	public void GizmosDrawOnlyOutsidePlay ()
	{
		Application.isPlaying = false;
		Play(1, "set Motorcycle showNormalGizmos true;gizmos");
		Assert.Equal(1, Printed("Gizmos.DrawCube"));
		Assert.Equal(1, Printed("Gizmos.DrawSphere"));
		// After a frame has run, another gizmos command draws no second cube.
		Run("frames 1;gizmos");
		Assert.Equal(1, Printed("Gizmos.DrawCube"));
	}
}
