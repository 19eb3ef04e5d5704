using UnityEngine;

/// <summary>
/// Follow camera: while active, each OnUpdate keeps the camera distance from its target, looking down
/// on it at angle degrees.
/// </summary>
public class CameraControl
{
	/// <summary>A smooth follow covers SmoothSpeed * deltaTime of the way left each update.</summary>
	private const float SmoothSpeed = 5f;

	public float angle;

	public bool active;

	private Camera m_Camera;

	private GameObject m_Target;

	private bool m_Smooth;

	private float m_Distance;

	public void SetCamera(Camera camera)
	{
		m_Camera = camera;
	}

	/// <param name="smooth">Ease toward the follow place each update instead of jumping there.</param>
	public void FollowLookAt(GameObject target, bool smooth, float distance)
	{
		m_Target = target;
		m_Smooth = smooth;
		m_Distance = distance;
	}

	public void OnUpdate(float deltaTime)
	{
		if (!active)
			return;

		Transform cam = m_Camera.transform;
		Vector3 look = m_Target.transform.position;
		Vector3 place = look - Quaternion.Euler(angle, 0f, 0f) * Vector3.forward * m_Distance;
		cam.position = m_Smooth ? Vector3.Lerp(cam.position, place, SmoothSpeed * deltaTime) : place;
		cam.LookAt(look);
	}
}
