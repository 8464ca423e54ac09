// Stand-in for the Unity engine's SerializeField attribute: such a private field gets a placeholder.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
