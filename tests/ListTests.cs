/*
 * Drives the First_List scene through a scripted Session. Commands such as wait, scan, tap, press
 * and release go to Run, which returns a log of what happened. Dump returns the scene's text so
 * assertions can search it. Registered builds a session that has already scanned Code, which most
 * tests start from. Restart reopens the scene over the same stored data, so a test can check what
 * survives a relaunch. Every session here gets Session.NoHelp in its before hook except the one in
 * the first-run help test.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue "Album list": the First_List scene.
    public class ListTests
    {
        /// <summary>
        /// Card prefixes the dump paths of the first card's fields, so assertions match that exact
        /// card. Code is the album code that most tests register first.
        /// </summary>
        const string Card = "ListViewHandle/list/AlbumCard0/NormalCard/", Code = "0000000100000001";

        /// <summary>
        /// Runs NoHelp and then the caller's hook before the scene starts, so settings or screen
        /// size can be changed in time. It then scans Code, with half-second waits so the scanner
        /// is open before the scan and the registration has finished after it. The caller must
        /// dispose the returned session.
        /// </summary>
        static Session Registered(System.Action<Session> before = null)
        {
            var s = new Session(before: x => { Session.NoHelp(x); before?.Invoke(x); });
            s.Run("wait 0.5", "scan " + Code, "wait 0.5");
            return s;
        }

        [Fact]
        public void ShowsTheRegisteredAlbumsOrOpensTheScanner()
        {
            using var s = new Session(before: Session.NoHelp);
            // With no album registered, the list opens the scanner by itself.
            Assert.Contains("Scanner: open", s.Run("wait 0.5"));
            s.Run("scan " + Code, "wait 0.5");
            // After a restart the stored album keeps the scanner closed, and the first card shows
            // the album's fields, a cache of 0.00 MB and its start button text.
            s.Restart();
            Assert.DoesNotContain("Scanner: open", s.Run("wait 0.5"));
            var d = s.Dump();
            foreach (var t in new[] { "name: text \"李明的相册\"", "email: text \"liming@example.com\"", "company: text \"星光摄影工作室\"",
                                      "time: text \"2026年12月31日\"", "cache: text \"0.00 MB\"", "button_start/text: text \"下载\"" })
                Assert.Contains(Card + t, d);
            // One registered album gives exactly one card.
            Assert.DoesNotContain("AlbumCard1", d);
        }

        [Fact]
        public void RegistersAnAlbumAndTheAddButtonScansAgain()
        {
            using var s = Registered();
            // Registration writes OrderInfo.xml under proFiles/<code> in the album folder.
            Assert.True(File.Exists(Path.Combine(s.Album, "proFiles", Code, "OrderInfo.xml")));
            Assert.Contains(Card + "name: text \"李明的相册\"", s.Dump());
            // The add button reopens the scanner. A second, different code registers without
            // raising any message window.
            Assert.Contains("Scanner: open", s.Run("tap button_add"));
            s.Run("scan 0000000200000001", "wait 0.5");
            Assert.True(File.Exists(Path.Combine(s.Album, "proFiles", "0000000200000001", "OrderInfo.xml")));
            Assert.DoesNotContain("Message/window", s.Dump());
        }

        [Fact]
        public void RefusesCodesItCannotRegister()
        {
            // Taps add, scans, waits 0.3 s and returns the dump, so each check reads the message
            // that scan left.
            string Scan(Session s, string code) { s.Run("tap button_add", "scan " + code, "wait 0.3"); return s.Dump(); }
            using (var s = Registered())
            {
                // The code already in the list, a four-digit code and 0000000100000002 must each
                // leave a different refusal message.
                Assert.Contains("相册列表中已存在该相册", Scan(s, Code));
                Assert.Contains("注册二维码错误", Scan(s, "1234"));
                Assert.Contains("订单尚未完成生产", Scan(s, "0000000100000002"));
            }
            // A bindings file that lists Code twice makes registration end in the error window and
            // leaves no album folder behind.
            using (var s = new Session(before: x => { Session.NoHelp(x); File.WriteAllText(Path.Combine(x.ServerData, "bindings.txt"), Code + "\ta\n" + Code + "\tb\n"); }))
            {
                s.Run("wait 0.5", "scan " + Code, "wait 0.3");
                Assert.Contains("Message/window/text: text \"网络错误", s.Dump());
                Assert.False(Directory.Exists(Path.Combine(s.Album, "proFiles", Code)));
            }
            // With server: false the scan shows the same error text.
            using (var s = new Session(server: false, before: Session.NoHelp))
            {
                s.Run("wait 0.5", "scan " + Code, "wait 0.3");
                Assert.Contains("Message/window/text: text \"网络错误", s.Dump());
            }
        }

        [Fact]
        public void ScanScreenRegistersTheAlbumInTheList()
        {
            using var s = new Session(scene: "ScanQR", before: Session.NoHelp);
            // s.Log is included because the scanner can open while the session starts, before any
            // Run. A scan here then loads First_List, and the new card appears there after a
            // further wait.
            Assert.Contains("Scanner: open", s.Log + s.Run("wait 0.5"));
            Assert.Contains("LoadLevel: First_List", s.Run("scan " + Code, "wait 0.5"));
            s.Run("wait 0.5");
            Assert.True(s.Dump().Contains(Card + "name: text \"李明的相册\""), s.Log + s.Dump());
        }

        /// <summary>
        /// Replaces the text between &lt;name&gt; and the next '&lt;' in the server's settings.xml.
        /// The element therefore has to hold plain text; if the name does not occur, the file is
        /// written back unchanged.
        /// </summary>
        static void Settings(Session x, string name, string value)
        {
            var f = Path.Combine(x.ServerData, "settings.xml");
            File.WriteAllText(f, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(f), $"<{name}>[^<]*<", $"<{name}>{value}<"));
        }

        [Fact]
        public void ChecksTheVersionAtStart()
        {
            // A minimum version of 1.0.9 shows the version message at start. After it is dismissed
            // with buttonType2, tapping the card's start button brings the same message back.
            using (var s = Registered(x => Settings(x, "androidminiversion", "1.0.9")))
            {
                Assert.Contains("此程序版本过低", s.Dump());
                s.Run("tap buttonType2");
                Assert.Contains("Message: 此程序版本过低", s.Run("tap " + Card + "button_start"));
            }
            using (var s = new Session(server: false, before: Session.NoHelp))
                Assert.Contains("检查版本更新错误", s.Run("wait 0.5"));
            using (var s = Registered(x => Settings(x, "androidversion", "1.1.0")))
            {
                // A newer androidversion shows the update message, and its buttonType1 opens a
                // URL.
                Assert.Contains("当前程序有更新版本", s.Dump());
                // The link button lies over the card's button_start: the tap reaches the message alone.
                string log = s.Run("tap buttonType1", "wait 0.5");
                Assert.Contains("OpenURL: http://example.com/magicalbum/android", log);
                Assert.DoesNotContain("click button_start", log);
            }
        }

        [Fact]
        public void TheCardListDragsAndComesBackIntoRange()
        {
            using var s = Registered();
            var src = Path.Combine(s.Album, "proFiles", Code);
            // Copies the registered album under two more codes and rewrites the code inside each
            // copied OrderInfo.xml, so three cards exist after the restart.
            foreach (var c in new[] { "0000000100000003", "0000000100000004" })
            {
                var dst = Path.Combine(s.Album, "proFiles", c);
                Session.Copy(src, dst);
                var f = Path.Combine(dst, "OrderInfo.xml");
                File.WriteAllText(f, File.ReadAllText(f).Replace(Code, c));
            }
            s.Restart();
            s.Run("wait 0.5");
            Assert.Contains("AlbumCard2", s.Dump());
            // The local x of ListViewHandle's first child tracks how far the list has been
            // dragged.
            float X() => GameObject.Find("ListViewHandle").transform.GetChild(0).localPosition.x;
            float start = X();
            // Ten one-frame steps of 60 px drag right from 300 to 900. This pulls the list past
            // its start, and three seconds after release it must be back within 0.01.
            s.Run("press 300 100");
            for (int i = 1; i <= 10; i++) { Input.Move(300 + 60 * i, 100); s.Game.Frames(1); }
            Assert.True(X() > start, $"dragged past the start: {X()}");
            s.Run("release 900 100", "wait 3");
            Assert.InRange(X(), start - 0.01f, start + 0.01f);
            // Ten steps of 40 px drag left from 640 to 240 and move the list more than 3 units.
            // After release it must settle between -14.5 and the start.
            s.Run("press 640 100");
            for (int i = 1; i <= 10; i++) { Input.Move(640 - 40 * i, 100); s.Game.Frames(1); }
            Assert.True(X() < start - 3, $"dragged left: {X()} from {start}");
            s.Run("release 240 100", "wait 2");
            Assert.InRange(X(), -14.5f - 0.01f, start + 0.01f);
        }

        [Fact]
        public void FirstRunHelpShowsOnceAndBlocksTheList()
        {
            // No NoHelp hook is passed here, so the help overlay appears after the first scan.
            using var s = new Session();
            s.Run("wait 0.5", "scan " + Code, "wait 0.5");
            Assert.Contains("fstHelpKuan(Clone)/tip: text \"一枚“注册二维码”对应一本相册。\"", s.Dump());
            // While the help is up, UIEvent stays false and the add button does not open the
            // scanner.
            Assert.False(GlobleMessage.UIEvent);
            Assert.DoesNotContain("Scanner: open", s.Run("tap button_add", "wait 0.4"));
            Assert.Contains("tip: text \"初次扫码成功后", s.Dump());
            // Each press and release steps to the next tip. Five steps reach the last tip, and one
            // more closes the help.
            for (int i = 0; i < 5; i++) s.Run("wait 0.4", "press 10 10", "release 10 10");
            Assert.Contains("tip: text \"获取更多信息\"", s.Dump());
            s.Run("wait 0.4", "press 10 10", "release 10 10", "wait 0.1");
            Assert.DoesNotContain("fstHelp", s.Dump());
            Assert.Contains("Scanner: open", s.Run("wait 0.4", "tap button_add"));
            // The help stays gone after a restart.
            s.Restart();
            s.Run("wait 0.5");
            Assert.DoesNotContain("fstHelp", s.Dump());
        }

        [Theory]
        [InlineData(1280, 720)]
        [InlineData(1024, 768)]
        public void MoreMenuOpensClosesAndRunsItsOptions(int width, int height)
        {
            // The before hook sets the screen size, so the same taps are checked at both
            // resolutions.
            using var s = Registered(x => { x.Width = width; x.Height = height; });
            Assert.True(!s.Dump().Contains("MoreMenu/menu"), s.Log + s.Dump());
            s.Run("tap button_more", "wait 0.5");
            Assert.Contains("MoreMenu/menu/option7", s.Dump());
            // Tapping the menu background closes the menu. Tapping button_more again also closes
            // it, without the tap reaching the menu.
            s.Run("tap menu", "wait 0.5");
            Assert.DoesNotContain("MoreMenu/menu", s.Dump());
            s.Run("tap button_more", "wait 0.5");
            Assert.DoesNotContain("click menu", s.Run("tap button_more", "wait 0.5"));
            Assert.DoesNotContain("MoreMenu/menu", s.Dump());
            // Options 1, 2 and 4 to 7 each log their click, only 4 and above open a URL, and no
            // tap falls through to a card button.
            foreach (int i in new[] { 1, 2, 4, 5, 6, 7 })
            {
                string ran = s.Run("tap button_more", "wait 0.5", "tap option" + i, "wait 0.5");
                Assert.Contains("click menu: option" + i, ran);
                Assert.Equal(i >= 4, ran.Contains("OpenURL: "));
                Assert.DoesNotContain("click button_", ran);
            }
            // Option 3 reloads First_List by way of EmptyScene.
            var log = s.Run("tap button_more", "wait 0.5", "tap option3", "wait 1");
            Assert.Matches("LoadLevel: EmptyScene[\\s\\S]*LoadLevel: First_List", log);
            // After the reload, either one of the two first-run keys has been cleared or the help
            // is showing again.
            Assert.False(PlayerPrefs.HasKey("fst_xiangce") && PlayerPrefs.HasKey("fst_shibie") && !s.Dump().Contains("fstHelp"));
        }
    }
}
