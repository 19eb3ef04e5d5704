using UnityEngine;


namespace ArtHelper
{
	[ExecuteInEditMode]
	public class WaterDefine : MonoBehaviour {
		public bool SAMPLE_TWICE = true;
		public bool DEPTH_BLEND = true;
		public bool OPEN_NORMAL_MAP= true;
		public bool OPEN_SPECULAR= true;
		public bool OPEN_FRESNEL= true;
		public bool OPEN_REFLECT= true;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
