using UnityEngine;

/// <summary>
/// An on-screen touch button: a GUITexture that a finger rests on.
/// </summary>
public class Button : MonoBehaviour
{
	public bool IsPressed ()
	{
		foreach(Touch touch in Input.touches)
		{
			if(guiTexture.HitTest(touch.position))
				return true;
		}
		return false;
	}
	public bool IsDownPressed ()
	{
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Began && guiTexture.HitTest(touch.position))
				return true;
		}
		return false;
	}
}
