// Stand-in for the Unity engine: components named here are added first by AddComponent.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponentAttribute : Attribute
	{
		public Type m_Type0;
		public RequireComponentAttribute(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
