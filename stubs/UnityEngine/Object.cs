// Stand-in for the Unity engine: the base of every engine object, with Unity's "fake null"
// (a destroyed object compares equal to null and converts to false).
using System;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		// Destroy(obj) was called without delay; it takes effect at the end of the frame.
		internal bool destroying;
		string objName;

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		static bool Dead(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (Dead(a) || Dead(b))
				return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !Dead(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Host.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null)
				go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Host.objects)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
					if (c is T t)
						return t;
			}
			return null;
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Host.Clone(original, parent);
		}
	}

	public class ScriptableObject : Object
	{
		// Like Unity: serialized defaults, then Awake and OnEnable at once.
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T o = (T)Activator.CreateInstance(typeof(T), true);
			o.name = "";
			Host.assets.Add(o);
			Host.Defaults(o, 2);
			Host.Call(o, "Awake");
			Host.Call(o, "OnEnable");
			return o;
		}
	}
}
