// A stand-in for the Unity engine (Unity 4's shapes): objects, components and behaviours, with
// only the members that the game's scripts call. No physics and no drawing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool (Object obj)
		{
			return obj != null && !obj.destroyed;
		}

		/// <summary>
		/// Destruction happens at once here: the object is flagged and removed from the scene, or
		/// from its GameObject, straight away, and child GameObjects stay in the scene. Unity
		/// delays destruction until the end of the frame and destroys the children as well.
		/// </summary>
		public static void Destroy (Object obj)
		{
			obj.destroyed = true;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Component c in go.components)
					c.destroyed = true;
				Engine.scene.Remove(go);
			}
			else
				((Component)obj).gameObject.components.Remove((Component)obj);
		}

		/// <summary>
		/// A copy of a GameObject with copies of its components, standing at position.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				// Components are shallow copies, so their reference fields still point at the
				// original's objects, and child GameObjects are not copied. Unity copies the whole
				// hierarchy and points references inside it at the copies.
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public bool active = true;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent (Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public Component[] GetComponents (Type type)
		{
			return components.Where(c => type.IsInstanceOfType(c)).ToArray();
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent (Type type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>
		/// Calls methodName once, when time seconds of scaled game time have passed.
		/// </summary>
		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time });
		}

		public bool IsInvoking (string methodName)
		{
			return Engine.invokes.Exists(i => i.target == this && i.method == methodName);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		Vector3 localEuler;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// Setting the parent keeps the world position and angles, as in Unity.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Vector3 e = eulerAngles;
				parentTransform = value;
				position = p;
				eulerAngles = e;
			}
		}

		// Children stand at the parent's position plus their own; rotations are plain Euler
		// angles that add up, since the game never combines them otherwise.
		public Vector3 position
		{
			get { return parent ? parent.position + localPosition : localPosition; }
			set { localPosition = parent ? value - parent.position : value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localEuler; }
			set { localEuler = Quaternion.Euler(value.x, value.y, value.z).eulerAngles; }
		}

		public Vector3 eulerAngles
		{
			get { return parent ? Quaternion.Euler(parent.eulerAngles + localEuler).eulerAngles : localEuler; }
			set { localEulerAngles = parent ? value - parent.eulerAngles : value; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(localEuler); }
			set { localEulerAngles = value.eulerAngles; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parent ? parent.lossyScale : new Vector3(1, 1, 1);
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
