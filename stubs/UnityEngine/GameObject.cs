// Stand-in for Unity's GameObject: components, active state, messages by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfRaw = true, keepOnLoad;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			Attach(tr);
			Engine.objects.Add(this);
		}
		public GameObject(string name, params Type[] types) : this(name) { foreach (Type t in types) AddComponent(t); }

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => activeSelfRaw;
		public bool activeInHierarchy => activeSelfRaw && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			// SetActive on a destroyed object returns quietly here, while Unity throws
			// MissingReferenceException for a call on a destroyed GameObject.
			if (activeSelfRaw == value || destroyed) return;
			activeSelfRaw = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb) Engine.Refresh(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default;
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> r = new List<T>();
			Collect(this, r, includeInactive);
			return r.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> r, bool includeInactive)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (Component c in g.components) if (c is T t) r.Add(t);
			foreach (Transform ch in g.tr.children) Collect(ch.gameObject, r, includeInactive);
		}

		// Messages: every script on the object whose method of that name (public or not) takes
		// no argument or one; a method returning IEnumerator is started as a coroutine.
		// Inactive objects get no messages (and no error).
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessage: no script has " + methodName);
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = tr; t != null; t = t.parent) any |= t.gameObject.Deliver(methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage: no script has " + methodName);
		}
		bool Deliver(string methodName, object value)
		{
			if (destroyed || !activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && Engine.Call(mb, methodName, value, true)) any = true;
			return any;
		}
	}
}
