// Plays the Unity player's part: builds the levels and prefabs (placeholder art) that the scenes and Resources held,
// runs a frame for each typed command and prints a text view of the screen.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for the Unity player. Start builds the prefabs and registers them with Resources,
/// which takes them out of the scene. It then fills Application.levels with actions that build each
/// level and loads the menu at once. Main passes each console line to Run, which sets the Input or
/// GUI state the line names and steps Engine.Frame, whose end clears most of that state. Look reads
/// the scene back by object names and prints it.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Start();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
			Run(line);
		if (Application.quit)
			Console.WriteLine("Application.Quit: the player ends");
	}

	public static void Start()
	{
		// Squares are 10 by 10, and their renderer starts at alpha .3, so Look counts a square as
		// selected only when that alpha is exactly 1.
		GameObject square = Make("GridBox", "Grid", typeof(GridClick), typeof(BoxCollider));
		square.GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
		Child(square, "default", typeof(Renderer)).renderer.material.color = new Color(1, 1, 1, .3f);
		GameObject vortex = Make("TimeCircle", "Vortex", typeof(TimeCircleVortex));
		Child(vortex, "default", typeof(Renderer));
		foreach (GameObject prefab in new[] { square, ShipPrefab("RedShip", 1), ShipPrefab("YellowShip", 2), vortex,
			Make("Line", null, typeof(LineRenderer)), Make("Laser", "Laser", typeof(Laser), typeof(LineRenderer)) })
			Resources.Register(prefab);

		Application.levels["menu"] = Menu;
		Application.levels["main"] = Board;
		Application.levels["help"] = () =>
		{
			Board();
			Make("HalpText", null, typeof(HalpText));
			foreach (string help in new[] { "Left click: select a square", "Right click: move or attack", "Middle drag: turn the camera", "Esc: menu" })
				Text(Make(help, "Gui", typeof(GUIText)));
		};
		// LoadLevel only records the name, so Engine.Load builds the menu now and the first
		// command already finds its objects.
		Application.LoadLevel("menu");
		Engine.Load();
	}

	static GameObject ShipPrefab(string name, int team)
	{
		GameObject ship = Make(name, null, typeof(Ship));
		ship.GetComponent<Ship>().team = team;
		foreach (string part in new[] { "cube2_default", "cube2_copy3_default", "cube2_copy4_default" })
			Child(ship, part, typeof(Renderer));
		return ship;
	}

	static void Menu()
	{
		Make("Main Camera", null, typeof(CameraScript)).transform.position = new Vector3(0, 0, -2);
		Make("Music", null, typeof(Music));
		Make("New Game", null, typeof(NewGame), typeof(BoxCollider));
		Make("Help", null, typeof(Help), typeof(BoxCollider));
		Make("Quit", null, typeof(Quit), typeof(BoxCollider));
	}

	static void Board()
	{
		Make("Directional light", null, typeof(Light)).light.intensity = .5f;
		GameObject theta = Make("Camera", null, typeof(CamThetaScript));
		GameObject phi = Child(theta, "Camera Tilt", typeof(CamPhiScript));
		Child(phi, "Main Camera", typeof(CamZoom)).transform.localPosition = new Vector3(0, 0, -100);
		phi.transform.Rotate(new Vector3(60, 0, 0));
		// Theta is moved to (75,0,75), the middle of the 0 to 150 span of Look's map, only after
		// its children are attached. Child keeps world positions, so moving theta earlier would
		// have given phi a local offset of (-75,0,-75).
		theta.transform.position = new Vector3(75, 0, 75);
		Make("Grid", null, typeof(Grid), typeof(Gridfade), typeof(Renderer));
		Make("Gooey", null, typeof(Gooey));
		GameObject esc = Make("EscMenu", null, typeof(EscMenu));
		Text(Child(esc, "New Game", typeof(NewGame), typeof(GUIText)));
		Text(Child(esc, "Quit", typeof(Quit), typeof(GUIText)));
		Make("Music", null, typeof(Music));
	}

	/// <summary>
	/// Components are added in the order given, and each one's Awake runs as it is added, so an
	/// Awake sees only the components before it.
	/// </summary>
	static GameObject Make(string name, string tag, params Type[] components)
	{
		GameObject made = new GameObject(name) { tag = tag ?? "Untagged" };
		foreach (Type type in components)
			made.AddComponent(type);
		return made;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject child = Make(name, null, components);
		child.transform.parent = parent.transform;
		return child;
	}

	static void Text(GameObject shown) => shown.guiText.text = shown.name;

	public static void Run(string line)
	{
		// rest is the line after the first word, trimmed, so names may hold spaces: "click New
		// Game" gives "New Game".
		string[] word = line.Split(' ');
		string rest = line.Substring(word[0].Length).Trim();
		switch (word[0])
		{
			case "click":
			case "rclick":
				// The button counts as held and pressed for this frame only, but the frame leaves
				// Input.over set, so the object keeps getting OnMouseOver until the next click. A
				// name that is not found, or an object with neither a collider nor an enabled
				// GUIText, leaves nothing under the pointer.
				int button = word[0] == "click" ? 0 : 1;
				Input.held[button] = Input.pressed[button] = true;
				GameObject target = GameObject.Find(rest);
				Input.over = target && (target.GetComponent<Collider>() || target.guiText && target.guiText.enabled) ? target : null;
				break;
			case "press":
				GUI.pressed = rest;
				break;
			case "slide":
				GUI.slide = float.Parse(rest);
				break;
			case "key":
				Input.keys.Add(Enum.Parse<KeyCode>(rest));
				break;
			case "axis":
				// The name is everything up to the last space: "axis Mouse ScrollWheel 0.5" sets
				// Mouse ScrollWheel to 0.5, and with no space Substring throws.
				Input.axes[rest.Substring(0, rest.LastIndexOf(' '))] = float.Parse(word[^1]);
				break;
			case "drag":
				Input.held[int.Parse(word[1])] = true;
				Input.axes["Mouse X"] = float.Parse(word[2]);
				Input.axes["Mouse Y"] = float.Parse(word[3]);
				break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
				break;
			case "wait":
				// Together with the frame after the switch this makes N frames: wait 3 runs two
				// here and one below, and wait 0 or 1 still runs one.
				for (int i = 1; i < int.Parse(word[1]); i++)
					Engine.Frame();
				break;
			case "look":
				Engine.Frame();
				Console.Write(Look());
				return;
			default:
				Console.WriteLine("commands: click [NAME], rclick NAME, press CAPTION, slide N, key NAME, axis NAME VALUE, drag BUTTON DX DY, mouse X Y, wait N, look");
				return;
		}
		Engine.Frame();
	}

	public static string Look()
	{
		StringBuilder view = new StringBuilder("level " + Application.loadedLevelName + "\n");
		GameObject light = GameObject.Find("Directional light"), grid = GameObject.Find("Grid");
		Transform cam = GameObject.Find("Main Camera").transform;
		if (light)
			view.AppendLine("light " + light.light.intensity);
		if (grid)
			view.AppendLine("grid alpha " + grid.renderer.material.color.a);
		view.AppendLine("camera at " + cam.position + " facing " + cam.TransformDirection(Vector3.forward));
		view.AppendLine("gui: " + string.Join("  ", GUI.drawn));
		foreach (GUIText text in Object.FindObjectsOfType(typeof(GUIText)))
			if (text.enabled)
				view.AppendLine("text: " + text.text);
		view.AppendLine("objects: " + string.Join(", ", Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
			.Where(t => !t.parent && !t.GetComponent<GridClick>() && !t.GetComponent<Ship>()).Select(t => t.name)));
		foreach (LineRenderer line in Object.FindObjectsOfType(typeof(LineRenderer)))
			view.AppendLine(line.name + ": " + line.positions[0] + " to " + line.positions[1] + " " + line.colors[0]);
		if (!GameObject.Find("grid[0,0]"))
			return view.ToString();

		string[,] cells = new string[16, 16];
		// A cell is world x and z divided by 10, rounded, so a ship at (37,0,52) lands in (4,5).
		// Signs add up, so RedShip(Clone) and a vortex on one square give R@, and a spot that
		// rounds outside 0 to 15 throws.
		void Mark(Transform at, string sign) => cells[(int)Math.Round(at.position.x / 10), (int)Math.Round(at.position.z / 10)] += sign;
		foreach (Ship ship in Object.FindObjectsOfType(typeof(Ship)))
			if (ship.transform.FindChild("cube2_default").renderer.enabled)
				Mark(ship.transform, ship.name.Substring(0, 1));
		foreach (TimeCircleVortex vortex in Object.FindObjectsOfType(typeof(TimeCircleVortex)))
			if (vortex.transform.FindChild("default").renderer.enabled)
				Mark(vortex.transform, "@");
		// Rows run from z cell 15 down so that larger z prints higher; each cell is padded to four
		// characters, with * added for a selected square.
		for (int y = 15; y >= 0; y--)
		{
			for (int x = 0; x < 16; x++)
			{
				bool selected = GameObject.Find("grid[" + x + "," + y + "]").transform.Find("default").renderer.material.color.a == 1;
				view.Append(((cells[x, y] ?? ".") + (selected ? "*" : "")).PadRight(4));
			}
			view.AppendLine();
		}
		return view.ToString();
	}
}
