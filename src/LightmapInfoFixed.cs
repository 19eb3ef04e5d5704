/// <summary>
/// Saves a renderer's lightmap index and scale-offset into serialized fields with CopyLightInfo and
/// writes them back with ApplyLightInfo; ExecuteInEditMode lets both run in the editor, and each
/// logs the values through GLogger.Error.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class LightmapInfoFixed : UnityEngine.MonoBehaviour {

	/// <summary>
	/// Public fields are serialized by Unity, so the copied values persist with the object.
	/// </summary>
	public int lightmapIndex;
	public UnityEngine.Vector4 lightmapScaleOffset;
	void Awake () {
	}

	public void CopyLightInfo()
	{
		UnityEngine.Renderer render = gameObject.GetComponent<UnityEngine.Renderer>();
		lightmapIndex = render.lightmapIndex;
		lightmapScaleOffset = render.lightmapScaleOffset;

		GLogger.Error("copy lightmap index:{0} offset:{1}", lightmapIndex, lightmapScaleOffset);
	} 

	public void ApplyLightInfo()
	{
		UnityEngine.Renderer render = gameObject.GetComponent<UnityEngine.Renderer>();
		if(render != null)
		{
			render.lightmapIndex = lightmapIndex;
			render.lightmapScaleOffset = lightmapScaleOffset;

			GLogger.Error("set lightmap info index:{0} offset{1}", lightmapIndex, lightmapScaleOffset);
		}
	}
}
