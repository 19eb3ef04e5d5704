// Stand-in for the Unity engine: a ray from an origin along a direction.
namespace UnityEngine
{
	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 origin { get; }

		public Vector3 direction { get; }
	}
}
