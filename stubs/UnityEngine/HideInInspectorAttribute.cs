// Stand-in for the Unity engine: the HideInInspector inspector attribute.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspectorAttribute : Attribute { }
}
