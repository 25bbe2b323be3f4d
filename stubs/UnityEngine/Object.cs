// Stand-in for Unity's UnityEngine.Object, Component and Behaviour: the destroyed-object test,
// Instantiate (deep copy of an object tree), Destroy (deferred) and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed, doomed;   // doomed: Destroy was called, the object goes at the end of the frame
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override int GetHashCode() => base.GetHashCode();
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return Same(this, (Object)other);
		}

		// A destroyed object compares equal to null and tests false, as in Unity.
		static bool Same(Object a, Object b)
		{
			bool an = (object)a == null, bn = (object)b == null;
			if (an && bn) return true;
			if (bn) return a.destroyed;
			if (an) return b.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object a, Object b) => Same(a, b);
		public static bool operator !=(Object a, Object b) => !Same(a, b);
		public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

		public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, position, rotation);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of a child's hierarchy instead, while Unity keeps only root objects
			// across loads and warns when given a child.
			if (g) g.transform.root.gameObject.keepOnLoad = true;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; } }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessageUpwards(methodName, value, options);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && go != null) Engine.Refresh(mb);
			}
		}
	}

	// Instantiate: copies the object with its children and components. Fields are copied by
	// reflection; references into the copied tree point at the copy, others are kept.
	static class Cloner
	{
		internal static T Clone<T>(T original, Vector3? pos, Quaternion? rot) where T : Object
		{
			if (!original) throw new ArgumentException("Instantiate: original is null");
			GameObject srcRoot = original as GameObject ?? (original as Component).gameObject;

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(srcRoot, map);
			copy.name = srcRoot.name + "(Clone)";
			Transform ct = copy.transform, st = srcRoot.transform;
			ct.localScale = st.localScale;
			ct.localPosition = pos ?? st.position;
			ct.localRotation = rot ?? st.rotation;
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component sc && !(kv.Key is Transform)) CopyFields(sc, (Component)kv.Value, map);
			Engine.RefreshTree(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag; g.layer = src.layer; g.activeSelfRaw = src.activeSelf;
			map[src] = g;
			map[src.transform] = g.transform;
			Transform t = g.transform, s = src.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
			}
			foreach (Transform ch in s.children.ToArray())
			{
				GameObject cg = CopyTree(ch.gameObject, map);
				cg.transform.SetParentSilent(t);
				cg.transform.localPosition = ch.localPosition;
				cg.transform.localRotation = ch.localRotation;
				cg.transform.localScale = ch.localScale;
			}
			return g;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			// The stand-ins' own components keep their state in private fields: copy them all.
			// Game scripts: public and [SerializeField] fields, as Unity serializes them.
			bool all = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!all && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!all && !Serializable(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
		}

		static bool Serializable(Type t)
		{
			// Any struct passes here, while Unity serializes a custom struct only when it carries
			// [Serializable]; arrays and lists of arrays or lists also pass, which Unity does not
			// serialize.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			// A null reference to a [Serializable] class stays null in the copy, while Unity's
			// serializer gives such a field a new default instance.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type b = t; b != null; b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			return v;
		}
	}
}
