// Stand-in for the Vuforia AR SDK (no camera: the host's `see MARK` / `lose` commands play the camera).
// The phone's camera as the SDK drives it (each call prints what the camera does), the runtime
// checks the scripts make, and StandInCamera: what the camera sees, as the host tells it.
using System.Linq;
using UnityEngine;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        static CameraDevice instance;
        public static CameraDevice Instance => instance ??= new CameraDevice();
        internal static void Reset() => instance = null;

        CameraDirection direction = CameraDirection.CAMERA_DEFAULT;
        bool initialized, running;

        public bool IsRunning => running;

        // The default camera of a phone is its back camera; the direction stays known after Deinit.
        public bool Init(CameraDirection cameraDirection)
        {
            if (initialized) { Debug.Log("Camera: init refused, already open (" + direction + ")"); return false; }
            direction = cameraDirection == CameraDirection.CAMERA_DEFAULT ? CameraDirection.CAMERA_BACK : cameraDirection;
            initialized = true;
            Debug.Log("Camera: init (" + direction + ")");
            return true;
        }

        public bool Deinit()
        {
            if (!initialized) { Debug.Log("Camera: deinit (already closed)"); return false; }
            if (running) Lose();
            initialized = running = false;
            Debug.Log("Camera: deinit");
            return true;
        }

        public bool Start()
        {
            if (!initialized) { Debug.Log("Camera: start refused, not initialized"); return false; }
            running = true;
            Debug.Log("Camera: start (" + direction + ")");
            return true;
        }

        public bool Stop()
        {
            if (!running) { Debug.Log("Camera: stop (not running)"); return false; }
            Lose();
            running = false;
            Debug.Log("Camera: stop");
            return true;
        }

        public CameraDirection GetCameraDirection() => direction;

        public bool SetFocusMode(FocusMode mode)
        {
            if (!initialized) { Debug.Log("Camera: focus " + mode + " refused, camera closed"); return false; }
            Debug.Log("Camera: focus " + mode);
            return true;
        }

        // A stopped camera sees nothing.
        static void Lose() => TrackerManager.Instance.GetStateManager().LoseAll(_ => true);
    }

    public static class QCARRuntimeUtilities
    {
        public static bool IsQCAREnabled() => true;
        public static bool IsPlayMode() => false;
    }

    // The host's `see MARK` and `lose` commands: one mark in view at a time.
    public static class StandInCamera
    {
        // The camera turns to the printed mark of that name: the target of that name in an active
        // data set becomes TRACKED (any other tracked target is lost first). False when the camera
        // or the tracker is not running or no such target is loaded.
        public static bool See(string markName)
        {
            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            var states = TrackerManager.Instance.GetStateManager();
            if (!CameraDevice.Instance.IsRunning || !tracker.IsActive)
            {
                Debug.Log("Camera is not " + (CameraDevice.Instance.IsRunning ? "tracking" : "running") + ", cannot see " + markName);
                return false;
            }
            var target = states.GetTrackableBehaviours()
                .FirstOrDefault(b => b.TrackableName == markName && tracker.IsActiveTrackable(b.Trackable));
            foreach (var b in states.GetActiveTrackableBehaviours().Where(b => b != target))
            {
                Debug.Log("Camera loses " + b.TrackableName);
                b.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
            }
            if (target == null) { Debug.Log("no target " + markName); return false; }
            Debug.Log("Camera sees " + markName);
            target.SetStatus(TrackableBehaviour.Status.TRACKED);
            return true;
        }

        // The camera turns away: the tracked target is lost.
        public static void Lose()
        {
            var tracked = TrackerManager.Instance.GetStateManager().GetActiveTrackableBehaviours();
            if (!tracked.Any()) Debug.Log("Camera sees no mark");
            foreach (var b in tracked)
            {
                Debug.Log("Camera loses " + b.TrackableName);
                b.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
            }
        }

        // Forgets the camera, the trackers, their data sets and the component factory (a new run
        // in the same process); call it after the engine has been reset.
        public static void Reset()
        {
            CameraDevice.Reset();
            TrackerManager.Reset();
            DataSet.Reset();
            BehaviourComponentFactory.Instance = null;
        }
    }
}
