/*
 * Positions a tooltip panel near a pointer. Each instance registers itself by its runtime type in
 * a static map, and callers fetch it with Get. ShowToolTip stores the start position and args,
 * then shows the panel at once or after a delay. While shown, Update moves the panel toward an
 * offset, screen-clamped target, either easing or snapping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToolTip : MonoBehaviour
{
	public RectTransform m_Rect;
	private static Dictionary<Type, ToolTip> toolTips = new Dictionary<Type, ToolTip>();

	public Vector3 OffSet = new Vector3(50, 50, 0);
	public bool tweenMove = true;
	public bool followMouse = true;

	protected object args;
	protected bool m_Show = false;
	protected Vector3 m_StartPos;
	protected UTTPlaceH H;
	protected UTTPlaceV V;
	protected virtual void Awake()
	{
		m_Rect = transform as RectTransform;

		// The last instance awakened per type wins. Get throws KeyNotFoundException if none has
		// awakened.
		toolTips[GetType()] = this;
	}

	void Update()
	{
		if (!m_Show)
			return;

		Vector2 pos = MousePosition;

		if (tweenMove)
		{
			m_Rect.anchoredPosition = Vector3.Lerp(m_Rect.anchoredPosition, pos, Time.deltaTime * 20f);
		}
		else
		{
			m_Rect.anchoredPosition = pos;
		}
		AnchorPosition();
	}

	protected virtual void AnchorPosition()
	{
	}

	public virtual void ShowToolTip(bool b, Vector3 mousePos, float wait = 0, object args = null)
	{
		m_Show = b;

		m_StartPos = mousePos;

		this.args = args;

		if (b)
		{
			if (wait == 0)
			{
				ShowToolTip();
			}
			else
			{
				// Invoke by name calls the private parameterless overload; hiding cancels any
				// pending call.
				Invoke("ShowToolTip", wait);
			}
		}
		else
		{
			CancelInvoke("ShowToolTip");

			m_Show = b;

			ActiveToolTip(false);
		}
	}
	void ShowToolTip()
	{
		ActiveToolTip(m_Show);
		if (!tweenMove)
			Update();
	}

	public void ActiveToolTip(bool b)
	{
		if (b)
		{
			m_Rect.gameObject.SetActive(true);
		}
		else
		{
			m_Rect.gameObject.SetActive(false);
		}
	}

	private Vector2 MousePosition
	{
		get
		{
			Vector3 temp = m_StartPos;
			// Example: screen 1000 wide, start x 700, width 200, scale 1, offset 50 gives 700 -
			// 250 = 450, so the panel opens left of the pointer; start x 300 gives 350. The result
			// is then divided into canvas units.
			if (temp.x >= Screen.width / 2f)
			{
				temp.x -= m_Rect.sizeDelta.x * UIRoot.scaleFactor + OffSet.x;
			}
			else
			{
				temp.x +=OffSet.x;
			}
			temp.y += OffSet.y;
			temp.x = Mathf.Clamp(temp.x, 0, Screen.width - m_Rect.sizeDelta.x * UIRoot.scaleFactor);
			temp.y = Mathf.Clamp(temp.y, 0, Screen.height - m_Rect.sizeDelta.y * UIRoot.scaleFactor);

			temp /= UIRoot.scaleFactor;

			return temp;
		}
	}

	public static T Get<T>() where T : ToolTip { return toolTips[typeof(T)] as T; }

	public static ToolTip Get(Type type) { return toolTips[type]; }
}
