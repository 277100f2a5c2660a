/*
 * Shows the race result. Update writes the disqualification message and, while the race is
 * finished, picks an outcome: 1 for first place before level 3, 3 for first place on level 3, and
 * 2 for any other place. OnGUI draws, at one spot, a win text for 3, a restart button for 2 or a
 * next button for 1. Restart and next reset the shared race statics and ask for the current level
 * or the next one.
 */
using UnityEngine;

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
		// On an 800x480 screen the control sits at about (301, 301) and is about 222 by 70.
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
			MotorControl.BotCheckpointPassed = 0;
			MotorControl.GameActive = false;
			Text.countdown = 3;
			Text.disqualified = false;
			Text.countdownActive = false;
			Text2.seconds = 0;
			Text2.minutes = 0;
			Text4.placeAnnounced = 0;
			// Clearing outcome, together with RaceFinished, stops Update and OnGUI from showing
			// the button again.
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
			MotorControl.BotCheckpointPassed = 0;
			MotorControl.GameActive = false;
			Text.countdown = 3;
			Text.disqualified = false;
			Text.countdownActive = false;
			Text2.seconds = 0;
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
