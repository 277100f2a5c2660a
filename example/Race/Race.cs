// The host's part, played in place of Unity: builds each level's scene from the game's classes,
// wired as Unity's inspector would, runs its frames through the stand-in's frame step and takes
// the player's input as commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Race keeps no instance state: the scene, input and time all live in the Engine, Input and Time
/// statics, so one Race object serves every level it loads.
/// </summary>
public class Race
{
	/// <summary>
	/// buttonNames[i] pairs with buttonRects[i] by index, so both arrays must keep the same length
	/// and order; touch and untouch press a button at its rect's centre, e.g. accel at (700, 20,
	/// 90, 90) is pressed at (745, 65).
	/// </summary>
	static readonly string[] buttonNames = { "go", "switch", "accel", "reverse", "left", "right", "pause" };
	static readonly Rect[] buttonRects = { new Rect(350, 200, 100, 80), new Rect(10, 400, 80, 60), new Rect(700, 20, 90, 90), new Rect(600, 20, 90, 90), new Rect(10, 20, 90, 90), new Rect(110, 20, 90, 90), new Rect(740, 420, 50, 50) };

	public static void Main (string[] args)
	{
		Race race = new Race();
		// The first argument picks the starting level and defaults to 1; a non-numeric argument
		// makes int.Parse throw before any scene is built.
		race.Load(args.Length > 0 ? int.Parse(args[0]) : 1);
		string line;
		// Each line of standard input is one command, and the loop ends when input ends.
		while((line = Console.ReadLine()) != null)
			race.Run(line);
	}

	/// <summary>
	/// Destroys the scene and builds scene level; scene 0, the main menu, is left empty.
	/// </summary>
	public void Load (int level)
	{
		// Clear also resets Application.levelToLoad to -1, so Frames does not load the same level
		// again on the next frame.
		Engine.Clear();
		Console.WriteLine("level " + level);
		// Level 0 and below print their header but build nothing, so later object commands find no
		// objects.
		if(level < 1)
			return;
		Dictionary<string, Button> buttons = new Dictionary<string, Button>();
		for(int i = 0; i < buttonNames.Length; i++)
		{
			// Each button is its own GameObject named after its command word, which is how Find
			// and Centre reach it.
			buttons[buttonNames[i]] = new GameObject(buttonNames[i]).AddComponent<Button>();
			buttons[buttonNames[i]].gameObject.AddComponent<GUITexture>().pixelInset = buttonRects[i];
		}
		GameObject smoke = new GameObject("Smoke");
		smoke.AddComponent<ParticleEmitter>();
		// Level 2 starts at x = 740; every other level starts on the z axis, at -25 for level 1
		// and -45 for level 3 and above.
		Vector3 spawn = level == 2 ? new Vector3(740, 0, 0) : new Vector3(0, 0, level == 1 ? -25 : -45);
		MotorControl player = Bike("Motorcycle", spawn, smoke);
		player.AccelButton = buttons["accel"];
		player.ReverseButton = buttons["reverse"];
		player.LeftButton = buttons["left"];
		player.RightButton = buttons["right"];
		// Four bots in a two-by-two grid behind the spawn: i = 0 at (-1, 0, -2), i = 1 at (1, 0,
		// -2), i = 2 at (-1, 0, -4), i = 3 at (1, 0, -4).
		for(int i = 0; i < 4; i++)
			Bike("Bot", spawn + new Vector3(i % 2 == 0 ? -1 : 1, 0, i < 2 ? -2 : -4), smoke);
		// The camera sits 1 up on the player and its target 5 ahead; RearLookAt looks along camera
		// minus target, (0, 0, -5), so the camera faces backwards.
		Child(player.transform, "RearCamera", new Vector3(0, 1, 0)).AddComponent<RearLookAt>().target = Child(player.transform, "RearTarget", new Vector3(0, 1, 5)).transform;

		// Only the countdown gets buttons here; the other Text scripts get just their GUIText and
		// placeholder assets from Wire.
		Text countdown = Wire(new GameObject("Countdown").AddComponent<Text>());
		countdown.go = buttons["go"];
		countdown.switchC = buttons["switch"];
		Wire(new GameObject("Clock").AddComponent<Text2>());
		Wire(new GameObject("Result").AddComponent<Text3>());
		Wire(new GameObject("Place").AddComponent<Text4>());
		Wire(new GameObject("Speed").AddComponent<Text5>());

		Pause pause = Wire(new GameObject("Pause").AddComponent<Pause>());
		pause.PauseButton = buttons["pause"];
		foreach(string music in new[] { "MusicOne", "MusicTwo", "MusicThree", "MusicFour", "MusicFive", "MusicSix" })
		{
			GameObject source = new GameObject(music);
			source.AddComponent<AudioSource>().clip = new AudioClip();
			// The six music fields are found by name, so a renamed field makes GetField return
			// null and SetValue throw.
			typeof(Pause).GetField(music).SetValue(pause, source);
		}
		// Only the first track starts; Pause later pauses and plays all six together.
		pause.MusicOne.audio.Play();
	}

	/// <summary>
	/// All bikes share the one smoke emitter as their brake particle.
	/// </summary>
	static MotorControl Bike (string name, Vector3 position, GameObject smoke)
	{
		GameObject bike = new GameObject(name);
		bike.transform.position = position;
		bike.AddComponent<Rigidbody>();
		bike.AddComponent<AudioSource>();
		// Wire runs before the child transforms are assigned and only fills Texture2D and
		// AudioClip fields, so it never overwrites these.
		MotorControl motor = Wire(bike.AddComponent<MotorControl>());
		motor.wheelDrive = JWheelDrive.Back;
		motor.axleFront = Child(bike.transform, "AxleFront", new Vector3(0, 0.5f, 1)).transform;
		// Each wheel sits at its axle's origin, so its world position is the axle's.
		motor.wheelFront = Child(motor.axleFront, "WheelFront", Vector3.zero).transform;
		motor.axlelBack = Child(bike.transform, "AxleBack", new Vector3(0, 0.5f, -1)).transform;
		motor.wheelBack = Child(motor.axlelBack, "WheelBack", Vector3.zero).transform;
		motor.bikeSteer = Child(bike.transform, "Handlebar", new Vector3(0, 1, 0.8f)).transform;
		motor.brakeLights = new[] { Child(bike.transform, "BrakeLight", new Vector3(0, 0.8f, -1.2f)).AddComponent<Light>() };
		motor.switchGear = Child(bike.transform, "Gear", Vector3.zero).AddComponent<AudioSource>();
		motor.brakeParticle = smoke;
		return motor;
	}

	static GameObject Child (Transform parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent;
		child.transform.localPosition = localPosition;
		return child;
	}

	/// <summary>
	/// Gives a script its GUIText, when it draws one, and a blank placeholder for each texture and
	/// clip.
	/// </summary>
	static T Wire<T> (T script) where T : MonoBehaviour
	{
		// Matched by type-name prefix: Text and Text2 to Text5 get a GUIText, while Pause and
		// MotorControl do not.
		if(script.GetType().Name.StartsWith("Text"))
			script.gameObject.AddComponent<GUIText>();
		// Fields come from the type argument T; each call here passes the concrete script type, so
		// that is the script's own type.
		foreach(FieldInfo field in typeof(T).GetFields())
		{
			if(field.FieldType == typeof(Texture2D))
				field.SetValue(script, new Texture2D());
			if(field.FieldType == typeof(AudioClip))
				field.SetValue(script, new AudioClip());
		}
		return script;
	}

	/// <summary>
	/// An object by name; Bot, Bot2, Bot3 and Bot4 are the bots in order.
	/// </summary>
	public GameObject Find (string name)
	{
		int index = 0;
		// Bot2 gives index 1, the second object named Bot; a plain Bot keeps index 0, and Bot0
		// gives -1 and so returns null.
		if(name.StartsWith("Bot") && name.Length == 4)
		{
			index = name[3] - '1';
			name = "Bot";
		}
		// Matching is by name only, so inactive objects are found too, and asking past the last
		// match returns null.
		List<GameObject> found = Engine.scene.FindAll(go => go.name == name);
		return index >= 0 && index < found.Count ? found[index] : null;
	}

	/// <summary>
	/// Runs count frames, then prints every non-empty GUIText and the controls drawn in the last
	/// frame.
	/// </summary>
	public void Frames (int count)
	{
		for(int i = 0; i < count; i++)
		{
			Engine.Frame();
			// LoadLevel only records the index; loading here, after the frame, keeps the scene
			// from being destroyed while behaviours are still being called. When the last frame
			// loads a level, Clear has already emptied GUI.drawn.
			if(Application.levelToLoad >= 0)
				Load(Application.levelToLoad);
		}
		foreach(GameObject go in Engine.scene.ToList())
		{
			GUIText text = go.GetComponent<GUIText>();
			if(text && text.text != string.Empty)
				Console.WriteLine(go.name + ": " + text.text);
		}
		GUI.drawn.ForEach(Console.WriteLine);
	}

	public void Run (string line)
	{
		// Words are split on single spaces, so two spaces in a row give an empty word, which the
		// parsers then reject.
		string[] word = line.Trim().Split(' ');
		if(word[0] == string.Empty || word[0].StartsWith("#"))
			return;
		// Any failure, such as a missing word, an unknown button or an unparsable number, is
		// printed and the input loop goes on.
		try
		{
			Command(word, line.Trim());
		}
		catch(Exception e)
		{
			Console.WriteLine("cannot run '" + line.Trim() + "': " + e.Message);
		}
	}

	void Command (string[] word, string line)
	{
		// The input commands only change the Input and GUI statics; they take effect on the next
		// frames command.
		switch(word[0])
		{
			case "frames":
				Frames(int.Parse(word[1]));
				return;
			case "touch":
				// The touch stays Began for one frame and Engine.Frame then makes it Stationary,
				// so IsDownPressed sees it once and IsPressed sees it until untouch.
				Input.touchList.Add(new Touch { position = Centre(word[1]), phase = TouchPhase.Began });
				return;
			case "untouch":
				Vector2 centre = Centre(word[1]);
				// This removes every touch at that centre, matched by exact coordinates.
				Input.touchList.RemoveAll(t => t.position.x == centre.x && t.position.y == centre.y);
				return;
			case "key":
				// The key name is the rest of the line, lowercased, so "key Escape" matches
				// GetKeyDown(KeyCode.Escape); Engine.Frame clears it after one frame.
				Input.keysDown.Add(line.Substring(4).Trim().ToLower());
				return;
			case "axis":
				Input.axes[word[1]] = Number(word[2]);
				return;
			case "tilt":
				Input.acceleration = new Vector3(Number(word[1]), 0, 0);
				return;
			case "click":
				// The click lasts one frame, during which any GUI.Button whose rect contains it
				// returns true.
				GUI.click = new Vector2(Number(word[1]), Number(word[2]));
				return;
			case "gizmos":
				Engine.Behaviours().ForEach(b => Engine.Send(b, "OnDrawGizmos"));
				return;
		}
		GameObject target = word.Length > 1 ? Find(word[1]) : null;
		if(!new[] { "enter", "place", "speed", "set", "show" }.Contains(word[0]))
			Console.WriteLine("unknown command: " + word[0]);
		else if(target == null)
			Console.WriteLine("no object: " + word[1]);
		else if(word[0] == "enter")
		{
			// The trigger object is created at (x, 0, z) and stays in the scene. OnTriggerEnter
			// goes straight to the target's MotorControl, with no collision test.
			GameObject trigger = new GameObject(word[2]);
			trigger.transform.position = new Vector3(Number(word[3]), 0, Number(word[4]));
			Collider collider = trigger.AddComponent<Collider>();
			Engine.Send(target.GetComponent<MotorControl>(), "OnTriggerEnter", collider);
		}
		else if(word[0] == "place")
		{
			target.transform.position = new Vector3(Number(word[2]), Number(word[3]), Number(word[4]));
			// Only the yaw is set, in degrees; pitch and roll become 0.
			target.transform.eulerAngles = new Vector3(0, Number(word[5]), 0);
		}
		else if(word[0] == "speed")
		{
			// What Unity's physics would report: the velocity along the heading, and the wheels' rpm
			float metres = Number(word[2]) / 3.6f;
			// Converts km/h to m/s and degrees to radians: 36 km/h at heading 90 gives a velocity
			// of about (10, 0, 0).
			float heading = target.transform.eulerAngles.y / Mathf.Rad2Deg;
			target.GetComponent<Rigidbody>().velocity = new Vector3((float)Math.Sin(heading), 0, (float)Math.Cos(heading)) * metres;
			// Only WheelColliders on direct children are set; speed over circumference, times 60,
			// gives rpm, so 10 m/s on the default radius of 0.5 is about 191 rpm.
			foreach(WheelCollider wheel in Children(target).Select(go => go.GetComponent<WheelCollider>()).Where(w => w))
				wheel.rpm = metres / (2 * (float)Math.PI * wheel.radius) * 60;
		}
		else if(word[0] == "set")
			Set(target, word[2], word[3]);
		else
			Show(target);
	}

	static IEnumerable<GameObject> Children (GameObject parent)
	{
		// Direct children only, found by scanning the whole scene for a matching parent transform.
		return Engine.scene.Where(go => go.transform.parent == parent.transform).ToList();
	}

	Vector2 Centre (string button)
	{
		// A name with no object makes Find return null, and GetComponent then throws.
		Rect r = Find(button).GetComponent<GUITexture>().pixelInset;
		return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
	}

	static float Number (string text)
	{
		// The invariant culture makes "1.5" parse the same on any system locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Sets a public field of the object's component that has it, as the inspector does.
	/// </summary>
	static void Set (GameObject target, string name, string value)
	{
		// The first component with a public field of that name wins. Static fields count too, so
		// set can change shared state such as Text.countdown.
		foreach(Component c in target.GetComponents(typeof(Component)))
		{
			FieldInfo field = c.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			if(field == null)
				continue;
			// Enums parse by member name; other types go through Convert.ChangeType, so "3" sets
			// an int and "true" sets a bool.
			field.SetValue(c, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value) : Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
			return;
		}
		Console.WriteLine("no field: " + name);
	}

	/// <summary>
	/// Prints the object's place, then the plain public fields and properties of its components
	/// and its children's.
	/// </summary>
	static void Show (GameObject target)
	{
		Console.WriteLine(target.name + " at " + target.transform.position + " turned " + target.transform.eulerAngles);
		foreach(GameObject go in new[] { target }.Concat(Children(target)))
		{
			foreach(Component c in go.GetComponents(typeof(Component)))
			{
				foreach(MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
				{
					// Members declared by Component or Object are skipped, leaving the script's
					// own members.
					if(m.DeclaringType == typeof(Component) || m.DeclaringType == typeof(UnityEngine.Object))
						continue;
					// Only fields and unindexed properties are read. Methods yield null, and only
					// strings, primitives and enums print, so vectors and references are left out.
					object value = m is FieldInfo f ? f.GetValue(c) : m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.GetValue(c) : null;
					if(value != null && (value is string || value.GetType().IsPrimitive || value.GetType().IsEnum))
						Console.WriteLine("  " + go.name + "." + c.GetType().Name + "." + m.Name + " = " + Convert.ToString(value, CultureInfo.InvariantCulture));
				}
			}
		}
	}
}
