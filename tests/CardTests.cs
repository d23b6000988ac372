/*
 * Scans the sample album code into the list and exercises its card: details, download and its
 * failures, cancelling, cache cleaning, deletion, saving to DCIM and opening AR. Card builds each
 * Session with help screens off and with either 300000-byte placeholder bundles or no bundles for
 * 14007 and 15038 on the server. Downloaded taps button_start and waits, and most tests start from
 * that downloaded state. Checks read control paths from Session.Dump.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    // Issue "Album card": the sides and buttons of a registered album's card.
    public class CardTests
    {
        /// <summary>
        /// C is the path that tap commands use; N is the full path under ListViewHandle that Dump
        /// prints.
        /// </summary>
        const string Code = "0000000100000001", C = "AlbumCard0/", N = "ListViewHandle/list/AlbumCard0/NormalCard/";

        static Session Card(bool models = true, Action<Session> before = null)
        {
            var s = new Session(before: x =>
            {
                Session.NoHelp(x);
                foreach (var n in new[] { "14007", "15038" })
                {
                    var f = Path.Combine(x.ServerData, "storage/commodityFiles", n, n + ".nv");
                    // Without the bundles the download fails, and the card reports this the same
                    // way as a lost network.
                    if (models) File.WriteAllBytes(f, new byte[300000]); else File.Delete(f);
                }
                before?.Invoke(x);
            });
            s.Run("wait 0.5", "scan " + Code, "wait 0.5");
            return s;
        }
        static string Downloaded(Session s) { s.Run("tap " + C + "NormalCard/button_start", "wait 3"); return s.Dump(); }

        [Fact]
        public void DetailsShowTheScenesAndGoBack()
        {
            using var s = Card();
            s.Run("tap " + C + "NormalCard/button_face", "wait 0.5");
            var d = s.Dump();
            Assert.Contains("AlbumCard0/DetailCard/sceneCount: text \"包含 3 个场景:", d);
            Assert.Contains("containScenes: text \"", d);
            s.Run("tap " + C + "DetailCard/button_back", "wait 0.5");
            Assert.Contains(N + "name", s.Dump());
            Assert.DoesNotContain("DetailCard", s.Dump());
        }

        [Fact]
        public void DownloadsTheAlbum()
        {
            using var s = Card();
            var d = Downloaded(s);
            Assert.True(File.Exists(Path.Combine(s.Album, "commodityFiles/14007/14007.nv")));
            Assert.True(File.Exists(Path.Combine(s.Album, "proFiles", Code, "101.xml")));
            Assert.Contains(N + "button_start/text: text \"观赏\"", d);
            Assert.DoesNotContain(N + "cache: text \"0.00 MB\"", d);
        }

        [Fact]
        public void DownloadFailuresShowAMessage()
        {
            var today = DateTime.Now.ToString("yyyy-MM-dd");
            // Five entries for this code dated today in the server's downloads.txt reach the daily
            // limit, so the next download is refused with that message.
            using (var s = Card(before: x => File.WriteAllText(Path.Combine(x.ServerData, "downloads.txt"),
                       string.Concat(Enumerable.Repeat(Code + "\t" + today + "\n", 5)))))
                Assert.Contains("超过单日下载次数", Downloaded(s));
            using (var s = Card(false))
                Assert.Contains("<无法连接到网络>", Downloaded(s));
            using (var s = Card())
            {
                // With the server stopped after the scan, the download fails and the button keeps
                // its download label.
                s.Server.Stop();
                var d = Downloaded(s);
                Assert.Contains("<无法连接到网络>", d);
                Assert.Contains(N + "button_start/text: text \"下载\"", d);
            }
        }

        [Fact]
        public void CancelsADownload()
        {
            using var s = Card();
            s.Run("tap " + C + "NormalCard/button_start");
            // Polls up to 40 times at 0.05 s each (2 s in all) until the cancel label appears, so
            // the next tap lands while the download is running.
            for (int i = 0; i < 40 && !s.Dump().Contains("text: text \"取消下载"); i++) s.Run("wait 0.05");
            Assert.Contains("Download: cancelled", s.Run("tap " + C + "NormalCard/button_start", "wait 0.5"));
            Assert.Contains(N + "button_start/text: text \"下载\"", s.Dump());
        }

        [Fact]
        public void CleansTheCache()
        {
            using var s = Card();
            Downloaded(s);
            // Cancelling the confirmation leaves the delete card open; only OK cleans the cache.
            s.Run("tap " + C + "NormalCard/button_manage", "wait 0.5", "tap button_clean", "wait 0.2", "tap button_cancel", "wait 0.2");
            Assert.Contains("DeleteCard/button_clean", s.Dump());
            s.Run("tap button_clean", "wait 0.2", "tap button_OK", "wait 1");
            var d = s.Dump();
            Assert.Contains(N + "button_start/text: text \"下载\"", d);
            Assert.Contains(N + "cache: text \"0.00 MB\"", d);
            // After cleaning, the card reads as not downloaded with 0.00 MB, but OrderInfo.xml
            // stays.
            Assert.True(File.Exists(Path.Combine(s.Album, "proFiles", Code, "OrderInfo.xml")));

            // A second album with the same products keeps what it needs when the first is cleaned.
            Downloaded(s);
            // Copies the downloaded album as code 0000000100000003 with its twoCode rewritten.
            // After Restart the list holds two cards over the same products, and cleaning the
            // first still leaves the second viewable with a non-zero cache.
            string src = Path.Combine(s.Album, "proFiles", Code), copy = Path.Combine(s.Album, "proFiles", "0000000100000003");
            Session.Copy(src, copy);
            File.WriteAllText(Path.Combine(copy, "OrderInfo.xml"), File.ReadAllText(Path.Combine(src, "OrderInfo.xml"))
                .Replace("<twoCode>" + Code, "<twoCode>0000000100000003"));
            s.Restart();
            s.Run("wait 0.5", "tap " + C + "NormalCard/button_manage", "wait 0.5", "tap button_clean", "wait 0.2", "tap button_OK", "wait 1");
            d = s.Dump();
            Assert.Contains("button_start/text: text \"下载\"", d);
            Assert.Contains("button_start/text: text \"观赏\"", d);
            Assert.DoesNotContain("cache: text \"0.00 MB\"", d);
        }

        [Fact]
        public void DeletesTheAlbum()
        {
            using var s = Card();
            Downloaded(s);
            // Deleting removes the album's folder and its product bundles, and the log shows the
            // scanner opening again.
            var log = s.Run("tap " + C + "NormalCard/button_manage", "wait 0.5", "tap button_delete_album", "wait 0.2", "tap button_OK", "wait 1");
            Assert.False(Directory.Exists(Path.Combine(s.Album, "proFiles", Code)));
            Assert.False(File.Exists(Path.Combine(s.Album, "commodityFiles/14007/14007.nv")));
            Assert.Contains("Scanner: open", log);
        }

        [Fact]
        public void SavesTheCodesAndMarkToDcim()
        {
            using var s = Card();
            Downloaded(s);
            var log = s.Run("tap " + C + "NormalCard/button_share", "wait 0.5", "tap " + C + "ShareCard/button_save", "wait 0.5");
            Assert.Contains("DCIM: saved", log);
            // Three files land in DCIM: c_ord and c_inv pictures named by the code, and 1001.jpg
            // for the mark.
            foreach (var f in new[] { "c_ord" + Code + ".jpg", "c_inv" + Code + ".jpg", "1001.jpg" })
                Assert.True(File.Exists(Path.Combine(s.Data, "mnt/sdcard/DCIM", f)), f);
        }

        [Fact]
        public void OpensTheAlbumInAR()
        {
            using var s = Card();
            Downloaded(s);
            var log = s.Run("tap " + C + "NormalCard/button_start");
            Assert.Contains("LoadLevel: AR", log);
            // The mark's arrays run in parallel, one entry per scene: 14007 with order list 301
            // and code mode 14007H, then 15038 with 302 and 15038E.
            var sign = ARGlobleManager.m_dic["1001"];
            Assert.Equal(new[] { "14007", "15038" }, sign.ProductNumber);
            Assert.Equal(new[] { "301", "302" }, sign.OrderListID);
            Assert.Equal(new[] { "14007H", "15038E" }, sign.CodeMode);
            Assert.Equal("101", ARGlobleManager.dataSetName);
            Assert.EndsWith("proFiles/" + Code + "/", ARGlobleManager.dataSetPath);
        }
    }
}
