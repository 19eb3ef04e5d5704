using UnityEngine;
using UnityEngine.UI;

/// 提示框：标题、正文，按 buttons 标志给出确定/取消按钮
public class UIAlert : MonoBehaviour
{
	public const int OK = 1;
	public const int CANCEL = 2;

	public delegate void CloseHandler(int flag, object args, bool isOn);

	private CloseHandler m_Handler;
	private object m_Args;

	public static UIAlert Alert(string text, string title, int buttons, CloseHandler handler, string okText, string cancelText, object args = null)
	{
		Transform parent = UIRoot.uiRoot != null ? UIRoot.uiRoot.transform : null;
		UIAlert alert = UIGameLoading.NewChild(parent, "UIAlert").AddComponent<UIAlert>();
		UIGameLoading.NewText(alert.transform, "Title", title);
		UIGameLoading.NewText(alert.transform, "Text", text);
		if ((buttons & OK) != 0)
			UIGameLoading.NewText(alert.transform, "OK", okText);
		if ((buttons & CANCEL) != 0)
			UIGameLoading.NewText(alert.transform, "Cancel", cancelText);
		alert.m_Handler = handler;
		alert.m_Args = args;
		return alert;
	}

	/// 按钮按下时调用：关闭提示框，以该按钮的标志回调
	public void OnButtonClick(int flag)
	{
		Destroy(gameObject);
		m_Handler(flag, m_Args, false);
	}
}
