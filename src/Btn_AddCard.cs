/*
 * Places the add button for wide or narrow screens and tints its text while pressed. On a full
 * click it either shows an update prompt or starts a QR scan through the Android bridge. Every
 * handler does nothing while GlobleMessage.UIEvent is false.
 */
using UnityEngine;

public class Btn_AddCard : MonoBehaviour {

	public Vector3 posOnWide;
	public Vector3 posOnNarrow;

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
		if(!GlobleMessage.UIEvent) return;
		
		if(AlbumCardsCtrl.isDownloading) return;
		transform.GetComponent<TextMesh>().color = Color.gray;
	}
	
	void OnMouseUp()
	{
		if(!GlobleMessage.UIEvent) return;
		transform.GetComponent<TextMesh>().color = Color.white;
		
	}
	
	void OnMouseUpAsButton()
	{
		if(!GlobleMessage.UIEvent) return;
		
		if(AlbumCardsCtrl.isDownloading) return;
		// An outdated version blocks scanning, and the message offers the update link instead.
		if(AlbumCardsCtrl.isNeedUpdate)
		{
			Message.getInstance.ShowMsgToUrl("此程序版本过低","请及时更新到最新版本,以免影响您的使用。",AlbumCardsCtrl.androidversionurl);
			return;
		}
		AlbumCardsCtrl.isNeedCheckUpdate = false;
		DebugScript.debug("PressButton:ADD , Scan QRCode");
		UnityCallAndroid.QRCode();
	}
	
}
