/*
 * Flies a camera around a hidden focus point with mouse, keyboard and touch. Update turns input
 * into three goals: a rotation targetRot, a focus point target and a distance targetDist. It then
 * derives cameraTargetPos by backing off targetDist along lookAtDir from the target, and
 * FixedUpdate eases the camera toward targetRot and cameraTargetPos. lookAtDir is refreshed from
 * the camera's facing only when the right button is released or all touches end, so the back-off
 * direction lags the rotation until then. A plain left drag spins every object in targetGameObject
 * around the vertical axis instead.
 */
using UnityEngine;

namespace ArtHelper
{
	public class FreeCamera : MonoBehaviour
	{
		public float rotateSpeed = 10.0f;
		public float rotateSmoothing = 0.5f;
		public float zoomSpeed = 10.0f;
		public float moveSpeed = 10.0f;
		public float moveSmoothing = 0.5f;
		public GameObject[] targetGameObject;


		private Camera _camera;
		private GameObject _go;
		private Transform target;
		/// <summary>
		/// euler.x holds yaw and euler.y holds pitch, the reverse of the Euler angle order;
		/// Quaternion.Euler(euler.y, euler.x, 0) puts them back.
		/// </summary>
		private Vector2 euler;
		private Quaternion targetRot;
		private Vector3 targetLookAt;
		private Vector3 lookAtDir;
		private Vector3 cameraTargetPos;

		private Vector3 distanceVec = new Vector3 (0.0f, 0.0f, 0.0f);
		private float targetDist = 10.0f;
		private bool firstTouch = true;
		private Vector2 oPos1 = new Vector2 ();
		private Vector2 oPos2 = new Vector2 ();

		void Start ()
		{
			_camera = gameObject.GetComponent<Camera> ();
			_go = gameObject;

			// Without a Camera on this object, the object of Camera.main is moved instead; _go is
			// the object that every later step drives.
			if (_camera == null) {
				_camera = Camera.main;
				_go = _camera.gameObject;
			}


			Vector3 angles = transform.eulerAngles;
			euler.x = angles.y;
			euler.y = angles.x;

			// The focus point is a hidden object that is not saved with the scene, placed
			// targetDist (10) ahead of the camera.
			GameObject go = new GameObject ("_FreeCameraTarget");
			go.hideFlags = HideFlags.HideAndDontSave;
			target = go.transform;

			cameraTargetPos = _go.transform.position;
			targetRot = transform.rotation;
			lookAtDir = _go.transform.forward;
			target.position = cameraTargetPos + lookAtDir * targetDist;

			firstTouch = true;
			Input.multiTouchEnabled= true;
		}

		/// <summary>
		/// Compares the gap between the two fingers before and after; e.g. old points 100 pixels
		/// apart and new ones 120 apart give true, and an unchanged gap gives false.
		/// </summary>
		private bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2){
			//函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势
			float leng1 = Mathf.Sqrt((oP1.x-oP2.x)*(oP1.x-oP2.x) + (oP1.y-oP2.y)*(oP1.y-oP2.y));
			float leng2 = Mathf.Sqrt((nP1.x-nP2.x)*(nP1.x-nP2.x) + (nP1.y-nP2.y)*(nP1.y-nP2.y));
			if(leng1<leng2){
				return true;
			}else{
				return false;
			}

		}

		void Update ()
		{
			if (target) {

				float xAxis = Input.GetAxis ("Mouse X");
				float yAxis = Input.GetAxis ("Mouse Y");

				bool rotate = Input.GetMouseButton (1);
				bool move = Input.GetMouseButton (0) && Input.GetKey (KeyCode.LeftShift);
				bool moveXy = Input.GetMouseButton (2);
				// mainRotate is also true during a shift-left drag, but the if chain below lets
				// move win.
				bool mainRotate = Input.GetMouseButton (0);

				if (Input.multiTouchEnabled) {
					if (Input.touchCount > 0) {
						// The first frame of a touch adds no delta, so touching down does not make
						// the view jump.
						if (!firstTouch) {
							xAxis += (Input.GetTouch (0).deltaPosition.x * 0.01f);
							yAxis += (Input.GetTouch (0).deltaPosition.y * 0.01f);
						}
						firstTouch = false;
					} else {
						// When all fingers lift, the focus point is re-anchored in front of the
						// camera's current facing, the same as a right-button release.
						if (!firstTouch) {
							lookAtDir = _go.transform.forward;
							target.position = cameraTargetPos + lookAtDir * targetDist;
						}
						firstTouch = true;
					}

					// One finger rotates, two fingers pinch-zoom, and three or more pan.
					if (Input.touchCount == 1) {
						rotate = true;
					} else if (Input.touchCount == 2) {

						int nflag = 1;
						Vector2 nPos1 = Input.GetTouch (0).position;
						Vector2 nPos2 = Input.GetTouch (1).position;
						// A new second finger starts the comparison from where both fingers are now.
						if (Input.GetTouch (1).phase == TouchPhase.Began) {
							oPos1 = nPos1;
							oPos2 = nPos2;
						}

						for(int i=0;i<2;i++){
							Touch touch = Input.touches[i];
							if (touch.phase == TouchPhase.Ended)
								break;
							if (touch.phase == TouchPhase.Moved){
								if(i == 0 ){
									nPos1 = touch.position;
								}else{
									nPos2 = touch.position;

									if(isEnlarge(oPos1, oPos2, nPos1, nPos2)){
										nflag = 1;
									}else{
										nflag = -1;
									}
									oPos1 = nPos1;
									oPos2 = nPos2;
								}
							}

						}

						// With zoomSpeed 10 each frame moves targetDist by 0.5; spreading the
						// fingers (nflag 1) shortens it and pinching lengthens it. The 0.1 floor
						// is applied further down.
						targetDist -= nflag* 0.1f * zoomSpeed * 0.5f;
					} else if (Input.touchCount > 2) {

						move = true;

					}
				}


				// Only one of the four modes runs per frame, in this priority. Pan and zoom speeds
				// scale with targetDist: with moveSpeed 10 and targetDist 10, an axis value of 1
				// pans the target 0.5 units.
				if (move) {
					xAxis = xAxis * moveSpeed * 0.005f * targetDist;
					yAxis = yAxis * moveSpeed * 0.005f * targetDist;
					target.position -= _go.transform.up * yAxis + _go.transform.right * xAxis;

				} else if (moveXy) {

					yAxis = yAxis * zoomSpeed * 0.005f * targetDist;
					targetDist -= yAxis;
					targetDist = Mathf.Max (0.1f, targetDist);


				} else if (rotate) {

					// With rotateSpeed 10 and targetDist 10 the two scalings give 10 × 0.02 × 10 ×
					// 0.05 = 0.1 degrees per axis unit.
					xAxis = xAxis * rotateSpeed * 0.02f * targetDist;
					yAxis = yAxis * rotateSpeed * 0.02f * targetDist;
					xAxis *= 0.05f;
					yAxis *= 0.05f;
					euler.x += xAxis;
					euler.y -= yAxis;

					targetRot = Quaternion.Euler (euler.y, euler.x, 0);


				} else if (mainRotate) {
					xAxis = xAxis * rotateSpeed * 0.1f;
					for (int i = 0; i < targetGameObject.Length; i++) {
						targetGameObject [i].transform.Rotate (Vector3.down * xAxis);

					}
				}

				if (Input.GetMouseButtonUp (1)) {
					lookAtDir = _go.transform.forward;
					target.position = cameraTargetPos + lookAtDir * targetDist;
				}

				bool moveW = Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow);
				bool moveS = Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow);
				bool moveA = Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow);
				bool moveD = Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow);

				// Keys move the target by moveSpeed × 0.001 × targetDist each frame, 0.1 units
				// with the defaults; E and Q move along world up rather than the camera's up.
				if(moveW){
					target.position += _go.transform.forward * moveSpeed * 0.001f * targetDist;
				}
				if(moveS){
					target.position -= _go.transform.forward * moveSpeed * 0.001f * targetDist;
				}
				if(moveA){
					target.position -= _go.transform.right * moveSpeed * 0.001f * targetDist;
				}
				if(moveD){
					target.position += _go.transform.right * moveSpeed * 0.001f * targetDist;
				}
				if(Input.GetKey(KeyCode.E)){
					target.position += Vector3.up * moveSpeed * 0.001f * targetDist;
				}
				if(Input.GetKey(KeyCode.Q)){
					target.position -= Vector3.up * moveSpeed * 0.001f * targetDist;
				}



				targetDist -= (Input.GetAxis ("Mouse ScrollWheel") * zoomSpeed * 0.5f);
				targetDist = Mathf.Max (0.1f, targetDist);
				// Computed last, so it reflects every change made this frame.
				cameraTargetPos = target.position - lookAtDir * targetDist;


			}
		}

		void FixedUpdate ()
		{

			// A fixed fraction of 0.5 closes half the remaining gap on each physics step, so the
			// camera eases in rather than snapping.
			_go.transform.rotation = Quaternion.Slerp (_go.transform.rotation, targetRot, rotateSmoothing);
			_go.transform.position = Vector3.Lerp (_go.transform.position, cameraTargetPos, moveSmoothing);
		}
	}
}
