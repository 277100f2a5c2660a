// A stand-in for the Unity engine: the frame loop, time, input, the GUI and the engine's static
// services, with only the members that the game's scripts call. Engine is the stand-in's own
// host side, not Unity's API: the host builds scenes into Engine.scene and runs them through
// Engine.Frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		public static List<GameObject> scene = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();

		/// <summary>
		/// One frame in Unity's order: Start once on each new behaviour, then FixedUpdate (while
		/// timeScale is above 0), Update, what Invoke made due, and OnGUI, on every live behaviour.
		/// </summary>
		public static void Frame ()
		{
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live.Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			if (Time.timeScale > 0)
				live.ForEach(b => Send(b, "FixedUpdate"));
			live.ForEach(b => Send(b, "Update"));
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time + 0.0001f).ToList())
			{
				invokes.Remove(i);
				Send(i.target, i.method);
			}
			GUI.drawn.Clear();
			live.ForEach(b => Send(b, "OnGUI"));
			Application.isPlaying = true;
			Input.keysDown.Clear();
			GUI.click = null;
			for (int t = 0; t < Input.touchList.Count; t++)
				Input.touchList[t] = new Touch { position = Input.touchList[t].position, phase = TouchPhase.Stationary };
		}

		public static List<MonoBehaviour> Behaviours ()
		{
			return scene.Where(go => go.active).SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
		}

		/// <summary>
		/// Calls a behaviour's message method, as Unity does, if it has one and is still live. An
		/// exception is printed and the game goes on.
		/// </summary>
		public static void Send (MonoBehaviour target, string method, params object[] args)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || !target)
				return;
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}

		/// <summary>
		/// Destroys the scene before the next one is built; statics keep their values.
		/// </summary>
		public static void Clear ()
		{
			foreach (GameObject go in scene.ToList())
				Object.Destroy(go);
			invokes.Clear();
			GUI.drawn.Clear();
			Time.timeSinceLevelLoad = 0;
			Application.levelToLoad = -1;
		}
	}

	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static float deltaTime, time, timeSinceLevelLoad;
	}

	public static class Application
	{
		public static bool isPlaying;
		/// <summary>
		/// The scene that LoadLevel asked for, for the host to load after the frame; -1 for none.
		/// </summary>
		public static int levelToLoad = -1;

		public static void LoadLevel (int index)
		{
			levelToLoad = index;
		}
	}

	public enum TouchPhase
	{
		Began,
		Stationary
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Escape
	}

	/// <summary>
	/// Answers what the host set for the current frame.
	/// </summary>
	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> keysDown = new HashSet<string>();
		public static List<Touch> touchList = new List<Touch>();
		public static Vector3 acceleration;

		public static Touch[] touches { get { return touchList.ToArray(); } }

		public static float GetAxis (string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetButton (string buttonName)
		{
			return GetAxis(buttonName) != 0;
		}

		public static bool GetKeyDown (string name)
		{
			return keysDown.Contains(name);
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return GetKeyDown(key.ToString().ToLower());
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public int fontSize;
	}

	/// <summary>
	/// Records each control drawn in the frame; a button is clicked when the host's click of the
	/// frame falls inside it.
	/// </summary>
	public static class GUI
	{
		public static List<string> drawn = new List<string>();
		public static Vector2? click;

		static void Draw (string kind, Rect r, string text)
		{
			drawn.Add(string.Format("{0} {1} {2} {3} {4} {5}", kind, (int)r.x, (int)r.y, (int)r.width, (int)r.height, text).TrimEnd());
		}

		public static void Box (Rect position, string text)
		{
			Draw("box", position, text);
		}

		public static bool Button (Rect position, string text, GUIStyle style)
		{
			Draw("button", position, text);
			return click.HasValue && position.Contains(click.Value);
		}

		public static string TextField (Rect position, string text, GUIStyle style)
		{
			Draw("textfield", position, text);
			return text;
		}
	}

	public static class Gizmos
	{
		public static Matrix4x4 matrix;
		public static Color color;

		public static void DrawCube (Vector3 center, Vector3 size)
		{
			Console.WriteLine("Gizmos.DrawCube " + center + " " + size + " at " + matrix.position);
		}

		public static void DrawSphere (Vector3 center, float radius)
		{
			Console.WriteLine("Gizmos.DrawSphere " + center + " " + radius + " at " + matrix.position);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range (int min, int max)
		{
			return random.Next(min, max);
		}
	}

	/// <summary>
	/// Stores values; Save writes them to PlayerPrefs.txt in the working folder.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static void SetInt (string key, int value)
		{
			values[key] = value;
		}

		public static void Save ()
		{
			File.WriteAllLines("PlayerPrefs.txt", values.Select(v => v.Key + "=" + v.Value));
		}
	}

	/// <summary>
	/// Unity's Android bridge, used only to reach the ad network, which is not rebuilt: GetStatic
	/// returns an object standing for that field, and Call prints the call on one line.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		string className;

		public AndroidJavaObject (string className, params object[] args)
		{
			this.className = className;
		}

		public FieldType GetStatic<FieldType> (string fieldName)
		{
			return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
		}

		public void Call (string methodName, params object[] args)
		{
			Console.WriteLine(className + " " + methodName + " " + string.Join(" ", args));
		}

		public void Dispose ()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base(className)
		{
		}
	}
}
