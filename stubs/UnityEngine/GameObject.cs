// Stand-in for the Unity engine: a scene object holding components; live objects are the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's GameObject, there is no tag, CompareTag or BroadcastMessage here.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_live, m_keepOnLoad;
		internal bool m_active = true;
		Transform m_transform;
		/// <summary>
		/// A plain field stored without a check, unlike Unity, which rejects layers outside 0 to
		/// 31.
		/// </summary>
		public int layer;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool live)
		{
			this.name = name;
			m_live = live;
			if (live) Scene.s_objects.Add(this);
			m_transform = (Transform)AddComponent(typeof(Transform));
		}

		public Transform transform { get { return m_transform; } }

		/// <summary>The object's own flag; objects under an inactive parent do not run either.</summary>
		public bool active
		{
			get { return m_active; }
			set { if (m_active == value) return; m_active = value; Scene.RefreshTree(this); }
		}
		internal bool activeInHierarchy
		{
			get { for (Transform t = m_transform; t != null; t = t.m_parent) if (!t.gameObject.m_active) return false; return true; }
		}

		public void SetActiveRecursively(bool state)
		{
			m_active = state;
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.SetActiveRecursively(state);
			Scene.RefreshTree(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Scene.FindType(className)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponentAttribute require in componentType.GetCustomAttributes(typeof(RequireComponentAttribute), true))
				if (GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
			Component component = (Component)Scene.Create(componentType);
			component.m_gameObject = this;
			Scene.FillNulls(component, 0);
			m_components.Add(component);
			if (component is Behaviour) Scene.Refresh((Behaviour)component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return m_components.Find(c => type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() where T : Component { return m_components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray(); }

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !m_active) return;
			foreach (Component c in m_components) if (c is T) found.Add((T)c);
			foreach (Transform child in m_transform.m_children) child.gameObject.Collect(found, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }
		/// <summary>Calls the method on every script of this object that has it; a message without a value prefers the method without a parameter.</summary>
		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed && Scene.Call(c, methodName, value, hasValue)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError(string.Format("SendMessage {0} has no receiver!", methodName));
		}

		/// <summary>A live active object by name, or by path "A/B".</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split(new char[] { '/' }, 2);
			foreach (GameObject go in Scene.s_objects)
			{
				if (go.name != path[0] || !go.activeInHierarchy) continue;
				if (path.Length == 1) return go;
				Transform child = go.transform.Find(path[1]);
				if (child != null && child.gameObject.activeInHierarchy) return child.gameObject;
			}
			return null;
		}
	}
}
