/*
 * Stores screen size and a ratio that is always at least 1 in either orientation. For example,
 * 1920x1080 gives 1.78 and counts as wide, while 1024x768 gives 1.33 and does not.
 */
using UnityEngine;

public class DeviceInfo : MonoBehaviour {
	
	public static int ScreenWidth;
	public static int ScreenHeight;
	public static float ScreenRatio;
	public static bool isWideScreen;
	
	public static string deviceId = string.Empty;
	
	void Awake () {
		ScreenWidth = Screen.width;
		ScreenHeight = Screen.height;
		if(ScreenWidth > ScreenHeight) {
			ScreenRatio = (float)ScreenWidth/(float)ScreenHeight;
		} else {
			ScreenRatio = (float)ScreenHeight/(float)ScreenWidth;
		}
		
		if(ScreenRatio > 1.5f){
			isWideScreen  = true;
		}else{
			isWideScreen = false;
		}

        // On other platforms deviceId stays empty, and AlbumCardsCtrl copies it to
        // GlobleMessage.deviceCode anyway.
        if (Application.platform == RuntimePlatform.Android) {
            deviceId = SystemInfo.deviceUniqueIdentifier;
        }
	}
}
