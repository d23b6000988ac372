/*
 * Holds one commodity's record as plain public fields: ids, names, per-platform trigger file URLs,
 * image and mark fields, version, quick-entry code and category names.
 */
using System;

public class Commodity
{
    public int openFlag;
    public int isInvitation;
    public int classId;

    public int markId = 1;

    /// <summary>
    /// -1 and String.Empty mark values not yet filled; markId starts at 1 instead.
    /// </summary>
    public int id = -1;
    public int orderListId = -1;
    public string commodityName = String.Empty;
    public string commodityNumber = String.Empty;
    //触发文件
    public string fileIosUrl = String.Empty;
    public string fileAndroidUrl = String.Empty;
    public string fileWinPhoneUrl = String.Empty;

    public string fileContent = String.Empty;

    public string picture = String.Empty;
    public string markName = String.Empty;
    public string markType = String.Empty;
    public string smallImageUrl = String.Empty;
    public string markNumber = String.Empty;

    public string proFile = String.Empty;

    /// <summary>
    /// new DateTime() equals DateTime.MinValue until a real time is assigned.
    /// </summary>
    public DateTime addTime = new DateTime();

    public string version = String.Empty;

    //快速入口码截取的内容
    public string CodeMode = String.Empty; 
    //类别
    public int sclassId = -1;
    public string className = String.Empty;
    public string sclassName = String.Empty;
}
