// Stand-in for the Unity engine: a ray from an origin along a direction.
namespace UnityEngine
{
	public struct Ray
	{
		/// <summary>Nothing reads it: every cast hits nothing.</summary>
		public Ray(Vector3 origin, Vector3 direction)
		{
		}
	}
}
