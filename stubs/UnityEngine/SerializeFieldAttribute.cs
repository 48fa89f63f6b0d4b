// Stand-in for the Unity engine: the SerializeField inspector attribute.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeFieldAttribute : Attribute { }
}
