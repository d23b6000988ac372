/*
 * Places the camera at z -19.5 on wide screens and -23 otherwise, and copies the same distance to
 * UIEventControl.cameraDis so that both agree.
 */
using UnityEngine;

public class CameDisCtrl : MonoBehaviour {
	
	public float phoneScrDis = 19.5f;
	public float padScrDis = 23f;

	
	// Use this for initialization
	void Start () {
		if(DeviceInfo.isWideScreen){
			transform.localPosition = new Vector3(0f, -0.4f, -phoneScrDis);
			GameObject.Find("UIEventControl").GetComponent<UIEventControl>().cameraDis = phoneScrDis;
		}else{
			transform.localPosition = new Vector3(0f, -0.4f, -padScrDis);
			GameObject.Find("UIEventControl").GetComponent<UIEventControl>().cameraDis = padScrDis;
		}
	}
}
