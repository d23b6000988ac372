// The host's Gallery, MyVideos and jiamiTest scenes: the objects, components and inspector values
// MyGallery, its buttons, the share panel, MyVideos and jiamiTest read. Art is blank.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // Pictures on a page: two rows of four planes, pic00..pic07.
        public const int GalleryPicsPerPage = 8;

        internal static void RegisterGallery()
        {
            Engine.Scenes["Gallery"] = Gallery;
            Engine.Scenes["MyVideos"] = () =>
            {
                Cam("Main Camera", false, 5, -1, 0, "MainCamera");
                Obj("MyVideos").AddComponent<MyVideos>();
            };
            Engine.Scenes["jiamiTest"] = () =>
            {
                Cam("Main Camera", false, 5, -1, 0, "MainCamera");
                Obj("jiamiTest").AddComponent<jiamiTest>();
            };
        }

        // ---- Gallery: the photo browser (MyGallery on the main camera, a perspective camera at z -10)
        static void Gallery()
        {
            var camera = Cam("Main Camera", false, 5, -1, 0, "MainCamera");
            // Where a tapped picture jumps to be seen large: close in front of the main camera.
            Obj("BigPicCamera", null, 0, 0, -6.5f);

            var planes = new GameObject[GalleryPicsPerPage];
            var root = Obj("Pics");
            for (int i = 0; i < planes.Length; i++)
            {
                var p = planes[i] = Obj("pic" + i.ToString("00"), root, -6.3f + (i % 4) * 4.2f, i < 4 ? 1.9f : -2.1f, 0);
                p.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "pic" };
                Box(p, 3.8f, 3.8f);
                // Child 0: the mark shown on a picture chosen for deleting or sharing.
                Picture(Obj("mark", p, 1.5f, 1.5f, -0.05f, false), "mark_select");
            }

            var text01 = Text(Obj("text01", null, 0, -4.6f, -0.5f));
            var gallery = camera.gameObject.AddComponent<MyGallery>();
            gallery.plane = planes;
            gallery.text01 = text01;

            GameObject TextButton(string name, string text, float x)
            {
                var g = Obj(name, null, x, 4.3f, -1);
                Text(g, text).color = Color.gray;
                Box(g, 2, 1);
                return g;
            }
            TextButton("button_back", "返回", -7.5f).AddComponent<BackToAR>();
            TextButton("button_delete", "删除", 5).AddComponent<Btn_DeletePics>();
            TextButton("button_share", "分享", 7.5f).AddComponent<Btn_SharePics>();

            // The share panel: rests at its sibling sharebox (below the view) and slides up to uPos.
            var panel = Obj("SharePanel", null, 0, 0, -2);
            Obj("sharebox", panel, 0, -9, 0);
            var ui = Obj("ShareUI", panel, 0, -9, 0);
            Picture(ui, "share_bg");
            var share = ui.AddComponent<ShareToMutilPlatform>();
            share.uPos = new Vector3(0, -3, 0);
            string[] logos = { ShareToMutilPlatform.WECHAT, ShareToMutilPlatform.WECHATMOMENTS, ShareToMutilPlatform.QQ, ShareToMutilPlatform.QZONE, ShareToMutilPlatform.WEIBO };
            for (int i = 0; i < logos.Length; i++) Button(logos[i], ui, -4 + i * 2, 0, -0.1f, 1.5f, 1.5f);

            Obj("StatsInfo").AddComponent<StatsInfo>();
        }
    }
}
