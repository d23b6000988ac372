/*
 * Points the library at an external folder and loads and activates exactly one named dataset,
 * overwriting whatever lists were set up before. It then starts a coroutine that gives each
 * trackable's game object the trackable's own name and a fixed orientation, and attaches the
 * handler that shows or hides content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;

public class DataSetLoadBehaviour : Vuforia.DataSetLoadAbstractBehaviour {

    private IEnumerator CreateEmptyImageTarget()
    {
        yield return TrackerManager.Instance.GetStateManager().GetTrackableBehaviours() != null;
        StateManager sm = TrackerManager.Instance.GetStateManager();
        var tbs = sm.GetTrackableBehaviours();
        foreach (TrackableBehaviour tb in tbs)
        {
            var name = tb.TrackableName;
            tb.gameObject.name = name;
            // Change generic name to target name
            tb.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(270, 180, 0));

            // Add the DefaultTrackableEventHandler to the target's game object
            tb.gameObject.AddComponent<DefaultTrackableEventHandler>();

        }
    }
    public override void AddOSSpecificExternalDatasetSearchDirs()
    {
        base.AddExternalDatasetSearchDir(ARGlobleManager.dataSetPath);
        mDataSetsToLoad.Clear();
        mDataSetsToActivate.Clear();
        mDataSetsToLoad = new List<string> { ARGlobleManager.dataSetName };
        mDataSetsToActivate = new List<string> { ARGlobleManager.dataSetName };
        StartCoroutine(CreateEmptyImageTarget());
    }
}
