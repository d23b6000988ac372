/*
 * Builds small AR models from text lines with AlbumBuilder, opens each on mark 1001, and checks
 * every personality mode through the Session dump and the models' materials. Each line names a
 * path in the model, optionally followed by '|'-separated components and their settings. For
 * example, "clips=cc_0:1" gives a clip name with a number that the waits below treat as its length
 * in seconds. Tests drive the model with Tap, wait, press/release and "lose", which takes the mark
 * away, and then check that sounds, clips and films stop. Go, Mat and Clip look under 1001, so
 * each model is expected there as "<n>(Clone)".
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Each personality (T<CodeMode>) on its model in the AR scene: its content, a tap, a lost mark.
    public class PersonalityTests
    {
        /// <summary>
        /// Paths name the clone, for example "14001(Clone)/NP0_H".
        /// </summary>
        static GameObject Go(string path) => GameObject.Find("1001/" + path);
        /// <summary>
        /// Throws if the object is missing, because Go then returns null.
        /// </summary>
        static Material Mat(string path) => Go(path).renderer.sharedMaterial;
        static bool Playing(Session s, string what) => s.Dump().Contains(what);

        // Three pictures NP<i>_<suffix>, each with a child, a looping sound and an animation.
        static string FadeModel(string n, string suffix, bool counted) =>
            $"{n} | AudioSource clip=bgm:6 playOnAwake=false | AudioSource clip=birds:6 playOnAwake=false\n" +
            (counted ? $"{n}/TextureCount\n{n}/TextureCount/t0\n{n}/TextureCount/t1\n{n}/TextureCount/t2\n" : "") +
            string.Concat(Enumerable.Range(0, 3).Select(i =>
                $"{n}/NP{i}_{suffix} | MeshRenderer sharedMaterial=np{i}\n{n}/NP{i}_{suffix}/NP{i}_1_x | MeshRenderer sharedMaterial=np{i}c\n")) +
            $"{n}/frame | Animation clips=dj_0:1 wrapMode=Loop\n";

        /// <summary>
        /// mode is the CodeMode and suffix the name ending of the NP pictures. counted adds a
        /// TextureCount with three children; in these rows it is set exactly where suffix is the
        /// model number.
        /// </summary>
        [Theory]
        [InlineData("14001", "H", "14001", true)]
        [InlineData("14007", "14007H", "14007H", false)]
        [InlineData("14012", "14012H", "14012H", false)]
        [InlineData("14022", "14021H", "14022", true)] // 14021 itself is the AR scene's local product
        public void FadingPicturesMoveOnATapAndStopWithTheMark(string n, string mode, string suffix, bool counted)
        {
            // 1.5 s after opening, NP0 and its child are opaque, NP1 is hidden, and NP0's texture
            // is 4 px wide.
            using var s = new AlbumBuilder(n, mode, FadeModel(n, suffix, counted)).Pictures(3).Open();
            string np0 = n + $"(Clone)/NP0_{suffix}", np1 = n + $"(Clone)/NP1_{suffix}";
            s.Run("wait 1.5");
            Assert.Equal(1f, Mat(np0).color.a, 2);
            Assert.Equal(1f, Mat(np0 + "/NP0_1_x").color.a, 2);
            Assert.Equal(0f, Mat(np1).color.a, 2);
            Assert.Equal(4, Mat(np0).mainTexture.width);
            Assert.True(Playing(s, "playing sound bgm"), s.Dump());
            // The looping birds sound plays only in mode H.
            Assert.Equal(mode == "H", Playing(s, "playing sound birds (loop)"));
            Assert.True(Playing(s, "playing clip dj_0"), s.Dump());
            // A tap fades NP0 out and NP1 in, together with its child, within 1.2 s.
            s.Tap();
            s.Run("wait 1.2");
            Assert.Equal(0f, Mat(np0).color.a, 2);
            Assert.Equal(1f, Mat(np1).color.a, 2);
            Assert.Equal(1f, Mat(np1 + "/NP1_1_x").color.a, 2);
            // Losing the mark stops every sound and clip and clears the shown picture's texture.
            s.Run("lose", "wait 0.2");
            string dump = s.Dump();
            Assert.DoesNotContain("playing sound", dump);
            Assert.DoesNotContain("playing clip", dump);
            Assert.Null(Mat(np1).mainTexture);
        }

        /// <summary>
        /// Adds a TextureCount with k children, plus k pictures NP&lt;i&gt;_&lt;suffix&gt; that
        /// have no material given.
        /// </summary>
        static string Pics(string n, string suffix, int k) =>
            $"{n}/TextureCount\n" + string.Concat(Enumerable.Range(0, k).Select(i => $"{n}/TextureCount/t{i}\n")) +
            string.Concat(Enumerable.Range(0, k).Select(i => $"{n}/NP{i}_{suffix} | MeshRenderer sharedMaterial=np{i}\n"));
        /// <summary>
        /// Finds the dump line of that object and returns the text after "playing clip " up to ';'.
        /// The line "AK_MFZP0: playing clip cc_0; playing sound song0" gives cc_0. It returns null
        /// when the object is absent or plays no clip.
        /// </summary>
        static string Clip(Session s, string obj) => s.Dump().Split('\n').FirstOrDefault(l => l.StartsWith("1001/" + obj + ":"))?.Split("playing clip ").ElementAtOrDefault(1)?.Split(";")[0];

        [Fact]
        public void THAPlaysItsAnimationsAndATapReplaysThemOnceTheLastPlays()
        {
            const string n = "16001";
            // cc_0 plays at open. A tap after it ends plays cc_1, which then gives way to dj_0
            // while the pictures step from NP0 to NP1. A tap during dj_0 starts again at cc_0.
            var b = new AlbumBuilder(n, "HA", $"{n}\n{n}/m | Animation clips=cc_0:1,cc_1:1,dj_0:1\n" + Pics(n, n, 2)).Pictures(2);
            using var s = b.Open();
            Assert.Equal("cc_0", Clip(s, n + "(Clone)/m"));
            s.Run("wait 1.2");
            s.Tap();
            Assert.Equal("cc_1", Clip(s, n + "(Clone)/m"));
            s.Run("wait 1.2");
            Assert.Equal("dj_0", Clip(s, n + "(Clone)/m"));
            Assert.Equal(0f, Mat(n + "(Clone)/NP0_" + n).color.a, 2);
            Assert.Equal(1f, Mat(n + "(Clone)/NP1_" + n).color.a, 2);
            s.Tap();
            Assert.Equal("cc_0", Clip(s, n + "(Clone)/m"));
            s.Run("lose", "wait 0.2");
            Assert.DoesNotContain("playing clip", s.Dump());
        }

        [Fact]
        public void THBReplaysTheAnimationWhoseColliderIsTapped()
        {
            const string n = "16002";
            var b = new AlbumBuilder(n, "HB", $"{n}\n{n}/model\n{n}/model/g\n" +
                $"{n}/model/g/a | Transform localPosition=3,0,0 | Animation clips=cc_0:1,dj_0:1\n{n}/model/g/a/a_body | BoxCollider size=1,1,1\n" +
                $"{n}/model/g/b | Animation clips=cc_0:1,dj_0:1\n{n}/model/g/b/b_body | BoxCollider size=1,1,1\n" +
                $"{n}/model/extra | Animation clips=cc_0:1\n" + Pics(n, n, 2)).Pictures(2);
            using var s = b.Open();
            // A press that hits no collider must not throw.
            Assert.DoesNotContain("Exception", s.Run("press 100 100", "release 100 100"));
            Assert.Equal("cc_0", Clip(s, n + "(Clone)/model/g/b"));
            s.Run("wait 1.2");
            Assert.Equal("dj_0", Clip(s, n + "(Clone)/model/g/a"));
            // Tapping b_body replays cc_0 only on its own parent b, and a stays on dj_0.
            s.Run("tap b_body");
            Assert.Equal("cc_0", Clip(s, n + "(Clone)/model/g/b"));
            Assert.Equal("dj_0", Clip(s, n + "(Clone)/model/g/a"));
            s.Run("wait 1.2", "tap a_body");
            Assert.Equal("cc_0", Clip(s, n + "(Clone)/model/g/a"));
            s.Run("wait 1.1");
            // By now the first picture has faded in.
            Assert.Equal(1f, Mat(n + "(Clone)/NP0_" + n).color.a, 2);
            s.Run("lose", "wait 0.2");
            Assert.DoesNotContain("playing clip", s.Dump());
        }

        [Fact]
        public void T15038EWalksTheRabbitsClips()
        {
            const string n = "15038";
            string tuzi = n + "(Clone)/model/tuzi_Prefab";
            // The rabbit tuzi_Prefab has three idle loops (dj_0, dj_1, dj_2_1), and each is left
            // by its own tap clip.
            var b = new AlbumBuilder(n, "15038E", $"{n}\n{n}/model\n{n}/model/15038E_Prefab | Animation clips=cc_0:1,dj_0:2\n" +
                $"{n}/model/flower_Prefab | Animation clips=cc_0:1,dj_0:2\n{n}/model/luobo_Prefab | Animation clips=cc_0:1,dj_0:2\n" +
                $"{n}/model/tuzi_Prefab | Animation clips=cc_0:1,dj_0:2,hd_0:1,dj_1:2:Loop,hd_1_0:1,hd_1_1:1,dj_2_1:2:Loop,hd_2_1:1\n" +
                $"{n}/model/tuzi_Prefab/tuzi_body | BoxCollider size=1,1,1\n" + Pics(n, n, 2)).Pictures(2);
            using var s = b.Open();
            s.Run("wait 1.2");
            Assert.Equal("dj_0", Clip(s, tuzi));
            // A press at 100,100 while the rabbit idles on dj_0 plays hd_0 and starts cc_0 on
            // luobo_Prefab; after that the rabbit loops dj_1.
            s.Run("press 100 100", "release 100 100");
            Assert.Equal("hd_0", Clip(s, tuzi));
            Assert.Equal("cc_0", Clip(s, n + "(Clone)/model/luobo_Prefab"));
            s.Run("wait 3.1");
            Assert.Equal("dj_1", Clip(s, tuzi));
            // In dj_1 a press at 100,100 plays hd_1_0 and returns to dj_1, while a tap on
            // tuzi_body plays hd_1_1 and leads to dj_2_1.
            s.Run("press 100 100", "release 100 100");
            Assert.Equal("hd_1_0", Clip(s, tuzi));
            s.Run("wait 1.1", "press 100 100", "release 100 100", "wait 1.1");
            Assert.Equal("dj_1", Clip(s, tuzi));
            s.Run("tap tuzi_body");
            Assert.Equal("hd_1_1", Clip(s, tuzi));
            s.Run("wait 3.1");
            Assert.Equal("dj_2_1", Clip(s, tuzi));
            // A tap during dj_2_1 plays hd_2_1, after which the rabbit is back on dj_0.
            s.Run("tap tuzi_body");
            Assert.Equal("hd_2_1", Clip(s, tuzi));
            s.Run("wait 1");
            Assert.Equal("dj_0", Clip(s, tuzi));
            s.Run("lose", "wait 0.2");
            Assert.DoesNotContain("playing clip", s.Dump());
        }

        [Fact]
        public void T15010HBlendsItsMaterialsAndFadesItsPicturesAfter3s()
        {
            const string n = "15010";
            var b = new AlbumBuilder(n, "15010H", $"{n}\n{n}/m | Animation clips=cc_0:1,dj_0:1\n" +
                $"{n}/AW_15010H_TM01_MD | MeshRenderer sharedMaterial=tm1\n{n}/AW_15010H_TM02_MD | MeshRenderer sharedMaterial=tm2\n" +
                $"{n}/NP0_15010H | MeshRenderer\n{n}/NP1_15010H | MeshRenderer\n" + Pics(n, n, 2)).Pictures(2);
            using var s = b.Open();
            Material tm1() => Mat(n + "(Clone)/AW_15010H_TM01_MD");
            Material tm2() => Mat(n + "(Clone)/AW_15010H_TM02_MD");
            // A tap during cc_0 starts the first blend. 1.5 s in, tm1's _BlendValue lies between
            // 0.4 and 0.6 and NP0 has no texture yet. NP0 then fades in, and 4 s after the tap the
            // blend is 1 and NP0 is opaque.
            Assert.Equal("cc_0", Clip(s, n + "(Clone)/m"));
            Assert.DoesNotContain("Exception", s.Tap());
            s.Run("wait 1.5");
            Assert.InRange(tm1().GetFloat("_BlendValue"), 0.4f, 0.6f);
            Assert.Null(Mat(n + "(Clone)/NP0_" + n).mainTexture);
            s.Run("wait 1.5");
            Assert.InRange(Mat(n + "(Clone)/NP0_" + n).color.a, 0.1f, 0.9f);
            s.Run("wait 1");
            Assert.Equal(1f, tm1().GetFloat("_BlendValue"));
            Assert.Equal(1f, Mat(n + "(Clone)/NP0_" + n).color.a, 2);
            // A second tap replays cc_0 and runs the same blend on tm2 and NP1.
            s.Tap();
            Assert.Equal("cc_0", Clip(s, n + "(Clone)/m"));
            s.Run("wait 3.7");
            Assert.Equal(1f, tm2().GetFloat("_BlendValue"));
            Assert.Equal(1f, Mat(n + "(Clone)/NP1_" + n).color.a, 2);
            s.Run("lose", "wait 0.2");
            Assert.DoesNotContain("playing clip", s.Dump());
            // Losing the mark resets tm1 to 0, and seeing and losing the mark again must not hit a
            // null object.
            Assert.Equal(0f, tm1().GetFloat("_BlendValue"));
            Assert.DoesNotContain("Object reference", s.Run("see 1001", "wait 0.5", "lose"));
        }

        [Fact]
        public void THMTurnsItsMagicPicturesEvery8sOrOnATap()
        {
            const string n = "17001", m = n + "(Clone)/m/";
            var b = new AlbumBuilder(n, "HM", $"{n}\n{n}/m\n{n}/m/sound | AudioSource clip=spin:0.5 playOnAwake=false\n" +
                $"{n}/m/AK_MFZP0 | Animation clips=cc_0:1,hd_0:1 | AudioSource clip=song0:3 playOnAwake=false\n" +
                $"{n}/m/AK_MFZP1 | Animation clips=cc_0:1,hd_0:1 | AudioSource clip=song1:3 playOnAwake=false\n" +
                $"{n}/m/guodu\n{n}/m/guodu/g0 | Animation clips=spin0:0.5\n{n}/m/guodu/g1 | Animation clips=spin1:0.5\n" +
                $"{n}/TextureCount\n{n}/pic | MeshRenderer sharedMaterial=pic\n{n}/SPCount\n{n}/SPCount/SP_0_2\n");
            // The picture's width shows which image is on it: 4 for SP0 from AlbumBuilder.Jpg, and
            // 8 for the 8x8 SP1.
            b.Pro["SP0.jpg"] = AlbumBuilder.Jpg();
            b.Pro["SP1.jpg"] = new Texture2D(8, 8).EncodeToJPG();
            using var s = b.Open();
            int Pic() => Mat(n + "(Clone)/pic").mainTexture.width;
            // At open AK_MFZP0 plays cc_0 with song0, and AK_MFZP1 does not exist yet.
            Assert.Equal("cc_0", Clip(s, m + "AK_MFZP0"));
            Assert.Contains("AK_MFZP0: playing clip cc_0; playing sound song0", s.Dump());
            Assert.Null(Go(m + "AK_MFZP1"));
            Assert.Equal(4, Pic());
            s.Run("wait 1");
            // A tap plays hd_0, then AK_MFZP0 is removed and guodu/g0 spins. Once the spin ends,
            // g0 is removed and AK_MFZP1 appears with SP1.
            s.Tap();
            Assert.Equal("hd_0", Clip(s, m + "AK_MFZP0"));
            s.Run("wait 0.3");
            Assert.Null(Go(m + "AK_MFZP0"));
            Assert.Equal("spin0", Clip(s, m + "guodu/g0"));
            s.Run("wait 0.6");
            Assert.Null(Go(m + "guodu/g0"));
            Assert.Equal("cc_0", Clip(s, m + "AK_MFZP1"));
            Assert.Equal(8, Pic());
            // Left alone for 8 s, the spin sound plays and the model turns back to AK_MFZP0 and
            // SP0.
            s.Run("wait 8");
            Assert.Contains("sound: playing sound spin", s.Dump());
            s.Run("wait 1");
            Assert.Equal("cc_0", Clip(s, m + "AK_MFZP0"));
            Assert.Null(Go(m + "AK_MFZP1"));
            Assert.Equal(4, Pic());
            s.Run("lose", "wait 0.2");
            Assert.DoesNotContain("playing", s.Dump());
        }

        // The film planes of a TM and a TVMD model.
        const string MPlanes = "/{0}\n{0}/{0}/{0} | MeshRenderer", VmdPlanes = "/MovieCount\n{0}/MovieCount/p0\n{0}/MovieCount/p1\n{0}/{0}\n{0}/{0}/Movie0 | MeshRenderer\n{0}/{0}/Movie1 | MeshRenderer";

        // The films that play, by file name.
        static string Films() => string.Join(",", VideoPlayerHelper.Films.Where(f => f.GetStatus() == VideoPlayerHelper.MediaState.PLAYING).Select(f => System.IO.Path.GetFileName(f.Path)));

        [Theory]
        [InlineData("M", "/individuation", MPlanes)]
        [InlineData("VMD", "/individuation", VmdPlanes)]
        [InlineData("14002", "/TextureCount", "/{0} | MeshRenderer")]
        public void FilmsPlayOnTheModelAndATapPlaysTheNext(string mode, string count, string planes)
        {
            // Model 14002 reads four films from its product folder (b.Own, under
            // commodityFiles/14002). The other modes use model 18001 with two films in the album's
            // proFiles (b.Pro).
            string n = mode == "14002" ? "14002" : "18001";
            var b = new AlbumBuilder(n, mode, $"{n} | AudioSource clip=bgm:6 playOnAwake=false\n{n}{count}\n{n}{count}/t0\n{n}{count}/t1\n" +
                string.Format(n + planes, n) + "\n" + string.Concat(Enumerable.Range(0, 2).Select(i => $"{n}/NP{i}_{n} | MeshRenderer sharedMaterial=np{i}\n"))).Pictures(2);
            for (int i = 0; i < (n == "14002" ? 4 : 2); i++) (n == "14002" ? b.Own : b.Pro)[$"{n}_{i}.mp4"] = AlbumBuilder.Mp4(640, 360, 5);
            using var s = b.Open();
            // VMD has two movie planes, so its first film is listed twice.
            Assert.Equal(mode == "VMD" ? $"{n}_0.mp4,{n}_0.mp4" : n + "_0.mp4", Films());
            Assert.Contains(n == "14002" ? "/commodityFiles/14002/14002_0.mp4 PLAYING" : "/proFiles/" + AlbumBuilder.Two + "/301/18001_0.mp4 PLAYING", s.Dump());
            Assert.Contains("playing sound bgm", s.Dump());
            s.Run("wait 1.2");
            Assert.Equal(1f, Mat($"{n}(Clone)/NP0_{n}").color.a, 2);
            s.Tap();
            // EndsWith is used because under VMD the list holds two names.
            Assert.EndsWith(n + "_1.mp4", Films());
            s.Run("wait 1.2");
            Assert.Equal(0f, Mat($"{n}(Clone)/NP0_{n}").color.a, 2);
            Assert.Equal(1f, Mat($"{n}(Clone)/NP1_{n}").color.a, 2);
            s.Run("lose", "wait 0.2");
            // Losing the mark stops every film.
            Assert.Equal("", Films());
            Assert.DoesNotContain("playing sound", s.Dump());
        }

        [Theory]
        [InlineData("M", "/individuation", MPlanes)]
        [InlineData("VMD", "/individuation", VmdPlanes)]
        [InlineData("MM", "", "/{0} | MeshRenderer")]
        public void AModelWithoutItsFirstFilmTakesATapAndStopsWithTheMark(string mode, string count, string planes)
        {
            const string n = "18001";
            // Only film _1 exists, so nothing plays at open and a tap must not throw. In MM the
            // model has no count object.
            var b = new AlbumBuilder(n, mode, $"{n} | AudioSource clip=bgm:6 playOnAwake=false\n" + (count == "" ? "" : $"{n}{count}\n{n}{count}/t0\n{n}{count}/t1\n") +
                string.Format(n + planes, n) + "\n");
            b.Pro[n + "_1.mp4"] = AlbumBuilder.Mp4(640, 360, 5);
            using var s = b.Open();
            Assert.Equal("", Films());
            Assert.DoesNotContain("Exception", s.Tap());
            s.Run("lose", "wait 0.2");
            Assert.DoesNotContain("playing sound", s.Dump());
        }

        [Fact]
        public void TMMTogglesItsFilmFullScreenInFrontOfTheCamera()
        {
            const string n = "19001";
            var b = new AlbumBuilder(n, "MM", $"{n} | AudioSource clip=bgm:6 playOnAwake=false\n{n}/{n} | MeshRenderer sharedMaterial=film\n");
            b.Pro[n + "_0.mp4"] = AlbumBuilder.Mp4(640, 360, 5);
            using var s = b.Open();
            var model = Go(n + "(Clone)");
            Assert.Equal(n + "_0.mp4", Films());
            // A tap moves the model under ARCamera, 7.7 units in front, and scales it to fill the
            // view.
            s.Tap();
            Assert.Equal("ARCamera", model.transform.parent.name);
            Assert.Equal(new Vector3(0, 0, 7.7f), model.transform.localPosition);
            Assert.Equal(new Vector3(1280f / 720 * 8.3f, 10, 8.3f), model.transform.localScale);
            s.Run("lose", "wait 0.2");
            Assert.Equal("", Films());
        }

        [Fact]
        public void TQJTogglesItsFilmFullScreenSizedByTheFilmAndTheTarget()
        {
            const string n = "19002";
            // The film is 640x360, so the film's width is 360/640 = 0.5625 of its height.
            var b = new AlbumBuilder(n, "QJ", $"{n}\n{n}/film | MeshRenderer sharedMaterial=film\n") { TargetSize = "100 72.65625" };
            b.Pro[n + ".mp4"] = AlbumBuilder.Mp4(640, 360, 5);
            using var s = b.Open();
            var model = Go(n + "(Clone)");
            Assert.Equal(n + ".mp4", Films());
            s.Tap();
            var cam = GameObject.Find("ARCamera/Camera").GetComponent<Camera>();
            // h is one tenth of the camera's visible height at depth 8.6, measured between the
            // bottom and top viewport points.
            float h = Vector3.Distance(cam.ViewportToWorldPoint(new Vector3(0, 0, 8.6f)), cam.ViewportToWorldPoint(new Vector3(0, 1, 8.6f))) * 0.1f;
            Assert.Equal(cam.transform, model.transform.parent);
            Assert.Equal(new Vector3(0, 0, 8.6f), model.transform.localPosition);
            Assert.Equal(new Vector3(h * 0.5625f, h, h), model.transform.localScale);
            s.Run("wait 0.3");
            // A second tap after 0.3 s puts the model back under 1001 with scale (0.5625, 1, 0.1).
            s.Tap();
            Assert.Equal("1001", model.transform.parent.name);
            Assert.Equal(new Vector3(0.5625f, 1, 0.1f), model.transform.localScale);
            s.Run("lose", "wait 0.2");
            Assert.Equal("", Films());
        }

        [Fact]
        public void AModelWithAnInitmoveChildLoopsItsFirstFilm()
        {
            const string n = "19003";
            var b = new AlbumBuilder(n, "H", $"{n}\n{n}/{n}\n{n}/{n}/initmove | MeshRenderer\n{n}/{n}/initmove/m0\n{n}/{n}/initmove/m1\n");
            // The film lasts one second, so still playing it after 2.5 s shows that it loops.
            b.Own[n + "_0.mp4"] = AlbumBuilder.Mp4(640, 360, 1);
            using var s = b.Open();
            Assert.Equal(n + "_0.mp4", Films());
            // The initmove plane gets a VideoPlaybackBehaviour.
            Assert.NotNull(Go(n + $"(Clone)/{n}/initmove").GetComponent<VideoPlaybackBehaviour>());
            s.Run("wait 2.5");
            Assert.Equal(n + "_0.mp4", Films());
        }
    }
}
