/*
 * On press, shows the tooltip registered for type at the touch or mouse position, passing args or
 * else the inspector text. On release it hides the tooltip unless a drag began, in which case drag
 * end hides it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class ToolTipHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	[TextArea(3, 10), SerializeField]
	private string m_Text = string.Empty;
	public Type type = typeof(ToolTipText);
	public object args;

	bool isDragging = false;

	public virtual void OnPointerDown(PointerEventData eventData)
	{
		Vector2 pos = Input.mousePosition;
		if (Input.touchCount > 0)
		{
			// On touch devices the first touch replaces the mouse position.
			pos = Input.GetTouch(0).position;
		}
		isDragging = false;
		ToolTip.Get(type).ShowToolTip(true, pos, 0, args ?? m_Text);
	}

	public virtual void OnPointerUp(PointerEventData eventData)
	{
		if (!isDragging)
			ToolTip.Get(type).ShowToolTip(false, Input.mousePosition);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		isDragging = true;
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isDragging = false;
		ToolTip.Get(type).ShowToolTip(false, Input.mousePosition);
	}
}
