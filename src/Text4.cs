/*
 * While the race is finished, records level unlocks in MotorControl.access and saves it under key
 * "ac" every frame. On the first such frame only, shows the place with its suffix, e.g. "2-nd
 * place"; placeAnnounced, which the menus reset, keeps it from being rewritten.
 */
using UnityEngine;

public class Text4 : MonoBehaviour
{
	public static int placeAnnounced;
	private string suffix;
	public Button PlaceButton;
	void Start ()
	{
		guiText.text = string.Empty;
	}
	void Update ()
	{
		if(MotorControl.RaceFinished)
		{
			if(MotorControl.pos == 1 && Text.Level == 1 && MotorControl.access == 1)
				MotorControl.access = 2;
			if(MotorControl.pos == 1 && Text.Level == 2)
				MotorControl.access = 3;
			
			PlayerPrefs.SetInt("ac",MotorControl.access);
			PlayerPrefs.Save();
			
			if(placeAnnounced == 0)
			{
				switch (MotorControl.pos)
				{
					case 1:
					suffix = "st";
					break;
					case 2:
					suffix = "nd";
					break;
					case 3:
					suffix = "rd";
					break;
					case 4:
					suffix = "th";
					break;
					case 5:
					suffix = "th";
					break;
				}
				guiText.fontSize = 85;
				guiText.text = MotorControl.pos + "-" + suffix + " place";
			}
			placeAnnounced = 1;
		}
	}
}
