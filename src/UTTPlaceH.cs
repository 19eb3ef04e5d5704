/// <summary>ToolTip's horizontal placement; no code names a value.</summary>
public enum UTTPlaceH
{
}
