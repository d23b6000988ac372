// Stand-in for the company's web server and file storage: a tiny HTTP server on 127.0.0.1 that answers the web service methods the game sends and serves the storage files.
/*
 * Protocol: POST /web/cxfservices/webServiceIndex with form fields code, method, xml (the request
 * XML); the reply body is the reply XML
 * <message><head><result/><cause/><count/></head><body>...</body></message>, DES-encrypted and
 * Base64 for downloadsOrder. GET (or HEAD) /storage/<path> serves DATA/storage/<path>.
 *
 * Data folder (comments in its XML files are ignored):
 *   settings.xml          <settings><NAME>value</NAME>...</settings>: versions, update URLs, oss values
 *   news.xml              <news><news><id/><title/><content/><pic/><addTime/></news>...</news>
 *   orders/*.xml          one order a file: <order> with the fields GlobleMessage.queryOrderForCustomer
 *                         reads, <commoditys><commodity>...</commodity>...</commoditys>, and the
 *                         server's own twoCode, invitationTwoCode, deviceNum, downloadsPerDay
 *   bindings.txt          written here: "orderTwoCode TAB deviceCode" a line, one per bound device
 *   downloads.txt         written here: "orderTwoCode TAB yyyy-MM-dd" a line, one per granted download
 *   storage/              the files the orders' path fields name
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace AlbumServer
{
    public class Server
    {
        const string ServicePath = "web/cxfservices/webServiceIndex";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly string data;
        readonly HttpListener listener = new HttpListener();
        public int Port { get; private set; }
        public string Url => "http://127.0.0.1:" + Port + "/";
        public string ServiceUrl => Url + ServicePath;

        public Server(string dataDir, int port)
        {
            data = Path.GetFullPath(dataDir);
            Port = port;
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1 || !Directory.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: Server DATA_DIR [PORT]   (DATA_DIR must exist)");
                return 2;
            }
            Server server = new Server(args[0], args.Length > 1 ? int.Parse(args[1], Inv) : 0);
            server.Start();
            Console.WriteLine(server.ServiceUrl);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit") { }
            server.Stop();
            return 0;
        }

        public void Start()
        {
            if (Port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Run) { IsBackground = true, Name = "AlbumServer" }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        // One request at a time, so the bindings and downloads files need no locking.
        void Run()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch { return; }
                try { Handle(ctx); }
                catch (Exception e)
                {
                    Console.Error.WriteLine("server: " + e.Message);
                    try { ctx.Response.StatusCode = 500; } catch { }
                }
                try { ctx.Response.Close(); } catch { }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            HttpListenerResponse res = ctx.Response;
            string path = req.RawUrl.Split('?')[0].TrimStart('/');
            byte[] body;
            if (req.HttpMethod == "POST" && path == ServicePath)
            {
                Dictionary<string, string> form = ParseForm(new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd());
                body = Encoding.UTF8.GetBytes(Answer(form.GetValueOrDefault("method", ""), form.GetValueOrDefault("xml", "")));
                res.ContentType = "text/xml; charset=utf-8";
            }
            else if ((req.HttpMethod == "GET" || req.HttpMethod == "HEAD") && path.StartsWith("storage/"))
            {
                string file = StorageFile(Uri.UnescapeDataString(path.Substring("storage/".Length)));
                if (file == null)
                {
                    res.StatusCode = 404;
                    return;
                }
                body = File.ReadAllBytes(file);
                res.ContentType = "application/octet-stream";
            }
            else
            {
                res.StatusCode = 404;
                return;
            }
            res.ContentLength64 = body.Length;
            if (req.HttpMethod != "HEAD")
                res.OutputStream.Write(body, 0, body.Length);
        }

        static Dictionary<string, string> ParseForm(string form)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string pair in form.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    fields[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return fields;
        }

        string StorageFile(string relative)
        {
            string[] parts = relative.Split('/', '\\');
            if (relative.Length == 0 || parts.Contains(".."))
                return null;
            string root = Path.Combine(data, "storage");
            string file = Path.GetFullPath(Path.Combine(root, Path.Combine(parts)));
            return file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file) ? file : null;
        }

        string Answer(string method, string xml)
        {
            XElement request;
            try { request = XDocument.Parse(xml).Root; }
            catch { request = new XElement("message"); }
            string Field(string parent, string name) =>
                request.DescendantsAndSelf(parent).Elements(name).Select(e => e.Value.Trim()).FirstOrDefault() ?? "";
            switch (method)
            {
                case "queryOrderForCustomer": return QueryOrder(Field("order", "twoCode"), Field("order", "deviceCode"));
                case "GetServicesHashTable2": return Keys(Field("keys", "key"));
                case "downloadsOrder": return DownloadsOrder(Field("order", "id"));
                case "GetServicesDateTime":
                    return Reply("1", "", 1, new XElement("DateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", Inv)));
                case "queryNews": return News(Field("news", "startAddTime"), Field("news", "endAddTime"));
                default: return Reply("0", "unknown method: " + method, 0);
            }
        }

        static string Reply(string result, string cause, int count, params object[] body)
        {
            XElement head = new XElement("head", new XElement("result", result), new XElement("cause", cause), new XElement("count", count));
            return new XElement("message", head, new XElement("body", body)).ToString(SaveOptions.DisableFormatting);
        }

        string QueryOrder(string code, string device)
        {
            XElement order = code.Length == 0 ? null : Orders().FirstOrDefault(o => V(o, "twoCode") == code || V(o, "invitationTwoCode") == code);
            if (order == null)
                return Reply("0", "no order has the code " + code, 0);
            string key = V(order, "twoCode");
            device = device.Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ');
            string bindings = Path.Combine(data, "bindings.txt");
            List<string> bound = Lines(bindings).Select(l => l.Split('\t')).Where(p => p.Length == 2 && p[0] == key).Select(p => p[1]).ToList();
            XElement deviceNum = new XElement("deviceNum", Int(order, "deviceNum"));
            if (!bound.Contains(device))
            {
                if (bound.Count >= Int(order, "deviceNum"))
                    return Reply("-1", "every device of this order is bound", 0, deviceNum);
                File.AppendAllText(bindings, key + "\t" + device + "\n");
            }
            XElement commoditys = new XElement(order.Element("commoditys") ?? new XElement("commoditys"));
            foreach (string own in new[] { "commoditys", "invitationTwoCode", "deviceNum", "downloadsPerDay" })
                order.Elements(own).Remove();
            return Reply("1", "", 1, deviceNum, order, commoditys);
        }

        string Keys(string names)
        {
            XElement settings = Load(Path.Combine(data, "settings.xml"));
            XElement keys = new XElement("keys");
            foreach (string name in names.Split(',').Select(n => n.Trim()).Distinct())
                if (IsName(name))
                    keys.Add(new XElement(name, new XElement("value", V(settings, name))));
            return Reply("1", "", keys.Elements().Count(), keys);
        }

        string DownloadsOrder(string id)
        {
            XElement order = id.Length == 0 ? null : Orders().FirstOrDefault(o => V(o, "id") == id);
            if (order == null)
                return Reply("0", "no order has the id " + id, 0);   // plain: there is no balanceDate to make a key from
            string k = DateTime.Parse(V(order, "balanceDate"), Inv).ToString("yyMMdd", Inv);
            string key = "" + k[3] + k[2] + k[5] + k[4] + k[1] + k[0] + k[5] + k[0];
            string log = Path.Combine(data, "downloads.txt");
            string entry = V(order, "twoCode") + "\t" + DateTime.Now.ToString("yyyy-MM-dd", Inv);
            if (Lines(log).Count(l => l == entry) >= Int(order, "downloadsPerDay"))
                return EncryptDes(Reply("0", "the order's downloads for today are used up", 0), key);
            File.AppendAllText(log, entry + "\n");
            XElement settings = Load(Path.Combine(data, "settings.xml"));
            XElement keys = new XElement("keys");
            foreach (string name in new[] { "ossbucketName", "ossaccessId", "ossaccessKey" })
                keys.Add(new XElement(name, new XElement("value", V(settings, name))));
            keys.Add(new XElement("osshttp", new XElement("value", Url + "storage/")));
            return EncryptDes(Reply("1", "", 1, keys), key);
        }

        string News(string start, string end)
        {
            XElement list = new XElement("order");
            bool filter = DateTime.TryParse(start, Inv, DateTimeStyles.None, out DateTime from) & DateTime.TryParse(end, Inv, DateTimeStyles.None, out DateTime to);
            foreach (XElement item in Load(Path.Combine(data, "news.xml")).Elements())
            {
                DateTime added;
                if (!filter || (DateTime.TryParse(V(item, "addTime"), Inv, DateTimeStyles.None, out added) && added >= from && added <= to))
                    list.Add(item);
            }
            return Reply("1", "", list.Elements().Count(), list);
        }

        // As EncryptManage.EncryptDES: UTF-8, DES CBC, key = the key's first 8 characters as UTF-8, IV zero, PKCS7, Base64.
        static string EncryptDes(string text, string key)
        {
            using (DES des = DES.Create())
            {
                des.Key = Encoding.UTF8.GetBytes(key.Substring(0, 8));
                return Convert.ToBase64String(des.EncryptCbc(Encoding.UTF8.GetBytes(text), new byte[8], PaddingMode.PKCS7));
            }
        }

        IEnumerable<XElement> Orders()
        {
            string dir = Path.Combine(data, "orders");
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal).Select(Load) : Enumerable.Empty<XElement>();
        }

        static XElement Load(string file)
        {
            if (!File.Exists(file))
                return new XElement("none");
            XElement x = XElement.Load(file);
            x.DescendantNodes().OfType<XComment>().Remove();
            return x;
        }

        static string V(XElement x, string name) => x.Element(name)?.Value.Trim() ?? "";

        static int Int(XElement x, string name) => int.TryParse(V(x, name), NumberStyles.Integer, Inv, out int n) ? n : 0;

        static string[] Lines(string file) => File.Exists(file) ? File.ReadAllLines(file) : new string[0];

        static bool IsName(string name)
        {
            try { XmlConvert.VerifyName(name); return true; }
            catch { return false; }
        }
    }
}
