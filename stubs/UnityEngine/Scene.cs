// Stand-in for the Unity engine: the scene's live objects, the frame loop, messages by name, destruction,
// level loads and Instantiate's copying of hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal class Invoked
		{
			internal MonoBehaviour m_target; internal string m_method; internal float m_time;
			internal Invoked(MonoBehaviour target, string method, float time) { m_target = target; m_method = method; m_time = time; }
		}

		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<Object> s_toDestroy = new List<Object>();
		internal static List<Invoked> s_invokes = new List<Invoked>();
		internal static string s_levelToLoad;
		static Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();
		static Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Clear()
		{
			foreach (GameObject go in s_objects) { go.m_destroyed = true; foreach (Component c in go.m_components) c.m_destroyed = true; }
			s_objects.Clear(); s_toDestroy.Clear(); s_invokes.Clear(); s_levelToLoad = null;
		}

		internal static GameObject GameObjectOf(Object obj) { return obj is Component ? ((Component)obj).gameObject : (GameObject)obj; }

		/// <summary>A type by its name (no namespace) in the loaded assemblies.</summary>
		internal static Type FindType(string name)
		{
			Type type;
			if (s_types.TryGetValue(name, out type)) return type;
			if (s_types.Count == 0)
				foreach (string dll in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				if (assembly == typeof(Scene).Assembly || Array.Exists(assembly.GetReferencedAssemblies(), a => a.Name == "UnityEngine"))
					foreach (Type t in assembly.GetTypes())
						if (t.Name == name && (type == null || typeof(Component).IsAssignableFrom(t))) type = t;
			return s_types[name] = type;
		}

		/// <summary>A new instance by its parameterless constructor; without one, uninitialized (as the engine makes scripts).</summary>
		internal static object Create(Type type)
		{
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		/// <summary>The named method, any access level, first found walking up from the runtime type; true if called.</summary>
		internal static bool Call(object target, string name, object arg = null, bool hasArg = false)
		{
			string key = target.GetType().FullName + ":" + name;
			MethodInfo[] found;
			if (!s_methods.TryGetValue(key, out found))
			{
				found = new MethodInfo[0];
				for (Type t = target.GetType(); t != null && found.Length == 0; t = t.BaseType)
					found = Array.FindAll(t.GetMethods(Declared), m => m.Name == name && m.GetParameters().Length <= 1);
				s_methods[key] = found;
			}
			if (found.Length == 0) return false;
			MethodInfo method = Array.Find(found, m => m.GetParameters().Length == (hasArg ? 1 : 0)) ?? found[0];
			ParameterInfo[] ps = method.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1 && arg != null)
				args[0] = ps[0].ParameterType.IsInstanceOfType(arg) || !(arg is IConvertible) ? arg : Convert.ChangeType(arg, ps[0].ParameterType);
			try { method.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}

		/// <summary>Wakes a behaviour once its object is live and active, and calls OnEnable/OnDisable on changes.</summary>
		internal static void Refresh(Behaviour b)
		{
			GameObject go = b.gameObject;
			bool running = go.m_live && !b.m_destroyed && go.activeInHierarchy;
			if (running && !b.m_awoken) { b.m_awoken = true; Call(b, "Awake"); }
			bool enable = running && b.m_enabled && !b.m_destroyed;
			if (enable == b.m_isEnabledNow) return;
			b.m_isEnabledNow = enable;
			Call(b, enable ? "OnEnable" : "OnDisable");
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray()) if (c is Behaviour) Refresh((Behaviour)c);
			foreach (Transform child in go.transform.m_children.ToArray()) RefreshTree(child.gameObject);
		}

		/// <summary>One frame: the pending Starts, then Update, due Invokes, OnGUI, then destruction and a requested level load.</summary>
		internal static void Step()
		{
			foreach (GameObject go in s_objects.ToArray())
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour && ((Behaviour)c).m_isEnabledNow && !c.m_destroyed) ((MonoBehaviour)c).StartOnce();
			foreach (GameObject go in s_objects.ToArray())
				foreach (Component c in go.m_components.ToArray())
					if (c is Behaviour && ((Behaviour)c).m_isEnabledNow && !c.m_destroyed) c.Tick();
			List<Invoked> due = s_invokes.FindAll(i => i.m_time <= Time.time);
			due.Sort((a, b) => a.m_time.CompareTo(b.m_time));
			foreach (Invoked i in due)
				if (s_invokes.Remove(i) && !i.m_target.m_destroyed) Call(i.m_target, i.m_method);
			GUI.s_labels.Clear();
			foreach (GameObject go in s_objects.ToArray())
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour && ((Behaviour)c).m_isEnabledNow && !c.m_destroyed) Call(c, "OnGUI");
			while (s_toDestroy.Count > 0)
			{
				Object obj = s_toDestroy[0];
				s_toDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
			if (s_levelToLoad != null) LoadLevel();
		}

		static void LoadLevel()
		{
			string level = s_levelToLoad;
			s_levelToLoad = null;
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.parent == null && !go.m_keepOnLoad) DestroyNow(go);
			Application.s_loadedLevelName = level;
			if (Host.LevelLoader != null) Host.LevelLoader(level);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed) return;
			// A Transform is never destroyed on its own here, as in Unity, which also refuses but
			// logs an error that this stub does not give.
			if (obj is Transform || obj is Component && !((Component)obj).gameObject.m_live || obj is GameObject && !((GameObject)obj).m_live) return;
			List<Component> parts = new List<Component>();
			List<GameObject> objects = new List<GameObject>();
			if (obj is GameObject) CollectTree((GameObject)obj, objects, parts);
			else if (obj is Component) parts.Add((Component)obj);
			foreach (Component c in parts)
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.m_isEnabledNow) { b.m_isEnabledNow = false; Call(b, "OnDisable"); }
			}
			foreach (Component c in parts)
				if (c is MonoBehaviour && ((Behaviour)c).m_awoken) Call(c, "OnDestroy");
			foreach (Component c in parts)
			{
				c.m_destroyed = true;
				c.gameObject.m_components.Remove(c);
				s_invokes.RemoveAll(i => i.m_target == c);
			}
			foreach (GameObject go in objects) { go.m_destroyed = true; s_objects.Remove(go); }
			if (obj is GameObject) ((GameObject)obj).transform.SetParent(null);
			obj.m_destroyed = true;
		}

		static void CollectTree(GameObject go, List<GameObject> objects, List<Component> parts)
		{
			objects.Add(go);
			parts.AddRange(go.m_components);
			foreach (Transform child in go.transform.m_children) CollectTree(child.gameObject, objects, parts);
		}

		/// <summary>Copies a whole hierarchy (or the one holding a component) into the scene; inside references point at the copies.</summary>
		internal static Object Instantiate(Object original)
		{
			if (!(original is GameObject || original is Component)) return original.Clone();
			GameObject source = GameObjectOf(original);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> parts = new List<Component>();
			GameObject copy = Build(source, null, map, parts);
			foreach (Component c in parts) CopyFields(c.GetType(), c, map[c], map);
			copy.transform.localPosition = source.transform.position;
			copy.name = source.name + "(Clone)";
			RefreshTree(copy);
			return (Object)map[original];
		}

		static GameObject Build(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> parts)
		{
			GameObject go = new GameObject(source.name, true);
			go.m_active = source.m_active;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			parts.Add(source.transform);
			if (parent != null) go.transform.SetParent(parent);
			foreach (Component c in source.m_components)
			{
				if (c is Transform) continue;
				Component part = (Component)Create(c.GetType());
				part.m_gameObject = go;
				go.m_components.Add(part);
				map[c] = part;
				parts.Add(c);
			}
			foreach (Transform child in source.transform.m_children) Build(child.gameObject, go.transform, map, parts);
			return go;
		}

		/// <summary>Copies serialized fields (public or [SerializeField], of serializable types) from the runtime type up to Component.</summary>
		internal static void CopyFields(Type type, object source, object target, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (IsSerialized(f)) f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map));
		}

		/// <summary>As the engine's serializer: serialized lists, arrays and serializable objects are never null.</summary>
		internal static void FillNulls(object target, int depth)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					Type type = f.FieldType;
					if (!IsSerialized(f) || f.GetValue(target) != null || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || depth > 6) continue;
					object value = type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Create(type);
					if (!type.IsArray && !type.IsGenericType) FillNulls(value, depth + 1);
					f.SetValue(target, value);
				}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute), false)) && IsSerializable(f.FieldType);
		}

		internal static bool IsSerializable(Type t)
		{
			if (t.IsArray) return IsSerializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract);
		}

		static object CopyValue(object value, Type type, Dictionary<object, object> map)
		{
			if (value == null || value is string || type.IsValueType) return value;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (type.IsArray)
			{
				Array source = (Array)value, copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), type.GetElementType(), map), i);
				return copy;
			}
			if (value is IList)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(CopyValue(item, type.GetGenericArguments()[0], map));
				return list;
			}
			object instance = Create(value.GetType());
			CopyFields(value.GetType(), value, instance, map);
			return instance;
		}
	}
}
