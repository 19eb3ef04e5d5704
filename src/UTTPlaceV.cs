/// <summary>ToolTip's vertical placement; no code names a value.</summary>
public enum UTTPlaceV
{
}
