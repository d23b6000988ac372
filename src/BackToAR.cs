/*
 * Text-label button that darkens on press, grays on release and, while GlobleMessage.UIEvent is
 * true, loads the AR scene on click.
 */
using UnityEngine;

public class BackToAR : MonoBehaviour {

	void OnMouseDown()
	{
		if(!GlobleMessage.UIEvent) return;
		transform.GetComponent<TextMesh>().color = Color.black;
	}

	void OnMouseUp()
	{
		if(!GlobleMessage.UIEvent) return;
		transform.GetComponent<TextMesh>().color = Color.gray;
	}

	void OnMouseUpAsButton()
	{
		if(!GlobleMessage.UIEvent) return;
		Application.LoadLevel("AR");
	}
}
