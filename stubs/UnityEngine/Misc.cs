// Stand-in for the Unity engine's input, camera, prefs, resources, scenes, audio, renderers, Animator
// and device (UnityEngine). Nothing is drawn or heard: what a player would see or hear is logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum KeyCode { Space }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The host sets the axis, the tilt, a jump and taps (the stand-in's own API).</summary>
	public static class Input
	{
		public static float horizontal;
		public static Vector3 acceleration;
		public static bool jump;
		static readonly Queue<Touch> taps = new Queue<Touch>();
		static Touch[] touches = new Touch[0];
		static bool jumpNow;
		public static float GetAxis(string axis) => axis == "Horizontal" ? horizontal : 0;
		public static bool GetKeyDown(KeyCode key) => jumpNow;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int i) => touches[i];
		/// <summary>A finger down at a screen point this frame and up the next.</summary>
		public static void Tap(Vector2 screen)
		{
			taps.Enqueue(new Touch { position = screen, phase = TouchPhase.Began });
			taps.Enqueue(new Touch { position = screen, phase = TouchPhase.Ended });
		}
		internal static void BeginFrame()
		{
			touches = taps.Count > 0 ? new[] { taps.Dequeue() } : new Touch[0];
			jumpNow = jump;
			jump = false;
		}
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
	}

	/// <summary>An orthographic camera looking down +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 6.4f;
		float unit => 2 * orthographicSize / Screen.height;
		public Ray ScreenPointToRay(Vector3 p) => new Ray
		{
			origin = new Vector3(transform.position.x + (p.x - Screen.width / 2f) * unit, transform.position.y + (p.y - Screen.height / 2f) * unit, transform.position.z),
			direction = new Vector3(0, 0, 1)
		};
		public Vector3 WorldToScreenPoint(Vector3 p)
			=> new Vector3((p.x - transform.position.x) / unit + Screen.width / 2f, (p.y - transform.position.y) / unit + Screen.height / 2f, p.z - transform.position.z);
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
		public static int GetInt(string key) => prefs.TryGetValue(key, out var v) ? v : 0;
		public static void SetInt(string key, int value)
		{
			prefs[key] = value;
			Host.Log("pref " + key + " = " + value);
		}
	}

	/// <summary>PATH.png in the program's Resources folder gives a Sprite, PATH.json an object of the asked type.</summary>
	public static class Resources
	{
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (type == typeof(Sprite)) return File.Exists(file + ".png") ? new Sprite { name = path } : null;
			if (!File.Exists(file + ".json")) return null;
			var o = (Object)JsonSerializer.Deserialize(File.ReadAllText(file + ".json"), type, new JsonSerializerOptions { IncludeFields = true });
			o.name = path;
			return o;
		}
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = true;
			if (clip && AudioListener.volume > 0) Host.Log("sound " + clip.name);
		}
		public void Stop()
		{
			if (isPlaying && clip) Host.Log("sound stops: " + clip.name);
			isPlaying = false;
		}
	}

	public class Renderer : Behaviour { }
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public Vector3 GetPosition(int i) => positions[i];
		public void SetPosition(int i, Vector3 p) => positions[i] = p;
	}

	/// <summary>
	/// Parameters, triggers (logged) and animation events: the host gives (time, method) pairs, sent by
	/// SendMessage to this object, timed from when the Animator is enabled.
	/// </summary>
	public class Animator : Behaviour
	{
		public List<(float time, string method)> events = new List<(float, string)>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		float clock;
		int fired;
		public void SetTrigger(string name) => Host.Log("anim " + name + " on " + this.name);
		public void SetInteger(string name, int value) => ints[name] = value;
		public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
		internal override bool Message(string method, object value = null)
		{
			if (method == "OnEnable") clock = fired = 0;
			return false;
		}
		internal override void Tick()
		{
			clock += Time.deltaTime;
			while (fired < events.Count && events[fired].time <= clock) gameObject.SendMessage(events[fired++].method);
		}
		internal override void Cloned() => ints = new Dictionary<string, int>(ints);
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Log(message?.ToString());
		public static void LogError(object message) => Host.Log("error: " + message);
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Handheld
	{
		public static void Vibrate() => Host.Log("vibrate");
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Scene builders by name, registered by the host.</summary>
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static string next;

		/// <summary>As in Unity, the scene changes at the start of the next frame.</summary>
		public static void LoadScene(string name)
		{
			if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not in the build");
			next = name;
		}

		internal static void Load()
		{
			string name = next;
			next = null;
			foreach (var g in Host.Objects) if (!Root(g).keep) Host.Destroy(g);
			DG.Tweening.DOTween.Tick(true);
			Host.Log("scene " + name);
			Host.Build(builders[name]);
		}

		static GameObject Root(GameObject g) => g.transform.parent ? Root(g.transform.parent.gameObject) : g;
	}
}
