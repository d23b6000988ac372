/*
 * Declares a component with a device name and a WebCamTexture field.
 */
using UnityEngine;

public class webCam : MonoBehaviour {

	private string deviceName;
	private WebCamTexture tex;
}
