/*
 * On start, gives the shared CameraControl instance the camera and angle 55, calls FollowLookAt
 * with role, false and 8, and activates it; each frame it then calls OnUpdate with the frame time.
 */
using UnityEngine;

namespace ArtHelper
{
	public class PaintingTestCharacter : MonoBehaviour {
		public Camera mainCam;
		public GameObject role;

		// Use this for initialization
		void Start () {

			Singleton<CameraControl>.Instance.SetCamera (mainCam);
			Singleton<CameraControl>.Instance.angle = 55f;
			Singleton<CameraControl>.Instance.FollowLookAt (role, false, 8f);
			Singleton<CameraControl>.Instance.active = true;
		}
		
		// Update is called once per frame
		void Update () {
			Singleton<CameraControl>.Instance.OnUpdate (Time.deltaTime);
		}
	}
}
