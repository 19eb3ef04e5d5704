/*
 * Whenever C is pressed, saves a screenshot as a timestamped PNG one folder above Assets, enlarged
 * by superSzie (1 to 5), and logs the saved path.
 */
using UnityEngine;

namespace ArtHelper
{
	public class CaptureScreen : MonoBehaviour {

		[Range(1,5)]
		public int superSzie = 1;//截图倍数

		void Start () {
			Debug.Log ("按下C键进行截图！");
		}

		void Update () {
			if (Input.GetKeyDown(KeyCode.C))
			{
				CaptureTexture();
			}
		}

		private void CaptureTexture()
		{
			//截图文件名

			string fileName =  System.DateTime.Now.ToString("yyyy-M-d_HH-mm-ss") + ".png";
			Application.CaptureScreenshot(Application.dataPath + "/../" + fileName , superSzie);
			// 输入调试信息到Console窗口
			Debug.Log ("截图成功，图片存放在:" + Application.dataPath.Replace("/Assets", "/") + fileName);
		}

	}
}
