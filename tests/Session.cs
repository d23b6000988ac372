using System;
using System.IO;
using System.Linq;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // One run of the game through the host, with a copy of the sample server data on a free port.
    public sealed class Session : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string Data, ServerData;
        public readonly AlbumServer.Server Server;
        public Game Game;
        public string Log = "";

        public Session(string scene = "First_List", bool server = true, string key = "k3y!", Action<Session> before = null)
        {
            string dir = Path.Combine(Path.GetTempPath(), "album-test-" + Guid.NewGuid().ToString("N"));
            Data = Path.Combine(dir, "device");
            ServerData = Path.Combine(dir, "server");
            Copy(Path.Combine(Root, "stubs/Server/data"), ServerData);
            Server = new AlbumServer.Server(ServerData, 0);
            if (server) Server.Start();
            Directory.CreateDirectory(Data);
            before?.Invoke(this);
            ResetStatics();
            this.key = key;
            Restart(scene);
        }
        readonly string key;
        public int Width = 1280, Height = 720; // the screen, set by a test's before

        // A new Game on the same data folder (the app started again).
        public void Restart(string scene = "First_List")
        {
            Game = new Game(new Options { Scene = scene, Data = Data, Service = Server.ServiceUrl, Key = key, Width = Width, Height = Height });
            Log += Game.Take();
        }

        // The game's static state that outlives a scene (and so a test in this process).
        public static void ResetStatics()
        {
            AlbumCardsCtrl.isDownloading = AlbumCardsCtrl.isScanBackLoad = AlbumCardsCtrl.isNeedUpdate = false;
            AlbumCardsCtrl.isNeedCheckUpdate = true;
            GlobleMessage.UIEvent = ListViewHandle.canDrag = ListViewHandle.canClick = true;
            ARGlobleManager.m_dic.Clear();
            ARGlobleManager.Index = 0;
            Btn_ChoiceScene.isShowContent = false;
            GlobleMessage.Orders.Clear();
            GlobleMessage.Shares.Clear();
        }

        // Writes the device's PlayerPrefs so that the first-run help does not show.
        public static void NoHelp(Session s) =>
            File.WriteAllText(Path.Combine(s.Data, "PlayerPrefs.txt"), "fst_xiangce\t1\nfst_shibie\t1\n");

        public string Album => Path.Combine(Data, "MagicAlbum");

        // Runs the commands; returns what the game printed.
        public string Run(params string[] commands)
        {
            string s = string.Concat(commands.Select(c => Game.Run(c)));
            Log += s;
            return s;
        }
        public string Dump() => Game.Run("dump");

        static string FindRoot()
        {
            var d = new DirectoryInfo(AppContext.BaseDirectory);
            while (d != null && !File.Exists(Path.Combine(d.FullName, "ARAlbum.slnx"))) d = d.Parent;
            return d?.FullName ?? throw new DirectoryNotFoundException("ARAlbum.slnx");
        }
        public static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        public void Dispose()
        {
            Server.Stop();
            UnityEngine.Engine.Reset();
            Directory.Delete(Path.GetDirectoryName(Data), true);
        }
    }
}
