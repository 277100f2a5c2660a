/*
 * Shows the race time. Once MotorControl.start is set, h runs once a second and adds a second,
 * carrying 60 seconds into a minute, until RaceFinished.
 */
using UnityEngine;

public class Text2 : MonoBehaviour
{
	public static int seconds;
	public static int minutes;
	void Start ()
	{
		guiText.text = "Time: " + seconds;
	}
	void Update ()
	{
		guiText.text = "Time: " + minutes + " min " + seconds + " sec";
		if(MotorControl.start && !IsInvoking("h"))
			Invoke("h",1);
	}
	void h ()
	{
		if(!MotorControl.RaceFinished)
		{
			seconds++;
			if(seconds == 60)
			{
				seconds = 0;
				minutes++;
			}
		}
	}
}
