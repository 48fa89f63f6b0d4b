// Stand-in for the Unity engine: reads the plain XML prefab format into a template outside the scene.
// <GameObject name layer active position scale> holds components (elements named after their type,
// attributes setting fields by name or "m_" + name) and child <GameObject>s; a child element of a component
// named after a field sets a nested serializable object (once per list item; items of primitives, strings or
// paths take a "value" attribute); <Animation> holds <Clip name length wrapMode><Event time function
// floatParameter|intParameter|stringParameter/></Clip>. A field of a GameObject or component type takes a path
// inside the prefab ("." the root, "Hud/Gold" a child), else a Resources path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	internal static class PrefabReader
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject Read(string file)
		{
			List<KeyValuePair<object, XElement>> parts = new List<KeyValuePair<object, XElement>>();
			GameObject root = Build(XDocument.Load(file).Root, null, parts);
			root.name = System.IO.Path.GetFileNameWithoutExtension(file);
			foreach (KeyValuePair<object, XElement> part in parts) Set(part.Key, part.Value, root);
			return root;
		}

		static GameObject Build(XElement e, Transform parent, List<KeyValuePair<object, XElement>> parts)
		{
			GameObject go = new GameObject((string)e.Attribute("name") ?? "GameObject", false);
			if (parent != null) go.transform.SetParent(parent);
			string layer = (string)e.Attribute("layer");
			if (layer != null) go.layer = char.IsDigit(layer[0]) ? int.Parse(layer) : LayerMask.NameToLayer(layer);
			if (e.Attribute("active") != null) go.m_active = (bool)e.Attribute("active");
			if (e.Attribute("position") != null) go.transform.localPosition = (Vector3)Parse((string)e.Attribute("position"), typeof(Vector3), null);
			if (e.Attribute("scale") != null) go.transform.localScale = (Vector3)Parse((string)e.Attribute("scale"), typeof(Vector3), null);
			List<Component> required = new List<Component>(go.m_components);
			foreach (XElement child in e.Elements())
			{
				if (child.Name.LocalName == "GameObject") { Build(child, go.transform, parts); continue; }
				Type type = Scene.FindType(child.Name.LocalName);
				if (type == null) throw new Exception("Prefab " + go.name + ": no component type " + child.Name.LocalName);
				Component c = required.Find(r => r.GetType() == type);
				if (c == null) { int before = go.m_components.Count; c = go.AddComponent(type); required.AddRange(go.m_components.GetRange(before, go.m_components.Count - before - 1)); }
				else required.Remove(c);
				parts.Add(new KeyValuePair<object, XElement>(c, child));
			}
			return go;
		}

		/// <summary>Sets the fields the element's attributes and child elements name.</summary>
		static void Set(object target, XElement e, GameObject root)
		{
			foreach (XAttribute a in e.Attributes())
			{
				FieldInfo f = Field(target.GetType(), a.Name.LocalName);
				f.SetValue(target, Parse(a.Value, f.FieldType, root));
			}
			List<FieldInfo> listed = new List<FieldInfo>();
			foreach (XElement child in e.Elements())
			{
				if (target is Animation && child.Name.LocalName == "Clip") { ((Animation)target).m_clips.Add(Clip(child)); continue; }
				FieldInfo f = Field(target.GetType(), child.Name.LocalName);
				Type type = f.FieldType;
				if (type.IsArray || typeof(IList).IsAssignableFrom(type))
				{
					Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
					IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
					if (listed.Contains(f)) foreach (object o in (IEnumerable)f.GetValue(target)) list.Add(o);
					listed.Add(f);
					list.Add(Item(child, item, root));
					if (type.IsArray) { Array array = Array.CreateInstance(item, list.Count); list.CopyTo(array, 0); f.SetValue(target, array); }
					else f.SetValue(target, list);
				}
				else f.SetValue(target, Item(child, type, root));
			}
		}

		static object Item(XElement e, Type type, GameObject root)
		{
			if (e.Attribute("value") != null) return Parse((string)e.Attribute("value"), type, root);
			object value = Scene.Create(type);
			Scene.FillNulls(value, 1);
			Set(value, e, root);
			return value;
		}

		static AnimationClip Clip(XElement e)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = (string)e.Attribute("name");
			clip.length = (float)e.Attribute("length");
			if (e.Attribute("wrapMode") != null) clip.wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), (string)e.Attribute("wrapMode"));
			foreach (XElement ev in e.Elements("Event"))
			{
				AnimationEvent animationEvent = new AnimationEvent();
				animationEvent.time = (float)ev.Attribute("time");
				animationEvent.functionName = (string)ev.Attribute("function");
				if (ev.Attribute("floatParameter") != null) animationEvent.m_argument = (float)ev.Attribute("floatParameter");
				if (ev.Attribute("intParameter") != null) animationEvent.m_argument = (int)ev.Attribute("intParameter");
				if (ev.Attribute("stringParameter") != null) animationEvent.m_argument = (string)ev.Attribute("stringParameter");
				clip.m_events.Add(animationEvent);
			}
			return clip;
		}

		static FieldInfo Field(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Fields) ?? t.GetField("m_" + name, Fields);
				if (f != null) return f;
			}
			throw new Exception("Prefab: " + type.Name + " has no field " + name);
		}

		static object Parse(string s, Type type, GameObject root)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			if (type == typeof(string)) return s;
			if (type.IsEnum) return Enum.Parse(type, s);
			if (type.IsPrimitive) return Convert.ChangeType(s, type, c);
			if (type.IsValueType)
			{
				float[] v = Array.ConvertAll(s.Split(','), p => float.Parse(p, c));
				if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
				if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
				if (type == typeof(Color)) return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1);
				if (type == typeof(Rect)) return new Rect(v[0], v[1], v[2], v[3]);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				Transform inside = root == null ? null : s == "." ? root.transform : root.transform.Find(s);
				GameObject go = inside != null ? inside.gameObject : null;
				if (go == null)
				{
					Object asset = Resources.Load(s, typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type);
					if (!(asset is GameObject)) return asset;
					go = (GameObject)asset;
				}
				if (type == typeof(GameObject) || type == typeof(Object)) return go;
				return go.GetComponent(type);
			}
			throw new Exception("Prefab: cannot read " + type.Name + " from \"" + s + "\"");
		}
	}
}
