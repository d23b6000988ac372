/*
 * Starts a fresh session on the default list scene and lets half a second pass. It then checks the
 * album folders, the main config file and the version label.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstListStartsMakesTheFoldersAndShowsTheVersion()
        {
            using var s = new Session();
            s.Run("wait 0.5");
            foreach (var dir in new[] { "commodityFiles", "proFiles", "MyPhotos" })
                Assert.True(Directory.Exists(Path.Combine(s.Album, dir)), dir);
            Assert.True(File.Exists(Path.Combine(s.Album, "MainConfig.xml")));
            Assert.Contains("version: text \"v1.0.8\"", s.Dump());
        }
    }
}
