// Stand-in for the Android side of the app (its Java activity and native plug-ins): classes named
// after the Java classes the scripts reach through AndroidJavaClass. Messages back to the game go
// through UnitySendMessage to the object CallbackObject, at the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        /// <summary>
        /// Unity's own UnityPlayer has no such constant; here it names the game object that
        /// receives every scanner and download reply sent from Activity.
        /// </summary>
        public const string CallbackObject = "PublicManage";
        /// <summary>
        /// In Unity this field holds the running Android activity that the player sets up; here it
        /// is one plain Activity object made when the class is first used, and it keeps its scanner
        /// and download state for the whole run.
        /// </summary>
        public static Activity currentActivity = new Activity();

        public static void UnitySendMessage(string obj, string method, string arg) => Engine.SendMessageNextFrame(obj, method, arg);
    }

    public class Activity
    {
        public bool ScannerOpen;
        string storageUrl;
        readonly List<string[]> downList = new List<string[]>();
        IEnumerator<bool> download;

        // The QR scanner: the host's `scan CODE` answers it.
        public void Show()
        {
            ScannerOpen = true;
            Debug.Log("Scanner: open");
        }
        public bool Scan(string code)
        {
            if (!ScannerOpen) { Debug.Log("Scanner: not open"); return false; }
            ScannerOpen = false;
            UnityPlayer.UnitySendMessage(UnityPlayer.CallbackObject, "GetString", code);
            return true;
        }

        public void ShowLoading() => Debug.Log("Android: loading shown");
        public void HideLoading() => Debug.Log("Android: loading hidden");
        public void ShowMessage(string msg) => Debug.Log("Android: " + msg);
        public void SavePic(string path) => com.lanbevan.Tools.NativeUtils.SavePicToDCIM(path, Path.GetFileName(path));

        // The download manager: {bucket, id, key, storage URL}, then one {kind, servicePath, fileName, localPath} a file.
        public void InitOss(string[] p)
        {
            storageUrl = p[3];
            downList.Clear();
        }
        public void InitDownList(string[] item) => downList.Add(item);
        public void BeginDownLoad()
        {
            download = Download(downList.ToList()).GetEnumerator();
            downList.Clear();
            Engine.BeforeFrame -= Step;
            Engine.BeforeFrame += Step;
        }
        public void CancelDownLoad()
        {
            download = null;
            Engine.BeforeFrame -= Step;
            Debug.Log("Download: cancelled");
        }
        void Step()
        {
            if (download == null || !download.MoveNext()) { Engine.BeforeFrame -= Step; download = null; }
        }

        // One step a frame: the size of each file, then each file.
        IEnumerable<bool> Download(List<string[]> files)
        {
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            long total = 0, done = 0;
            for (int i = 0; i < files.Count; i++)
            {
                long size = -1;
                try
                {
                    var head = http.SendAsync(new HttpRequestMessage(HttpMethod.Head, storageUrl + files[i][1])).Result;
                    if (head.IsSuccessStatusCode) size = head.Content.Headers.ContentLength ?? 0;
                }
                catch (Exception e) { Debug.Log("Download: " + e.Message); }
                if (size < 0) { Finish("fail " + files[i][1]); yield break; }
                total += size;
                UnityPlayer.UnitySendMessage(UnityPlayer.CallbackObject, "SetFilesNum", (i + 1).ToString());
                yield return true;
            }
            UnityPlayer.UnitySendMessage(UnityPlayer.CallbackObject, "SetFilesTotalSize", total.ToString());
            yield return true;
            foreach (var f in files)
            {
                byte[] data = null;
                try { data = http.GetByteArrayAsync(storageUrl + f[1]).Result; }
                catch (Exception e) { Debug.Log("Download: " + e.Message); }
                if (data == null) { Finish("fail " + f[1]); yield break; }
                Directory.CreateDirectory(f[3]);
                File.WriteAllBytes(Path.Combine(f[3], f[2]), data);
                done += data.Length;
                UnityPlayer.UnitySendMessage(UnityPlayer.CallbackObject, "SetDownloadSize", done.ToString());
                yield return true;
            }
            Finish("success");
        }
        void Finish(string result)
        {
            Debug.Log("Download: " + result);
            UnityPlayer.UnitySendMessage(UnityPlayer.CallbackObject, "GoBack", result);
        }
    }
}

namespace com.lanbevan.Tools
{
    public class NativeUtils
    {
        // The content key, from the host's setting.
        public static string Key = "";
        public static string DcimPath => Path.Combine(Application.persistentDataPath, "mnt/sdcard/DCIM");

        public static string GetTheKey() => Key;

        public static void SavePicToDCIM(string path, string fileName)
        {
            Directory.CreateDirectory(DcimPath);
            File.Copy(path, Path.Combine(DcimPath, fileName), true);
            Debug.Log("DCIM: saved " + fileName);
        }
    }
}

namespace com.lanbevan.share
{
    public class ShareNativeUtils
    {
        static string[] platformIds = new string[0];

        public static void InitSharePlatformId(string[] ids)
        {
            platformIds = ids;
            Debug.Log("Share: platforms set up (" + ids.Length + " ids)");
        }
        static void Share(string how, string[] c) =>
            Debug.Log("Share: " + how + " path=" + c[0] + " title=" + c[1] + " description=" + c[2] + " url=" + c[3]);
        public static void WechatShareImageToFriend(string[] c) => Share("WeChat friend, image", c);
        public static void WechatShareImageToMoment(string[] c) => Share("WeChat moments, image", c);
        public static void QQShareImage(string[] c) => Share("QQ, image", c);
        public static void WeiboShareImage(string[] c) => Share("Weibo, image", c);
        public static void WechatShareTuwenToFriend(string[] c) => Share("WeChat friend, picture and text", c);
        public static void WechatShareTuwenToMoment(string[] c) => Share("WeChat moments, picture and text", c);
        public static void QQShareTuwen(string[] c) => Share("QQ, picture and text", c);
        public static void QZoneShareTuwen(string[] c) => Share("QZone, picture and text", c);
        public static void WeiboShareTuwen(string[] c) => Share("Weibo, picture and text", c);
    }
}
