/*
 * Holds inspector settings for distance, angle, clip planes and offsets, and can drop its object
 * onto the surface below it; ExecuteInEditMode makes its messages run in the editor as well.
 */
using UnityEngine;

namespace ArtHelper
{
	[ExecuteInEditMode]
	public class ControlCameraInEditMode : MonoBehaviour {


		[Range(8,15)]
		public float dist = 13.5f;
		[Range (0f, 360f)]
		public float angle = 0f;

		public float nearClipPlane = 0.5f;
		public float farClipPlane = 100f;

		public Vector3 posDir = new Vector3(1,1,0);//位置方向
		public Vector3 humOffset = new Vector3(0,1,0);//人物位置

		private Camera _camera;



		private Ray ray;
		private RaycastHit raycastHit;


		void Awake () {

		}

		// Use this for initialization
		void Start () {
		}

		// Update is called once per frame
		void Update () {
		}

		/// <summary>
		/// Casts a ray from 10 units above the object straight down for 12 units and moves the
		/// object to the hit height; e.g. an object at y 0 finds ground between y 10 and y -2,
		/// otherwise it stays put.
		/// </summary>
		void SetGameObjectY(){
			Vector3 pos = transform.position;
			pos.y += 10;

			ray = new Ray(pos, Vector3.down);
			if (Physics.Raycast (ray, out raycastHit, 12)) {
				Vector3 newPos = transform.position;
				transform.position = new Vector3 (newPos.x, raycastHit.point.y, newPos.z);
			}
		}


	}
}
