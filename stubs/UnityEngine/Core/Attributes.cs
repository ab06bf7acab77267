// Stand-in for UnityEngine (Unity 4 API): script attributes and SendMessageOptions — not the real engine.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : System.Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : System.Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		internal Type m_Type;
		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
