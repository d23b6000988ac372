// Stand-in for the Vuforia AR SDK (no camera: the host's `see MARK` / `lose` commands play the camera).
// The SDK's abstract behaviours that the game's Vuforia/*Behaviour classes derive from, the platform
// players QCARBehaviour chooses between, and the component factory the game installs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
    // What QCARBehaviour hands the SDK for its platform; the stand-in has no platform to talk to.
    public interface IUnityPlayer { }
    public class NullUnityPlayer : IUnityPlayer { }
    public class AndroidUnityPlayer : IUnityPlayer { }
    public class IOSUnityPlayer : IUnityPlayer { }
    public class PlayModeUnityPlayer : IUnityPlayer { }

    // Marks the methods of ComponentFactoryStarterBehaviour that install the factory.
    [AttributeUsage(AttributeTargets.Method)]
    public class FactorySetter : Attribute { }

    // Makes the game's concrete behaviour for a trackable the tracker creates at run time.
    public interface IBehaviourComponentFactory
    {
        ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject);
    }

    public static class BehaviourComponentFactory
    {
        // Set by the game (ComponentFactoryStarterBehaviour); while it is null the stand-in adds the
        // game's ImageTargetBehaviour by its class name.
        public static IBehaviourComponentFactory Instance { get; set; }
    }

    // The ARCamera's behaviour: it starts the camera and the object tracker, runs the tracker's
    // frames, and takes them down (with every data set) when the AR scene goes away.
    public abstract class QCARAbstractBehaviour : MonoBehaviour
    {
        public CameraDevice.CameraDirection CameraDirection = CameraDevice.CameraDirection.CAMERA_DEFAULT;
        IUnityPlayer mUnityPlayer;

        public IUnityPlayer UnityPlayer => mUnityPlayer;
        public void SetUnityPlayerImplementation(IUnityPlayer implementation) => mUnityPlayer = implementation;

        void Start()
        {
            if (mUnityPlayer == null) mUnityPlayer = new NullUnityPlayer();
            CameraDevice.Instance.Init(CameraDirection);
            CameraDevice.Instance.Start();
            TrackerManager.Instance.GetTracker<ObjectTracker>().Start();
        }

        void Update() => TrackerManager.Instance.GetStateManager().ReportNew();

        void OnDestroy()
        {
            CameraDevice.Instance.Stop();
            CameraDevice.Instance.Deinit();
            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            tracker.Stop();
            foreach (var ds in tracker.GetActiveDataSets().ToList()) tracker.DeactivateDataSet(ds);
            tracker.DestroyAllDataSets(false);
        }
    }

    // Loads the named data sets from the search folders (else from StreamingAssets/QCAR) and
    // activates those named, in Start, right after AddOSSpecificExternalDatasetSearchDirs returns.
    public abstract class DataSetLoadAbstractBehaviour : MonoBehaviour
    {
        public List<string> mDataSetsToLoad = new List<string>();
        public List<string> mDataSetsToActivate = new List<string>();
        public List<string> mExternalDatasetSearchDirs = new List<string>();

        public void AddExternalDatasetSearchDir(string searchDir)
        {
            if (!string.IsNullOrEmpty(searchDir) && !mExternalDatasetSearchDirs.Contains(searchDir))
                mExternalDatasetSearchDirs.Add(searchDir);
        }

        public virtual void AddOSSpecificExternalDatasetSearchDirs() { }

        void Start()
        {
            AddOSSpecificExternalDatasetSearchDirs();
            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            var loaded = new List<string>();
            foreach (var name in mDataSetsToLoad)
            {
                if (string.IsNullOrEmpty(name)) { Debug.LogError("Vuforia: a data set to load has no name"); continue; }
                string path = mExternalDatasetSearchDirs.Select(d => Path.Combine(d, name + ".xml")).FirstOrDefault(File.Exists);
                var ds = tracker.CreateDataSet();
                bool ok = path != null ? ds.Load(path, DataSet.StorageType.STORAGE_ABSOLUTE)
                                       : ds.Load("QCAR/" + name + ".xml", DataSet.StorageType.STORAGE_APPRESOURCE);
                if (!ok) { tracker.DestroyDataSet(ds, false); continue; }
                loaded.Add(name);
                if (mDataSetsToActivate.Contains(name)) tracker.ActivateDataSet(ds);
            }
            foreach (var name in mDataSetsToActivate)
                if (!loaded.Contains(name)) Debug.LogError("Vuforia: data set " + name + " to activate was not loaded");
        }
    }

    // Its game subclass swaps the renderer's materials for this one in Start.
    public abstract class MaskOutAbstractBehaviour : MonoBehaviour
    {
        public Material maskMaterial;
    }

    // Draws a trackable's outline on device; the stand-in draws nothing.
    public class WireframeBehaviour : MonoBehaviour { }

    // Bases that nothing in the game runs; their game subclasses only need them to exist.
    public abstract class TurnOffAbstractBehaviour : MonoBehaviour { }
    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }
    public abstract class KeepAliveAbstractBehaviour : MonoBehaviour { }
    public abstract class ReconstructionAbstractBehaviour : MonoBehaviour { }
    public abstract class ReconstructionFromTargetAbstractBehaviour : MonoBehaviour { }
    public abstract class SmartTerrainTrackerAbstractBehaviour : MonoBehaviour { }
    public abstract class TextRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }
    public abstract class VideoBackgroundAbstractBehaviour : MonoBehaviour { }
    public abstract class VideoTextureRendererAbstractBehaviour : MonoBehaviour { }
    public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
    public abstract class WebCamAbstractBehaviour : MonoBehaviour { }
}
