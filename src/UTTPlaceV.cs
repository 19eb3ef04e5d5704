/// ToolTip 的垂直停靠方式（首个提交未用到任何取值）
public enum UTTPlaceV
{
}
