// A plain stand-in for the Unity engine, written from the calls of this game's scripts: input, physics, resources, levels, GUI and the frame.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	// what the host set for this frame; the pointer's object and position stay
	public static class Input
	{
		public static Vector3 mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		public static GameObject over;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly bool[] held = new bool[3], pressed = new bool[3];
		public static readonly List<KeyCode> keys = new List<KeyCode>();

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		/// <summary>
		/// Returns the same value as GetAxis here, while Unity's GetAxisRaw skips the smoothing
		/// that GetAxis applies.
		/// </summary>
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonDown(int button) => pressed[button];
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		internal static void Clear()
		{
			axes.Clear();
			keys.Clear();
			Array.Clear(held);
			Array.Clear(pressed);
		}
	}

	public static class Screen
	{
		public const int width = 800, height = 600;
		public static bool fullScreen = true;
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		/// <summary>
		/// Counts from the first use of Time here, not from the player's start as in Unity.
		/// </summary>
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>
		/// Draws nothing here; in Unity it draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	// over box colliders, axis-aligned and centred on their transforms
	public static class Physics
	{
		static IEnumerable<BoxCollider> Boxes() => Object.FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>();

		// the boxes that the ray enters within the distance
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			Vector3 d = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (BoxCollider box in Boxes())
			{
				float enter = float.MinValue, exit = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float low = box.Side(i, -1) - origin[i], high = box.Side(i, 1) - origin[i];
					if (d[i] == 0)
					{
						if (low > 0 || high < 0)
							exit = -1;
					}
					else
					{
						enter = Math.Max(enter, Math.Min(low / d[i], high / d[i]));
						exit = Math.Min(exit, Math.Max(low / d[i], high / d[i]));
					}
				}
				if (enter > 0 && enter <= exit && enter <= distance)
					hits.Add(new RaycastHit { transform = box.transform });
			}
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) => Boxes().Where(box =>
		{
			float gap = 0;
			for (int i = 0; i < 3; i++)
			{
				float outside = Math.Max(Math.Max(box.Side(i, -1) - position[i], position[i] - box.Side(i, 1)), 0);
				gap += outside * outside;
			}
			return gap <= radius * radius;
		}).ToArray<Collider>();
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static Object Load(string path) => prefabs.GetValueOrDefault(path);

		// takes the object out of the scene and keeps it as the prefab of its name
		public static void Register(GameObject prefab)
		{
			prefab.Leave(false);
			prefabs[prefab.name] = prefab;
		}
	}

	public static class Application
	{
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static string loadedLevelName;
		public static bool quit;
		internal static string next;
		public static void LoadLevel(string name) => next = name;
		public static void Quit() => quit = true;
	}

	public class GUIContent
	{
		public static readonly GUIContent none = new GUIContent();
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle();
	}

	// the controls drawn in the last frame stay in drawn; pressed and slide are what the host clicked and dragged
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static readonly List<string> drawn = new List<string>();
		public static string pressed;
		public static float? slide;

		/// <summary>
		/// Draws and records nothing here, so Look's gui line never shows boxes, while Unity draws
		/// the box.
		/// </summary>
		public static void Box(Rect position, GUIContent content) { }
		public static void Label(Rect position, string text) => drawn.Add(text);

		public static bool Button(Rect position, string text)
		{
			drawn.Add("[" + text + "]");
			// True only when the host's press command named this caption, not on a real click as
			// in Unity.
			return text == pressed;
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			if (slide != null)
				value = Math.Clamp(slide.Value, leftValue, rightValue - size);
			drawn.Add("slider " + value);
			return value;
		}
	}

	// runs the player's frames
	public static class Engine
	{
		public static void Frame()
		{
			GUI.drawn.Clear();
			List<MonoBehaviour> fresh;
			while ((fresh = Scripts().FindAll(b => !b.started)).Count > 0)
				foreach (MonoBehaviour b in fresh)
				{
					b.started = true;
					Call(b, "Start");
				}
			GameObject over = Input.over;
			if (over && Input.GetMouseButtonDown(0))
				Send(over, "OnMouseDown");
			if (over)
				Send(over, "OnMouseOver");
			Broadcast("Update");
			Broadcast("OnGUI");
			Input.Clear();
			GUI.pressed = null;
			GUI.slide = null;
			Load();
		}

		// the level asked for by Application.LoadLevel replaces all that DontDestroyOnLoad did not keep
		public static void Load()
		{
			if (Application.next == null)
				return;
			foreach (GameObject g in GameObject.scene.ToArray())
				if (!g.transform.parent && !g.kept)
					Object.Destroy(g);
			Application.loadedLevelName = Application.next;
			Application.next = null;
			Application.levels[Application.loadedLevelName]();
		}

		static List<MonoBehaviour> Scripts() => Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().Where(b => b.enabled).ToList();

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Scripts())
				if (b.started)
					Call(b, message);
		}

		static void Send(GameObject target, string message)
		{
			foreach (Component c in target.components.ToArray())
				Call(c, message);
		}

		// a script's message, private or public, called by name; what it throws is printed and the frame goes on
		internal static void Call(Component c, string message)
		{
			MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				if (c && method != null)
					method.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}
	}
}
