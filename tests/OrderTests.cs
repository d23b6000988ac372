/*
 * Checks how Order is stored and which files it needs, using one Sample order that has two
 * commodities. The first test writes the order to a temporary folder, reads it back and compares
 * public fields by reflection. The second test points GlobleMessage.proFilePath and
 * commoditysDataPath at a temporary root. CheckFile, cacheSize and CleanCache build their paths
 * from those static fields, so they must be set before the calls.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    // The rules the album list and card rest on: an order written and read back, and its files.
    public class OrderTests
    {
        /// <summary>
        /// Fields mostly hold nonzero or non-empty values, and several hold '|'-separated lists of
        /// server paths. The two commodities differ in id, orderListId, names, CodeMode and
        /// isInvitation.
        /// </summary>
        static Order Sample()
        {
            var o = new Order
            {
                orderid = 7, companyId = 8, customerid = 9, state = 2, stateFlag = 6, deviceNum = 3, orderCommodityNum = 2, price = 12.5f,
                twoCode = "0000000100000007", twoCodeUrl = "p/c_ord.jpg", invitationTwoCodeUrl = "p/c_inv.jpg", companyName = "公司",
                companyLOGO = "logo", name = "名:x", email = "a@b.c", phone = "123", spDate = "2026-01-02", orderNumber = "N7",
                balanceDate = new DateTime(2026, 12, 31, 8, 30, 0)
            };
            for (int i = 0; i < 2; i++)
                o.Commoditys.Add(new Commodity
                {
                    id = 10 + i, orderListId = 20 + i, commodityName = "c" + i, commodityNumber = "n" + i, fileIosUrl = "ios", fileAndroidUrl = "a/n" + i + ".nv|a/shared.jpg",
                    fileWinPhoneUrl = "wp", fileContent = "p/d.xml|p/d.dat|M" + i, openFlag = 1, picture = "p/mark.jpg", markId = 4, markName = "m", markType = "t",
                    smallImageUrl = "p/SmallImage.jpg", markNumber = "1001", proFile = "p/NP0.png|p/NP1.png", addTime = new DateTime(2026, 1, 1, 10, 0, 0),
                    version = "v", isInvitation = i, CodeMode = "M" + i, classId = 2, sclassId = 3, className = "k", sclassName = "s"
                });
            return o;
        }

        [Fact]
        public void AnOrderReadsBackEveryFieldWithOrWithoutTheTrailingSlash()
        {
            // A GUID folder keeps runs apart. The order is written without a trailing '/' and read
            // back with one, so both path forms are exercised.
            string dir = Path.Combine(Path.GetTempPath(), "order-" + Guid.NewGuid().ToString("N"));
            var o = Sample();
            o.WriteOrderInfoToXml(dir);
            var back = new Order();
            back.ReadOrderInfoFromXml(dir + "/");
            // Commodity objects compare by reference, so the list field is skipped here and its
            // items are compared field by field below.
            foreach (var f in typeof(Order).GetFields().Where(f => f.FieldType != typeof(System.Collections.Generic.List<Commodity>)))
                Assert.Equal(f.GetValue(o), f.GetValue(back));
            Assert.Equal(2, back.Commoditys.Count);
            foreach (var f in typeof(Commodity).GetFields())
                for (int i = 0; i < 2; i++) Assert.Equal(f.GetValue(o.Commoditys[i]), f.GetValue(back.Commoditys[i]));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CheckFileListsEachMissingFileOnceInItsFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), "files-" + Guid.NewGuid().ToString("N")) + "/";
            GlobleMessage.proFilePath = root + "proFiles/";
            GlobleMessage.commoditysDataPath = root + "commodityFiles/";
            var o = Sample();
            string album = GlobleMessage.proFilePath + o.twoCode + "/";
            // Each missing file becomes "local folder + name <- server path". Album files go to
            // proFiles/<twoCode>/, an .nv file goes to commodityFiles/<commodityNumber>/, and
            // proFile pictures go to a subfolder named by orderListId (21 for the second
            // commodity). The trailing M0/M1 part of fileContent is not treated as a file.
            var files = o.CheckFile().Select(f => f.localPath + f.fileName + " <- " + f.servicePath).ToList();
            Assert.Contains(album + "c_ord.jpg <- p/c_ord.jpg", files);
            Assert.Contains(album + "mark.jpg <- p/mark.jpg", files);
            Assert.Contains(album + "d.dat <- p/d.dat", files);
            Assert.DoesNotContain(files, f => f.Contains("M0"));
            Assert.Contains(GlobleMessage.commoditysDataPath + "n1/n1.nv <- a/n1.nv", files);
            Assert.Contains(album + "21/NP1.png <- p/NP1.png", files);
            // Paths that both commodities share must be listed only once.
            Assert.Equal(files.Distinct().Count(), files.Count);
            Assert.Equal(14, files.Count);

            // One 1000-byte file on disk drops the missing count from 14 to 13 and is counted by
            // cacheSize. CleanCache deletes it, which brings the size back to 0.
            Directory.CreateDirectory(album);
            File.WriteAllBytes(album + "mark.jpg", new byte[1000]);
            Assert.Equal(13, o.CheckFile().Count);
            Assert.Equal(1000, o.cacheSize());
            o.CleanCache();
            Assert.False(File.Exists(album + "mark.jpg"));
            Assert.Equal(0, o.cacheSize());
            Directory.Delete(root, true);
        }
    }
}
