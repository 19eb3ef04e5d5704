/*
 * Orbits this camera around target by touch. One finger turns yaw x and pitch y, and a two-finger
 * pinch changes distance in steps of 0.5. A two-finger drag with little change in finger spacing
 * moves the target up and sideways. Update gathers input and keeps the target's height between
 * minY and maxY. LateUpdate then places the camera distance behind the target along the yaw and
 * pitch rotation, with pitch clamped to yMinLimit..yMaxLimit.
 */
using UnityEngine;

namespace ArtHelper
{
	public class FreeCameraTouch : MonoBehaviour {

		public Transform target;
		public float distance = 10.0f;
		public float xSpeed = 250.0f;
		public float ySpeed = 120.0f;

		public float yMinLimit = -20;
		public float yMaxLimit = 80;

		public float maxY = 10f;
		public float moveSpeed = 10f;

		public float x = 0.0f;
		public float y = 0.0f;

		//触摸模块
		private Vector2 oldPosition1;
		private Vector2 oldPosition2;


		public float minY;
		// Use this for initialization
		void Start () {
			Vector3 angles = transform.eulerAngles;
			x = angles.y;
			y = angles.x;
			if (target.transform.position.y < minY) {
				target.transform.position =new Vector3(target.transform.position.x, minY,target.transform.position.z);
			}

			if (target.transform.position.y > maxY) {
				target.transform.position = new Vector3(target.transform.position.x, maxY,target.transform.position.z);
			}

		}
		
		void Update () {
			if (Input.touchCount == 1)  
			{				
				Touch touch1 = Input.GetTouch(0);
				if (touch1.phase == TouchPhase.Moved) {
					// Rotation reads the Mouse X/Y axes rather than the touch delta; the 0.02
					// factor means xSpeed 250 gives 5 degrees per axis unit.
					x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
					y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
				}
			}
			else if (Input.touchCount == 2)
			{
				// A new second finger starts the comparison from where both fingers are now.
				if (Input.GetTouch (1).phase == TouchPhase.Began) {
					oldPosition1 = Input.GetTouch (0).position;
					oldPosition2 = Input.GetTouch (1).position;
				}

				if (Input.GetTouch (0).phase == TouchPhase.Moved
				    || Input.GetTouch (1).phase == TouchPhase.Moved) {
					Touch newTouch1 = Input.GetTouch(0);
					Vector2 newPosition1 = newTouch1.position;
					Vector2 newPosition2 = Input.GetTouch(1).position;

					// oldPosition1 and oldPosition2 hold the previous two-finger frame.
					int flag = isEnlarge(oldPosition1, oldPosition2, newPosition1, newPosition2);
					// Flag 0 (a gap change under 8 pixels) pans: vertical input lifts the target
					// along world up, and horizontal input moves it along the camera's right.
					if(flag == 0){
						//移动
						float nPosY = Input.GetAxis("Mouse Y") * moveSpeed * Time.deltaTime;
						float nPosX = Input.GetAxis("Mouse X") * moveSpeed * Time.deltaTime;

						target.transform.position += new Vector3(0,1,0) * nPosY;
						target.transform.position += transform.right * nPosX;
					}
					else if(flag == 1){
						//缩小
						if (distance > 1.0f) {
							distance -= 0.5f;	
						}
					}else if(flag == 2){
						//放大
						if (distance < 18.5f) {
							distance += 0.5f;
						}
					}
					// Only updated on frames where a finger moved.
					oldPosition1 = newPosition1;
					oldPosition2 = newPosition2;

				}
					
			}

			// Clamped after input each frame, so panning cannot carry the target outside
			// minY..maxY.
			if (target.transform.position.y < minY) {
				target.transform.position =new Vector3(target.transform.position.x, minY,target.transform.position.z);
			}

			if (target.transform.position.y > maxY) {
				target.transform.position = new Vector3(target.transform.position.x, maxY,target.transform.position.z);
			}

		}

		//判断放大缩小
		//0为不变
		//1 为缩小
		//2 为放大

		int isEnlarge(Vector2 oP1,Vector2 oP2,Vector2 nP1,Vector2 nP2)
		{
			//函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势
			float leng1 = Mathf.Sqrt((oP1.x-oP2.x)*(oP1.x-oP2.x) + (oP1.y-oP2.y)*(oP1.y-oP2.y));
			float leng2 = Mathf.Sqrt((nP1.x-nP2.x)*(nP1.x-nP2.x) + (nP1.y-nP2.y)*(nP1.y-nP2.y));
			// Returns 0 when the gap changes by less than 8 pixels; e.g. 100 to 105 gives 0, 100
			// to 120 gives 1, and 120 to 100 gives 2.
			if(Mathf.Abs(leng1-leng2) < 8f){
				return 0;
			}else{
				if (leng1 < leng2) {
					return 1;
				} else {
					return 2;
				}
			}

		}

		/// <summary>
		/// Runs after Update, so the camera uses this frame's angles, distance and target position.
		/// </summary>
		void LateUpdate () {
			if (target) {
				y = ClampAngle(y, yMinLimit, yMaxLimit);

				Quaternion rotation = Quaternion.Euler(y, x, 0);
				Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
				transform.rotation = rotation;
				transform.position = position;
			}
		}

		/// <summary>
		/// Wraps the angle once by 360 before clamping; e.g. -365 becomes -5, inside the default
		/// -20..80 range, and 400 becomes 40.
		/// </summary>
		static float ClampAngle(float angle, float min, float max) {
			if (angle < -360f)
				angle += 360f;
			if (angle > 360f)
				angle -= 360f;
			return Mathf.Clamp (angle, min, max);
		}

	}
}
