using UnityEngine;

public class Pause : MonoBehaviour
{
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
		
		fX = Screen.width / 2.65f;
		fWidth = Screen.width / 3.6f;
		fHeight = Screen.height / 6.8f;
	}
	void Update ()
	{
		if(!pause && PauseButton.IsDownPressed())
			pauseRequested = true;
		
		// Escape toggles both ways, while the on-screen button only requests a pause when not
		// paused; resume arrives through the flag set by the Resume button in OnGUI.
		if(Input.GetKeyDown(KeyCode.Escape) || pauseRequested || resume)
		{
			if(!pause)
			{
				// A time scale of zero freezes physics and Invoke timers, so the countdown and
				// race clock stop too; every exit path must set it back to 1.
				Time.timeScale = 0;
				MusicOne.audio.Pause();
				MusicTwo.audio.Pause();
				MusicThree.audio.Pause();
				MusicFour.audio.Pause();
				MusicFive.audio.Pause();
				MusicSix.audio.Pause();
				// This is static, so it outlives a scene load; Restart and Main Menu clear it
				// before loading, or the next scene would start frozen.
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
			fY = Screen.height / 10;
			// The box is drawn behind the four buttons with a margin of a fiftieth of the width to
			// the left and a thirtieth of the height above.
			GUI.Box(new Rect(fX - Screen.width / 50, fY - Screen.height / 30, Screen.width / 3.19f, Screen.height / 1.41f), string.Empty);
			if(GUI.Button(new Rect(fX , fY, fWidth, fHeight), string.Empty, stResume))
			{
				resume = true;
				CallLB();
			}
			// Each button sits one button height plus a fortieth of the screen height below the
			// previous one.
			fY += fHeight + Screen.height / 40;
			if(GUI.Button(new Rect(fX , fY, fWidth, fHeight), string.Empty, stRestart))
			{
				// These statics survive Application.LoadLevel, so each race flag, counter and
				// timer is reset here by hand before the scene reloads.
				MotorControl.RaceFinished = false;
				MotorControl.start = false;
				MotorControl.pos = 1;
				MotorControl.CheckpointCount = 0;
				MotorControl.conb = 0;
				MotorControl.GameActive = false;
				Text.countdown = 3;
				Text.countdownActive = false;
				Text2.gtime = 0;
				Text2.minutes = 0;
				Text4.placeAnnounced = 0;
				MotorControl.Disqualified = false;
	
				pause = false;
				resume = false;
				pauseRequested = false;
				Time.timeScale = 1;
				Text.disqualified = false;
				// Only levels 1 to 3 reload; any other Level value leaves the game unpaused in the
				// current scene.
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
				MotorControl.conb = 0;
				MotorControl.GameActive = false;
				Text.countdown = 3;
				Text.countdownActive = false;
				Text2.gtime = 0;
				Text2.minutes = 0;
				Text4.placeAnnounced = 0;
				MotorControl.Disqualified = false;
				
				pause = false;
				resume = false;
				pauseRequested = false;
				Time.timeScale = 1;
				Application.LoadLevel(0);
				CallLB();
			}
		}
	}
	void CallLB()
	{
		// Random.Range with ints excludes the upper bound, so rd is 0 to 14 and each of the three
		// sections gets five values, a one-in-three chance.
		int rd = Random.Range(0,15);
		string s;
		if(rd < 5)
			s = "YOUR_LEADBOLT_SECTION_ID_1";
		else if(rd < 10)
			s = "YOUR_LEADBOLT_SECTION_ID_2";
		else
			s = "YOUR_LEADBOLT_SECTION_ID_3";
		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var LeadBolt = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", jo))
		{
			LeadBolt.Call("loadAd",s);
		}
	}
}


public class RearLookAt : MonoBehaviour
{
	public Transform target;
	void Update ()
	{
		// The direction runs from the target to this object, so the object faces away from the
		// target.
		Vector3 targetDir = transform.localPosition - target.localPosition;
		Quaternion desiredRotation = Quaternion.LookRotation(targetDir);
		transform.localRotation = desiredRotation;
	}
}


public class Text : MonoBehaviour
{
	public static int Level;
	public static int countdown = 3;
	public static bool countdownActive;
	public static bool disqualified;
	public Button LeftButton;
	public Button RightButton;
	public Button ExtraButtonA;
	public Button ExtraButtonB;
	public Button go;
	public Button switchC;
	public Button ExtraButtonC;
	void Start ()
	{
		guiText.text = string.Empty;
	}
	void Update ()
	{
		if(switchC.IsDownPressed())
		{
			if(MotorControl.UseTiltSteering)
				MotorControl.UseTiltSteering = false;
			else
				MotorControl.UseTiltSteering = true;
		}
		// The countdown runs from 3 down to -3; below that this block stops and no more ticks are
		// scheduled.
		if(countdown >= -3)
		{
			// Pressing go while the countdown is still 3 starts it and sets disqualified at the
			// same moment.
			if(countdown == 3 && go.IsDownPressed())
			{
				disqualified = true;
				countdownActive = true;
				guiText.fontSize = 80;
				guiText.text = "3";
			}
			if(countdownActive)
			{
				MotorControl.GameActive = true;
				// Invoke is scheduled only when none is pending, giving one tick per second while
				// Update keeps running every frame.
				if(!IsInvoking("d"))
					Invoke("d",1);
			}
		}
	}
	void d ()
	{
		countdown--;
		guiText.text = string.Empty + countdown;
		// At 0 and below the race starts; the text stays "Start!" until the count passes -2 and is
		// cleared.
		if(countdown <= 0)
		{
			guiText.fontSize = 40;
			guiText.text = "Start!";
			MotorControl.start = true;
		}
		if(countdown < -2)
			guiText.text = string.Empty;
	}
}


public class Text2 : MonoBehaviour
{
	public static int gtime;
	public static int minutes;
	void Start ()
	{
		guiText.text = "Time: " + gtime;
	}
	void Update ()
	{
		guiText.text = "Time: " + minutes + " min " + gtime + " sec";
		// One tick per second while the race runs; after the finish, h still fires but no longer
		// adds time.
		if(MotorControl.start && !IsInvoking("h"))
			Invoke("h",1);
	}
	void h ()
	{
		if(!MotorControl.RaceFinished)
		{
			gtime++;
			// Seconds roll over at 60, so 59 seconds plus one tick becomes 1 min 0 sec.
			if(gtime == 60)
			{
				gtime = 0;
				minutes++;
			}
		}
	}
}


public class Text3 : MonoBehaviour
{
	private int outcome;
	public Texture2D butRestart;
	public Texture2D butRestart_pressed;
	public Texture2D butNext;
	public Texture2D butNext_pressed;
	private GUIStyle stRestart = new GUIStyle();
	private GUIStyle stNext = new GUIStyle();
	private GUIStyle text = new GUIStyle();
	private float fX;
	private float fY;
	private float fWidth;
	private float fHeight;
	void Start ()
	{
		guiText.text = string.Empty;
		text.fontSize = 60;
		fY = Screen.height / 1.59f;
		fX = Screen.width / 2.65f;
		fWidth = Screen.width / 3.6f;
		fHeight = Screen.height / 6.8f;
		stRestart.active.background = butRestart_pressed;
		stRestart.hover.background = butRestart;
		stRestart.normal.background = butRestart;
		stNext.active.background = butNext_pressed;
		stNext.hover.background = butNext;
		stNext.normal.background = butNext;
	}
	void Update ()
	{
		if(MotorControl.Disqualified)
		{
			guiText.fontSize = 35;
			guiText.text = "You were disqualified for cutting corners!";
		}
		if(MotorControl.RaceFinished)
		{
			// A first place on levels 1 or 2 offers Next, a first place on level 3 shows the win
			// text, and any other place offers Restart.
			if(MotorControl.pos == 1 && Text.Level < 3)
				outcome = 1;
			else if(MotorControl.pos == 1 && Text.Level == 3)
				outcome = 3;
			else
				outcome = 2;
		}
	}
	void OnGUI ()
	{
		if(outcome == 3)
		{
			GUI.TextField(new Rect(fX, fY, fWidth, fHeight),"You win!!!",text);
		}
		if(outcome == 2 && GUI.Button(new Rect(fX, fY, fWidth, fHeight), string.Empty, stRestart))
		{
			MotorControl.RaceFinished = false;
			MotorControl.start = false;
			MotorControl.pos = 1;
			MotorControl.CheckpointCount = 0;
			MotorControl.conb = 0;
			MotorControl.GameActive = false;
			Text.countdown = 3;
			Text.disqualified = false;
			Text.countdownActive = false;
			Text2.gtime = 0;
			Text2.minutes = 0;
			Text4.placeAnnounced = 0;
			outcome = 0;
			MotorControl.Disqualified = false;
			if(Text.Level == 1)
				Application.LoadLevel(1);
			if(Text.Level == 2)
				Application.LoadLevel(2);
			if(Text.Level == 3)
				Application.LoadLevel(3);
		}
		if(outcome == 1 && GUI.Button(new Rect(fX, fY, fWidth, fHeight), string.Empty, stNext))
		{
			MotorControl.RaceFinished = false;
			MotorControl.start = false;
			MotorControl.pos = 1;
			MotorControl.CheckpointCount = 0;
			MotorControl.conb = 0;
			MotorControl.GameActive = false;
			Text.countdown = 3;
			Text.disqualified = false;
			Text.countdownActive = false;
			Text2.gtime = 0;
			Text2.minutes = 0;
			Text4.placeAnnounced = 0;
			outcome = 0;
			MotorControl.Disqualified = false;
			if(Text.Level == 1)
				Application.LoadLevel(2);
			if(Text.Level == 2)
				Application.LoadLevel(3);
		}
	}
}


public class Text4 : MonoBehaviour
{
	public static int placeAnnounced;
	private string pr;
	public Button PlaceButton;
	void Start ()
	{
		guiText.text = string.Empty;
	}
	void Update ()
	{
		if(MotorControl.RaceFinished)
		{
			// Access only moves up: level 1 unlocks 2 only while access is still 1, and level 2
			// sets 3.
			if(MotorControl.pos == 1 && Text.Level == 1 && MotorControl.access == 1)
				MotorControl.access = 2;
			if(MotorControl.pos == 1 && Text.Level == 2)
				MotorControl.access = 3;
			
			// This is saved on every frame after the finish, not just once.
			PlayerPrefs.SetInt("ac",MotorControl.access);
			PlayerPrefs.Save();
			
			// placeAnnounced keeps the text from being set again; places outside 1 to 5 keep the
			// previous suffix.
			if(placeAnnounced == 0)
			{
				switch (MotorControl.pos)
				{
					case 1:
					pr = "st";
					break;
					case 2:
					pr = "nd";
					break;
					case 3:
					pr = "rd";
					break;
					case 4:
					pr = "th";
					break;
					case 5:
					pr = "th";
					break;
				}
				guiText.fontSize = 85;
				guiText.text = MotorControl.pos + "-" + pr + " place";
			}
			placeAnnounced = 1;
		}
	}
}


public class Text5 : MonoBehaviour
{
	void Start ()
	{
	}
	void Update ()
	{
		guiText.text = string.Empty + Mathf.FloorToInt(MotorControl.PlayerSpeed) + " KM/H";
	}
}
