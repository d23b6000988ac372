/*
 * An order is saved to and loaded from OrderInfo.xml in its album folder by reflection over two
 * fixed lists of field names. NeededFiles turns the order's URL fields into a deduplicated list of
 * local targets. CheckFile, cacheSize and CleanCache each compare that list against the disk.
 * CleanCache also scans GlobleMessage.Orders so that files another order still needs are kept, and
 * UpdateFile only runs CleanCache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// 订单：相册的注册信息、商品列表，以及相册在本地需要的文件
/// </summary>
public class Order
{
    public int orderid = -1;
    public int companyId = -1;
    public int customerid = -1;
    public int state;
    public int stateFlag;
    public int deviceNum;
    public int orderCommodityNum;
    public float price;
    public string twoCode = String.Empty;
    public string twoCodeUrl = String.Empty;
    public string invitationTwoCodeUrl = String.Empty;
    public string companyName = String.Empty;
    public string companyLOGO = String.Empty;
    public string name = String.Empty;
    public string email = String.Empty;
    public string phone = String.Empty;
    public string spDate = String.Empty;
    public string orderNumber = String.Empty;
    public DateTime balanceDate = new DateTime();
    public List<Commodity> Commoditys = new List<Commodity>();

    const string InfoFile = "OrderInfo.xml";
    /// <summary>
    /// Fields are written and read in this order. Each name must be a public field of Order, or
    /// GetField returns null and the reflection call throws.
    /// </summary>
    static readonly string[] orderFields = { "orderid", "companyId", "customerid", "state", "stateFlag", "deviceNum", "orderCommodityNum",
        "price", "twoCode", "twoCodeUrl", "invitationTwoCodeUrl", "companyName", "companyLOGO", "name", "email", "phone", "spDate",
        "orderNumber", "balanceDate" };
    static readonly string[] commodityFields = { "id", "orderListId", "commodityName", "commodityNumber", "fileIosUrl", "fileAndroidUrl",
        "fileWinPhoneUrl", "fileContent", "openFlag", "picture", "markId", "markName", "markType", "smallImageUrl", "markNumber",
        "proFile", "addTime", "version", "isInvitation", "CodeMode", "classId", "sclassId", "className", "sclassName" };

    /// <summary>
    /// 把订单信息写入相册文件夹的xml
    /// </summary>
    public void WriteOrderInfoToXml(string path)
    {
        // Leaves exactly one trailing slash, e.g. "a/b//" and "a/b" both give "a/b/".
        path = path.TrimEnd('/') + "/";
        FileManage.CreateDirectory(path);
        WriteXml.createXml("order");
        foreach (string field in orderFields)
        {
            WriteXml.addElement("order", field, FieldText(this, field));
        }
        WriteXml.addElement("order", "commoditys");
        for (int i = 0; i < Commoditys.Count; i++)
        {
            // Commodities are written as commodity0, commodity1, and so on under commoditys. The
            // reader takes the children of commoditys in order and ignores these names.
            string node = "commodity" + i;
            WriteXml.addElement("commoditys", node);
            foreach (string field in commodityFields)
            {
                WriteXml.addElement(node, field, FieldText(Commoditys[i], field));
            }
        }
        FileManage.CreateWriteToFile(path + InfoFile, WriteXml.xmlString);
    }

    /// <summary>
    /// 从相册文件夹的xml读取订单信息
    /// </summary>
    public void ReadOrderInfoFromXml(string path)
    {
        path = path.TrimEnd('/') + "/";
        if (!ReadXml.RWXmlWithxmlPath(path + InfoFile))
        {
            return;
        }
        foreach (string field in orderFields)
        {
            SetField(this, field, ReadXml.GetElementInnerTextWithName("order", field));
        }
        // Old commodities are dropped first, so a file without a commoditys element leaves the
        // list empty.
        Commoditys.Clear();
        XmlNodeList xnl = ReadXml.GetXmlNodeList("commoditys");
        if (xnl.Count == 0)
        {
            return;
        }
        foreach (XmlNode node in xnl[0].ChildNodes)
        {
            Commodity c = new Commodity();
            foreach (string field in commodityFields)
            {
                // If a commodity element lacks a listed field, SelectSingleNode gives null and
                // reading throws partway, after the order fields are already set.
                SetField(c, field, node.SelectSingleNode(field).InnerText);
            }
            Commoditys.Add(c);
        }
    }

    static string FieldText(object o, string field)
    {
        object value = o.GetType().GetField(field).GetValue(o);
        // A DateTime is written with a fixed pattern, e.g. 2015-03-07 09:05:00. Other values use
        // the invariant culture, so a price keeps a dot as its decimal separator.
        if (value is DateTime)
        {
            return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
        }
        return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    static void SetField(object o, string field, string text)
    {
        System.Reflection.FieldInfo f = o.GetType().GetField(field);
        // Parses with the invariant culture, matching FieldText. An empty string for an int, float
        // or DateTime field throws FormatException.
        f.SetValue(o, Convert.ChangeType(text, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// 相册需要的全部文件（不论是否已下载）
    /// </summary>
    List<FileStyle> NeededFiles()
    {
        List<FileStyle> files = new List<FileStyle>();
        // Album files go under proFilePath/twoCode/. Android files are grouped per commodityNumber
        // under commoditysDataPath, and proFile items go in a subfolder named by orderListId.
        string albumPath = GlobleMessage.proFilePath + twoCode + "/";
        AddFile(files, twoCodeUrl, albumPath);
        AddFile(files, invitationTwoCodeUrl, albumPath);
        foreach (Commodity c in Commoditys)
        {
            AddFile(files, c.smallImageUrl, albumPath);
            AddFile(files, c.picture, albumPath);
            // Only the first two '|' pieces of fileContent are added, e.g. "a.jpg|b.mp4|text" adds
            // a.jpg and b.mp4.
            string[] content = c.fileContent.Split('|');
            for (int i = 0; i < content.Length && i < 2; i++)
            {
                AddFile(files, content[i], albumPath);
            }
            foreach (string item in c.fileAndroidUrl.Split('|'))
            {
                AddFile(files, item, GlobleMessage.commoditysDataPath + c.commodityNumber + "/");
            }
            foreach (string item in c.proFile.Split('|'))
            {
                AddFile(files, item, albumPath + c.orderListId + "/");
            }
        }
        return files;
    }

    static void AddFile(List<FileStyle> files, string servicePath, string localPath)
    {
        // Blank pieces are skipped, such as the whole of an empty field or the piece after a
        // trailing '|'.
        if (servicePath.Trim() == string.Empty)
        {
            return;
        }
        FileStyle fs = new FileStyle();
        fs.servicePath = servicePath.Trim();
        fs.fileName = Path.GetFileName(fs.servicePath);
        fs.localPath = localPath;
        // The id is the position the file would take, so the ids of added files run 0, 1, 2 and so
        // on.
        fs.id = files.Count.ToString();
        // Two entries count as duplicates when both the folder and the file name match, even if
        // their URLs differ; the first one is kept.
        if (!files.Exists(f => f.localPath == fs.localPath && f.fileName == fs.fileName))
        {
            files.Add(fs);
        }
    }

    /// <summary>
    /// 检查本地缺少的文件
    /// </summary>
    public List<FileStyle> CheckFile()
    {
        return NeededFiles().FindAll(f => !FileManage.FileExists(f.localPath + f.fileName));
    }

    /// <summary>
    /// 已下载文件的大小
    /// </summary>
    public long cacheSize()
    {
        long size = 0;
        foreach (FileStyle f in NeededFiles())
        {
            if (FileManage.FileExists(f.localPath + f.fileName))
            {
                size += FileManage.FileSize(f.localPath + f.fileName);
            }
        }
        return size;
    }

    /// <summary>
    /// 清除已下载的文件，相册仍保留注册；其他已注册相册也需要的文件保留
    /// </summary>
    public void CleanCache()
    {
        List<FileStyle> others = new List<FileStyle>();
        foreach (Order o in GlobleMessage.Orders)
        {
            // The order itself, and any order with the same twoCode, stays out of the keep list.
            if (o.twoCode != twoCode)
            {
                others.AddRange(o.NeededFiles());
            }
        }
        foreach (FileStyle f in NeededFiles())
        {
            // A file is deleted only when no other order lists the same folder and name, which
            // protects shared commodity files.
            if (FileManage.FileExists(f.localPath + f.fileName) && !others.Exists(x => x.localPath == f.localPath && x.fileName == f.fileName))
            {
                FileManage.DeleteFile(f.localPath + f.fileName);
            }
        }
    }

    /// <summary>
    /// 更新相册文件：清除缓存后重新下载
    /// </summary>
    public void UpdateFile()
    {
        // Only deletes files here. Afterwards, CheckFile reports the deleted files as missing.
        CleanCache();
    }
}
