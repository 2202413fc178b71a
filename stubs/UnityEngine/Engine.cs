// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and the frame loop, plain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Only a GameObject can be cloned here, and a component passed in fails on the null cast.
		/// Unity also accepts a component, clones its whole GameObject and returns the copied
		/// component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var go = original as GameObject;
			var map = new Dictionary<Object, Object>();
			var clone = EngineLoop.CloneTree(go, map);
			clone.name = go.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) EngineLoop.CopyFields(pair.Key, pair.Value, map);
			EngineLoop.Activated(clone);
			return (T)map[original];
		}

		public static void Destroy(Object o) { EngineLoop.pendingDestroy.Add(o); }
		public static void DestroyObject(Object o) { Destroy(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			// A child object here marks its root as kept. Unity keeps only a root object or a
			// component on one, and for a child it warns and does nothing.
			var t = (o as GameObject ?? ((Component)o).gameObject).transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in EngineLoop.objects.ToList())
				if (go.activeInHierarchy)
					foreach (var c in go.components) if (c is T found) return found;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, asset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			EngineLoop.objects.Add(this);
			foreach (var t in types) if (t != typeof(RectTransform)) AddComponent(t);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) EngineLoop.Changed(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour mb) EngineLoop.Enable(mb);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform)
			{
				var found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>
		/// The options argument is ignored, so RequireReceiver never reports a missing method as it
		/// does in Unity.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!this || !activeInHierarchy) return;
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
				EngineLoop.Call(mb, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component { }

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, isEnabled;

		public void Invoke(string methodName, float time) { EngineLoop.Schedule(time, () => EngineLoop.Call(this, methodName, null), this, methodName); }
		public void CancelInvoke(string methodName) { EngineLoop.timers.RemoveAll(t => t.owner == this && t.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			EngineLoop.Step(co);
			return co;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// Positions add up through the parents without their rotation or scale, unlike Unity,
			// which applies the full parent transform.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform parent
		{
			get { return _parent; }
			set
			{
				var world = position;
				bool was = gameObject.activeInHierarchy;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = world;
				if (was != gameObject.activeInHierarchy) EngineLoop.Changed(gameObject, !was);
			}
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform { }

	/// <summary>Host-only surface: runs frames, loads the registered scenes, and resets between tests.</summary>
	public static class EngineLoop
	{
		internal class Timer { public MonoBehaviour owner; public string method; public float due; public Action action; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		internal static int pendingLevel = -1;
		static bool building;

		/// <summary>Frame hook for stand-ins that advance with the frames (tweens); gets the scaled delta time.</summary>
		public static event Action<float> OnTick;
		/// <summary>Reset hook for stand-ins that keep static state.</summary>
		public static event Action OnReset;

		public static void RegisterScene(int index, Action builder) { scenes[index] = builder; }
		public static void PressKey(KeyCode key) { keysNext.Add(key); }

		/// <summary>Takes a hierarchy out of the scene: it becomes an asset (a prefab) that only Instantiate brings in.</summary>
		public static GameObject MakeAsset(GameObject go)
		{
			foreach (var g in Tree(go)) { objects.Remove(g); g.asset = true; }
			return go;
		}

		/// <summary>Every scene object named so, active or not.</summary>
		public static GameObject FindAny(string name) { return objects.FirstOrDefault(g => g.name == name); }

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f; t += 1f / 30f) Tick(1f / 30f);
		}

		public static void Tick(float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			keysDown.Clear();
			keysDown.UnionWith(keysNext);
			keysNext.Clear();

			foreach (var mb in startQueue.ToList())
				if (!mb) startQueue.Remove(mb);
				else if (mb.gameObject.activeInHierarchy) { startQueue.Remove(mb); mb.started = true; Call(mb, "Start", null); }

			Triggers();

			foreach (var go in objects.ToList())
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
					if (mb.started && mb && go.activeInHierarchy) Call(mb, "Update", null);

			foreach (var t in timers.Where(t => t.due <= Time.time).ToList())
				if (timers.Remove(t) && (t.owner == null || t.owner)) t.action();

			foreach (var co in routines.ToList())
				if (co.resumeAt <= Time.time && routines.Remove(co)) Step(co);

			foreach (var anim in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToList())
				anim.Tick(Time.deltaTime);

			if (OnTick != null) OnTick(Time.deltaTime);

			foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();

			if (pendingLevel >= 0) LoadLevel();
		}

		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); pendingDestroy.Clear(); timers.Clear(); routines.Clear(); startQueue.Clear();
			contacts.Clear(); scenes.Clear(); keysDown.Clear(); keysNext.Clear();
			pendingLevel = -1;
			Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0;
			if (OnReset != null) OnReset();
		}

		static void LoadLevel()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
			int first = objects.Count;
			building = true;
			try { scenes[level](); } finally { building = false; }
			foreach (var go in objects.Skip(first).ToList()) if (go.activeInHierarchy) Enable(go);
			foreach (var go in objects.Where(g => g.activeInHierarchy).ToList())
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Call(mb, "OnLevelWasLoaded", level);
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (var child in go.transform.children.ToList())
				foreach (var g in Tree(child.gameObject)) yield return g;
		}

		internal static void Enable(MonoBehaviour mb)
		{
			if (building || mb.gameObject.asset) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
			if (!mb || !mb.gameObject.activeInHierarchy || mb.isEnabled) return;
			mb.isEnabled = true;
			Call(mb, "OnEnable", null);
			if (!mb.started && !startQueue.Contains(mb)) startQueue.Add(mb);
		}

		static void Enable(GameObject go)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
				if (go.activeInHierarchy) Enable(mb);
		}

		internal static void Activated(GameObject root)
		{
			if (root.activeInHierarchy) foreach (var g in Tree(root).ToList()) if (g.activeInHierarchy) Enable(g);
		}

		internal static void Changed(GameObject root, bool nowActive)
		{
			if (building || root.asset || !root) return;
			if (nowActive) { Activated(root); return; }
			foreach (var g in Tree(root).ToList())
				foreach (var c in g.components.ToList())
				{
					if (c is MonoBehaviour mb && mb.isEnabled) { mb.isEnabled = false; routines.RemoveAll(r => r.owner == mb); Call(mb, "OnDisable", null); }
					if (c is Animator a) a.Stop();
				}
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			var go = o as GameObject;
			if (go == null)
			{
				var c = (Component)o;
				if (c is MonoBehaviour mb && mb.awoken) { if (mb.isEnabled) Call(mb, "OnDisable", null); Call(mb, "OnDestroy", null); }
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (go.activeInHierarchy) Changed(go, false);
			var tree = Tree(go).ToList();
			foreach (var g in tree)
				foreach (var mb in g.components.OfType<MonoBehaviour>()) if (mb.awoken) Call(mb, "OnDestroy", null);
			foreach (var g in tree)
			{
				objects.Remove(g);
				g.destroyed = true;
				foreach (var c in g.components) c.destroyed = true;
			}
			go.transform.parent = null;
		}

		internal static void Schedule(float delay, Action action, MonoBehaviour owner = null, string method = null)
		{
			timers.Add(new Timer { owner = owner, method = method, due = Time.time + delay, action = action });
		}

		internal static void Step(Coroutine co)
		{
			// A routine started on an inactive object is dropped without a message; Unity logs an
			// error instead.
			if (!co.owner || !co.owner.gameObject.activeInHierarchy) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.Log("Exception: " + e); return; }
			if (!more) return;
			// A yielded coroutine, a nested enumerator or any value other than WaitForSeconds
			// waits one frame here. Unity waits for a yielded coroutine or enumerator to finish.
			var wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = Time.time + (wait != null ? wait.seconds : 0f);
			if (wait == null) co.resumeAt += 1e-6f;
			routines.Add(co);
		}

		/// <summary>Calls a script's method by name, whatever its access, as Unity sends messages.</summary>
		internal static void Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m;
			var type = mb.GetType();
			if (!methods.TryGetValue((type, name), out m))
			{
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null || !mb) return;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.Log("Exception in " + type.Name + "." + name + ": " + e.InnerException); }
		}

		static void Triggers()
		{
			var all = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
					// Every collider is a sphere of its radius at its transform position, and no
					// Rigidbody is needed. Unity sends trigger messages only when one of the pair
					// has a Rigidbody.
					if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
					now.Add((a, b));
				}
			// Only OnTriggerStay and OnTriggerExit are sent, including on the first frame of a new
			// contact. Unity also sends OnTriggerEnter when a contact begins.
			foreach (var p in now)
			{
				p.Item1.gameObject.SendMessage("OnTriggerStay", p.Item2, SendMessageOptions.DontRequireReceiver);
				p.Item2.gameObject.SendMessage("OnTriggerStay", p.Item1, SendMessageOptions.DontRequireReceiver);
			}
			foreach (var p in contacts.Where(p => !now.Contains(p)).ToList())
			{
				p.Item1.gameObject.SendMessage("OnTriggerExit", p.Item2, SendMessageOptions.DontRequireReceiver);
				p.Item2.gameObject.SendMessage("OnTriggerExit", p.Item1, SendMessageOptions.DontRequireReceiver);
			}
			contacts.Clear();
			contacts.UnionWith(now);
		}

		internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			bool wasBuilding = building;
			building = true;
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = src.tag;
			go.active = src.active;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components.Where(c => !(c is Transform)))
				map[c] = go.AddComponent(c.GetType());
			foreach (var child in src.transform.children)
			{
				var cc = CloneTree(child.gameObject, map).transform;
				var local = cc.localPosition;
				cc.parent = go.transform;
				cc.localPosition = local;
			}
			building = wasBuilding;
			return go;
		}

		/// <summary>Copies the serialized fields (public or [SerializeField]) as Unity's Instantiate does, references inside the clone remapped.</summary>
		internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (v is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
			return v;
		}
	}
}
