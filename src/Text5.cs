/*
 * Shows MotorControl.PlayerSpeed each frame, rounded down, as km/h.
 */
using UnityEngine;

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
