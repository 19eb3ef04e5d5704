using UnityEngine;
using UnityEngine.UI;

/// <summary>A dialog: title, text, and an OK and/or a Cancel button by the buttons flags.</summary>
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

	/// <summary>What a button calls: closes the dialog and calls the handler with the button's flag.</summary>
	public void OnButtonClick(int flag)
	{
		Destroy(gameObject);
		m_Handler(flag, m_Args, false);
	}
}
