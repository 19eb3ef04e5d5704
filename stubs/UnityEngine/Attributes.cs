// Stand-in for the Unity engine: the attributes the scripts carry; the stand-in reads only SerializeField.
using System;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class SerializeField : Attribute { }

	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public sealed class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute(int minLines, int maxLines) { }
	}
}
