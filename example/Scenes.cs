// The host's scenes, built in C# as Unity would load them from the game's scene files: the objects,
// their components and the inspector values the scripts read. Art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Layer numbers; camera masks test them as bits, e.g. 1 &lt;&lt; 5.
        /// </summary>
        public const int UILayer = 5, TouchLayer = 9;

        /// <summary>
        /// Maps scene names to the builders that Engine.LoadNow runs, and fills the resource table
        /// the scripts load from by path.
        /// </summary>
        public static void Register()
        {
            Engine.Scenes["First_List"] = FirstList;
            // The ScanQR scene holds only a PublicManage object with ScanQRCtrl and no camera.
            Engine.Scenes["ScanQR"] = () => Obj("PublicManage").AddComponent<ScanQRCtrl>();
            Engine.Scenes["AR"] = AR;
            Engine.Scenes["EmptyScene"] = () => Obj("EmptyScene").AddComponent<EmptyScene>();
            Engine.ResourceTable["loading"] = Art("loading");
            Engine.ResourceTable["audio/camera"] = new AudioClip("camera", 0.5f);
            Engine.ResourceTable["recordVideoTime"] = Engine.BuildAsset(RecordTimePrefab);
            // Both help prefabs come from one builder and differ only in their root's name.
            Engine.ResourceTable["fstHelp"] = Engine.BuildAsset(() => FirstHelp("fstHelp"));
            Engine.ResourceTable["fstHelpKuan"] = Engine.BuildAsset(() => FirstHelp("fstHelpKuan"));
            RegisterGallery();
        }

        // ---- building blocks
        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, int layer = 0)
        {
            // The layer is set only on this object, so builders pass it again for every child that
            // must share it.
            var g = new GameObject(name) { layer = layer };
            // SetParent with false keeps local values, so the position set next is relative to the
            // parent.
            if (parent != null) g.transform.SetParent(parent.transform, false);
            g.transform.localPosition = new Vector3(x, y, z);
            // Activation comes last, after parent and position are set; passing active false
            // builds the object hidden.
            g.SetActive(active);
            return g;
        }
        public static BoxCollider Box(GameObject g, float w, float h)
        {
            var b = g.AddComponent<BoxCollider>();
            // A flat box of w × h local units, 0.01 deep.
            b.size = new Vector3(w, h, 0.01f);
            return b;
        }
        public static TextMesh Text(GameObject g, string text = "")
        {
            var t = g.AddComponent<TextMesh>();
            t.text = text;
            return t;
        }
        /// <summary>
        /// A blank 1×1 texture named after the art it stands for, pivoted at its centre.
        /// </summary>
        public static Sprite Art(string name) =>
            Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        public static SpriteRenderer Picture(GameObject g, string sprite)
        {
            var s = g.AddComponent<SpriteRenderer>();
            s.sprite = Art(sprite);
            return s;
        }
        // A button: a named object with a sprite and a box collider.
        public static GameObject Button(string name, GameObject parent, float x, float y, float z = -0.1f, float w = 1f, float h = 1f, bool active = true, int layer = 0)
        {
            // A button's picture carries the button's own name.
            var g = Obj(name, parent, x, y, z, active, layer);
            Picture(g, name);
            Box(g, w, h);
            return g;
        }
        public static Camera Cam(string name, bool ortho, float size, int mask, float depth, string tag = "Untagged", GameObject parent = null)
        {
            // The camera stands 10 units back on z, in its parent's space when it has one.
            var g = Obj(name, parent, 0, 0, -10);
            g.tag = tag;
            var c = g.AddComponent<Camera>();
            c.orthographic = ortho;
            c.orthographicSize = size;
            // A mask of -1 sets every bit, so the camera sees all layers.
            c.cullingMask = mask;
            // Depth decides which camera's view is in front, and ScreenPointOf picks the highest
            // depth among cameras that see a point.
            c.depth = depth;
            return c;
        }

        // A message window (Message) in front of everything, hidden until shown; its background
        // takes the taps that land on it.
        public static Message MessageWindow(int layer, float z)
        {
            // The layer passed in is given to every part, so the whole window sits on one layer
            // for the cameras and touch handling.
            var root = Obj("Message", null, 0, 0, z, true, layer);
            var msg = root.AddComponent<Message>();
            // The window starts hidden, and all visible parts hang under it, so showing it shows
            // them all.
            msg.window = Obj("window", root, 0, 0, 0, false, layer);
            Picture(msg.window, "message_bg");
            // The 8 × 5 box covers the background, so a tap landing anywhere on the window hits
            // the window.
            Box(msg.window, 8, 5);
            msg.titleTm = Text(Obj("title", msg.window, 0, 1.5f, -0.1f, true, layer));
            msg.textTm = Text(Obj("text", msg.window, 0, 0, -0.1f, true, layer));
            // Only the first button is kept in urlButton; buttonType2 is looked up by name, not
            // stored.
            msg.urlButton = Button("buttonType1", msg.window, -1.5f, -1.5f, -0.1f, 2, 1, true, layer);
            Button("buttonType2", msg.window, 1.5f, -1.5f, -0.1f, 2, 1, true, layer);
            return msg;
        }

        // ---- First_List: the album list
        static void FirstList()
        {
            // With mask -1 this camera sees every layer and is the scene's only camera, so
            // ScreenPointOf always goes through it here.
            var cam = Cam("Main Camera", true, 5, -1, 0, "MainCamera");
            cam.gameObject.AddComponent<CameDisCtrl>();
            var manage = Obj("PublicManage");
            manage.AddComponent<DeviceInfo>();
            manage.AddComponent<AlbumCardsCtrl>();
            manage.AddComponent<AndroidCallback>();
            // The help check is present but disabled in this scene, unlike the AR scene.
            manage.AddComponent<isFstCheck>().enabled = false;
            Text(Obj("version", null, 7.5f, -4.6f, 0), "v1.0");

            // At z 1 the list lies behind the buttons at z -1. Its 40 × 10 box on the touch layer
            // catches drags across the list area.
            var listView = Obj("ListViewHandle", null, 0, 0, 1, true, TouchLayer);
            Box(listView, 40, 10);
            // The list child sits 4.7 units left, at z -1 in the list's space.
            Obj("list", listView, -4.7f, 0, -1);
            var lv = listView.AddComponent<ListViewHandle>();
            lv.listCellPrefab = Engine.BuildAsset(AlbumCardPrefab);
            listView.AddComponent<TouchObject>();
            var events = Obj("UIEventControl").AddComponent<UIEventControl>();
            events.camera = cam;

            var add = Obj("button_add", null, 7.5f, -3.5f, -1);
            Text(add, "+");
            Box(add, 1, 1);
            var addCtrl = add.AddComponent<Btn_AddCard>();
            // posOnWide and posOnNarrow hold the same values as the positions the button is built
            // with, one per screen shape.
            addCtrl.posOnWide = new Vector3(7.5f, -3.5f, -1);
            addCtrl.posOnNarrow = new Vector3(4.5f, -3.5f, -1);

            // Btn_MoreMenu opens its menu above and left of the button: the button stands low on the
            // right, in front of the open menu.
            var more = Obj("MoreMenu", null, 6, -4, -1);
            var menu = Obj("menu", more, -1.8f, 1.5f, -1);
            Picture(menu, "menu");
            Box(menu, 3, 5);
            // Option rows stand 0.6 apart from y = 2.1 − 0.6·i: option1 at 1.5, option7 at −2.1.
            // All lie inside the menu's 5-high box, which spans ±2.5.
            for (int i = 1; i <= 7; i++) Button("option" + i, menu, 0, 2.1f - i * 0.6f, -0.1f, 2.5f, 0.5f);
            // At z -1.5 the button is nearer the camera than the menu at z -1, in the same parent.
            Button("button_more", more, 0, 0, -1.5f);
            var moreCtrl = more.AddComponent<Btn_MoreMenu>();
            moreCtrl.rayCam = cam;
            moreCtrl.posOnWide = new Vector3(6, -4, -1);
            moreCtrl.posOnNarrow = new Vector3(3, -4, -1);

            // On the list's touch layer, so that UIEventControl's nearest hit is the open message.
            MessageWindow(TouchLayer, -3);
        }

        // The album card (ListViewHandle.listCellPrefab): four sides, their buttons, texts and bars.
        static GameObject AlbumCardPrefab()
        {
            var card = Obj("AlbumCard");
            // The tag lets card copies be found by tag.
            card.tag = "AlbumCard";
            Box(card, 8, 6);
            var c = card.AddComponent<AlbumCard>();
            var theme = card.AddComponent<SetThemeColor>();
            // The background lies at z 0.05, behind every side's parts.
            var bg = Picture(Obj("card_bg", card, 0, 0, 0.05f), "card_bg");

            // Each side gets its own face renderer at (-2, 1) with a material named "face".
            MeshRenderer Face(GameObject side)
            {
                var f = Obj("face", side, -2, 1, -0.05f);
                var r = f.AddComponent<MeshRenderer>();
                r.sharedMaterial = new Material { name = "face" };
                return r;
            }
            // Of the four sides only NormalCard starts active; DetailCard, DeleteCard and
            // ShareCard are built hidden.
            var normal = c.NormalCard = Obj("NormalCard", card);
            c.faceMR = Face(normal);
            // The box over the face makes the face tappable; the face renderer itself has no
            // collider.
            Box(Obj("button_face", normal, -2, 1, -0.1f), 3, 3);
            c.nameTm = Text(Obj("name", normal, 1.5f, 2, -0.1f));
            c.emailTm = Text(Obj("email", normal, 1.5f, 1.4f, -0.1f));
            c.companyTm = Text(Obj("company", normal, 1.5f, 0.8f, -0.1f));
            c.timeTm = Text(Obj("time", normal, 1.5f, 0.2f, -0.1f));
            c.cacheTm = Text(Obj("cache", normal, 1.5f, -0.4f, -0.1f));
            var start = Button("button_start", normal, 2, -2, -0.1f, 2.5f, 1);
            c.btnTxtTm = Text(Obj("text", start, 0, 0, -0.05f));
            // The three icons share one spot, so only one of them is meant to show at a time.
            c.button_icon_view = Obj("icon_view", start, -0.8f, 0, -0.05f);
            c.button_icon_down = Obj("icon_down", start, -0.8f, 0, -0.05f);
            c.button_icon_loading = Obj("icon_loading", start, -0.8f, 0, -0.05f);
            theme.button_viewSR = Picture(c.button_icon_view, "button_view");
            Picture(c.button_icon_down, "button_down");
            Picture(c.button_icon_loading, "button_loading");
            theme.button_shareSR = Button("button_share", normal, -2.5f, -2.3f).GetComponent<SpriteRenderer>();
            theme.button_deleteSR = Button("button_manage", normal, -1, -2.3f).GetComponent<SpriteRenderer>();
            c.DownloadBar = Obj("DownloadBar", normal, 0, -1.2f, -0.1f);
            c.DownloadBar2 = Obj("DownloadBar2", normal, 0, -1.2f, -0.1f);
            // Each bar gets a background and a child named "bar", which is child 0 of that bar.
            foreach (var bar in new[] { c.DownloadBar, c.DownloadBar2 })
            {
                Picture(bar, "bar_bg");
                Picture(Obj("bar", bar, 0, 0, -0.01f), "bar");
            }
            var percent = Text(Obj("percent", c.DownloadBar, 0, -0.15f, -0.02f));
            // GetChild(0) is the "bar" made above, because it is created before "percent" joins
            // the same parent.
            percent.gameObject.AddComponent<LoadingText>().followTf = c.DownloadBar.transform.GetChild(0);

            var details = c.DetailCard = Obj("DetailCard", card, 0, 0, 0, false);
            c.faceMR2 = Face(details);
            c.nameTm2 = Text(Obj("name", details, 1.5f, 2, -0.1f));
            c.emailTm2 = Text(Obj("email", details, 1.5f, 1.4f, -0.1f));
            c.sceneCountTm = Text(Obj("sceneCount", details, 0, 0.2f, -0.1f));
            c.containScenesTm = Text(Obj("containScenes", details, 0, -1, -0.1f));
            Button("button_back", details, 3.3f, 2.3f);

            var delete = c.DeleteCard = Obj("DeleteCard", card, 0, 0, 0, false);
            c.faceMR3 = Face(delete);
            c.nameTm3 = Text(Obj("name", delete, 1.5f, 2, -0.1f));
            c.emailTm3 = Text(Obj("email", delete, 1.5f, 1.4f, -0.1f));
            c.txtTm = Text(Obj("txt", delete, 0, 0.6f, -0.1f));
            c.btn_clean = Button("button_clean", delete, -1.5f, -0.5f, -0.1f, 2, 0.8f);
            c.btn_delete = Button("button_delete_album", delete, 1.5f, -0.5f, -0.1f, 2, 0.8f);
            // The confirm buttons start hidden.
            c.confirmButton1 = Button("button_OK", delete, -1.5f, -1.8f, -0.1f, 2, 0.8f, false);
            c.confirmButton2 = Button("button_cancel", delete, 1.5f, -1.8f, -0.1f, 2, 0.8f, false);
            Button("button_back", delete, 3.3f, 2.3f);

            var share = c.ShareCard = Obj("ShareCard", card, 0, 0, 0, false);
            c.faceMR4 = Face(share);
            c.nameTm4 = Text(Obj("name", share, 1.5f, 2, -0.1f));
            c.emailTm4 = Text(Obj("email", share, 1.5f, 1.4f, -0.1f));
            Button("button_save", share, 0, -1.5f, -0.1f, 2, 0.8f);
            Button("button_back", share, 3.3f, 2.3f);

            theme.cardBgs = new[] { bg };
            theme.SRs = new[] { bg };
            theme.ovalSRs = new[] { Picture(Obj("oval", normal, 2, -2, -0.05f), "oval") };
            // Every public Sprite field of SetThemeColor is given a blank sprite named after the
            // field, so none is left null.
            foreach (var f in typeof(SetThemeColor).GetFields())
                if (f.FieldType == typeof(Sprite)) f.SetValue(theme, Art(f.Name));
            return card;
        }

        // The first-run help (fstHelp, fstHelpKuan): a text, a hand pointing at each tip's key point.
        static GameObject FirstHelp(string name)
        {
            var help = Obj(name);
            var ctrl = help.AddComponent<firstTimeCtrl>();
            Obj("list", help);
            Obj("card", help);
            var circle = Obj("Circle", help);
            Picture(circle, "circle");
            Picture(Obj("shou", circle, 0.5f, -0.5f), "shou").gameObject.AddComponent<shouAnim>();
            // The tip text stands at z 7, behind the rest of the help.
            ctrl.txtTM = Text(Obj("tip", help, 0, 0, 7));
            ctrl.txtTM.gameObject.AddComponent<anim>();
            var points = new List<Transform>();
            // Thirteen key points one unit apart along y = -2: point0 at x = -6, point12 at x = 6.
            for (int i = 0; i < 13; i++) points.Add(Obj("point" + i, help, -6 + i, -2).transform);
            ctrl.keyPoints = points.ToArray();
            return help;
        }
    }
}
