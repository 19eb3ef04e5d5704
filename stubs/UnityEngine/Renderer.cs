// Stand-in for the Unity engine: a renderer's materials and lightmap placement; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material[] sharedMaterials { get; set; } = new Material[0];

		public int lightmapIndex { get; set; } = -1;

		public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
	}
}
