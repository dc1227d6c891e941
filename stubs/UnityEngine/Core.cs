// Stand-in for the Unity engine (UnityEngine): objects, components, the script lifecycle and the
// host's frame loop (Host). Not the engine: only what the game, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		public static bool operator ==(Object a, Object b) => !a ? !b : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		/// <summary>
		/// Only a GameObject original is copied here; any other original becomes null and the clone
		/// throws. Unity instead copies a component's whole object and returns the copy of that
		/// component.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
			=> Host.Clone(original as GameObject, position) as T;
		/// <summary>
		/// Destroys at once, unlike Unity, which defers destruction until after the current frame's
		/// update.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject g) Host.Destroy(g);
			else if (o is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
		}
		public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, prefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }
		public GameObject(string name = "GameObject")
		{
			this.name = name;
			// Every object gets a RectTransform, unlike Unity, which gives a plain Transform to
			// objects outside UI.
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			Host.scene.Add(this);
		}
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GameObject gameObject => this;
		public void SetActive(bool value)
		{
			if (active == value) return;
			var tree = Host.Tree(this).Where(g => g.activeInHierarchy == active).ToList();
			active = value;
			foreach (var g in tree) if (value) Host.Wake(g); else Host.Sleep(g);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Host.Wake(this);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		/// <summary>
		/// An undefined tag here simply matches nothing and gives null, unlike Unity, which throws
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.Objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) received |= b.Message(method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name + "!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		internal bool awoken, started, on;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string method, SendMessageOptions options) => gameObject.SendMessage(method, null, options);
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> gameObject.SendMessage(method, value, options);
		/// <summary>A lifecycle or SendMessage call; true when this component has that method.</summary>
		internal virtual bool Message(string method, object value = null) => false;
		/// <summary>Per-frame work of the engine's own components (animation).</summary>
		internal virtual void Tick() { }
		internal virtual void Cloned() { }
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!awoken || !gameObject.activeInHierarchy || on == value) return;
				on = value;
				Message(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		internal override bool Message(string method, object value = null)
		{
			var key = (GetType(), method);
			if (!methods.TryGetValue(key, out var m))
			{
				for (var t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return false;
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			return true;
		}
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal float angle;
		public Vector3 position
		{
			// Position adds only the parent's position and ignores its rotation and scale, unlike
			// Unity, which applies both.
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}
		public Transform parent
		{
			get => _parent;
			set { var p = position; _parent?.children.Remove(this); _parent = value; value?.children.Add(this); position = p; }
		}
		public void Translate(Vector3 v)
		{
			double r = angle * Math.PI / 180;
			position += new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
		}
		/// <summary>
		/// Only the z angle is kept, and Translate turns by it alone; Unity rotates about all three
		/// axes.
		/// </summary>
		public void Rotate(Vector3 euler) => angle += euler.z;
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}

	public class ScriptableObject : Object { }
	public class Coroutine { }
	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	/// <summary>
	/// The host's part, the stand-in's own API: builds scenes and prefabs, runs the frames and keeps the
	/// one log, each line stamped with the unscaled time since the start.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<GameObject> pending = new List<GameObject>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static int building;
		static double clock, fixedTime;
		public static readonly List<string> Lines = new List<string>();
		public static TextWriter Output;
		public static double Clock => clock;
		public static IEnumerable<GameObject> Objects => scene.Where(g => !g.prefab && !g.destroyed).ToList();

		public static void Log(string line)
		{
			line = clock.ToString("0.00").PadLeft(7) + "  " + line;
			Lines.Add(line);
			Output?.WriteLine(line);
		}

		/// <summary>Runs a scene builder: Awake waits until every object of it is made.</summary>
		public static void Build(Action builder)
		{
			building++;
			try { builder(); }
			finally { building--; }
			if (building > 0) return;
			var list = pending.Distinct().ToList();
			pending.Clear();
			foreach (var g in list) Wake(g);
		}

		/// <summary>Makes an object and its children a prefab: an asset, out of the scene, copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject g)
		{
			foreach (var x in Tree(g)) x.prefab = true;
			return g;
		}

		public static void Step()
		{
			if (SceneManager.next != null) SceneManager.Load();
			float dt = 1 / 60f;
			clock += dt;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			Each("Start");
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-5; fixedTime -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics2D.Simulate();
			}
			Time.deltaTime = dt * Time.timeScale;
			Each("Update");
			foreach (var r in routines.ToList())
			{
				routines.Remove(r);
				if (r.owner && r.owner.gameObject.activeInHierarchy)
					if (Time.time < r.wake) routines.Add(r); else Resume(r.owner, r.routine);
			}
			DG.Tweening.DOTween.Tick();
			foreach (var c in Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList())
				if (c.enabled && c.awoken) c.Tick();
			Each("LateUpdate");
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Step();
		}

		/// <summary>A new run, as a new start of the program: no objects, prefs, tweens or log.</summary>
		public static void Reset()
		{
			foreach (var g in scene.ToList()) Destroy(g);
			scene.Clear();
			routines.Clear();
			Lines.Clear();
			PlayerPrefs.prefs.Clear();
			DG.Tweening.DOTween.Tick(true);
			SceneManager.next = null;
			clock = fixedTime = 0;
			Time.time = 0;
			Time.timeScale = AudioListener.volume = 1;
			Input.horizontal = 0;
			Input.acceleration = Vector3.zero;
			Random.InitState(1);
		}

		static void Each(string method)
		{
			foreach (var g in Objects)
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (!b.enabled || !b.awoken || b.destroyed || !g.activeInHierarchy) continue;
					if (method == "Start") { if (!b.started) { b.started = true; b.Message("Start"); } }
					else if (b.started) b.Message(method);
				}
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
			=> new[] { g }.Concat(g.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

		internal static void Wake(GameObject g)
		{
			if (building > 0) { pending.Add(g); return; }
			foreach (var c in g.components.ToList())
			{
				if (!g.activeInHierarchy || g.prefab) return;
				if (!c.awoken) { c.awoken = true; c.Message("Awake"); }
				if (c is Behaviour b && b.enabled && !c.on && g.activeInHierarchy) { c.on = true; c.Message("OnEnable"); }
			}
		}

		internal static void Sleep(GameObject g)
		{
			foreach (var c in g.components.ToList())
				if (c.on) { c.on = false; c.Message("OnDisable"); }
		}

		internal static void Destroy(GameObject g)
		{
			if (!g) return;
			g.transform.parent?.children.Remove(g.transform);
			var tree = Tree(g).ToList();
			foreach (var x in tree.Where(x => x.activeInHierarchy).ToList()) Sleep(x);
			foreach (var x in tree)
			{
				x.destroyed = true;
				foreach (var c in x.components) c.destroyed = true;
				scene.Remove(x);
			}
		}

		internal static GameObject Clone(GameObject original, Vector3 position)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = null;
			Build(() =>
			{
				root = Copy(original, null, map);
				root.name = original.name + "(Clone)";
				root.transform.position = position;
				foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
				{
					for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							object v = f.GetValue(c);
							if (v is Array a)
							{
								var copy = (Array)a.Clone();
								for (int i = 0; i < copy.Length; i++)
									if (copy.GetValue(i) is object e && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
								f.SetValue(c, copy);
							}
							else if (v != null && map.TryGetValue(v, out var m)) f.SetValue(c, m);
						}
					c.Cloned();
				}
			});
			return root;
		}

		static GameObject Copy(GameObject o, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(o.name) { tag = o.tag, layer = o.layer, active = o.active };
			map[o] = g;
			map[o.transform] = g.transform;
			g.transform.parent = parent;
			g.transform.localPosition = o.transform.localPosition;
			g.transform.localScale = o.transform.localScale;
			g.transform.angle = o.transform.angle;
			foreach (var c in o.components.Where(c => !(c is Transform)))
			{
				var k = c.Copy();
				k.awoken = k.started = k.on = false;
				g.components.Add(k);
				map[c] = k;
			}
			pending.Add(g);
			foreach (var t in o.transform.children) Copy(t.gameObject, g.transform, map);
			return g;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Resume(owner, routine);
			return new Coroutine();
		}

		static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}
	}
}
