/*
 * Runs the Gallery scene without a server over a folder of generated JPEGs. It checks through
 * Session.Dump which photo texture each plane pic00, pic01 … shows, the page label text01 and the
 * delete and share marks; it also runs the MyVideos and jiamiTest scenes. Tex and Set turn a dump
 * into photo names, so tests can compare sets of photos without depending on plane order.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The Gallery (MyGallery, its buttons, the share panel), MyVideos and jiamiTest scenes.
    public class GalleryTests
    {
        // A Gallery on a folder of n JPEGs p1..pn, pn the newest.
        static Session Gallery(int n, out string dir)
        {
            // d is assigned inside the before hook, which runs while the Session is built, so dir
            // receives the folder path.
            string d = null;
            var s = new Session("Gallery", server: false, before: x =>
            {
                d = Path.Combine(x.Data, "MagicAlbum", "MyPhotos");
                Directory.CreateDirectory(d);
                for (int i = 1; i <= n; i++)
                {
                    var f = Path.Combine(d, "p" + i + ".jpg");
                    File.WriteAllBytes(f, new Texture2D(8, 8).EncodeToJPG());
                    // Write times one minute apart make p1 the oldest and pn the newest, whatever
                    // order the file system lists them in.
                    File.SetLastWriteTime(f, new DateTime(2026, 1, 1).AddMinutes(i));
                }
                MyGallery.PicsDir = d;
                GlobleMessage.UIEvent = true;
                ShareToMutilPlatform.allowShare = false;
            });
            dir = d;
            s.Run("wait 0.5");
            return s;
        }
        // The photo on plane i (null when the plane is hidden).
        static string Tex(string dump, int i) =>
            System.Text.RegularExpressions.Regex.Match(dump, "pic0" + i + ": material pic texture (\\w+)\n") is { Success: true } m ? m.Groups[1].Value : null;
        /// <summary>
        /// Returns the sorted names on planes 0 to n-1, joined by commas. A hidden plane yields
        /// null, which joins as an empty entry.
        /// </summary>
        static string Set(string dump, int n) => string.Join(",", System.Linq.Enumerable.Range(0, n).Select(i => Tex(dump, i)).OrderBy(x => x));

        [Fact]
        public void PhotosShowNewestFirst()
        {
            using var s = Gallery(3, out _);
            var d = s.Dump();
            // Planes follow recency, so pic00 shows p3, the newest photo.
            Assert.Equal(new[] { "p3", "p2", "p1" }, new[] { Tex(d, 0), Tex(d, 1), Tex(d, 2) });
        }

        [Fact]
        public void BrowseShowsThePhotosAndATapShowsOneLarge()
        {
            using var s = Gallery(3, out _);
            var d = s.Dump();
            // Three photos fill pic00 to pic02 and create no pic03. A tap moves pic01 to
            // BigPicCamera's position, and a second tap puts it back.
            Assert.Equal("p1,p2,p3", Set(d, 3));
            Assert.DoesNotContain("pic03", d);
            Assert.Contains("text01: text \"第 1/1 页\"", d);
            var home = GameObject.Find("pic01").transform.position;
            s.Run("tap pic01");
            Assert.Equal(GameObject.Find("BigPicCamera").transform.position, GameObject.Find("pic01").transform.position);
            s.Run("tap pic01");
            Assert.Equal(home, GameObject.Find("pic01").transform.position);
        }

        [Fact]
        public void EmptyFolderSaysThereAreNoPhotos()
        {
            using var s = Gallery(0, out _);
            var d = s.Dump();
            Assert.Contains("text01: text \"当前相册没有照片!\"", d);
            Assert.DoesNotContain("pic00", d);
        }

        [Fact]
        public void ASwipeTurnsThePage()
        {
            using var s = Gallery(10, out _);
            var d1 = s.Dump();
            Assert.Contains("text01: text \"第 1/2 页\"", d1);
            // Ten photos make two pages of eight and two. A press and release near the left edge
            // after enlarging pic02 leaves the page at 1/2.
            s.Run("tap pic02", "press 5 360", "release 5 360", "wait 0.5");
            Assert.Contains("text01: text \"第 1/2 页\"", s.Dump());
            s.Run("swipe 1000 360 300 360", "wait 0.5");
            var d = s.Dump();
            Assert.Contains("text01: text \"第 2/2 页\"", d);
            Assert.DoesNotContain("pic02", d);
            // Together, the eight photos on page 1 and the two on page 2 are exactly p1 to p10.
            var all = Set(d1, 8).Split(',').Concat(Set(d, 2).Split(',')).OrderBy(x => x);
            Assert.Equal(Enumerable.Range(1, 10).Select(i => "p" + i).OrderBy(x => x), all);
            s.Run("swipe 300 360 1000 360", "wait 0.5");
            d = s.Dump();
            Assert.Contains("text01: text \"第 1/2 页\"", d);
            Assert.Equal(Set(d1, 8), Set(d, 8));
        }

        [Fact]
        public void DeleteMarksPhotosAndDeletesTheMarkedOnes()
        {
            using var s = Gallery(3, out var dir);
            var d = s.Dump();
            // rest is the set without plane 0's photo. For example, first p3 and set p1,p2,p3 give
            // p1,p2 after the trim, and a removed middle name leaves ",," that is collapsed.
            string first = Tex(d, 0), rest = Set(d, 3).Replace(first, "").Trim(',').Replace(",,", ",");
            s.Run("tap button_delete");
            Assert.Contains("text01: text \"点击选中希望删除的照片", s.Dump());
            // Tapping pic01 twice unmarks it, so only pic00 stays marked and the second
            // button_delete tap deletes only that photo.
            s.Run("tap pic00", "tap pic01", "tap pic01");
            d = s.Dump();
            Assert.Contains("pic00/mark: sprite mark_select", d);
            Assert.DoesNotContain("pic01/mark", d);
            s.Run("tap button_delete", "wait 0.5");
            Assert.Equal(rest.Split(',').Select(x => x + ".jpg"), Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(x => x));
            d = s.Dump();
            Assert.Contains("text01: text \"第 1/1 页\"", d);
            Assert.Equal(rest, Set(d, 2));
            Assert.DoesNotContain("pic02", d);
            Assert.DoesNotContain("/mark", d);
        }

        [Fact]
        public void ShareOpensThePanelAndALogoSharesThePickedPhoto()
        {
            using var s = Gallery(3, out var dir);
            string picked = Tex(s.Dump(), 1);
            s.Run("tap button_share");
            Assert.Contains("text01: text \"选中希望分享的一张照片", s.Dump());
            s.Run("tap pic01");
            Assert.Contains("pic01/mark: sprite mark_select", s.Dump());
            s.Run("tap button_share", "wait 1");
            var panel = GameObject.Find("SharePanel/ShareUI").transform;
            // The share panel rests at local y -3 while open and returns to -9 after a logo
            // shares; allowShare follows the same open and closed states.
            Assert.Equal(-3f, panel.localPosition.y, 2);
            Assert.True(ShareToMutilPlatform.allowShare);
            var o = s.Run("tap logo_qq", "wait 1");
            Assert.Contains("Share: QQ, image path=" + Path.Combine(dir, picked + ".jpg") + " title=AR魔法相册", o);
            Assert.Equal(-9f, panel.localPosition.y, 2);
            Assert.False(ShareToMutilPlatform.allowShare);
            Assert.Contains("text01: text \"第 1/1 页\"", s.Dump());
        }

        [Fact]
        public void BackGoesToAR()
        {
            using var s = Gallery(1, out _);
            Assert.Contains("LoadLevel: AR", s.Run("tap button_back"));
        }

        [Fact]
        public void GalleryShowsTheFpsLabel()
        {
            using var s = Gallery(1, out _);
            Assert.Contains("GUI: Label FPS ", s.Dump());
        }

        [Fact]
        public void MyVideosEditsTheLastRecording()
        {
            using var s = new Session("MyVideos", server: false);
            Assert.Contains("ShareREC: no recording to edit", s.Log);
        }

        [Fact]
        public void JiamiTestEncryptsAndDecryptsWithTheTypedKey()
        {
            using var s = new Session("jiamiTest", server: false);
            // Returns the first GUI label line other than the fixed Key label, or null if there is
            // none.
            string Label() { foreach (var l in s.Dump().Split('\n')) if (l.StartsWith("GUI: Label ") && l != "GUI: Label Key") return l; return null; }
            var before = Label();
            Assert.NotNull(before);
            // abcdefgh is eight characters, the key length that DES takes.
            s.Run("type abcdefgh");
            Assert.Contains("GUI: TextField abcdefgh", s.Dump());
            int h = Screen.height;
            // press uses screen coordinates, which Unity counts from the bottom, so h - 475 and h
            // - 525 hit points 475 and 525 pixels below the top.
            Assert.Contains("EncryptDES", s.Run($"press 50 {h - 475}", $"release 50 {h - 475}"));
            var enc = Label();
            Assert.NotEqual(before, enc);
            Assert.Contains("DecryptDES", s.Run($"press 50 {h - 525}", $"release 50 {h - 525}"));
            // Decrypting with the same key restores the label shown before encryption.
            Assert.Equal(before, Label());
        }
    }
}
