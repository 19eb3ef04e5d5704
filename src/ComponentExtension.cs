/*
 * Lets any component add a component to its own GameObject.
 */
using UnityEngine;

public static class ComponentExtension
{
	public static T AddComponent<T>(this Component component) where T : Component
	{
		return component.gameObject.AddComponent<T>();
	}
}
