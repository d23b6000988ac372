/*
 * Places this object at posOnWide or at posOnNarrow once, when it starts, depending on
 * DeviceInfo.isWideScreen.
 */
using UnityEngine;

public class toolsPosCtrl : MonoBehaviour {

	public Vector3 posOnWide;
	public Vector3 posOnNarrow;
	
	void Start () {
		if(DeviceInfo.isWideScreen)
		{
			transform.position = posOnWide;
		}
		else
		{
			transform.position = posOnNarrow;
		}
	}
}
