/*
 * Starts a QR scan on load. GetString stores the result for AlbumCardsCtrl and loads First_List.
 */
using UnityEngine;

public class ScanQRCtrl : MonoBehaviour {

	void Start () {
		ZLQ_GetMac.Scane();
	}

	public void GetString(string str)
	{
		DebugScript.debug("Scan QRCode Back");
		AlbumCardsCtrl.isScanBackLoad = true;
		AlbumCardsCtrl.s_Code = str;
		
		Application.LoadLevel("First_List");
	}

}
