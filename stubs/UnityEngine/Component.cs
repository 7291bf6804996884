// Stand-in for the Unity engine: Component, Behaviour (enabled) and Transform (hierarchy and
// position; world position = parent's position + parent's world scale x local position, no rotation).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		// Toggling calls OnEnable / OnDisable when the object is active.
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				if (this is MonoBehaviour m)
					Host.Toggle(m);
			}
		}
	}

	public class Transform : Component
	{
		internal Transform p;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Transform parent
		{
			get { return p; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return p == null ? this : p.root; }
		}

		public Vector3 lossyScale
		{
			// Unity's lossyScale also reflects rotation; here the scales are only multiplied axis
			// by axis.
			get { return p == null ? localScale : Vector3.Scale(p.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return p == null ? localPosition : p.position + Vector3.Scale(p.lossyScale, localPosition); }
			set { localPosition = p == null ? value : Divide(value - p.position, p.lossyScale); }
		}

		public Vector3 eulerAngles
		{
			// World angles are the parent's angles plus the local ones, which matches Unity's
			// composition of rotations only when they turn about one shared axis.
			get { return p == null ? localEulerAngles : p.eulerAngles + localEulerAngles; }
			set { localEulerAngles = p == null ? value : value - p.eulerAngles; }
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
			bool wasActive = gameObject.activeInHierarchy;
			if (p != null)
				p.children.Remove(this);
			p = parent;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				localScale = p == null ? scale : Divide(scale, p.lossyScale);
				eulerAngles = euler;
			}
			if (wasActive != gameObject.activeInHierarchy)
				Host.Refresh(gameObject, true);
		}
	}
}
