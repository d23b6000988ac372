/*
 * Holds application-wide static state for a Unity client and wraps a set of XML web-service calls
 * around it. The state covers paths, device and company data, OSS settings, the last reply's
 * header and paging fields, and cached order and news lists. Every call follows the same sequence:
 * WriteXml.createXml("message") starts the request, elements are added, the string goes to
 * WebServicesUtils.ExecuteWebServices, the reply is loaded with ReadXml.RWXmlWithxmlString, and
 * WebServiceGetHead copies its header into the static fields. WriteXml and ReadXml are reached
 * only through static calls with no document passed, so one request must finish this sequence
 * before another starts, and each call overwrites the shared header values.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml ;
/// <summary>
///  全局变量文件
/// </summary>
public class GlobleMessage
{
    /// <summary>
    ///    客户端版本号
    /// </summary>
    public const string versions = "1.0.8";
    /// <summary>
    ///  资源文件夹目录
    /// </summary>
    public static string mainDataPath;

    /// <summary>
    ///  商品图片目录
    /// </summary>
    public static string commoditysDataPath;

    /// <summary>
    ///   特征
    /// </summary>
    public static string proFilePath;

    /// <summary>
    /// 截屏目录
    /// </summary>
    public static string myPhotosPath;

    /// <summary>
    /// 缓存路劲
    /// </summary>
    public static string servicePath;

    /// <summary>
    /// 设备码
    /// </summary>
    public static string deviceCode;
    /// <summary>
    /// 公司基本信息
    /// </summary>
    public static CompanyMessage companyMessage;
    /// <summary>
    /// webservices路径
    /// </summary>
    public static string WebServiceUrl = "http://203.0.113.10/web/cxfservices/webServiceIndex";
    /// <summary>
    /// OSS访问  访问ID
    /// </summary>
    public static string ossaccessId = string.Empty;
    /// <summary>
    /// OSS访问   访问密钥
    /// </summary>
    public static string ossaccessKey = string.Empty;

    /// <summary>
    /// OSS提示访问      http
    /// </summary>
    public static string osshttp = string.Empty;

    /// <summary>
    /// OSS访问时bucketName使用的值。
    /// </summary>
    public static string ossbucketName = string.Empty;

    /// <summary>
    /// Filled only by queryNews, which clears it first, so it holds the items from the latest
    /// successful news query alone.
    /// </summary>
    public static List<News> News = new List<News>();
    /// <summary>
    /// UI事件开关
    /// </summary>
    public static bool UIEvent = true;
    public static string StartupPath = string.Empty;   //获取应用程序的路径

    public static string ConfigString = string.Empty;  //获取要匹配的内容

    public static string ConfigFilePath = string.Empty; //获取应用配置文件的路径

    public static string OssServicesURL = string.Empty; //取得Oss服务地址接口

    /// <summary>
    /// Set by WebServiceGetHead from head/result of the last reply; callers compare it as a string
    /// with "1" for success and, depending on the method, "-1", "0" or "100".
    /// </summary>
    public static string headResult = string.Empty;  //返回响应码 

    /// <summary>
    /// Appended to the console message when a call does not succeed, so the log shows the server's
    /// own reason.
    /// </summary>
    public static string headCause = string.Empty;  //返回响应码 

    /// <summary>
    /// Kept as raw text; GetServicesDateTime reads the count element straight from the reply
    /// instead of using this field.
    /// </summary>
    public static string headCount = string.Empty;  //有异常，指定异常的条数

    /// <summary>
    /// These three paging fields are written only by WebServiceGetQueryInfo and stay as strings;
    /// nothing here parses them.
    /// </summary>
    public static string curPage = string.Empty;   //当前第几页

    public static string eachPageNum = string.Empty; //每页显示几条

    public static string totalPage = string.Empty;   //总共有多少页


    /// <summary>
    /// 全部订单
    /// </summary>
    public static List<Order> Orders = new List<Order>();

    /// <summary>
    /// 全部订单
    /// </summary>
    public static List<Order> Shares = new List<Order>();
    /// <summary>
    /// 读取全局变量
    /// </summary>
    public static void GlobleMessageInit()
    {
    }

    /// <summary>
    /// 强制注销
    /// </summary>
    public static void ForceLogin()
    {
    }

    /// <summary>
    /// 控制台打印
    /// </summary>
    /// <param name="message">内容</param>
    public static string ShowDebugMessage(string message)
    {
        // MonoBehaviour.print writes to the Unity console, so this works from static code with no
        // component instance.
        MonoBehaviour.print(message);
        // Returning the input unchanged lets a caller log a value and use it in the same
        // expression.
        return message;
    }

    /// <summary>
    /// 获取知识创造响应头部信息
    /// </summary>
    public static void  WebServiceGetHead()
    {
        // Reads from whatever document ReadXml last loaded, so it must run right after
        // RWXmlWithxmlString; called earlier, the fields would describe the previous reply.
        headResult = ReadXml.GetElementInnerTextWithName("head", "result");//取得返回响应码
        headCause = ReadXml.GetElementInnerTextWithName("head", "cause");//取得返回响应头部原因
        headCount = ReadXml.GetElementInnerTextWithName("head", "count");//取得返回异常的条数
    }

    /// <summary>
    /// 设置知识创造头，验证显示客户端
    /// </summary>
    public static void WebServiceSetValidateLoginWS()
    {
    }

    /// <summary>
    /// 设置查询条件
    /// </summary>
    /// <param name="curPage">当前要查询的页数</param>
    /// <param name="eachPageNum">当前页要显示的行数</param>
    /// <param name="orderBy">desc</param>
    public static void WebServiceSetQueryCondition(string parent,int curPage, int eachPageNum, string orderBy)
    {
        // The three calls below find the new node by its name "query_condition", not by this
        // returned string, so parent must already exist in the request being built.
        string writeCondition = WriteXml.addElement(parent, "query_condition");
        // The integers are written as text, e.g. curPage 2 and eachPageNum 15 become curpage "2"
        // and eachpagenum "15".
        WriteXml.addElement("query_condition", "curpage", curPage.ToString());
        WriteXml.addElement("query_condition", "eachpagenum", eachPageNum.ToString());
        WriteXml.addElement("query_condition", "orderby", orderBy);
    }

    /// <summary>
    /// 取得查询条件
    /// </summary>
    public static void WebServiceGetQueryInfo()
    {
        // The reply uses camel-case names (curPage, eachPageNum) while the request written by
        // WebServiceSetQueryCondition uses lowercase ones.
        curPage = ReadXml.GetElementInnerTextWithName("queryInfo", "curPage");//当前第几页
        eachPageNum = ReadXml.GetElementInnerTextWithName("queryInfo", "eachPageNum");//每页显示几条
        totalPage = ReadXml.GetElementInnerTextWithName("queryInfo", "totalPage");//总共有多少页
    }


    /// <summary>
    /// 下载订单
    /// </summary>
    /// <param name="orderid"></param>
    /// <returns></returns>
    private static bool downloadsOrder(string orderid)
    {
        // Any exception from building, sending or reading the reply is caught and turned into
        // false, so callers only ever see a bool.
        try
        {
            string writeRegisterIntXml = string.Empty;
            // Starts the request document that the following addElement calls fill in.
            WriteXml.createXml("message");
            WriteXml.addElement("message", "order");
            // Only the string returned by the last addElement is sent, so it has to be the final
            // element added.
            writeRegisterIntXml = WriteXml.addElement("order", "id", orderid);

            // The reply replaces the request text in the same variable; the request string is not
            // needed after this.
            writeRegisterIntXml = WebServicesUtils.ExecuteWebServices("005", "downloadsOrder", writeRegisterIntXml);
            ReadXml.RWXmlWithxmlString(writeRegisterIntXml); //获取webservices中返回的XML
            GlobleMessage.WebServiceGetHead();
            // Only "1" yields true. This overload loads the reply as plain XML, while the public
            // two-argument overload decrypts it first.
            if (GlobleMessage.headResult == "1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// 查询公司信息
    /// </summary>
    private static void queryCompanyMessage(string companyid)
    {
        string writeRegisterIntXml = string.Empty;
        WriteXml.createXml("message");
        // Called between createXml and the first addElement, the same place queryNews calls it, so
        // anything it writes goes into the fresh message.
        GlobleMessage.WebServiceSetValidateLoginWS();
        WriteXml.addElement("message", "company");
        writeRegisterIntXml = WriteXml.addElement("company", "id", companyid);

        // The first argument selects the service group passed to WebServicesUtils, and the second
        // names the operation.
        writeRegisterIntXml = WebServicesUtils.ExecuteWebServices("003", "queryCompanyMessage", writeRegisterIntXml);
        ReadXml.RWXmlWithxmlString(writeRegisterIntXml); //获取webservices中返回的XML
        GlobleMessage.WebServiceGetHead();
        if (GlobleMessage.headResult == "1")
        {
            CompanyMessage cMessage = new CompanyMessage();
            // Convert.ToInt32 throws FormatException on non-numeric text and nothing here catches
            // it, so a malformed field ends the method before companyMessage is replaced.
            cMessage.id = Convert.ToInt32(ReadXml.GetElementInnerTextWithName("companyId"));
            cMessage.checkFlag = Convert.ToInt32(ReadXml.GetElementInnerTextWithName("checkFlag"));
            cMessage.companyLevel = Convert.ToInt32(ReadXml.GetElementInnerTextWithName("companyLevel"));
            cMessage.idCode = ReadXml.GetElementInnerTextWithName("idCode");
            cMessage.regCode = Convert.ToInt32(ReadXml.GetElementInnerTextWithName("regCode"));
            cMessage.companyName = ReadXml.GetElementInnerTextWithName("companyName");
            cMessage.shopLevel = ReadXml.GetElementInnerTextWithName("shopLevel");
            cMessage.companyLogo = ReadXml.GetElementInnerTextWithName("companyLogo");
            cMessage.email = ReadXml.GetElementInnerTextWithName("email");
            // Convert.ToSingle uses the current culture, so the decimal separator in balance has
            // to match it.
            cMessage.balance = Convert.ToSingle(ReadXml.GetElementInnerTextWithName("balance"));
            // Assigned only after every field has parsed, so a failure earlier leaves the previous
            // companyMessage in place.
            companyMessage = cMessage;

        }
        else if (GlobleMessage.headResult == "100")
        {
            // Code "100" is routed to ForceLogin instead of being logged.
            ForceLogin();
        }
        else
        {
            // Every other result code is logged with headCause, and companyMessage is left
            // unchanged.
            GlobleMessage.ShowDebugMessage(GlobleMessage.headCause + "       delOrderCommodity");
        }
    }

    /// <summary>
    ///  根据领取二维码和设备码查询完整订单
    /// </summary>
    /// <param name="twoCode">领取码</param>
    /// <param name="deviceCode">绑定设备码</param>
    public static Order queryOrderForCustomer(string twoCode,string deviceCode)
    {
        string writeRegisterIntXml = string.Empty;
        WriteXml.createXml("message");
        WriteXml.addElement("message", "order");
        WriteXml.addElement("order", "twoCode", twoCode);
        // The deviceCode element is added last, so its returned string is the complete request
        // that gets sent.
        writeRegisterIntXml = WriteXml.addElement("order", "deviceCode", deviceCode);

        writeRegisterIntXml = WebServicesUtils.ExecuteWebServices("005", "queryOrderForCustomer", writeRegisterIntXml);
        ReadXml.RWXmlWithxmlString(writeRegisterIntXml); //获取webservices中返回的XML
        GlobleMessage.WebServiceGetHead();
        // Any code other than "1" returns null, so callers must check for null before using the
        // order.
        if (GlobleMessage.headResult == "1")
        {
            Order o = new Order();
            // All order fields are read from the first "order" element in the reply; any further
            // order elements are ignored.
            XmlNodeList xnl = ReadXml.GetXmlNodeList("order");
            // deviceNum comes from the body element, not from the order node like the fields
            // below.
            o.deviceNum = Convert.ToInt32(ReadXml.GetElementInnerTextWithName("body", "deviceNum"));
            o.twoCodeUrl = ReadXml.GetElementInnerTextWithName(xnl[0],"twoCodeUrl");
            o.invitationTwoCodeUrl = ReadXml.GetElementInnerTextWithName(xnl[0],"invitationTwoCodeUrl");
            // twoCode is copied from the argument rather than read from the reply.
            o.twoCode = twoCode;
            o.orderid = Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "id"));
            o.companyId = Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "companyId"));
            o.companyName = ReadXml.GetElementInnerTextWithName(xnl[0], "companyName");
            o.companyLOGO = ReadXml.GetElementInnerTextWithName(xnl[0], "companyLOGO");
            o.customerid= Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "customerid"));
            o.name = ReadXml.GetElementInnerTextWithName(xnl[0], "name");
            o.email  = ReadXml.GetElementInnerTextWithName(xnl[0], "email");
            o.phone = ReadXml.GetElementInnerTextWithName(xnl[0], "phone");
            o.state = Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "state"));
            o.spDate = ReadXml.GetElementInnerTextWithName(xnl[0], "spDate");
            o.orderNumber = ReadXml.GetElementInnerTextWithName(xnl[0], "orderNumber");
            o.stateFlag = Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "stateFlag"));
            // Convert.ToDateTime parses with the current culture, so the server's date format has
            // to match it or a FormatException is thrown.
            o.balanceDate = Convert.ToDateTime(ReadXml.GetElementInnerTextWithName(xnl[0], "balanceDate"));
            // price is filled from the customerPrice element.
            o.price= Convert.ToSingle(ReadXml.GetElementInnerTextWithName(xnl[0], "customerPrice"));
            o.orderCommodityNum = Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "orderCommodityNum"));

            xnl = null;
            // Each child of the first "commoditys" element becomes one Commodity, added to the
            // order in the reply's order.
            xnl = ReadXml.GetXmlNodeList("commoditys");
            for (int i = 0; i < xnl[0].ChildNodes.Count; i++)
            {
                Commodity c = new Commodity();
                XmlNode bodyNode = xnl[0].ChildNodes[i];
                // SelectSingleNode returns null for a missing child, and reading InnerText on it
                // throws, so every element named in this loop must be present for each commodity.
                c.id = Convert.ToInt32(bodyNode.SelectSingleNode("id").InnerText);
                c.orderListId= Convert.ToInt32(bodyNode.SelectSingleNode("orderListId").InnerText);
                c.commodityName = bodyNode.SelectSingleNode("commodityName").InnerText;
                c.commodityNumber = bodyNode.SelectSingleNode("commodityNumber").InnerText;
                c.fileIosUrl = bodyNode.SelectSingleNode("fileIosUrl").InnerText;
                c.fileAndroidUrl = bodyNode.SelectSingleNode("fileAndroidUrl").InnerText;
                c.fileWinPhoneUrl = bodyNode.SelectSingleNode("fileWinPhoneUrl").InnerText;
                c.fileContent = bodyNode.SelectSingleNode("fileContent").InnerText;
                c.openFlag = Convert.ToInt32(bodyNode.SelectSingleNode("openFlag").InnerText);
                c.picture = bodyNode.SelectSingleNode("picture").InnerText;
                c.markId = Convert.ToInt32(bodyNode.SelectSingleNode("markId").InnerText);
                c.markName = bodyNode.SelectSingleNode("markName").InnerText;
                c.markType = bodyNode.SelectSingleNode("markType").InnerText;
                c.smallImageUrl = bodyNode.SelectSingleNode("smallImageUrl").InnerText;
                c.markNumber = bodyNode.SelectSingleNode("markNumber").InnerText;
                c.proFile= bodyNode.SelectSingleNode("proFile").InnerText;
                c.addTime= Convert.ToDateTime(bodyNode.SelectSingleNode("addTime").InnerText);
                c.version = bodyNode.SelectSingleNode("version").InnerText;
                c.isInvitation = Convert.ToInt32(bodyNode.SelectSingleNode("isInvitation").InnerText);
                // fileContent is split on '|', and CodeMode is set only when there are exactly
                // three parts: "a|b|c" gives "c", while "a|b" or "a|b|c|d" leave CodeMode unset.
                if (c.fileContent.Split('|').Length == 3)
                {
                    c.CodeMode = c.fileContent.Split('|')[2];
                }
                c.classId = Convert.ToInt32(bodyNode.SelectSingleNode("classId").InnerText);
                c.sclassId = Convert.ToInt32(bodyNode.SelectSingleNode("sclassId").InnerText);
                c.className = bodyNode.SelectSingleNode("className").InnerText;
                c.sclassName = bodyNode.SelectSingleNode("sclassName").InnerText;
                o.Commoditys.Add(c);
            }


            // Returned only after every commodity parsed; a parse exception propagates instead of
            // giving back a partial order.
            return o;
        }
        else if (GlobleMessage.headResult == "-1")
        {
            // "-1" is logged with a fixed message and gives null, the same as other failures, so
            // callers cannot tell the cases apart by the return value.
            GlobleMessage.ShowDebugMessage("没有多余设备可用，请购买!");
            return null;
        }
        else
        {
            // Other codes log headCause with a tag and return null.
            GlobleMessage.ShowDebugMessage(GlobleMessage.headCause + "       queryOrderCommodityMessage");
            return null;
        }

    }

    /// <summary>
    ///  根据领取二维码和设备码查询完整订单-分享
    /// </summary>
    /// <param name="twoCode">领取码</param>
    /// <param name="deviceCode">绑定设备码</param>
    public static Order queryOrderForCustomerShare(string twoCode, string deviceCode)
    {
        string writeRegisterIntXml = string.Empty;
        WriteXml.createXml("message");
        WriteXml.addElement("message", "order");
        WriteXml.addElement("order", "twoCode", twoCode);
        writeRegisterIntXml = WriteXml.addElement("order", "deviceCode", deviceCode);

        // Sends the same operation name and request shape as queryOrderForCustomer; this variant
        // differs in logging the raw reply and returning null for every failure without logging
        // it.
        writeRegisterIntXml = WebServicesUtils.ExecuteWebServices("005", "queryOrderForCustomer", writeRegisterIntXml);
        // Logs the reply before it is parsed, so the raw text is visible even when parsing later
        // throws.
        DebugScript.debug("QueryOrder " + writeRegisterIntXml);
        ReadXml.RWXmlWithxmlString(writeRegisterIntXml); //获取webservices中返回的XML
        GlobleMessage.WebServiceGetHead();
        if (GlobleMessage.headResult == "1")
        {
            Order o = new Order();
            XmlNodeList xnl = ReadXml.GetXmlNodeList("order");
            o.deviceNum = Convert.ToInt32(ReadXml.GetElementInnerTextWithName("body", "deviceNum"));
            o.twoCodeUrl = ReadXml.GetElementInnerTextWithName(xnl[0], "twoCodeUrl");
            o.invitationTwoCodeUrl = ReadXml.GetElementInnerTextWithName(xnl[0], "invitationTwoCodeUrl");
            o.twoCode = twoCode;
            o.orderid = Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "id"));
            o.companyId = Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "companyId"));
            o.companyName = ReadXml.GetElementInnerTextWithName(xnl[0], "companyName");
            o.companyLOGO = ReadXml.GetElementInnerTextWithName(xnl[0], "companyLOGO");
            o.customerid = Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "customerid"));
            o.name = ReadXml.GetElementInnerTextWithName(xnl[0], "name");
            o.email = ReadXml.GetElementInnerTextWithName(xnl[0], "email");
            o.phone = ReadXml.GetElementInnerTextWithName(xnl[0], "phone");
            o.state = Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "state"));
            o.spDate = ReadXml.GetElementInnerTextWithName(xnl[0], "spDate");
            o.orderNumber = ReadXml.GetElementInnerTextWithName(xnl[0], "orderNumber");
            o.stateFlag = Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "stateFlag"));
            o.balanceDate = Convert.ToDateTime(ReadXml.GetElementInnerTextWithName(xnl[0], "balanceDate"));
            o.price = Convert.ToSingle(ReadXml.GetElementInnerTextWithName(xnl[0], "customerPrice"));
            o.orderCommodityNum = Convert.ToInt32(ReadXml.GetElementInnerTextWithName(xnl[0], "orderCommodityNum"));

            xnl = null;
            xnl = ReadXml.GetXmlNodeList("commoditys");
            for (int i = 0; i < xnl[0].ChildNodes.Count; i++)
            {
                Commodity c = new Commodity();
                XmlNode bodyNode = xnl[0].ChildNodes[i];
                c.id = Convert.ToInt32(bodyNode.SelectSingleNode("id").InnerText);
                c.orderListId = Convert.ToInt32(bodyNode.SelectSingleNode("orderListId").InnerText);
                c.commodityName = bodyNode.SelectSingleNode("commodityName").InnerText;
                c.commodityNumber = bodyNode.SelectSingleNode("commodityNumber").InnerText;
                c.fileIosUrl = bodyNode.SelectSingleNode("fileIosUrl").InnerText;
                c.fileAndroidUrl = bodyNode.SelectSingleNode("fileAndroidUrl").InnerText;
                c.fileWinPhoneUrl = bodyNode.SelectSingleNode("fileWinPhoneUrl").InnerText;
                c.fileContent = bodyNode.SelectSingleNode("fileContent").InnerText;
                c.openFlag = Convert.ToInt32(bodyNode.SelectSingleNode("openFlag").InnerText);
                c.picture = bodyNode.SelectSingleNode("picture").InnerText;
                c.markId = Convert.ToInt32(bodyNode.SelectSingleNode("markId").InnerText);
                c.markName = bodyNode.SelectSingleNode("markName").InnerText;
                c.markType = bodyNode.SelectSingleNode("markType").InnerText;
                c.smallImageUrl = bodyNode.SelectSingleNode("smallImageUrl").InnerText;
                c.markNumber = bodyNode.SelectSingleNode("markNumber").InnerText;
                c.proFile = bodyNode.SelectSingleNode("proFile").InnerText;
                c.addTime = Convert.ToDateTime(bodyNode.SelectSingleNode("addTime").InnerText);
                c.version = bodyNode.SelectSingleNode("version").InnerText;
                c.isInvitation = Convert.ToInt32(bodyNode.SelectSingleNode("isInvitation").InnerText);
                // Same rule as the non-share variant: CodeMode is set only when fileContent has
                // exactly three '|'-separated parts.
                if (c.fileContent.Split('|').Length == 3)
                {
                    c.CodeMode = c.fileContent.Split('|')[2];
                }
                c.classId = Convert.ToInt32(bodyNode.SelectSingleNode("classId").InnerText);
                c.sclassId = Convert.ToInt32(bodyNode.SelectSingleNode("sclassId").InnerText);
                c.className = bodyNode.SelectSingleNode("className").InnerText;
                c.sclassName = bodyNode.SelectSingleNode("sclassName").InnerText;
                o.Commoditys.Add(c);
            }


            return o;
        }
        else
        {
            // Every result other than "1" gives null, with no console message.
            return null;
        }

    }

    /// <summary>
    ///   【暂时没用】客户端进行领取某个商品账号验证
    /// </summary>
    /// <param name="id">设备码</param>
    /// <param name="pageindex">当前请求显示页面</param>
    /// <param name="pagenum">每页显示条数</param>
    private void verifyDeviceForCustomer(string id, int pageindex = 1, int pagenum = 15)
    {
        string enwr = string.Empty;
        WriteXml.createXml("message");
        WriteXml.addElement("message", "device");
        // twoCode is added with no value; only deviceCode carries the id.
        WriteXml.addElement("device", "twoCode");
        enwr = WriteXml.addElement("device", "deviceCode", id);
        // The reply replaces the request text in the same variable, as in the other calls.
        enwr = WebServicesUtils.ExecuteWebServices("002", "verifyDeviceForCustomer", enwr);
        ReadXml.RWXmlWithxmlString(enwr); //获取webservices中返回的XML
        GlobleMessage.WebServiceGetHead();//取得公共权限
        // Each branch reads into locals that go out of scope, so after the call only the static
        // header fields carry the result.
        if (GlobleMessage.headResult == "1")//成功 
        {
            string writeRegisterIntXml = ReadXml.GetElementInnerTextWithName("body", "param");
        }
        else if (GlobleMessage.headResult == "-1")//成功    未绑定成功，可以继续绑定领取码
        {
            string writeRegisterIntXml = ReadXml.GetElementInnerTextWithName("body", "param");
            // On "-1" deviceNum must be numeric text or Convert.ToInt32 throws out of the method.
            int deviceNum = Convert.ToInt32(ReadXml.GetElementInnerTextWithName("body", "deviceNum"));
        }
        else
        {//验证失败
            // Any other code reads failParam from body instead of param.
            string writeRegisterIntXml = ReadXml.GetElementInnerTextWithName("body", "failParam");
        }

    }

    //根据邀请二维码分享校准设备
    private void verifyDeviceForCustomerShare(string id, int pageindex = 1, int pagenum = 15)
    {
        string enwr = string.Empty;
        WriteXml.createXml("message");
        WriteXml.addElement("message", "device");
        // Same as verifyDeviceForCustomer, except an empty invitationTwoCode element is added in
        // place of twoCode and a different operation is called.
        WriteXml.addElement("device", "invitationTwoCode");
        enwr = WriteXml.addElement("device", "deviceCode", id);
        // Service group "002" is used, as in verifyDeviceForCustomer.
        enwr = WebServicesUtils.ExecuteWebServices("002", "verifyDeviceForCustomerShare", enwr);
        ReadXml.RWXmlWithxmlString(enwr); //获取webservices中返回的XML
        GlobleMessage.WebServiceGetHead();//取得公共权限
        if (GlobleMessage.headResult == "1")//成功 
        {
            string writeRegisterIntXml = ReadXml.GetElementInnerTextWithName("body", "param");
        }
        else if (GlobleMessage.headResult == "-1")//成功    未绑定成功，可以继续绑定领取码
        {
            string writeRegisterIntXml = ReadXml.GetElementInnerTextWithName("body", "param");
            int deviceNum = Convert.ToInt32(ReadXml.GetElementInnerTextWithName("body", "deviceNum"));
        }
        else
        {//验证失败
            string writeRegisterIntXml = ReadXml.GetElementInnerTextWithName("body", "failParam");
        }

    }
    //获取服务器时间
    public static DateTime GetServicesDateTime()
    {
        string writeRegisterIntXml = string.Empty;
        // A fixed fallback date is returned unchanged whenever the reply is not a success.
        DateTime dt = Convert.ToDateTime("2014-01-01");
        WriteXml.createXml("message");

        // No element is added, so the request text is read from WriteXml.xmlString rather than
        // from an addElement return value.
        writeRegisterIntXml = WebServicesUtils.ExecuteWebServices("002", "GetServicesDateTime", WriteXml.xmlString);
        ReadXml.RWXmlWithxmlString(writeRegisterIntXml); //获取webservices中返回的XML
        GlobleMessage.WebServiceGetHead();
        // Both conditions must hold: result "1" with count "0" falls to the last branch and logs
        // headCause, returning the fallback date.
        if (ReadXml.GetElementInnerTextWithName("head", "result").Equals("1") && Convert.ToInt32(ReadXml.GetElementInnerTextWithName("head", "count")) > 0)
        {
            string DtStr = ReadXml.GetElementInnerTextWithName("body", "DateTime");
            // DateTime text in body is parsed with the current culture.
            dt = Convert.ToDateTime(DtStr);
        }
        else if (ReadXml.GetElementInnerTextWithName("head", "result").Equals("100"))
        {
            // Code "100" calls ForceLogin and still returns the fallback date.
            ForceLogin();
        }
        else
        {
            GlobleMessage.ShowDebugMessage(GlobleMessage.headCause + "       获取服务器时间");
        }
        // Callers cannot tell a real server time from the fallback by type; they get a DateTime
        // either way.
        return dt;
    }

    //获取时间差
    public static  Dictionary<string, int> getTimeWithTwoDateTime(DateTime dateTime1, DateTime dateTime2)
    {

        Dictionary<string, int> dic = new Dictionary<string, int>();
        // Both times become TimeSpans of their tick counts; DateTime.Kind is ignored, so local and
        // UTC values are compared as raw ticks.
        TimeSpan ts1 = new TimeSpan(dateTime1.Ticks);
        TimeSpan ts2 = new TimeSpan(dateTime2.Ticks);
        // Duration makes the difference non-negative, so swapping the two arguments gives the same
        // result.
        TimeSpan ts3 = ts1.Subtract(ts2).Duration();
        // The entries are components, not totals: a difference of 26 hours 5 seconds gives days 1,
        // hours 2, minutes 0, seconds 5, and milliseconds are dropped.
        dic.Add("days", ts3.Days);
        dic.Add("hours", ts3.Hours);
        dic.Add("minutes", ts3.Minutes);
        dic.Add("seconds", ts3.Seconds);
        return dic;
    }

    //根据某个订单中商品ids获取最新版本号，用来进行版本比较
    private List<Commodity> queryCommoditysVersionForCustomer(List<Commodity> commoditys)
    {
        string ids = string.Empty;
        // Builds a comma-joined id list: ids 7 and 12 give "7,12," before the trailing comma is
        // removed.
        for (int i = 0; i < commoditys.Count; i++)
        {
            ids += commoditys[i].id.ToString() + ",";
        }
        // Guards Remove for an empty list; with no commodities ids stays "" and the request is
        // still sent.
        if (ids.Length > 0)
        {
            ids = ids.Remove(ids.Length - 1);
        }

        string writeRegisterIntXml = string.Empty;
        WriteXml.createXml("message");
        WriteXml.addElement("message", "commoditys");
        writeRegisterIntXml = WriteXml.addElement("commoditys", "id", ids);
        writeRegisterIntXml = WebServicesUtils.ExecuteWebServices("004", "queryCommoditysVersionForCustomer", writeRegisterIntXml);
        ReadXml.RWXmlWithxmlString(writeRegisterIntXml); //获取webservices中返回的XML
        GlobleMessage.WebServiceGetHead();
        if (GlobleMessage.headResult == "1")
        {
            XmlNodeList xnl = ReadXml.GetXmlNodeList("commoditys");
            Hashtable ht = new Hashtable();
            for (int i = 0; i < xnl[0].ChildNodes.Count; i++)
            {
                XmlNode bodyNode = xnl[0].ChildNodes[i];
                // Maps id text to version text from the reply; Hashtable.Add throws
                // ArgumentException if the reply repeats an id.
                ht.Add(bodyNode .SelectSingleNode("id").InnerText,bodyNode .SelectSingleNode("version").InnerText);
            }

            List<Commodity> cs = new List<Commodity>();
            for (int i = 0; i < commoditys.Count; i++)
            {
                // object.Equals compares the server and local version strings by value; an id
                // absent from the reply gives null, which differs from any non-null local version,
                // so that commodity is added too.
                if (!object.Equals(ht[commoditys[i].id.ToString()], commoditys[i].version))
                {//判断版本是否一致  如果本地版本与服务器版本不一致添加到更新列表中
                    cs.Add(commoditys[i]);
                }
            }
            // Holds only the commodities whose version differs, in input order; it is empty, not
            // null, when all match.
            return cs;
        }
        else
        {
            // On failure the body's failParam text is logged and null is returned, unlike most
            // methods here, which log headCause.
            string failParam = ReadXml.GetElementInnerTextWithName("body", "failParam");
            GlobleMessage.ShowDebugMessage(failParam);
            return null;
        }
    }
    /// <summary>
    /// 从数据库中查询数据键值对
    /// </summary>
    public static Dictionary<string, string> GetServicesHashTable2(string keys)
    {
        string writeRegisterIntXml = string.Empty;
        WriteXml.createXml("message");
        WriteXml.addElement("message", "keys");
        // The whole keys string is sent as one key element; any splitting happens on the server.
        writeRegisterIntXml = WriteXml.addElement("keys", "key", keys);
        writeRegisterIntXml = WebServicesUtils.ExecuteWebServices("002", "GetServicesHashTable2", writeRegisterIntXml);
        ReadXml.RWXmlWithxmlString(writeRegisterIntXml); //获取webservices中返回的XML
        GlobleMessage.WebServiceGetHead();//取得公共权限
        if (GlobleMessage.headResult == "1")//成功 
        {
            XmlNodeList xnl = ReadXml.GetXmlNodeList("keys");
            Dictionary<string, string> ht = new Dictionary<string, string>();
            for (int i = 0; i < xnl[0].ChildNodes.Count; i++)
            {
                XmlNode bodyNode = xnl[0].ChildNodes[i];
                // Each child's element name becomes the key and its first child node's text the
                // value; a repeated name makes Dictionary.Add throw, and a child with no child
                // nodes makes ChildNodes[0] null so reading InnerText throws.
                ht.Add(bodyNode.Name,bodyNode .ChildNodes [0].InnerText);
            }
            return ht;
        }
        else
        {
            GlobleMessage.ShowDebugMessage(GlobleMessage.headCause + "       GetServicesHashTable2");
            // Failure gives null, so callers must check before reading entries.
            return null;
        }
    }


    /// <summary>
    ///  得到截取
    /// </summary>
    /// <returns></returns>
    public static string GetKey(string key)
    {
        // Builds an 8-character string from characters at indexes 3,2,5,4,1,0,5,0: "abcdef" gives
        // "dcfebafa". key must have at least six characters or Substring throws
        // ArgumentOutOfRangeException.
        string key2 = key.Substring(3, 1) + key.Substring(2, 1) + key.Substring(5, 1) + key.Substring(4, 1) + key.Substring(1, 1) + key.Substring(0, 1) + key.Substring(5, 1) + key.Substring(0, 1);
        return key2;
    }

    /// <summary>
    /// 根据订单id查询订单中的商品信息，和库存OSS 商品比较
    /// </summary>
    public static Dictionary<string, string> downloadsOrder(string oederid, string key)
    {
        // Same derivation as GetKey, repeated inline; key2 is the key given to the decryption
        // below.
        string key2 = key.Substring(3, 1) + key.Substring(2, 1) + key.Substring(5, 1) + key.Substring(4, 1) + key.Substring(1, 1) + key.Substring(0, 1) + key.Substring(5, 1) + key.Substring(0, 1);

        string writeRegisterIntXml = string.Empty;
        WriteXml.createXml("message");
        WriteXml.addElement("message", "order");
        writeRegisterIntXml = WriteXml.addElement("order", "id", oederid);
        writeRegisterIntXml = WebServicesUtils.ExecuteWebServices("005", "downloadsOrder", writeRegisterIntXml);
        // The reply is passed through EncryptManage.DecryptDES with key2 before parsing, unlike
        // the other calls, which load the reply directly.
        writeRegisterIntXml = EncryptManage.DecryptDES(writeRegisterIntXml, key2);

        ReadXml.RWXmlWithxmlString(writeRegisterIntXml); //获取webservices中返回的XML
        GlobleMessage.WebServiceGetHead();
        if (GlobleMessage.headResult == "1")
        {
            // The decrypted reply is read from a "keys" element, with the same
            // name-to-first-child-text mapping and duplicate rule as GetServicesHashTable2.
            XmlNodeList xnl = ReadXml.GetXmlNodeList("keys");
            Dictionary<string, string> ht = new Dictionary<string, string>();
            for (int i = 0; i < xnl[0].ChildNodes.Count; i++)
            {
                XmlNode bodyNode = xnl[0].ChildNodes[i];
                ht.Add(bodyNode.Name, bodyNode.ChildNodes[0].InnerText);
            }
            return ht;
        }
        else if (GlobleMessage.headResult == "0")
        {
            Dictionary<string, string> ht = new Dictionary<string, string>();
            return ht;
        }
        else
        {
            // Logs headCause with a tag and returns null.
            GlobleMessage.ShowDebugMessage(GlobleMessage.headCause + "       GetServicesHashTable2");
            return null;
        }
    }

    //获取新闻信息
    public static void queryNews (string id,DateTime startAddTime,DateTime endAddTime)
    {
        // Cleared before the request, so after a failed call News is empty rather than holding
        // older items.
        News.Clear();
       string  writeRegisterIntXml = string.Empty;
        WriteXml.createXml("message");
        GlobleMessage.WebServiceSetValidateLoginWS();
        WriteXml.addElement("message", "news");
        WriteXml.addElement("news", "id", id);
        // state is always sent as "2"; callers cannot choose it.
        WriteXml.addElement("news", "state","2");
        // DateTime.ToString uses the current culture, so the date text sent depends on the
        // device's settings.
        WriteXml.addElement("news", "startAddTime", startAddTime.ToString());
        writeRegisterIntXml = WriteXml.addElement("news","endAddTime",endAddTime.ToString());

        writeRegisterIntXml = WebServicesUtils.ExecuteWebServices("004", "queryNews", writeRegisterIntXml);
        ReadXml.RWXmlWithxmlString(writeRegisterIntXml); //获取webservices中返回的XML
        GlobleMessage.WebServiceGetHead();
        if (GlobleMessage.headResult == "1")
        {
            // News items are read from the children of the first "order" element in the reply.
            XmlNodeList xnl = ReadXml.GetXmlNodeList("order");
            for (int i = 0; i < xnl[0].ChildNodes.Count; i++)
            {
                News n = new News();
                XmlNode orderNode = xnl[0].ChildNodes[i];
                // A missing child makes SelectSingleNode return null and InnerText throw, leaving
                // News partly filled with the items parsed before it.
                n.id = Convert.ToInt32(orderNode.SelectSingleNode("id").InnerText);
                n.title = orderNode.SelectSingleNode("title").InnerText;
                n.content = orderNode.SelectSingleNode("content").InnerText;
                n.pic = orderNode.SelectSingleNode("pic").InnerText;
                n.addTime = Convert.ToDateTime(orderNode.SelectSingleNode("addTime").InnerText);
                GlobleMessage.News.Add(n);
            }

           
        }
        else if (GlobleMessage.headResult == "100")
        {
        }
        else
        {
            // Codes other than "1" and "100" are logged with headCause; in both failure cases News
            // stays empty.
            GlobleMessage.ShowDebugMessage(GlobleMessage.headCause + "       queryNews");
        }
    }
}
