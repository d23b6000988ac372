// Stand-in for the Vuforia AR SDK (no camera: the host's `see MARK` / `lose` commands play the camera).
// Trackables (the targets of a loaded data set, or of an image target placed in the scene) and the
// behaviours that stand for them in the scene: each keeps a tracking status and tells its registered
// handlers when the status changes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface Trackable
    {
        string Name { get; }
        int ID { get; }
    }

    public interface ImageTarget : Trackable
    {
        Vector2 GetSize();
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        // The inspector's trackable name, which a target placed in the scene is tracked by.
        public string mTrackableName = "";
        protected Status mStatus = Status.UNKNOWN;
        protected Trackable mTrackable;
        readonly List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();

        public string TrackableName => mTrackableName;
        public Status CurrentStatus => mStatus;
        public Trackable Trackable => mTrackable;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            if (handler != null && !mHandlers.Contains(handler)) mHandlers.Add(handler);
        }


        // What the tracker does each frame it sees or loses the target: on a change, every
        // registered handler hears (previous, new); handlers on destroyed objects are skipped.
        public void SetStatus(Status newStatus)
        {
            var previous = mStatus;
            if (previous == newStatus) return;
            mStatus = newStatus;
            foreach (var handler in mHandlers.ToArray())
            {
                if (handler is UnityEngine.Object o && o == null) continue;
                try { handler.OnTrackableStateChanged(previous, newStatus); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // Ties a behaviour to its trackable; the tracker's next frame reports it NOT_FOUND.
        internal virtual void Bind(Trackable trackable)
        {
            mTrackable = trackable;
            mTrackableName = trackable.Name;
        }

        protected override string Describe() => "trackable " + mTrackableName + " " + mStatus;
    }

    public abstract class DataSetTrackableBehaviour : TrackableBehaviour { }

    public abstract class ImageTargetAbstractBehaviour : DataSetTrackableBehaviour
    {
        [SerializeField] protected Vector2 mSize;

        // The target's width and height as the data set gives them.
        public Vector2 GetSize() => mSize;

        internal override void Bind(Trackable trackable)
        {
            base.Bind(trackable);
            if (trackable is ImageTarget it) mSize = it.GetSize();
        }
    }

    // Trackable kinds the game's scripts never load; compile-level bases only.
    public abstract class MultiTargetAbstractBehaviour : DataSetTrackableBehaviour { }
    public abstract class CylinderTargetAbstractBehaviour : DataSetTrackableBehaviour { }
    public abstract class ObjectTargetAbstractBehaviour : DataSetTrackableBehaviour { }
    public abstract class MarkerAbstractBehaviour : TrackableBehaviour { }
    public abstract class WordAbstractBehaviour : TrackableBehaviour { }
    public abstract class PropAbstractBehaviour : TrackableBehaviour { }
    public abstract class SurfaceAbstractBehaviour : TrackableBehaviour { }
}
