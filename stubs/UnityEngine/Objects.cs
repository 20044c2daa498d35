// A plain stand-in for the Unity engine, written from the calls of this game's scripts: the scene's objects and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Alive(Object o) => !(o is null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Takes only a GameObject here, while Unity can also instantiate a component or another
		/// object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in copy.GetComponentsInChildren())
				Engine.Call(c, "Awake");
			return copy;
		}

		/// <summary>
		/// Acts at once here, while Unity destroys at the end of the frame; a component passed in
		/// is ignored, where Unity removes it from its object.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject g)
			{
				g.transform.p?.kids.Remove(g.transform);
				g.Leave(true);
			}
		}

		/// <summary>
		/// Needs a GameObject here, while Unity also accepts a component and keeps that component's
		/// object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

		public static Object[] FindObjectsOfType(Type type) => GameObject.scene.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Add(new Transform());
			scene.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public Renderer renderer => GetComponent<Renderer>();
		public Light light => GetComponent<Light>();
		public GUIText guiText => GetComponent<GUIText>();
		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = Add((Component)Activator.CreateInstance(type));
			Engine.Call(c, "Awake");
			return c;
		}

		public static GameObject Find(string name) => scene.Find(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(g => g.tag == tag).ToArray();

		Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		internal IEnumerable<Component> GetComponentsInChildren() => components.Concat(transform.kids.SelectMany(t => t.gameObject.GetComponentsInChildren()));

		// leaves the scene with its children: destroyed, or kept aside as a prefab
		internal void Leave(bool destroy)
		{
			scene.Remove(this);
			destroyed = destroy;
			components.ForEach(c => c.destroyed = destroy);
			foreach (Transform t in transform)
				t.gameObject.Leave(destroy);
		}

		// a copy as Instantiate makes it: public fields copied, private ones fresh, each renderer with its own material
		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(parent ? name : name + "(Clone)") { tag = tag };
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.p = parent;
			parent?.kids.Add(copy.transform);
			foreach (Component c in components.Skip(1))
			{
				Component made = copy.Add((Component)Activator.CreateInstance(c.GetType()));
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object value = f.GetValue(c);
					f.SetValue(made, value is Array a ? a.Clone() : value is Material m ? new Material { color = m.color } : value);
				}
			}
			foreach (Transform t in transform)
				t.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Renderer renderer => gameObject.renderer;
		public Light light => gameObject.light;
		public GUIText guiText => gameObject.guiText;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>
		/// Positions here take no scale into account, since this Transform has none, unlike
		/// Unity's.
		/// </summary>
		public Vector3 position
		{
			get => p ? p.position + p.rotation * localPosition : localPosition;
			set => localPosition = p ? Quaternion.Inverse(p.rotation) * (value - p.position) : value;
		}

		public Quaternion rotation
		{
			get => p ? p.rotation * localRotation : localRotation;
			set => localRotation = p ? Quaternion.Inverse(p.rotation) * value : value;
		}

		public Transform parent
		{
			get => p;
			set
			{
				Vector3 at = position;
				Quaternion turned = rotation;
				p?.kids.Remove(this);
				p = value;
				p?.kids.Add(this);
				position = at;
				rotation = turned;
			}
		}

		public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		/// <summary>
		/// Searches direct children only, while Unity's Find also follows paths such as a/b.
		/// </summary>
		public Transform Find(string name) => kids.Find(t => t.name == name);
		public Transform FindChild(string name) => Find(name);
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public Color[] colors = { new Color(1, 1, 1, 1), new Color(1, 1, 1, 1) };
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetColors(Color start, Color end) => colors = new[] { start, end };
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal float Side(int axis, int sign) => transform.position[axis] + sign * size[axis] / 2;
	}

	public class Texture2D : Object
	{
		readonly Color[,] pixels;
		public Texture2D(int width, int height) => pixels = new Color[width, height];
		public void SetPixel(int x, int y, Color color) => pixels[x, y] = color;
		/// <summary>
		/// Does nothing here, while in Unity Apply uploads the set pixels to the graphics card.
		/// </summary>
		public void Apply() { }
	}
}
