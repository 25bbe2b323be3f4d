// Stand-in for Unity's Transform: parent and children, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		Vector3 lpos = Vector3.zero, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get => lpos; set => lpos = value; }
		public Quaternion localRotation { get => lrot; set => lrot = value; }
		public Vector3 localScale { get => lscale; set => lscale = value; }
		public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => parentT == null ? lpos : parentT.TransformPoint(lpos);
			set => lpos = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? lrot : parentT.rotation * lrot;
			set => lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = lpos + lrot * Vector3.Scale(lscale, p);
			return parentT == null ? r : parentT.TransformPoint(r);
		}
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(lrot) * (p - lpos);
			return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public void Translate(Vector3 d, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? rotation * d : d;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(Vector3 euler, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (relativeTo == Space.Self) lrot = lrot * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (t == p) return true; return false; }

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			SetParentSilent(p);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Engine.RefreshTree(gameObject);
		}
		internal void SetParentSilent(Transform p)
		{
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (p != null) gameObject.keepOnLoad = false;
		}

		// Path of child names separated by '/', below this transform (inactive children included).
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
