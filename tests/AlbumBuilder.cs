/*
 * Rewrites the server's order XML and storage so that the album's first commodity carries a chosen
 * number, code mode, bundle text and extra files, then opens the album and checks that the model
 * came up. Write runs as the Session's before hook, after OpenAlbum has written the prefs, so the
 * download picks up only what Write put on the server. Bundles and line pictures go through Xor,
 * while Own files are stored as given.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Builds an album whose first scene (mark 1001, orderListId 301) is a given model with a given
    // personality, through the server stand-in, and opens it in the AR scene as ARTests.OpenAlbum does.
    public class AlbumBuilder
    {
        /// <summary>
        /// Xor picks key bytes with i &amp; (Key.Length - 1), which equals i modulo the length only
        /// while that length is a power of two. With four characters, byte 5 uses Key[1].
        /// </summary>
        public const string Two = "0000000100000001", Key = "k3y!";
        public string Number, CodeMode, Bundle;
        public Dictionary<string, byte[]> Pro = new(), Own = new(); // the line's files; the commodity's own
        public string TargetSize = "100 75";

        public AlbumBuilder(string number, string codeMode, string bundle) { Number = number; CodeMode = codeMode; Bundle = bundle; }

        /// <summary>
        /// Works on a clone, so the caller's array is left unchanged; applying it twice returns the
        /// input.
        /// </summary>
        public static byte[] Xor(byte[] d) { d = (byte[])d.Clone(); for (int i = 0; i < d.Length; i++) d[i] ^= (byte)Key[i & (Key.Length - 1)]; return d; }
        public static byte[] Png() => new Texture2D(4, 4).EncodeToPNG();
        public static byte[] Jpg() => new Texture2D(4, 4).EncodeToJPG();

        // Pictures NP0.png … as the line's files, encrypted.
        public AlbumBuilder Pictures(int n) { for (int i = 0; i < n; i++) Pro["NP" + i + ".png"] = Xor(Png()); return this; }

        // A minimal MP4: ftyp, moov(mvhd, trak(tkhd)) with the length and the picture's size.
        public static byte[] Mp4(int w, int h, int seconds)
        {
            // A box is a big-endian 32-bit size that includes its own 8-byte header, then the
            // four-letter type, then the bodies joined in order.
            static byte[] Box(string t, params byte[][] body)
            {
                var b = body.SelectMany(x => x).ToArray();
                return BE(b.Length + 8).Concat(Encoding.ASCII.GetBytes(t)).Concat(b).ToArray();
            }
            static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
            // The mvhd body is 12 zero bytes, a timescale of 1000, the duration in those units (3
            // seconds gives 3000), then 80 zero bytes.
            var mvhd = Box("mvhd", new byte[12], BE(1000), BE(seconds * 1000), new byte[80]);
            // tkhd ends with width and height in 16.16 fixed point, so a width of 640 becomes 640
            // << 16 = 41943040.
            var tkhd = Box("tkhd", new byte[76], BE(w << 16), BE(h << 16));
            return Box("ftyp", Encoding.ASCII.GetBytes("isom"), BE(0)).Concat(Box("moov", mvhd, Box("trak", tkhd))).ToArray();
        }

        void Write(Session s)
        {
            var file = Path.Combine(s.ServerData, "orders", Two + ".xml");
            var doc = XDocument.Load(file);
            var c = doc.Descendants("commodity").First();
            string pro = "proFiles/" + Two + "/", com = "commodityFiles/" + Number + "/";
            c.Element("commodityNumber").Value = Number;
            c.Element("fileContent").Value = pro + "101.xml|" + pro + "101.dat|" + CodeMode;
            c.Element("fileAndroidUrl").Value = string.Join("|", new[] { Number + ".nv", Number + ".jpg" }.Concat(Own.Keys).Select(f => com + f));
            c.Element("proFile").Value = string.Join("|", Pro.Keys.Select(f => pro + "301/" + f));
            doc.Save(file);
            string st = Path.Combine(s.ServerData, "storage");
            Directory.CreateDirectory(Path.Combine(st, com));
            File.WriteAllBytes(Path.Combine(st, com, Number + ".nv"), Xor(Encoding.UTF8.GetBytes(Bundle)));
            File.WriteAllBytes(Path.Combine(st, com, Number + ".jpg"), Jpg());
            foreach (var f in Own) File.WriteAllBytes(Path.Combine(st, com, f.Key), f.Value);
            var line = Path.Combine(st, pro, "301");
            // The 301 folder is emptied first, so only this builder's Pro files remain on the
            // server.
            foreach (var f in Directory.GetFiles(line)) File.Delete(f);
            foreach (var f in Pro) File.WriteAllBytes(Path.Combine(line, f.Key), f.Value);
            // 101.xml is replaced with a single target 1001 of size TargetSize, which drops any
            // other targets.
            File.WriteAllText(Path.Combine(st, pro, "101.xml"),
                "<QCARConfig><Tracking><ImageTarget name=\"1001\" size=\"" + TargetSize + "\" /></Tracking></QCARConfig>");
        }

        // Registers, downloads and opens the album, then shows mark 1001.
        public Session Open()
        {
            var s = ARTests.OpenAlbum(before: Write);
            s.Run("see 1001", "wait 0.2");
            Assert.NotNull(GameObject.Find("1001/" + Number + "(Clone)").GetComponent("T" + CodeMode));
            return s;
        }
    }

    public static class SessionTaps
    {
        // A short press and release at the screen's centre.
        public static string Tap(this Session s) => s.Run("press 640 360", "release 640 360", "wait 0.1");
    }
}
