// Stand-in for the Vuforia AR SDK (no camera: the host's `see MARK` / `lose` commands play the camera).
// The tracker manager, the object tracker with its data sets (read from the data set's XML file)
// and the state manager, which makes one scene object per image target of an active data set and
// takes on the image targets placed in the scene when the tracker starts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Vuforia
{
    public class TrackerManager
    {
        static TrackerManager instance;
        public static TrackerManager Instance => instance ??= new TrackerManager();
        internal static void Reset() => instance = null;

        readonly Dictionary<Type, Tracker> trackers = new Dictionary<Type, Tracker>();
        readonly StateManager stateManager = new StateManager();

        public T GetTracker<T>() where T : Tracker => (T)(trackers.TryGetValue(typeof(T), out var t) ? t : InitTracker<T>());

        public T InitTracker<T>() where T : Tracker
        {
            if (!trackers.TryGetValue(typeof(T), out var t))
                trackers[typeof(T)] = t = (Tracker)Activator.CreateInstance(typeof(T), true);
            return (T)t;
        }

        public StateManager GetStateManager() => stateManager;
    }

    public abstract class Tracker
    {
        public bool IsActive { get; private set; }
        public virtual bool Start() { IsActive = true; return true; }
        public virtual void Stop() { IsActive = false; }
    }

    public class ObjectTracker : Tracker
    {
        readonly List<DataSet> dataSets = new List<DataSet>();
        readonly List<DataSet> activeDataSets = new List<DataSet>();
        static StateManager States => TrackerManager.Instance.GetStateManager();

        protected ObjectTracker() { }

        public override bool Start()
        {
            States.Place();
            return base.Start();
        }

        // A stopped tracker sees nothing: every target it tracked is lost.
        public override void Stop()
        {
            base.Stop();
            States.LoseAll(_ => true);
        }

        public DataSet CreateDataSet()
        {
            var ds = new DataSet();
            dataSets.Add(ds);
            return ds;
        }

        public bool DestroyDataSet(DataSet dataSet, bool destroyTrackables)
        {
            if (dataSet == null || !dataSets.Contains(dataSet)) return false;
            if (activeDataSets.Contains(dataSet)) { Debug.LogError("Vuforia: cannot destroy the active data set " + dataSet.Path); return false; }
            if (destroyTrackables)
                foreach (var t in dataSet.GetTrackables()) States.DestroyTrackableBehavioursForTrackable(t, true);
            States.Forget(dataSet);
            dataSets.Remove(dataSet);
            return true;
        }

        public bool DestroyAllDataSets(bool destroyTrackables)
        {
            bool ok = true;
            foreach (var ds in dataSets.ToList()) ok &= DestroyDataSet(ds, destroyTrackables);
            return ok;
        }

        public bool ActivateDataSet(DataSet dataSet)
        {
            if (dataSet == null || !dataSets.Contains(dataSet)) { Debug.LogError("Vuforia: cannot activate a data set this tracker did not create"); return false; }
            if (!activeDataSets.Contains(dataSet)) activeDataSets.Add(dataSet);
            States.Associate(dataSet);
            return true;
        }

        public bool DeactivateDataSet(DataSet dataSet)
        {
            if (!activeDataSets.Remove(dataSet)) return false;
            var targets = dataSet.GetTrackables().ToList();
            States.LoseAll(tb => targets.Contains(tb.Trackable));
            return true;
        }

        public IEnumerable<DataSet> GetActiveDataSets() => activeDataSets.ToList();

        // A target placed in the scene belongs to no data set and is tracked while the tracker runs.
        internal bool IsActiveTrackable(Trackable t) =>
            t != null && (activeDataSets.Any(d => d.Contains(t)) || !dataSets.Any(d => d.Contains(t)));
    }

    public class DataSet
    {
        public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }

        internal static int nextId;
        internal static void Reset() => nextId = 0;

        readonly List<Trackable> trackables = new List<Trackable>();
        public string Path { get; private set; } = "";

        public static bool Exists(string path) => Exists(path, StorageType.STORAGE_APPRESOURCE);
        public static bool Exists(string path, StorageType storageType) =>
            !string.IsNullOrEmpty(path) && File.Exists(Resolve(path, storageType));

        static string Resolve(string path, StorageType storageType) => storageType switch
        {
            StorageType.STORAGE_APP => System.IO.Path.Combine(Application.persistentDataPath, path),
            StorageType.STORAGE_APPRESOURCE => System.IO.Path.Combine(Application.streamingAssetsPath, path),
            _ => path,
        };

        public bool Load(string path) => Load(path, StorageType.STORAGE_APPRESOURCE);

        // Reads <QCARConfig><Tracking><ImageTarget name="x" size="w h"/>...; like the SDK, the
        // data set's .dat file must lie beside its .xml.
        public bool Load(string path, StorageType storageType)
        {
            string xml = string.IsNullOrEmpty(path) ? null : Resolve(path, storageType);
            if (xml == null || !File.Exists(xml)) { Debug.LogError("Vuforia: no data set file " + xml); return false; }
            if (!File.Exists(System.IO.Path.ChangeExtension(xml, ".dat"))) { Debug.LogError("Vuforia: data set " + xml + " has no .dat file"); return false; }
            var found = new List<Trackable>();
            try
            {
                foreach (var e in XDocument.Load(xml).Descendants("ImageTarget"))
                {
                    var size = ((string)e.Attribute("size") ?? "0 0").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    found.Add(new ImageTargetData((string)e.Attribute("name") ?? "", ++nextId,
                        new Vector2(size.ElementAtOrDefault(0), size.ElementAtOrDefault(1))));
                }
            }
            catch (Exception e) when (e is System.Xml.XmlException || e is FormatException)
            {
                Debug.LogError("Vuforia: data set " + xml + " is not valid: " + e.Message);
                return false;
            }
            trackables.Clear();
            trackables.AddRange(found);
            Path = xml;
            return true;
        }

        public IEnumerable<Trackable> GetTrackables() => trackables.ToList();
        public bool Contains(Trackable trackable) => trackables.Contains(trackable);

        internal sealed class ImageTargetData : ImageTarget
        {
            readonly Vector2 size;
            public ImageTargetData(string name, int id, Vector2 size) { Name = name; ID = id; this.size = size; }
            public string Name { get; }
            public int ID { get; }
            public Vector2 GetSize() => size;
        }
    }

    public class StateManager
    {
        readonly List<TrackableBehaviour> behaviours = new List<TrackableBehaviour>();

        // Behaviours whose objects are gone (a scene change) drop out of the list.
        public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
        {
            behaviours.RemoveAll(b => b == null);
            return behaviours.ToList();
        }

        public IEnumerable<TrackableBehaviour> GetActiveTrackableBehaviours() =>
            GetTrackableBehaviours().Where(b => b.CurrentStatus == TrackableBehaviour.Status.DETECTED
                || b.CurrentStatus == TrackableBehaviour.Status.TRACKED
                || b.CurrentStatus == TrackableBehaviour.Status.EXTENDED_TRACKED).ToList();

        public void DestroyTrackableBehavioursForTrackable(Trackable trackable, bool destroyGameObjects = true)
        {
            foreach (var b in GetTrackableBehaviours().Where(b => b.Trackable == trackable))
            {
                behaviours.Remove(b);
                if (destroyGameObjects) UnityEngine.Object.Destroy(b.gameObject);
                else UnityEngine.Object.Destroy(b);
            }
        }

        // On activation: one object per image target that has no live behaviour yet, named
        // "New Game Object" until the game renames it, through the game's component factory.
        internal void Associate(DataSet dataSet)
        {
            var have = GetTrackableBehaviours().Select(b => b.Trackable).ToList();
            foreach (var t in dataSet.GetTrackables().OfType<ImageTarget>().Where(t => !have.Contains(t)))
            {
                var go = new GameObject();
                var factory = BehaviourComponentFactory.Instance;
                var tb = factory != null ? factory.AddImageTargetBehaviour(go)
                                         : go.AddComponent("ImageTargetBehaviour") as ImageTargetAbstractBehaviour;
                if (tb == null)
                {
                    Debug.LogError("Vuforia: no ImageTargetBehaviour could be made for " + t.Name);
                    UnityEngine.Object.DestroyImmediate(go);
                    continue;
                }
                tb.Bind(t);
                behaviours.Add(tb);
            }
        }

        // When the tracker starts: each image target placed in the scene that has no trackable yet
        // gets one of its inspector's trackable name and size, and is registered like a data set's.
        internal void Place()
        {
            foreach (var tb in UnityEngine.Object.FindObjectsOfType<ImageTargetAbstractBehaviour>().Where(b => b.Trackable == null))
            {
                tb.Bind(new DataSet.ImageTargetData(tb.TrackableName, ++DataSet.nextId, tb.GetSize()));
                behaviours.Add(tb);
            }
        }

        // The tracker's frame: a target it has not reported on yet is not in view.
        internal void ReportNew()
        {
            foreach (var b in GetTrackableBehaviours().Where(b => b.CurrentStatus == TrackableBehaviour.Status.UNKNOWN))
                b.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        }

        // Forgets the behaviours of a destroyed data set, leaving their objects as they are.
        internal void Forget(DataSet dataSet) => behaviours.RemoveAll(b => b == null || dataSet.Contains(b.Trackable));

        internal void LoseAll(Func<TrackableBehaviour, bool> which)
        {
            foreach (var b in GetActiveTrackableBehaviours().Where(which))
                b.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        }
    }
}
