using UnityEngine;

namespace ArtHelper
{
	public class RotateCharacter : MonoBehaviour {
		public float rotateSpeed = 5f;
		// Update is called once per frame
		void Update () {
			// Degrees per frame, not per second, so the spin speed follows the frame rate.
			transform.Rotate (Vector3.up * rotateSpeed);
		}
	}
}
