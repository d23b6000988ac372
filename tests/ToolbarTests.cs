/*
 * Drives the AR toolbar through a Session and checks what each tap does. Each test sends tap and
 * wait commands to the game, then checks the printed log, the dump text, live scene objects and
 * files under the session's data folder. Static fields such as Btn_ChoiceScene.isShowContent and
 * MyGallery.PicsDir are read straight after the commands that set them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue "AR toolbar": UI_Click_Ctrl's buttons in the AR scene, and the objects that place themselves.
    public class ToolbarTests
    {
        /// <summary>
        /// Width and Height go through the before hook because a Session reads them only when
        /// Restart builds the Game, right after before runs.
        /// </summary>
        static Session AR(int width = 1280, int height = 720) => ARTests.OpenAlbum(before: x => { x.Width = width; x.Height = height; });

        /// <summary>
        /// One 16:9 and one 4:3 screen, so the toggle is checked at both aspect ratios.
        /// </summary>
        [Theory]
        [InlineData(1280, 720)]
        [InlineData(1024, 768)]
        public void OnOffShowsAndHidesTheTools(int width, int height)
        {
            using var s = AR(width, height);
            s.Run("wait 0.2", "tap btn_On_Off");
            Assert.DoesNotContain("playing sound click", s.Dump()); // a tap on the toolbar is no tap on the scene
            Assert.True(GameObject.Find("toolsPos/tools").activeSelf);
            // The open toolbar is marked by the toggle turned 180 degrees about z, compared to one
            // decimal place.
            Assert.Equal(180f, GameObject.Find("btn_On_Off").transform.localEulerAngles.z, 1);
            s.Run("tap btn_On_Off");
            // Find returns null once the tools close, so closing deactivates or removes them.
            Assert.Null(GameObject.Find("toolsPos/tools"));
            Assert.Equal(0f, GameObject.Find("btn_On_Off").transform.localEulerAngles.z, 1);
        }

        [Fact]
        public void SwitchCamTurnsTheCameraAround()
        {
            using var s = AR();
            string log = s.Run("wait 0.2", "tap btn_On_Off", "tap btn_switchCam");
            // The four lines must appear as one block, so the back camera is stopped and
            // deinitialised before the front one is initialised and started.
            Assert.Contains("Camera: stop\nCamera: deinit\nCamera: init (CAMERA_FRONT)\nCamera: start (CAMERA_FRONT)", log);
            Assert.Contains("Camera: init (CAMERA_BACK)", s.Run("tap btn_switchCam"));
        }

        [Fact]
        public void TakePhotoSavesTheScreenInMyPhotosAndDcim()
        {
            using var s = AR();
            s.Run("wait 0.2", "tap btn_On_Off");
            // The camera sound may show in the tap's output or only in the dump, so both are
            // searched.
            Assert.Contains("playing sound camera", s.Run("tap btn_takePhoto") + s.Dump());
            s.Run("wait 0.2");
            // Single fails on zero or several matches, so exactly one AI*.jpg photo must exist.
            var photo = Directory.GetFiles(Path.Combine(s.Album, "MyPhotos"), "AI*.jpg").Single();
            Assert.True(File.Exists(Path.Combine(s.Data, "mnt/sdcard/DCIM/Camera", Path.GetFileName(photo))));
            // Decoding the saved image and matching its width to Screen.width shows the whole
            // screen was captured.
            Assert.Equal(Screen.width, Texture(photo).width);
            Assert.Contains("UI/Message/window/text: text \"照片已保存到系统相册\"", s.Dump());
        }
        static Texture2D Texture(string file)
        {
            // LoadImage replaces this 1x1 placeholder size with the decoded image's size.
            var t = new Texture2D(1, 1);
            t.LoadImage(File.ReadAllBytes(file));
            return t;
        }

        [Theory]
        [InlineData(1280, 720)]
        [InlineData(1024, 768)]
        public void RecordingCountsHidesTheUiAndStopsWithTheMark(int width, int height)
        {
            using var s = AR(width, height);
            // After 1.1 seconds of recording, the timer reads 00:01 and both the toggle and the
            // stop button are hidden.
            Assert.Contains("ShareREC: recording started", s.Run("wait 0.2", "tap btn_On_Off", "tap btn_recordVideo", "wait 1.1"));
            Assert.Contains("recordVideoTime(Clone)/time: text \"00:01\"", s.Dump());
            Assert.Null(GameObject.Find("btn_On_Off"));
            Assert.Null(GameObject.Find("btn_stopRecord"));
            s.Run("wait 1");
            // The video mark is checked half a second after the stop tap, before the stop appears
            // in the log.
            s.Run("tap btn_stopRecord", "wait 0.5");
            Assert.Contains("UI/videoMark: sprite videoMark colour", s.Dump());
            string log = s.Run("wait 2");
            Assert.Contains("ShareREC: recording stopped", log);
            Assert.Contains("ShareREC: playing the last recording", log);
            Assert.Null(GameObject.Find("recordVideoTime(Clone)"));
            Assert.NotNull(GameObject.Find("btn_On_Off"));
            // Restarting in MyVideos on the same data folder must reach the last recording; s.Log
            // holds the startup output that Restart appended.
            s.Restart("MyVideos");
            Assert.Contains("ShareREC: editing the last recording", s.Log);
        }

        [Fact]
        public void ToGalleryOpensMyPhotos()
        {
            using var s = AR();
            Assert.Contains("LoadLevel: Gallery", s.Run("wait 0.2", "tap btn_On_Off", "tap btn_toGallery"));
            Assert.Equal(GlobleMessage.myPhotosPath, MyGallery.PicsDir);
            Assert.Equal("Gallery", Application.loadedLevelName);
        }

        [Fact]
        public void ChoiceSceneOpensTheListAndAMessageCloses()
        {
            using var s = ARTests.OpenAlbum();
            // A first tap on button_choiceScene grows list_bg to full height; a second tap shrinks
            // it to zero.
            s.Run("see 1001", "wait 0.5", "tap button_choiceScene", "wait 0.5");
            Assert.True(Btn_ChoiceScene.isShowContent);
            Assert.Equal(1f, GameObject.Find("list_bg").transform.localScale.y, 2);
            s.Run("tap button_choiceScene", "wait 0.5");
            Assert.Equal(0f, GameObject.Find("list_bg").transform.localScale.y, 2);
            s.Run("tap btn_On_Off", "tap btn_recordVideo", "wait 0.2");
            // Recording starts and group2 is cleared by hand before the message shows. Tapping
            // buttonType2 must then close the window and bring back the toggle.
            UIGroups.Instance.group2 = false;
            Message.getInstance.ShowMsg("", "hello");
            s.Run("tap buttonType2");
            Assert.Null(GameObject.Find("UI/Message/window"));
            Assert.NotNull(GameObject.Find("btn_On_Off"));
        }

        [Fact]
        public void ObjectsPlaceAndMoveThemselves()
        {
            // The first session skips both help prompts. The second writes only fst_xiangce, and
            // the AR guide objects are then expected.
            using (var s = new Session(before: Session.NoHelp))
            {
                s.Run("wait 0.5", "scan 0000000100000001", "wait 0.2");
                // At the default 1280x720 screen, the device counts as wide and the camera sits
                // 19.5 back, matched by cameraDis.
                Assert.True(DeviceInfo.isWideScreen);
                Assert.Equal(-19.5f, GameObject.Find("Main Camera").transform.localPosition.z);
                Assert.Equal(19.5f, GameObject.Find("UIEventControl").GetComponent<UIEventControl>().cameraDis);
                var bar = GameObject.Find("AlbumCard0").GetComponent<AlbumCard>().DownloadBar;
                bar.SetActive(true);
                // A fill scale of 0.5 must read 49.5% after one 0.1 second step.
                bar.transform.GetChild(0).localScale = new Vector3(0.5f, 1, 1);
                s.Run("wait 0.1");
                Assert.Contains("DownloadBar/percent: text \"49.5%\"", s.Dump());
            }
            using (var s = new Session(before: x => File.WriteAllText(Path.Combine(x.Data, "PlayerPrefs.txt"), "fst_xiangce\t1\n")))
            {
                // Game.Run is called directly, so this output stays out of Log.
                s.Game.Run("wait 0.1");
                s.Restart("AR");
                s.Run("wait 0.1");
                var tip = GameObject.Find("guideObj/tip").transform;
                // At 0.1 seconds the tip is still growing; by 0.7 seconds it is at full scale.
                Assert.True(tip.localScale.x < 1f);
                s.Run("wait 0.6");
                Assert.Equal(1f, tip.localScale.x, 2);
                var hand = GameObject.Find("guideObj/Circle/shou").transform;
                // Samples the hand's x ten times, 0.1 seconds apart; a spread over 0.2 shows it
                // moves.
                var positions = Enumerable.Range(0, 10).Select(_ => { s.Run("wait 0.1"); return hand.localPosition.x; }).ToList();
                Assert.True(positions.Max() - positions.Min() > 0.2f);
            }
        }
    }
}
