/*
 * Places a back-to-list button for the screen width. A full click starts a coroutine that takes
 * down Vuforia tracking before loading First_List. The coroutine stops the ObjectTracker,
 * deactivates every active data set, destroys the trackable behaviours and all data sets, restarts
 * the tracker and then loads the scene, with 0.1-second waits between the stages. Like the other
 * buttons, it ignores input while GlobleMessage.UIEvent is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vuforia;

public class Btn_Tolist : MonoBehaviour {

	public Vector3 posOnWide;
	public Vector3 posOnNarrow;
	
	// Use this for initialization
	
	void Start()
	{
		if(DeviceInfo.isWideScreen)
		{
			transform.position = posOnWide;
		}
		else
		{
			transform.position = posOnNarrow;
		}
	}
	
	void OnMouseDown()
	{
		if(!GlobleMessage.UIEvent)
			return;
		((TextMesh)transform.GetComponent(typeof(TextMesh))).color = Color.gray;
	}
	

	void OnMouseUp()
	{
		if(!GlobleMessage.UIEvent)
			return;
		//按下鼠标后放开就触发
		((TextMesh)transform.GetComponent(typeof(TextMesh))).color = Color.white;
	}
	
	void OnMouseUpAsButton()
	{
		if(!GlobleMessage.UIEvent)
			return;
		StartCoroutine(UnloadDataSet());
	}
	
	IEnumerator UnloadDataSet()
	{
		ObjectTracker imageTracker = 
		    TrackerManager.Instance.GetTracker<ObjectTracker>();
		//先进入停止状态
		imageTracker.Stop();
		yield return new WaitForSeconds(0.1f);
		//取活动的数据集合
		IEnumerable<DataSet> activeDataSets = imageTracker.GetActiveDataSets();
		// The active data sets and the trackable behaviours are copied into lists first, so the
		// loops below do not change the collections they are reading.
		List<DataSet> activeDataSetsList = new List<DataSet>();
		
		StateManager stateManager = TrackerManager.Instance.GetStateManager();
		IEnumerable<TrackableBehaviour> tbs = stateManager.GetTrackableBehaviours();
		List<TrackableBehaviour> tbslist = new List<TrackableBehaviour>();
		foreach (TrackableBehaviour tb in tbs)
		{
			tbslist.Add(tb);
		}

		foreach (DataSet d in activeDataSets)
		{
			activeDataSetsList.Add(d);
		}

		foreach (DataSet d in activeDataSetsList)
		{
			imageTracker.DeactivateDataSet(d);
			Debug.Log("deactivated " + d.Path);
		}
		
		yield return new WaitForSeconds(0.1f);
		
		foreach (TrackableBehaviour tb in tbslist)
		{
			stateManager.DestroyTrackableBehavioursForTrackable(tb.Trackable, true);
		}
		
		foreach (DataSet d in activeDataSetsList)
		{
			imageTracker.DestroyAllDataSets(true);
			Debug.Log("destroyed " + d.Path);  
		}
		
		yield return new WaitForSeconds(0.1f);
		
		// The tracker is started again before the scene changes, so the next scene finds it
		// running.
		imageTracker.Start();
		Application.LoadLevel("First_List");
	}

}
