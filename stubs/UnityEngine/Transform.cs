// Stand-in for the Unity engine: position, rotation, scale and the parent/child tree of a GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == parentTr) return;
			// As in Unity, a transform cannot become its own parent or the child of its own child.
			for (Transform t = p; (object)t != null; t = t.parentTr) if ((object)t == this) return;
			bool was = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentTr != null) parentTr.children.Remove(this); else Engine.roots.Remove(go);
			parentTr = p;
			if (p != null) p.children.Add(this);
			else { go.isTemplate = false; Engine.roots.Add(go); }
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool now = go.activeInHierarchy;
			if (was != now) Engine.ActivationChanged(go, now);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 position
		{
			get { return parentTr == null ? localPosition : parentTr.TransformPoint(localPosition); }
			set { localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTr == null ? localRotation : parentTr.rotation * localRotation; }
			set { localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			// Multiplies scales axis by axis and ignores rotation; Unity's lossyScale, taken from
			// the world matrix, differs when a rotated parent has non-uniform scale.
			get { return parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale); }
		}
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Vector3 s = localScale;
				Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Div(1, s.x), Div(1, s.y), Div(1, s.z)))
					* Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(localRotation), Vector3.one)
					* Matrix4x4.TRS(-localPosition, Quaternion.identity, Vector3.one);
				return parentTr == null ? m : m * parentTr.worldToLocalMatrix;
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; t != null; t = t.parentTr) p = t.localRotation * Vector3.Scale(t.localScale, p) + t.localPosition;
			return p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null) p = parentTr.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}

		public Transform Find(string path) { return Engine.FindOrMake(this, path); }
		public Transform FindChild(string path) { return Find(path); }
		internal Transform Child(string name)
		{
			foreach (Transform c in children) if (!c.destroyed && c.go.name == name) return c;
			return null;
		}
	}
}
