// Stand-in for the Unity engine: the player loop the example drives (scenes, frames, input,
// records), and the engine's inner work (lifecycle messages, destroying, coroutines, serialized
// defaults, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Each frame advances time by exactly this step, unlike Unity, where frame time follows
		/// the real clock.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		// The collider under the player's finger (Physics.Raycast hits it) and whether it is held.
		public static Collider Pointer;
		public static bool MouseHeld;
		public static string PrefsPath = "playerprefs.txt";
		public static bool QuitRequested;

		public static string SceneName { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> assets = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool mouseHeld, mouseDown;
		internal static string queuedScene;
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<string> records = new List<string>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		// While a scene builder runs, lifecycle messages wait until it ends.
		static bool loading;

		public static IEnumerable<GameObject> Objects
		{
			get { return objects.ToArray(); }
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void Record(string line)
		{
			records.Add(line);
		}

		public static List<string> TakeRecords()
		{
			List<string> taken = new List<string>(records);
			records.Clear();
			return taken;
		}

		public static void PressKey(KeyCode k)
		{
			pressed.Add(k);
		}

		// Destroys what is not DontDestroyOnLoad, runs the builder, then Awake and OnEnable object by
		// object in creation order.
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
				throw new ArgumentException("no scene registered as " + name);
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep)
					DestroyNow(go);
			SceneName = name;
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed)
					Refresh(go, false);
		}

		public static void Frame()
		{
			Time.frameCount++;
			keysDown = pressed;
			pressed = new HashSet<KeyCode>();
			mouseDown = MouseHeld && !mouseHeld;
			mouseHeld = MouseHeld;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.unscaledNow += FrameTime;
			Time.now += Time.deltaTime;

			foreach (MonoBehaviour m in Behaviours())
			{
				if (Live(m) && !m.started)
				{
					m.started = true;
					if (Call(m, "Start") is IEnumerator routine)
						StartCoroutine(m, routine, null);
				}
			}
			// Only Start and Update are called each frame; LateUpdate, FixedUpdate and Unity's
			// other per-frame messages are never called.
			foreach (MonoBehaviour m in Behaviours())
				if (Live(m) && m.started)
					Call(m, "Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.frame == Time.frameCount || Time.now + 1e-6 < co.until || (co.waitFor != null && !co.waitFor.done))
					continue;
				Step(co);
			}
			for (int i = 0; i < destroys.Count; i++)
			{
				if (destroys[i].Value <= Time.now + 1e-6)
				{
					Object o = destroys[i].Key;
					destroys.RemoveAt(i--);
					DestroyNow(o);
				}
			}
			keysDown.Clear();
			mouseDown = false;
			if (queuedScene != null)
			{
				string name = queuedScene;
				queuedScene = null;
				LoadScene(name);
			}
		}

		// Sends OnApplicationPause(paused) to the behaviours of active objects, as when the app goes
		// to the background (true) and comes back (false).
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour m in Behaviours())
				if (m.awoken && !m.destroyed)
					Call(m, "OnApplicationPause", paused);
		}

		// Destroys everything (DontDestroyOnLoad too) and clears all engine state. Registered scenes
		// stay.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			foreach (Object o in assets)
				o.destroyed = true;
			objects.Clear();
			assets.Clear();
			coroutines.Clear();
			destroys.Clear();
			records.Clear();
			pressed.Clear();
			keysDown.Clear();
			queuedScene = null;
			SceneName = null;
			Pointer = null;
			MouseHeld = mouseHeld = mouseDown = false;
			QuitRequested = false;
			loading = false;
			Time.timeScale = 1f;
			Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.now = Time.unscaledNow = 0;
			Time.frameCount = 0;
			PrefsPath = "playerprefs.txt";
			PlayerPrefs.Unload();
			Application.systemLanguage = SystemLanguage.English;
			Random.Unseed();
			iOS.NotificationServices.scheduled.Clear();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour m)
							list.Add(m);
			return list;
		}

		static bool Live(MonoBehaviour m)
		{
			return m.isOn && !m.destroying && !m.gameObject.destroying;
		}

		// Brings the behaviours of go (and its children if deep) in line with their state: Awake on
		// the first activation (all Awakes of an object before its OnEnables), OnEnable / OnDisable,
		// and an inactive object's coroutines stop.
		internal static void Refresh(GameObject go, bool deep)
		{
			if (loading)
				return;
			List<GameObject> all = new List<GameObject> { go };
			for (int i = 0; deep && i < all.Count; i++)
				foreach (Transform child in all[i].transform.children)
					all.Add(child.gameObject);
			foreach (GameObject g in all)
			{
				Component[] components = g.components.ToArray();
				bool active = g.activeInHierarchy && !g.destroying && !g.destroyed;
				foreach (Component c in components)
				{
					if (active && c is MonoBehaviour m && !m.awoken && !m.destroyed)
					{
						m.awoken = true;
						Call(m, "Awake");
					}
				}
				foreach (Component c in components)
				{
					if (c is MonoBehaviour m)
					{
						Toggle(m);
						if (!active)
							StopAll(m);
					}
				}
			}
		}

		internal static void Toggle(MonoBehaviour m)
		{
			if (loading)
				return;
			bool on = m.awoken && m.enabled && !m.destroying && !m.destroyed && m.gameObject.activeInHierarchy && !m.gameObject.destroying;
			if (on == m.isOn)
				return;
			m.isOn = on;
			Call(m, on ? "OnEnable" : "OnDisable");
		}

		internal static void QueueDestroy(Object o, float t)
		{
			if (ReferenceEquals(o, null) || o.destroyed)
				return;
			if (t <= 0f)
				o.destroying = true;
			destroys.Add(new KeyValuePair<Object, double>(o, Time.now + t));
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject go)
			{
				go.destroying = true;
				foreach (Component c in go.components.ToArray())
					DestroyNow(c);
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				if (go.transform.p != null)
					go.transform.p.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (o is Component c)
			{
				// A Transform goes only with its object.
				if (c is Transform && !c.gameObject.destroying)
					return;
				c.destroying = true;
				if (c is MonoBehaviour m)
				{
					if (m.isOn)
					{
						m.isOn = false;
						Call(m, "OnDisable");
					}
					StopAll(m);
					if (m.awoken)
						Call(m, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		// Runs the coroutine at once up to its first yield, as Unity does.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine " + method + " not started: " + owner.name + " is inactive");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, method = method };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			co.until = 0;
			co.waitFor = null;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(co.owner, co.method ?? "coroutine", e);
					more = false;
					co.stack.Clear();
					co.stack.Push(top);
				}
				if (!more)
				{
					co.stack.Pop();
					co.done = co.stack.Count == 0;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner)
				{
					co.stack.Push(inner);
					continue;
				}
				if (y is WaitForSeconds w)
					co.until = Time.now + w.seconds;
				// Any other yielded value, null included, resumes the routine on the next frame,
				// so a wait that Unity ends later in the same frame, such as a wait for the
				// frame's end, is not told apart.
				co.waitFor = y as Coroutine;
				break;
			}
			if (co.done)
				coroutines.Remove(co);
		}

		internal static void Stop(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			for (int i = coroutines.Count - 1; i >= 0; i--)
				if (coroutines[i].owner == (object)owner)
					Stop(coroutines[i]);
		}

		// The instance method of that name and parameter count, private ones and base classes too.
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name, parameters), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
						found = m;
			methods[(type, name, parameters)] = found;
			return found;
		}

		// Calls the method if the target has it; null otherwise.
		internal static object Call(object target, string method, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), method, args.Length);
			return m == null ? null : Invoke(target, m, args);
		}

		// An exception thrown by a script is reported on standard error and the game goes on, as in
		// Unity.
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			ParameterInfo[] ps = m.GetParameters();
			for (int i = 0; i < args.Length; i++)
				if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]) && args[i] is IConvertible)
					args[i] = Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(target, m.Name, e.InnerException);
				return null;
			}
		}

		static void Report(object target, string where, Exception e)
		{
			Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + where + ": " + e);
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		// What Unity's deserializer guarantees: serialized strings, arrays, lists and [Serializable]
		// class fields are never null (class instances filled the same way, depth levels down).
		internal static void Defaults(object o, int depth)
		{
			for (Type t = o.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.IsInitOnly || f.GetValue(o) != null)
						continue;
					Type ft = f.FieldType;
					object v = null;
					if (ft == typeof(string))
						v = "";
					else if (ft.IsArray)
						v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						v = Activator.CreateInstance(ft);
					else if (depth > 0 && IsSerializableClass(ft))
					{
						v = Activator.CreateInstance(ft);
						Defaults(v, depth - 1);
					}
					if (v != null)
						f.SetValue(o, v);
				}
			}
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		// Instantiate: clones the object with its children; serialized fields are copied (lists,
		// arrays and [Serializable] instances anew) and references into the clone are redirected to
		// it, as Unity does. Stand-in components (this assembly) copy all their fields.
		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasLoading = loading;
			loading = true;
			GameObject copy;
			try
			{
				copy = CloneTree(source, map);
				copy.name = source.name + "(Clone)";
				if (parent != null)
					copy.transform.SetParent(parent, false);
				else
				{
					copy.transform.localPosition = source.transform.position;
					copy.transform.localEulerAngles = source.transform.eulerAngles;
				}
				foreach (KeyValuePair<Object, Object> e in map)
				{
					if (e.Key is Component from && !(from is Transform))
					{
						for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
							foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
								if (t.Assembly == typeof(Host).Assembly || Serialized(f))
									f.SetValue(e.Value, CopyValue(f.GetValue(from), map, 2));
						if (from is Behaviour b)
							((Behaviour)e.Value).on = b.on;
						Defaults(e.Value, 2);
					}
				}
			}
			finally
			{
				loading = wasLoading;
			}
			Refresh(copy, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
			if (!source.activeSelf)
				go.SetActive(false);
			Transform st = source.transform, t = go.transform;
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.localEulerAngles = st.localEulerAngles;
			map[source] = go;
			map[st] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.children)
			{
				Transform ct = CloneTree(child.gameObject, map).transform;
				ct.p = t;
				t.children.Add(ct);
			}
			return go;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v is Object o)
				return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in l)
					n.Add(CopyValue(item, map, depth));
				return n;
			}
			if (v != null && depth > 0 && v.GetType() != typeof(string) && IsSerializableClass(v.GetType()))
			{
				Type t = v.GetType();
				object n = Activator.CreateInstance(t);
				for (; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (t.Assembly == typeof(Host).Assembly || Serialized(f))
							f.SetValue(n, CopyValue(f.GetValue(v), map, depth - 1));
				return n;
			}
			return v;
		}
	}
}
