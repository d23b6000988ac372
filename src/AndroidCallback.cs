/*
 * Receives string messages from the Android side and passes them on. A scanned code is stored in
 * AlbumCardsCtrl.s_Code before ScanQRCodeBack runs, and a download result first sets the shared
 * progress sizes to zero. File count and key strings are only kept in static fields.
 */
using UnityEngine;
using System;

public class AndroidCallback : MonoBehaviour {
	
	/// <summary>
	/// Static progress values that can be read from anywhere; ResetBack sets both to 0 when a
	/// download result arrives.
	/// </summary>
	public static long totalSize = 0;
	public static long curDownloadSize = 0;
	public static string filesNum;
	
	private double totalSize_;
	private double curDownloadSize_;
	
	public void GetString(string str)
	{
		DebugScript.debug("Scan QRCode Back");
		AlbumCardsCtrl.s_Code = str;							//android反馈二维码数据获取
		GameObject.Find("PublicManage").GetComponent<AlbumCardsCtrl>().ScanQRCodeBack();//传值后的相册列表刷新方法执行
	}

	public void GoBack(string str){
		DebugScript.debug("Download Back Result: " + str);		//android返回收到反馈后流程
		ResetBack();											//android数据反馈初始化
		GameObject.Find("PublicManage").GetComponent<AlbumCardsCtrl>().DownloatBack(str);//android返回的结果处理
	}
	
	public void SetFilesNum(string str){
		filesNum = str;
	}
	
	private void ResetBack() {
		SetFilesTotalSize("0");
		SetDownloadSize("0");
	}
	
	/// <summary>
	/// The string is parsed as a double and then converted to long, which rounds to the nearest
	/// whole number; for example "12.7" becomes 13.
	/// </summary>
	private void SetFilesTotalSize(string size){
		totalSize_ = Convert.ToDouble(size);
		totalSize = Convert.ToInt64(totalSize_);
	}
	
	private void SetDownloadSize(string size){
		curDownloadSize_ = Convert.ToDouble(size);
		curDownloadSize = Convert.ToInt64(curDownloadSize_);
	}

    public void SendIoskey(string str) {
        UnityCallAndroid.keys = str;
    }
}
