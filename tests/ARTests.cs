/*
 * Drives the AR scene end to end through a Session. Each test opens the sample album with
 * OpenAlbum, feeds scripted input such as see, lose, swipe, tap and press, then checks the live
 * scene through GameObject.Find and the text that Run and Dump return. OpenAlbum writes
 * PlayerPrefs.txt before the app starts, so first-run help appears only when a test leaves a key
 * out of it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

namespace Tests
{
    public class ARTests
    {
        /// <summary>
        /// One tab-separated key and value per line, setting fst_xiangce and fst_shibie to 1.
        /// FirstRunHelpWalksTheARTips leaves fst_shibie out and so gets the AR help.
        /// </summary>
        public const string NoHelp = "fst_xiangce\t1\nfst_shibie\t1\n";

        // Registers, downloads and opens the sample album: the AR scene with its mark 1001.
        public static Session OpenAlbum(string prefs = NoHelp, System.Action<Session> before = null)
        {
            // The prefs file is written before the caller's hook runs, so a hook can still change
            // it or the server data before the app starts.
            var s = new Session(before: x => { File.WriteAllText(Path.Combine(x.Data, "PlayerPrefs.txt"), prefs); before?.Invoke(x); });
            // In the app ARGlobleManager first initializes after the list has set its paths.
            s.Run("wait 0.5");
            ARGlobleManager.PathURL = GlobleMessage.commoditysDataPath;
            // The first tap on button_start downloads the album, and the two-second wait lets it
            // finish. The second tap, on the same button now labelled as downloaded, loads the AR
            // scene.
            s.Run("wait 0.5", "scan 0000000100000001", "wait 0.3", "tap AlbumCard0/NormalCard/button_start", "wait 2",
                  "tap AlbumCard0/NormalCard/button_start", "wait 0.5");
            Assert.Equal("AR", Application.loadedLevelName);
            return s;
        }

        [Fact]
        public void OpeningAnAlbumLoadsItsMarks()
        {
            using var s = OpenAlbum();
            var target = GameObject.Find("1001");
            Assert.NotNull(target.GetComponent<ImageTargetBehaviour>());
            Assert.NotNull(target.GetComponent<DefaultTrackableEventHandler>());
            Assert.Contains("1001: trackable 1001 NOT_FOUND", s.Dump());
        }

        [Fact]
        public void SeeingAMarkShowsItsModelAndLosingItHidesIt()
        {
            using var s = OpenAlbum();
            s.Run("see 1001", "wait 0.5");
            // Mark 1001 starts at scene index 0, whose model 14007 is cloned under the mark.
            // txt_count reads 2, matching the two products CardTests finds for this mark.
            var model = GameObject.Find("1001/14007(Clone)");
            Assert.NotNull(model.GetComponent("T14007H"));
            string dump = s.Dump();
            Assert.Contains("txt_count: text \"2\"", dump);
            Assert.Contains("1001/14007(Clone)/frame: playing clip", dump);
            s.Run("lose", "wait 0.2");
            // Losing the mark disables every renderer under the model, inactive children included,
            // and no clip is left playing.
            Assert.All(model.GetComponentsInChildren<Renderer>(true), r => Assert.False(r.enabled));
            Assert.DoesNotContain("playing clip", s.Dump());
        }

        [Fact]
        public void ASwipeOrASceneCellChoosesTheOtherScene()
        {
            using var s = OpenAlbum();
            // A swipe from x 900 to x 300 (right to left) moves from index 0 to 1, replacing
            // 14007's clone with 15038's.
            s.Run("see 1001", "wait 0.5", "swipe 900 300 300 300", "wait 0.5");
            Assert.Equal(1, ARGlobleManager.Index);
            Assert.NotNull(GameObject.Find("1001/15038(Clone)"));
            Assert.Null(GameObject.Find("1001/14007(Clone)"));
            s.Run("tap button_choiceScene", "wait 0.5", "tap list/c0", "wait 0.5");
            Assert.Equal(0, ARGlobleManager.Index);
            Assert.NotNull(GameObject.Find("1001/14007(Clone)"));
        }

        [Fact]
        public void BackToTheListStopsTheTrackerAndLoadsFirstList()
        {
            using var s = OpenAlbum();
            string log = s.Run("tap button_back_list", "wait 1");
            Assert.Contains("deactivated", log);
            Assert.Contains("LoadLevel: First_List", log);
            Assert.Equal("First_List", Application.loadedLevelName);
            Assert.Contains("button_start/text: text \"观赏\"", s.Dump());
        }

        [Fact]
        public void FirstRunHelpWalksTheARTips()
        {
            // Without fst_shibie the AR help opens on its first tip. Five taps reach the last tip
            // and a sixth closes guideObj, so there are six tips in all.
            using var s = OpenAlbum("fst_xiangce\t1\n");
            Assert.Contains("guideObj/tip: text \"点击这里或在屏幕上左右滑动，选择观赏场景。\"", s.Dump());
            for (int i = 0; i < 5; i++) s.Run("wait 0.4", "press 10 10", "release 10 10");
            Assert.Contains("返回相册列表。", s.Dump());
            s.Run("wait 0.4", "press 10 10", "release 10 10", "wait 0.1");
            Assert.Null(GameObject.Find("guideObj"));
        }

        [Fact]
        public void MissingBundleLocalProductAndForeignMark()
        {
            string dataSet = "proFiles/0000000100000001/101.xml";
            using var s = OpenAlbum(before: x =>
            {
                string f = Path.Combine(x.ServerData, "storage", dataSet);
                // Before download, the hook adds a target 2002 to the server's data-set XML; later
                // that target has no model to show.
                File.WriteAllText(f, File.ReadAllText(f).Replace("</Tracking>", "<ImageTarget name=\"2002\" size=\"50 50\" /></Tracking>"));
            });
            File.Delete(Path.Combine(s.Album, "commodityFiles/14007/14007.nv"));
            // With 14007's bundle deleted after download, seeing 1001 logs a FileNotFoundException
            // and leaves the mark with no children.
            Assert.Contains("Exception: FileNotFoundException", s.Run("see 1001", "wait 0.2"));
            Assert.Equal(0, GameObject.Find("1001").transform.childCount);

            s.Run("lose", "see 1002", "wait 1.5");
            // Product 14021 of mark 1002 sits under the mark without a (Clone) suffix and is fully
            // opaque after 1.5 s. When the mark is lost, it is parented back under Locality.
            var local = GameObject.Find("1002/14021");
            Assert.NotNull(local.GetComponent("T14021H"));
            Assert.Equal(1f, GameObject.Find("1002/14021/NP0_14021").renderer.sharedMaterial.color.a, 2);
            s.Run("lose", "wait 0.2");
            Assert.Equal(GameObject.Find("Locality").transform, local.transform.parent);

            // A name with no image target only logs that fact. Mark 2002 has a target but no
            // model, so the facing-the-mark hint txt_facetoMark shows instead.
            Assert.Contains("no target 9999", s.Run("see 9999"));
            s.Run("see 2002", "wait 0.2");
            Assert.Equal(0, GameObject.Find("2002").transform.childCount);
            Assert.Contains("txt_facetoMark", s.Dump());
        }

        [Fact]
        public void TheVuforiaFolderComponentsDoTheirPart()
        {
            using var s = OpenAlbum();
            Assert.All(GameObject.Find("MaskOut").renderer.sharedMaterials, m => Assert.Equal("DepthMask", m.name));
            Assert.Null(GameObject.Find("WireframeTarget/mesh").GetComponent<MeshRenderer>());
            Assert.Null(GameObject.Find("WireframeTarget/Word/Text"));
            var target = GameObject.Find("WireframeTarget");
            // Until WireframeTarget is seen, its collider and WireframeBehaviour stay disabled.
            // Seeing it enables them and its renderer, and losing it disables the renderer again.
            Assert.False(target.GetComponentInChildren<Collider>().enabled);
            Assert.False(target.GetComponentInChildren<WireframeBehaviour>().enabled);
            s.Run("see WireframeTarget");
            Assert.True(target.GetComponentInChildren<Renderer>().enabled);
            Assert.True(target.GetComponentInChildren<WireframeBehaviour>().enabled);
            s.Run("lose");
            Assert.False(target.GetComponentInChildren<Renderer>().enabled);
        }
    }
}
