// Stand-in for the Unity engine: the base of every engine object; a destroyed object compares equal to null.
using System;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";

		/// <summary>A component's name is its GameObject's.</summary>
		public string name
		{
			get { return this is Component ? ((Component)this).gameObject.m_name : m_name; }
			set { if (this is Component) ((Component)this).gameObject.m_name = value; else m_name = value; }
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_destroyed, yNull = (object)y == null || y.m_destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object Clone() { return (Object)MemberwiseClone(); }

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (obj) Scene.s_toDestroy.Add(obj); }
		public static void DestroyImmediate(Object obj) { Scene.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) { Scene.GameObjectOf(obj).m_keepOnLoad = true; }

		public static Object Instantiate(Object original) { return Scene.Instantiate(original); }
	}
}
