// The host's AR scene: the AR camera and its data set loader, the main manager, the local products,
// the scene chooser with its list, the way back to the album list and the first-run help.
using UnityEngine;
using Vuforia;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The UI root's x; the UI stands 100 units to the side of the tracked world.
        /// </summary>
        public const float UIX = 100;

        static void AR()
        {
            var arCamera = Obj("ARCamera", null, 0, 0, -10);
            arCamera.AddComponent<QCARBehaviour>();
            var cam = Obj("Camera", arCamera).AddComponent<Camera>();
            cam.tag = "MainCamera";
            // The mask has every bit but bit 5, so the AR camera draws everything except the UI
            // layer.
            cam.cullingMask = ~(1 << UILayer);
            Obj("DataSetLoader").AddComponent<DataSetLoadBehaviour>();
            // The mask sits 50 units in front of the AR camera, in its local space, with a
            // background and a border material.
            var mask = Obj("MaskOut", arCamera, 0, 0, 50);
            mask.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "background" }, new Material { name = "border" } };
            mask.AddComponent<MaskOutBehaviour>().maskMaterial = new Material { name = "DepthMask" };
            // A target placed in the scene, off stage, tracked by its trackable name: its mesh is
            // turned off at run time and a wireframe shows while it is tracked.
            var wire = Obj("WireframeTarget", null, 0, -50, 0);
            wire.AddComponent<ImageTargetBehaviour>().mTrackableName = "WireframeTarget";
            wire.AddComponent<WireframeTrackableEventHandler>();
            var mesh = Obj("mesh", wire);
            mesh.AddComponent<MeshFilter>();
            mesh.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "target" };
            // TurnOffBehaviour sits on the mesh child, the part that is turned off at run time.
            mesh.AddComponent<TurnOffBehaviour>();
            var frame = Obj("wireframe", wire);
            frame.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "lines" };
            frame.AddComponent<WireframeBehaviour>();
            // The box makes the wireframe a collider target.
            Box(frame, 1, 1);
            var word = Obj("Word", wire);
            word.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "word" };
            Text(Obj("Text", word), "word");
            word.AddComponent<TurnOffWordBehaviour>();

            // The manager's object takes its name from ARGlobleManager.MainManager.
            var manager = Obj(ARGlobleManager.MainManager);
            var globle = manager.AddComponent<ARGlobleManager>();
            globle.ClickSound = manager.AddComponent<AudioSource>();
            globle.ClickSound.clip = new AudioClip("click", 0.2f);
            // The click sound is attached without playing; it plays only when the game plays it.
            globle.ClickSound.playOnAwake = false;
            // A product built into the app, found before any bundle: 14021 (T14021H), its pictures
            // NP<i>_14021 as many as TextureCount's children, blank.
            var local = Obj("14021", Obj("Locality"));
            var count = Obj("TextureCount", local);
            // Two passes give TextureCount the children t0 and t1, and the product the pictures
            // NP0_14021 and NP1_14021. The counts stay equal because both come from the same loop.
            for (int i = 0; i < 2; i++)
            {
                Obj("t" + i, count);
                Obj("NP" + i + "_14021", local).AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "np" + i };
            }
            // CloudRecognition and ConstantTarget are empty, named objects.
            Obj("CloudRecognition");
            Obj("ConstantTarget");

            // The UI stands apart from the tracked world, at x = 100, where its camera looks.
            var uiRoot = Obj("UI", null, UIX, 0, 0, true, UILayer);
            // The mask is 1 << 5 | 1 << 9 = 32 + 512 = 544, the UI and touch layers. The camera
            // stands at local (0, 0, -10) under the UI root, which is world (100, 0, -10), facing
            // the UI.
            var ui = Cam("UICam", true, 5, 1 << UILayer | 1 << TouchLayer, 1, "Untagged", uiRoot);
            var manage = Obj("PublicManage");
            manage.AddComponent<DeviceInfo>();
            // In this scene the help check is enabled.
            manage.AddComponent<isFstCheck>();
            // Touches are resolved through the UI camera here.
            Obj("UIEventControl").AddComponent<UIEventControl>().camera = ui;

            var choice = Obj("button_choiceScene", uiRoot, -7, 4, 0, true, UILayer);
            var chooser = choice.AddComponent<Btn_ChoiceScene>();
            // The badge and its count text hang under the chooser button.
            var badge = Obj("count", choice, 0.5f, 0.5f, -0.1f, true, UILayer);
            Picture(badge, "count_bg");
            chooser.txt_count = Text(Obj("txt_count", badge, 0, 0, -0.1f, true, UILayer));
            Picture(choice, "button_choiceScene");
            Box(choice, 1, 1);
            chooser.arrow = Obj("arrow", choice, 0.8f, 0, -0.1f, true, UILayer);
            Picture(chooser.arrow, "arrow");
            // At (7, -3) from the button at (-7, 4), the list sits at (0, 1) in the UI root's
            // space.
            chooser.list = Obj("list_bg", choice, 7, -3, 0, true, UILayer);
            // These two texts start under uiRoot; Toolbar moves them under facetoMark later.
            chooser.txt_facetoMark = Obj("txt_facetoMark", uiRoot, 0, -4, 0, true, UILayer);
            Text(chooser.txt_facetoMark, "请将镜头对准识别图");
            chooser.txt_choiceScenes = Obj("txt_choiceScenes", uiRoot, 0, -4, 0, true, UILayer);
            Text(chooser.txt_choiceScenes, "左右滑动选择场景");
            chooser.posOnWide = new Vector3(-7, 4, 0);
            chooser.posOnNarrow = new Vector3(-4, 4, 0);

            var listView = Obj("ListViewHandle", chooser.list, 0, 0, 1, true, TouchLayer);
            // At 0.35 scale the 44 × 8 box covers 15.4 × 2.8 units in the list's space.
            listView.transform.localScale = new Vector3(0.35f, 0.35f, 1);
            Box(listView, 44, 8);
            Obj("list", listView, -20, 0, -1, true, TouchLayer);
            var lv = listView.AddComponent<ListViewHandle>();
            // The AR scene's list builds scene cells, not album cards.
            lv.commodityListCellPrefab = Engine.BuildAsset(SceneCellPrefab);
            listView.AddComponent<TouchObject>();

            var back = Obj("button_back_list", uiRoot, 7.5f, 4, 0, true, UILayer);
            Text(back, "返回");
            Box(back, 1.5f, 1);
            var toList = back.AddComponent<Btn_Tolist>();
            // 107.5 is UIX + 7.5, the back button's position in world terms.
            toList.posOnWide = new Vector3(UIX + 7.5f, 4, 0);
            toList.posOnNarrow = new Vector3(UIX + 4.5f, 4, 0);

            var stats = Obj("StatsInfo").AddComponent<StatsInfo>();
            stats.txtPosition = new Vector2(0.01f, 0.01f);
            // Toolbar runs after the chooser is built, because it moves the chooser's texts under
            // facetoMark.
            Toolbar(ui, uiRoot, choice, back, chooser);
        }

        // The toolbar (UI_Click_Ctrl): tools shown or hidden by btn_On_Off (UIGroups.group1), the
        // rest of the UI hidden while recording (group2), the water mark, marks and messages.
        static void Toolbar(Camera ui, GameObject uiRoot, GameObject choice, GameObject back, Btn_ChoiceScene chooser)
        {
            var root = Obj("UIRoot", uiRoot, 0, 0, 0, true, UILayer);
            var ctrl = root.AddComponent<UI_Click_Ctrl>();
            ctrl.UICam = ui;
            // yincangTf is the toolbar's own root.
            ctrl.yincangTf = root.transform;
            ctrl.btn_choiceScene = choice;
            ctrl.button_tolist = back;
            // The right-hand column, in the strip (the screen's right 13 %) that PublicMethod.OnTouchDown
            // leaves to the UI: toolsPosCtrl brings it in on a narrow screen.
            var column = Obj("toolsPos", root, 0, 0, 0, true, UILayer);
            var toolsPos = column.AddComponent<toolsPosCtrl>();
            toolsPos.posOnWide = new Vector3(UIX, 0, 0);
            toolsPos.posOnNarrow = new Vector3(UIX - 1.5f, 0, 0);
            // The buttons stand at local x = 7.5, world x = 107.5, in a column 1.2 apart.
            ctrl.btn_On_Off = Button("btn_On_Off", column, 7.5f, -4, -0.1f, 1, 1, true, UILayer);
            ctrl.button_more = Button("button_more", column, 7.5f, 2.5f, -0.1f, 1, 1, true, UILayer);
            // The tools start hidden.
            var tools = ctrl.toolButtonsGo = Obj("tools", column, 0, 0, 0, false, UILayer);
            ctrl.btn_switchCam = Button("btn_switchCam", tools, 7.5f, -2.8f, -0.1f, 1, 1, true, UILayer);
            ctrl.btn_takePhoto = Button("btn_takePhoto", tools, 7.5f, -1.6f, -0.1f, 1, 1, true, UILayer);
            ctrl.btn_recordVideo = Button("btn_recordVideo", tools, 7.5f, -0.4f, -0.1f, 1, 1, true, UILayer);
            ctrl.btn_toGallery = Button("btn_toGallery", tools, 7.5f, 0.8f, -0.1f, 1, 1, true, UILayer);
            // The stop button shares btn_On_Off's spot, at z -0.2 in front of it, and starts
            // hidden.
            ctrl.btn_stopRecord = Button("btn_stopRecord", column, 7.5f, -4, -0.2f, 1, 1, false, UILayer);
            ctrl.waterMark = new Texture2D(1, 1) { name = "waterMark" };
            ctrl.videoMark = Obj("videoMark", uiRoot, 0, 0, -0.5f, false, UILayer);
            Picture(ctrl.videoMark, "videoMark");
            ctrl.facetoMark = Obj("facetoMark", uiRoot, 0, 0, 0, true, UILayer);
            // Reparenting with false keeps local positions; facetoMark sits at uiRoot's origin, so
            // the texts do not move.
            chooser.txt_facetoMark.transform.SetParent(ctrl.facetoMark.transform, false);
            chooser.txt_choiceScenes.transform.SetParent(ctrl.facetoMark.transform, false);
            ctrl.msgWindow = MessageWindow(UILayer, -3);
            // MessageWindow builds at the top level; moving it under uiRoot with local values kept
            // brings it to x = 100, in the UI camera's view.
            ctrl.msgWindow.transform.SetParent(uiRoot.transform, false);
            var groups = root.AddComponent<UIGroups>();
            groups.group1Objects = new[] { tools };
            // group2 holds the on/off and more buttons, the back button and the scene chooser.
            groups.group2Objects = new[] { ctrl.btn_On_Off, ctrl.button_more, back, choice };
        }

        // The recording counter (Resources "recordVideoTime"): a flashing light and the time.
        static GameObject RecordTimePrefab()
        {
            // The counter is built on the UI layer so the UI camera shows it.
            var g = Obj("recordVideoTime", null, 0, 0, 0, true, UILayer);
            g.AddComponent<RecordVideoMark>();
            Picture(Obj("light", g, -1, 0, 0, true, UILayer), "light");
            Text(Obj("time", g, 0, 0, 0, true, UILayer), "00:00");
            return g;
        }

        // A scene cell of the chooser's list (ListViewHandle.commodityListCellPrefab).
        static GameObject SceneCellPrefab()
        {
            var cell = Obj("cell", null, 0, 0, 0, true, UILayer);
            // The tag and the 3 × 3 box make each cell findable and tappable.
            cell.tag = "SceneListCell";
            Box(cell, 3, 3);
            var c = cell.AddComponent<SceneListCells>();
            var pic = Obj("pic", cell, 0, 0.2f, -0.05f, true, UILayer).AddComponent<MeshRenderer>();
            pic.sharedMaterial = new Material { name = "preview" };
            c.picMtl = pic;
            c.nameTm = Text(Obj("name", cell, 0, -1.2f, -0.05f, true, UILayer));
            return cell;
        }
    }
}
