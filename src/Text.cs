/*
 * Runs the start countdown and the steering toggle. A fresh press of switchC flips
 * MotorControl.UseTiltSteering. A fresh press of go while countdown is 3 shows "3" and activates
 * the countdown, which sets MotorControl.GameActive and invokes d once a second. d counts down to
 * "Start!" at 0, which sets MotorControl.start, and clears the text below -2. Once countdown falls
 * below -3, no more calls are invoked.
 */
using UnityEngine;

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
		if(countdown >= -3)
		{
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
				if(!IsInvoking("d"))
					Invoke("d",1);
			}
		}
	}
	void d ()
	{
		countdown--;
		guiText.text = string.Empty + countdown;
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
