/*
 * Holds one news item's fields, defaulting to id -1, empty strings and DateTime.MinValue.
 */
using System;

/// <summary>
/// 新闻信息
/// </summary>
public class News
{
    public int id = -1;
    public string title = String.Empty;
    public string content = String.Empty;
    public string pic = String.Empty;
    public DateTime addTime = new DateTime();
}
