// The host's AR scene: the AR camera and its data set loader, the main manager, the local products,
// the scene chooser with its list, the way back to the album list and the first-run help.
using UnityEngine;
using Vuforia;

namespace Host
{
    public static partial class Scenes
    {
        static void AR()
        {
            var arCamera = Obj("ARCamera", null, 0, 0, -10);
            arCamera.AddComponent<QCARBehaviour>();
            var cam = Obj("Camera", arCamera).AddComponent<Camera>();
            cam.tag = "MainCamera";
            cam.cullingMask = ~(1 << UILayer);
            Obj("DataSetLoader").AddComponent<DataSetLoadBehaviour>();

            var manager = Obj(ARGlobleManager.MainManager);
            var globle = manager.AddComponent<ARGlobleManager>();
            globle.ClickSound = manager.AddComponent<AudioSource>();
            globle.ClickSound.clip = new AudioClip("click", 0.2f);
            globle.ClickSound.playOnAwake = false;
            Obj("Locality");
            Obj("CloudRecognition");
            Obj("ConstantTarget");

            var ui = Cam("UICam", true, 5, 1 << UILayer | 1 << TouchLayer, 1);
            ui.transform.position = new Vector3(0, 0, -10);
            var manage = Obj("PublicManage");
            manage.AddComponent<DeviceInfo>();
            manage.AddComponent<isFstCheck>();
            Obj("UIEventControl").AddComponent<UIEventControl>().camera = ui;

            var choice = Obj("button_choiceScene", null, -7, 4, 0, true, UILayer);
            var chooser = choice.AddComponent<Btn_ChoiceScene>();
            var badge = Obj("count", choice, 0.5f, 0.5f, -0.1f, true, UILayer);
            Picture(badge, "count_bg");
            chooser.txt_count = Text(Obj("txt_count", badge, 0, 0, -0.1f, true, UILayer));
            Picture(choice, "button_choiceScene");
            Box(choice, 1, 1);
            chooser.arrow = Obj("arrow", choice, 0.8f, 0, -0.1f, true, UILayer);
            Picture(chooser.arrow, "arrow");
            chooser.list = Obj("list_bg", choice, 7, -3, 0, true, UILayer);
            chooser.txt_facetoMark = Obj("txt_facetoMark", null, 0, -4, 0, true, UILayer);
            Text(chooser.txt_facetoMark, "请将镜头对准识别图");
            chooser.txt_choiceScenes = Obj("txt_choiceScenes", null, 0, -4, 0, true, UILayer);
            Text(chooser.txt_choiceScenes, "左右滑动选择场景");
            chooser.posOnWide = new Vector3(-7, 4, 0);
            chooser.posOnNarrow = new Vector3(-4, 4, 0);

            var listView = Obj("ListViewHandle", chooser.list, 0, 0, 1, true, TouchLayer);
            Box(listView, 40, 3);
            Obj("list", listView, -20, 0, -1, true, TouchLayer);
            var lv = listView.AddComponent<ListViewHandle>();
            lv.commodityListCellPrefab = Engine.BuildAsset(SceneCellPrefab);
            listView.AddComponent<TouchObject>();

            var back = Obj("button_back_list", null, 7.5f, 4, 0, true, UILayer);
            Text(back, "返回");
            Box(back, 1.5f, 1);
            var toList = back.AddComponent<Btn_Tolist>();
            toList.posOnWide = new Vector3(7.5f, 4, 0);
            toList.posOnNarrow = new Vector3(4.5f, 4, 0);

            var stats = Obj("StatsInfo").AddComponent<StatsInfo>();
            stats.txtPosition = new Vector2(0.01f, 0.01f);
        }

        // A scene cell of the chooser's list (ListViewHandle.commodityListCellPrefab).
        static GameObject SceneCellPrefab()
        {
            var cell = Obj("cell", null, 0, 0, 0, true, UILayer);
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
