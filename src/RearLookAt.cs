/*
 * Each frame, turns its object to face away from target, using local positions.
 */
using UnityEngine;

public class RearLookAt : MonoBehaviour
{
	public Transform target;
	void Update ()
	{
		Vector3 targetDir = transform.localPosition - target.localPosition;
		Quaternion desiredRotation = Quaternion.LookRotation(targetDir);
		transform.localRotation = desiredRotation;
	}
}
