// The host: it plays the part of Unity's player for the game's scripts. It builds the scene the
// scripts load by name (Scenes.cs), runs frames on the engine stand-in and turns the user's
// commands into input, scanner codes and camera sightings.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Reads the command-line options, then plays the player's part for the game's scripts. The
    /// Game constructor resets the engine's static state, points it at the data directory and
    /// screen size, registers the scenes and loads the starting one. Each Run call turns one text
    /// command into presses, moves, typed text, scanner codes or camera sightings, advances frames,
    /// and returns the text the engine printed meanwhile. Engine output is gathered in one shared
    /// buffer that Take empties. Main reads commands from standard input until "quit" or end of
    /// input.
    /// </summary>
    public class Options
    {
        public string Scene = "First_List";
        public string Data = Path.Combine(Path.GetTempPath(), "album-data");
        public int Width = 1280, Height = 720;
        public string Service = "http://127.0.0.1:8080/web/cxfservices/webServiceIndex";
        public string Key = "";

        public static Options Parse(string[] args)
        {
            var o = new Options();
            // Options are read in name-value pairs; a last name with no value after it is ignored.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                switch (args[i])
                {
                    case "--scene": o.Scene = v; break;
                    // The path is made absolute against the process's current directory at parse
                    // time, before the Game constructor moves into the data directory.
                    case "--data": o.Data = Path.GetFullPath(v); break;
                    case "--screen":
                        var wh = v.Split('x');
                        // "--screen 1280x720" splits into "1280" and "720". A value without an 'x'
                        // or with a non-number throws, and Main reports that with the usage line.
                        o.Width = int.Parse(wh[0]); o.Height = int.Parse(wh[1]);
                        break;
                    case "--service": o.Service = v; break;
                    case "--key": o.Key = v; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            return o;
        }
    }

    public class Game
    {
        /// <summary>
        /// Collects everything the engine prints until Take drains it.
        /// </summary>
        readonly StringWriter output = new StringWriter();

        public Game(Options o)
        {
            // These three resets clear static state that an earlier Game in the same process could
            // have left behind.
            Engine.Reset();
            Vuforia.StandInCamera.Reset();
            com.mob.ShareREC.StartedAt = com.mob.ShareREC.StoppedAt = -1f;
            Engine.Output = TextWriter.Synchronized(output);
            Directory.CreateDirectory(o.Data);
            // Relative paths the scripts open now resolve inside the data directory.
            Directory.SetCurrentDirectory(o.Data);
            Application.persistentDataPath = o.Data;
            Screen.width = o.Width;
            Screen.height = o.Height;
            GlobleMessage.WebServiceUrl = o.Service;
            com.lanbevan.Tools.NativeUtils.Key = o.Key;
            com.unity3d.player.UnityPlayer.currentActivity = new com.unity3d.player.Activity();
            PlayerPrefs.Load();
            // Scenes must be registered before LoadNow, which looks the starting scene up by name.
            // The single frame lets the loaded scripts start before Main prints the first output.
            Scenes.Register();
            Engine.LoadNow(o.Scene);
            Frames(1);
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++) Engine.Frame();
        }

        /// <summary>
        /// Frames needed = ceil(seconds / Step − 0.001), at least one. With a step of 0.02, one
        /// second gives ceil(49.999) = 50. The small offset stops a float quotient such as
        /// 50.0000001 from rounding up to 51.
        /// </summary>
        public void Wait(float seconds) => Frames(Math.Max(1, (int)Math.Ceiling(seconds / Engine.Step - 1e-3)));

        // Runs one command and returns what the game printed meanwhile.
        public string Run(string line)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            string arg = parts.Length > 1 ? parts[1] : "";
            // Every word of the argument is read as a number, and a word that does not parse
            // becomes 0. "swipe 0 0 60 0" gives [0, 0, 60, 0]. Too few numbers throw an index
            // error, which the catch below reports.
            float[] n = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f).ToArray();
            try
            {
                switch (parts[0])
                {
                    case "tap":
                        var target = FindCollider(arg);
                        if (target == null) return "no active object with a collider named " + arg + "\n";
                        // A null screen point means no camera shows the collider, so nothing is
                        // pressed.
                        if (!(ScreenPointOf(target) is Vector3 p)) return arg + " is not on the screen\n";
                        Press(p.x, p.y);
                        Release(p.x, p.y);
                        Frames(2);
                        break;
                    case "press": Press(n[0], n[1]); break;
                    case "release": Release(n[0], n[1]); break;
                    case "swipe":
                        Press(n[0], n[1]);
                        // The finger moves in six even steps with a frame after each. From (0,0)
                        // to (60,0), step 3 is at (30,0).
                        for (int i = 1; i <= 6; i++) { Input.Move(n[0] + (n[2] - n[0]) * i / 6, n[1] + (n[3] - n[1]) * i / 6); Frames(1); }
                        Release(n[2], n[3]);
                        Frames(2);
                        break;
                    case "type": Input.Type(arg); Frames(1); break;
                    case "wait": Wait(n.Length > 0 ? n[0] : 1f); break;
                    case "scan":
                        com.unity3d.player.UnityPlayer.currentActivity.Scan(arg);
                        Frames(2);
                        break;
                    case "see": Vuforia.StandInCamera.See(arg); Frames(2); break;
                    case "lose": Vuforia.StandInCamera.Lose(); Frames(2); break;
                    case "dump": return Take() + Dump();
                    case "quit": return Take();
                    default: return "unknown command " + parts[0] + "\n";
                }
            }
            catch (Exception e) { Engine.Report(e); }
            return Take();
        }

        void Press(float x, float y) { Input.Press(x, y); Frames(1); }
        void Release(float x, float y) { Input.Release(x, y); Frames(1); }

        /// <summary>
        /// Reads and clears the buffer under one lock, so text is returned once and the next Take
        /// starts empty.
        /// </summary>
        public string Take()
        {
            lock (output)
            {
                var s = output.ToString();
                output.GetStringBuilder().Clear();
                return s;
            }
        }

        /// <summary>
        /// Engine state first, then one line per film name in VideoPlayerHelper.Films.
        /// </summary>
        public static string Dump() =>
            Engine.Dump() + string.Concat(VideoPlayerHelper.Films.Select(f => f + "\n"));

        // An active object with an enabled collider, by name or by the end of its path.
        public static Collider FindCollider(string name) =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy && ("/" + Engine.PathOf(g)).EndsWith("/" + name))
                .Select(g => g.GetComponent<Collider>()).FirstOrDefault(c => c != null && c.enabled);

        // Where the collider's centre shows on the screen, through the front-most camera that sees its
        // layer; null where no camera shows it.
        public static Vector3? ScreenPointOf(Collider c)
        {
            // The box's centre is taken in the collider's local space and turned into world space.
            Vector3 world = c.transform.TransformPoint(c.BoxCenter);
            // Only cameras whose culling mask has the collider's layer bit count; layer 9 needs
            // bit 512. A camera counts only if the point is in front of it (z > 0) and inside the
            // viewport's 0..1 square. Of those, the one with the highest depth wins.
            var cam = Camera.allCameras.Where(k => (k.cullingMask & (1 << c.gameObject.layer)) != 0)
                .Select(k => (k, v: k.WorldToViewportPoint(world)))
                .Where(x => x.v.z > 0 && x.v.x >= 0 && x.v.x <= 1 && x.v.y >= 0 && x.v.y <= 1)
                .OrderByDescending(x => x.k.depth).Select(x => x.k).FirstOrDefault();
            return cam?.WorldToScreenPoint(world);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            Options o;
            try { o = Options.Parse(args); }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("usage: dotnet run --project example -- [--scene NAME] [--data DIR] [--screen WxH] [--service URL] [--key KEY]");
                // Bad options end the program with exit code 2 before any Game is built.
                return 2;
            }
            var game = new Game(o);
            Console.Write(game.Take());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.Write(game.Run(line));
                // Run has already returned the output for "quit". End of input also ends the loop.
                if (line.Trim() == "quit") break;
            }
            return 0;
        }
    }
}
