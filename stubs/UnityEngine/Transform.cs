// Stand-in for the Unity engine: Transform (hierarchy and positions; rotation and scale do not compose).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTf;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		// World position = parent's world position + local position.
		public Vector3 position
		{
			get { return parentTf == null ? localPosition : parentTf.position + localPosition; }
			set { localPosition = parentTf == null ? value : value - parentTf.position; }
		}

		public Vector3 eulerAngles
		{
			get { return parentTf == null ? localEulerAngles : parentTf.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTf == null ? value : value - parentTf.eulerAngles; }
		}

		// Setting keeps the world position; null makes it a root of the current scene.
		public Transform parent { get { return parentTf; } set { SetParent(value, true); } }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (destroyed || p == parentTf) return;
			for (Transform t = p; t != null; t = t.parentTf)
				if (t == this) return;   // cannot go under its own child
			bool wasActive = go.activeInHierarchy;
			Vector3 world = position;
			if (parentTf != null)
			{
				parentTf.children.Remove(this);
				go.ddol = false;
			}
			parentTf = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) position = world;
			if (wasActive != go.activeInHierarchy) Engine.RefreshTree(go);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// Direct child by name, inactive ones too.
		public Transform Find(string name)
		{
			foreach (Transform c in children)
				if (c.name == name) return c;
			return null;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void Translate(Vector3 translation) { localPosition += translation; }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}
}
