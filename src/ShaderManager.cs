using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shader管理：资源包里的材质换用shader包中的同名shader
/// </summary>
public static class ShaderManager
{
	private static Dictionary<string, Shader> m_Shaders = new Dictionary<string, Shader>();

	/// <summary>
	/// Keeps the shaders among the shader bundle's assets by name, in place of an earlier game's.
	/// </summary>
	public static void Init(Object[] assets)
	{
		m_Shaders.Clear();
		foreach (Object asset in assets)
		{
			Shader shader = asset as Shader;
			if (shader != null)
				m_Shaders[shader.name] = shader;
		}
	}

	public static void RefreshShader(GameObject go)
	{
		Shader shader;
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material material in renderer.sharedMaterials)
			{
				if (material != null && material.shader != null && m_Shaders.TryGetValue(material.shader.name, out shader))
					material.shader = shader;
			}
		}
	}
}
