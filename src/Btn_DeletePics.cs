/*
 * A text button that turns black while pressed and gray on release. A full click asks the
 * MyGallery component on "Main Camera" to delete pictures. It ignores input while
 * GlobleMessage.UIEvent is false.
 */
using UnityEngine;

public class Btn_DeletePics : MonoBehaviour {
	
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
		GameObject.Find("Main Camera").GetComponent<MyGallery>().DeletePics();
		
	}
}
