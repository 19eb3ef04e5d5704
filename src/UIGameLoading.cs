/*
 * Builds a loading view from code: Create adds a child GameObject with two Text children, tip and
 * progress, through the NewChild and NewText helpers that UIAlert also uses. The static Show and
 * SetProgress calls go through Current, which builds one view under UIRoot.uiRoot on first use, so
 * UIRoot must be set up by then; SetProgress keeps the tip already shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>A loading view: a tip text and a progress text. The static methods use the one under UIRoot; GameUpdateUI holds its own.</summary>
public class UIGameLoading : MonoBehaviour
{
	private Text m_Tip;
	private Text m_Progress;

	private static UIGameLoading m_Current;

	public static UIGameLoading Create(Transform parent)
	{
		UIGameLoading view = NewChild(parent, "UIGameLoading").AddComponent<UIGameLoading>();
		view.m_Tip = NewText(view.transform, "Tip", "");
		view.m_Progress = NewText(view.transform, "Progress", "");
		return view;
	}

	internal static GameObject NewChild(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	internal static Text NewText(Transform parent, string name, string text)
	{
		Text t = NewChild(parent, name).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public void Display(string title, string tip, float progress)
	{
		m_Tip.text = title + tip;
		// Progress 0.456 shows as 45%, since the cast truncates.
		m_Progress.text = (int)(progress * 100) + "%";
	}

	public static void Show(string tip)
	{
		Current.m_Tip.text = tip;
	}

	public static void Show(string tip, float progress)
	{
		Current.Display("", tip, progress);
	}

	public static void SetProgress(float p)
	{
		Current.Display("", Current.m_Tip.text, p);
	}

	private static UIGameLoading Current
	{
		get
		{
			if (m_Current == null)
				m_Current = Create(UIRoot.uiRoot.transform);
			return m_Current;
		}
	}
}
