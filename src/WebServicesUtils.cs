/*
 * Posts code, method and xml as a form to GlobleMessage.WebServiceUrl, then blocks until the reply
 * body is read. One HttpClient with a 10-second timeout is shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

/// <summary>
/// 调用webservices：把接口编号、方法名和请求xml提交到 GlobleMessage.WebServiceUrl
/// </summary>
public class WebServicesUtils
{
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    /// <returns>返回的xml；无法连接时为空字符串</returns>
    public static string ExecuteWebServices(string code, string method, string xml)
    {
        try
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> {
                { "code", code }, { "method", method }, { "xml", xml } });
            // Any exception, including a timeout, is logged and gives an empty string. A reply
            // with an error status still returns its body.
            HttpResponseMessage reply = client.PostAsync(GlobleMessage.WebServiceUrl, form).GetAwaiter().GetResult();
            return reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }
        catch (Exception e)
        {
            DebugScript.debug(e.Message + "       ExecuteWebServices " + method);
            return string.Empty;
        }
    }
}
