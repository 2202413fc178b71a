// Stand-in for the Unity engine (UnityEngine): math types, time, input, logging, prefs, assets, cameras, lights, animators, colliders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	/// <summary>
	/// Plain writable fields: in Unity, deltaTime and time are read-only values set by the engine,
	/// and timeScale is a property.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta || m == 0f ? target : current + d / m * maxDistanceDelta;
		}
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		/// <summary>
		/// Compares each channel exactly, unlike Unity's Color equality, which tolerates tiny
		/// differences; colours that are nearly but not bit-for-bit equal are unequal here.
		/// </summary>
		public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
		public static bool operator !=(Color a, Color b) { return !(a == b); }
		public override bool Equals(object o) { return o is Color c && c == this; }
		public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static float Range(float min, float max) { return min + (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)) * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public static class Time
	{
		/// <summary>
		/// Plain writable fields: in Unity, deltaTime and time are read-only values set by the
		/// engine, and timeScale is a property.
		/// </summary>
		public static float deltaTime, time, timeScale = 1f;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineLoop.keysDown.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		/// <summary>
		/// Only logs the address through Debug.Log, unlike Unity, which opens it in the system
		/// browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Returns nothing and only records the index, unlike Unity's version, which returns an
		/// AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync(int index) { EngineLoop.pendingLevel = index; }
	}

	public static class GL
	{
		/// <summary>
		/// Empty body: nothing is cleared, unlike Unity, which clears the current render target.
		/// </summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		/// <summary>Host-only: registers an asset under its Resources path.</summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path, Type type)
		{
			Object found;
			return assets.TryGetValue(path, out found) && type.IsInstanceOfType(found) ? found : null;
		}
	}

	/// <summary>Kept in playerprefs.json in the current directory: read at first use, written by Save.</summary>
	public static class PlayerPrefs
	{
		const string FILE = "playerprefs.json";
		static Dictionary<string, object> prefs;
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FILE) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FILE)) : new Dictionary<string, object>();
				return prefs;
			}
		}
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
		}
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }
		public static void Save() { File.WriteAllText(FILE, JsonConvert.SerializeObject(Prefs, Formatting.Indented)); }
		/// <summary>Host-only: every key and value, for the prefs command.</summary>
		public static IEnumerable<KeyValuePair<string, object>> All() { return Prefs.OrderBy(p => p.Key); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	public class Sprite : Object { }
	public class Renderer : Component { }
	public class Light : Behaviour { public Color color = Color.white; }
	public class Camera : Behaviour { public Rect rect = new Rect(0, 0, 1, 1); }

	/// <summary>A sphere: each frame overlapping pairs (one a trigger) get OnTriggerStay, and OnTriggerExit when they part.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
	}

	/// <summary>Plays clips the host registers; each clip's events reach the GameObject by SendMessage.</summary>
	public class Animator : Behaviour
	{
		class Clip { public float length; public bool loop; public AnimationEvent[] events; }
		readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		/// <summary>Host-only: the float parameter that scales the states' speed.</summary>
		public string speedParameter;
		Clip clip;
		float clipTime;
		public string state { get; private set; }

		/// <summary>Host-only: registers a state's clip.</summary>
		public void AddClip(string stateName, float length, bool loop, params AnimationEvent[] events)
		{
			clips[stateName] = new Clip { length = length, loop = loop, events = events };
		}
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }

		public void Play(string stateName)
		{
			Clip c;
			if (!clips.TryGetValue(stateName, out c)) return;
			clip = c;
			state = stateName;
			clipTime = 0f;
			Fire(-1f, 0f);
		}

		internal void Stop() { clip = null; state = null; }

		internal void Tick(float dt)
		{
			if (clip == null) return;
			float speed = speedParameter != null && floats.ContainsKey(speedParameter) ? floats[speedParameter] : 1f;
			float from = clipTime;
			clipTime += dt * speed;
			var playing = clip;
			Fire(from, Math.Min(clipTime, clip.length));
			if (clip != playing || clipTime < clip.length) return;
			if (!clip.loop) { clip = null; return; }
			clipTime -= clip.length;
			Fire(-1f, clipTime);
		}

		void Fire(float from, float to)
		{
			var playing = clip;
			foreach (var e in playing.events)
				if (e.time > from && e.time <= to && clip == playing && gameObject.activeInHierarchy)
					gameObject.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
		}
	}
}
