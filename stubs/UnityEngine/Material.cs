// Stand-in for the Unity engine: a material; it keeps its shader.
namespace UnityEngine
{
	public class Material : Object
	{
		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Shader shader { get; set; }
	}
}
