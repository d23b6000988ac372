/*
 * A text button that turns black while pressed and gray on release. A full click calls
 * MyGallery.SharePic on the main camera, unless GlobleMessage.UIEvent is false.
 */
using UnityEngine;

public class Btn_SharePics : MonoBehaviour {
	
	void OnMouseDown()
	{
		if(!GlobleMessage.UIEvent)
			return;
		((TextMesh)transform.GetComponent(typeof(TextMesh))).color = Color.black;
	}
	

	void OnMouseUp()
	{
		if(!GlobleMessage.UIEvent)
			return;
		//按下鼠标后放开就触发
		((TextMesh)transform.GetComponent(typeof(TextMesh))).color = Color.gray;
	}
	
	void OnMouseUpAsButton()
	{
		if(!GlobleMessage.UIEvent)
			return;
		Camera.main.GetComponent<MyGallery>().SharePic();
	}
}
