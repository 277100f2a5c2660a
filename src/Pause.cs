/*
 * Pauses and resumes the race and draws the pause menu. Update toggles the static pause flag on
 * Escape, on a fresh press of the pause button, or on the resume request the menu sets. Pausing
 * sets Time.timeScale to 0 and pauses all six music objects; resuming sets it to 1 and plays them.
 * OnGUI, only while paused, stacks four buttons. Restart and main menu reset the race statics of
 * MotorControl and the Text scripts and ask for a level load, and every button also requests an ad
 * through CallLB.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
	/// <summary>
	/// This is static, so it keeps its value across level loads; restart and main menu set it false
	/// themselves.
	/// </summary>
	public static bool pause;
	public GameObject MusicOne;
	public GameObject MusicTwo;
	public GameObject MusicThree;
	public GameObject MusicFour;
	public GameObject MusicFive;
	public GameObject MusicSix;
	public Button PauseButton;
	public Texture2D butResume;
	public Texture2D butResume_pressed;
	public Texture2D butRestart;
	public Texture2D butRestart_pressed;
	public Texture2D butMore;
	public Texture2D butMore_pressed;
	public Texture2D butMainMenu;
	public Texture2D butMainMenu_pressed;
	private GUIStyle stResume = new GUIStyle();
	private GUIStyle stRestart = new GUIStyle();
	private GUIStyle stMore = new GUIStyle();
	private GUIStyle stMainMenu = new GUIStyle();
	private float fX;
	private float fY;
	private float fWidth;
	private float fHeight;
	/// <summary>
	/// resume and pauseRequested are one-shot requests that the next Update consumes through the
	/// same toggle.
	/// </summary>
	private bool resume;
	private bool pauseRequested;
	void Start ()
	{
		stResume.active.background = butResume_pressed;
		stResume.hover.background = butResume;
		stResume.normal.background = butResume;
		stRestart.active.background = butRestart_pressed;
		stRestart.hover.background = butRestart;
		stRestart.normal.background = butRestart;
		stMore.active.background = butMore_pressed;
		stMore.hover.background = butMore;
		stMore.normal.background = butMore;
		stMainMenu.active.background = butMainMenu_pressed;
		stMainMenu.hover.background = butMainMenu;
		stMainMenu.normal.background = butMainMenu;
		
		// These are computed once, in Start; on an 800x480 screen the buttons are about 222 by 70,
		// at x of about 301.
		fX = Screen.width / 2.65f;
		fWidth = Screen.width / 3.6f;
		fHeight = Screen.height / 6.8f;
	}
	void Update ()
	{
		// Only a touch in its Began phase counts, and only while unpaused, so a finger held on the
		// button does not toggle back and forth.
		if(!pause && PauseButton.IsDownPressed())
			pauseRequested = true;
		
		if(Input.GetKeyDown(KeyCode.Escape) || pauseRequested || resume)
		{
			if(!pause)
			{
				// With timeScale 0 a frame's delta is 0, so FixedUpdate is skipped and pending
				// Invoke calls stop coming due.
				Time.timeScale = 0;
				MusicOne.audio.Pause();
				MusicTwo.audio.Pause();
				MusicThree.audio.Pause();
				MusicFour.audio.Pause();
				MusicFive.audio.Pause();
				MusicSix.audio.Pause();
				pause = true;
				pauseRequested = false;
			}
			else
			{
				Time.timeScale = 1;
				MusicOne.audio.Play ();
				MusicTwo.audio.Play ();
				MusicThree.audio.Play ();
				MusicFour.audio.Play ();
				MusicFive.audio.Play ();
				MusicSix.audio.Play ();
				pause = false;
				resume = false;
			}
		}
	}
	void OnGUI ()
	{
		if(pause)
		{
			// fY restarts every OnGUI at a tenth of the height (48 on a 480 screen) and steps down
			// by a button height plus a 40th of the height between buttons.
			fY = Screen.height / 10;
			GUI.Box(new Rect(fX - Screen.width / 50, fY - Screen.height / 30, Screen.width / 3.19f, Screen.height / 1.41f), string.Empty);
			if(GUI.Button(new Rect(fX , fY, fWidth, fHeight), string.Empty, stResume))
			{
				resume = true;
				CallLB();
			}
			fY += fHeight + Screen.height / 40;
			if(GUI.Button(new Rect(fX , fY, fWidth, fHeight), string.Empty, stRestart))
			{
				// Restart resets these statics plus Text.disqualified, then reloads the level in
				// Text.Level; a Level outside 1 to 3 loads nothing.
				MotorControl.RaceFinished = false;
				MotorControl.start = false;
				MotorControl.pos = 1;
				MotorControl.CheckpointCount = 0;
				MotorControl.BotCheckpointPassed = 0;
				MotorControl.GameActive = false;
				Text.countdown = 3;
				Text.countdownActive = false;
				Text2.seconds = 0;
				Text2.minutes = 0;
				Text4.placeAnnounced = 0;
				MotorControl.Disqualified = false;
	
				pause = false;
				resume = false;
				pauseRequested = false;
				Time.timeScale = 1;
				Text.disqualified = false;
				if(Text.Level == 1)
				{
					Application.LoadLevel(1);
					CallLB();
				}
				if(Text.Level == 2)
				{
					Application.LoadLevel(2);
					CallLB();
				}
				if(Text.Level == 3)
				{
					Application.LoadLevel(3);
					CallLB();
				}
			}
			fY += fHeight + Screen.height / 40;
			if(GUI.Button(new Rect(fX , fY, fWidth, fHeight), string.Empty, stMore))
			{
				CallLB();
			}
			fY += fHeight + Screen.height / 40;
			if(GUI.Button(new Rect(fX , fY, fWidth, fHeight), string.Empty, stMainMenu))
			{
				MotorControl.RaceFinished = false;
				MotorControl.start = false;
				MotorControl.pos = 1;
				MotorControl.CheckpointCount = 0;
				MotorControl.BotCheckpointPassed = 0;
				MotorControl.GameActive = false;
				Text.countdown = 3;
				Text.countdownActive = false;
				Text2.seconds = 0;
				Text2.minutes = 0;
				Text4.placeAnnounced = 0;
				MotorControl.Disqualified = false;
				
				pause = false;
				resume = false;
				pauseRequested = false;
				Time.timeScale = 1;
				// Main menu is scene 0, which the host leaves empty.
				Application.LoadLevel(0);
				CallLB();
			}
		}
	}
	void CallLB()
	{
		// Range with ints excludes 15, so 0 to 14 splits evenly: 0 to 4 give the first section, 5
		// to 9 the second, 10 to 14 the third.
		int rd = Random.Range(0,15);
		string section;
		if(rd < 5)
			section = "YOUR_LEADBOLT_SECTION_ID_1";
		else if(rd < 10)
			section = "YOUR_LEADBOLT_SECTION_ID_2";
		else
			section = "YOUR_LEADBOLT_SECTION_ID_3";
		
		// Gets the current Android activity and passes it to the wrapper's constructor; using
		// disposes all three Java handles.
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var LeadBolt = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", jo))
		{
			LeadBolt.Call("loadAd",section);
		}
	}
}
