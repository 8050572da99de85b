// Stand-in for the Unity engine (UnityEngine): only the members the project calls, plus Engine.RunFrame,
// by which the host runs one frame (Awake on add, Start before the first Update, tweens, Destroy, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// A component's name is its own field, null unless set, unlike Unity, where it is the name
		/// of its GameObject.
		/// </summary>
		public string name;
		internal bool destroyed;
		static List<GameObject> toDestroy = new List<GameObject>();

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Casts to GameObject, so destroying a component throws here, unlike Unity, which removes
		/// just that component.
		/// </summary>
		public static void Destroy(Object o) => toDestroy.Add((GameObject)o);

		internal static void DestroyPending()
		{
			foreach (GameObject o in toDestroy.ToList())
				o.End();
			toDestroy.Clear();
		}

		// Copies the object and its children into the scene; fields that point inside the original point inside the copy.
		public static GameObject Instantiate(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = original.Copy(null, map);
			foreach (Component c in map.Values.OfType<Component>())
			{
				foreach (FieldInfo f in c.GetType().GetFields())
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object n))
						f.SetValue(c, n);
			}
			foreach (Component c in map.Values.OfType<Component>())
				Engine.Call(c, "Awake");
			return copy;
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool live;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool live)
		{
			this.name = name;
			this.live = live;
			transform = AddComponent<Transform>();
			if (live)
				SceneManager.objects.Add(this);
		}

		public GameObject gameObject => this;
		public static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(o => o.name == name);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (live)
				Engine.Call(c, "Awake");
			return c;
		}

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Skip(1))
			{
				Component n = c.Clone();
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in transform)
				child.gameObject.Copy(copy.transform, map);
			return copy;
		}

		internal void End()
		{
			foreach (Transform child in transform.children.ToList())
				child.gameObject.End();
			transform.SetParent(null);
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			SceneManager.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Clone() => (Component)MemberwiseClone();

		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform)
				if (found == null)
					found = child.GetComponentInChildren<T>();
			return found;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Animator : Behaviour
	{
	}

	public class Transform : Component, IEnumerable
	{
		public Transform parent { get; private set; }
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation;

		public Vector3 position
		{
			// World position is only the sum of the local positions up the parent chain; unlike
			// Unity, rotation and scale are ignored.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public IEnumerator GetEnumerator() => children.GetEnumerator();

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
			if (worldPositionStays)
				position = world;
		}

		public void SetSiblingIndex(int index)
		{
			parent.children.Remove(this);
			parent.children.Insert(index, this);
		}
	}

	public class Sprite : Object
	{
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public enum KeyCode
	{
		None,
		Escape,
	}

	public static class Input
	{
		public static KeyCode keyDown; // set by the host for one frame
		public static bool GetKeyDown(KeyCode key) => keyDown == key;
	}

	public class HideInInspector : Attribute
	{
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(GameObject));

		// A sprite where src/Resources/<path>.png was copied beside the build; else the prefab of the game class the path names.
		public static Object Load(string path, Type type)
		{
			if (type == typeof(Sprite))
				return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Sprite { name = path } : null;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			// First throws when no type matches the path, unlike Unity's Resources.Load, which
			// returns null for a missing resource.
			Type kind = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
			GameObject prefab = new GameObject(name, false);
			Component c = prefab.AddComponent(kind);
			foreach (FieldInfo f in kind.GetFields().Where(f => f.FieldType == typeof(Image) || f.FieldType == typeof(Text)))
			{
				GameObject child = new GameObject(f.Name, false);
				child.transform.SetParent(prefab.transform, false);
				f.SetValue(c, child.AddComponent(f.FieldType));
			}
			return prefab;
		}
	}

	public static class Engine
	{
		internal static void Call(Component c, string method) => c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
		static List<MonoBehaviour> Behaviours() => SceneManager.objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

		// Runs one frame; true while a tween plays or a behaviour has not started.
		public static bool RunFrame(float deltaTime)
		{
			List<MonoBehaviour> behaviours = Behaviours();
			// Calls Start on disabled behaviours as well, unlike Unity, which waits until a
			// behaviour is enabled.
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b.enabled))
				Call(b, "Update");
			Input.keyDown = KeyCode.None;
			DOTween.Advance(deltaTime);
			Object.DestroyPending();
			SceneManager.LoadPending();
			return DOTween.TotalPlayingTweens() > 0 || Behaviours().Any(b => !b.started);
		}
	}
}
