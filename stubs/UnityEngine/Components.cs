// A stand-in for the Unity engine: the components and assets that the game's scripts use, with
// only the members they call. What Unity's physics would compute (a body's velocity, a wheel's
// rpm) is a plain value that the host sets.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass;
		public float angularDrag;
	}

	public class Collider : Component
	{
	}

	public struct JointSpring
	{
		public float spring, damper;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip, asymptoteSlip, asymptoteValue, stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance, mass, motorTorque, brakeTorque, steerAngle, rpm;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;

		/// <summary>
		/// A hit on the ground plane y = 0 below the wheel, while the wheel is within its radius plus
		/// suspensionDistance of it.
		/// </summary>
		public bool GetGroundHit (out WheelHit hit)
		{
			Vector3 p = transform.position;
			hit = new WheelHit();
			hit.point = new Vector3(p.x, 0, p.z);
			return p.y <= radius + suspensionDistance;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}

		public void Pause ()
		{
			isPlaying = false;
		}
	}

	public class Light : Component
	{
		public float intensity;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class Texture2D : Object
	{
	}

	public class GUIText : Component
	{
		public string text = string.Empty;
		public int fontSize;
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;

		public bool HitTest (Vector3 screenPosition)
		{
			return pixelInset.Contains(screenPosition);
		}
	}
}
