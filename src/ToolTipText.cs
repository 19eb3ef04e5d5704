/*
 * Text tooltip that finds its Text child after base registration. When shown with non-null args it
 * writes args.ToString(); otherwise the earlier text stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolTipText : ToolTip
{
	public Text TooltipText;

	protected override void Awake()
	{
		base.Awake();
		PropsProxy pp = GetComponent<PropsProxy>();

		TooltipText = pp.Get<Text>("Text");
	}
	public override void ShowToolTip(bool b, Vector3 mousePos, float wait = 0, object args = null)
	{
		base.ShowToolTip(b, mousePos, wait, args);
		if (b && args != null)
		{
			TooltipText.text = args.ToString();
		}
	}

	protected override void AnchorPosition()
	{

	}
}
