/*
 * Publishes the direction opposite this object's forward axis as the global shader vector
 * _FillLightPos, with w set to 1, once at start and again whenever the rotation changes;
 * ExecuteInEditMode keeps it updating in the editor.
 */
using UnityEngine;


namespace ArtHelper
{
	[ExecuteInEditMode]
	//补光灯
	public class FillLightManager : MonoBehaviour {

		private Quaternion currentRotation;

		// Use this for initialization
		void Start () {


			Vector3 lightDir = -Vector3.Normalize (this.transform.forward);
			Vector4 lightPos = new Vector4 (lightDir.x, lightDir.y, lightDir.z, 1);

			Shader.SetGlobalVector ("_FillLightPos", lightPos);

			currentRotation = this.transform.rotation;
		}

		// Update is called once per frame
		void Update () {
			// Comparing with the stored rotation skips the global write on frames where the light
			// has not turned.
			if (this.transform.rotation != currentRotation) {
				Vector3 lightDir = -Vector3.Normalize (this.transform.forward);
				Vector4 lightPos = new Vector4 (lightDir.x, lightDir.y, lightDir.z, 1);

				Shader.SetGlobalVector ("_FillLightPos", lightPos);

				currentRotation = this.transform.rotation;
			}
		}
	}
}
