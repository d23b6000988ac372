/*
 * Static bridge from Unity to Android Java code. Most calls take the current activity from
 * UnityPlayer and invoke a named method on it, while getKey and CopyPicToDCIM call static methods
 * on a native utils class. ShareTuwen and ShareImage stay in Unity, opening the share panel and
 * handing it the content. Each call builds new Java wrappers, so these methods need an Android
 * player.
 */
using UnityEngine;
using System.Collections;
using System;

public class UnityCallAndroid:MonoBehaviour
{
	public static string keys = string.Empty;



	//调用java 的方法，参数直接填入
	public static void CancelDownload()
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject cl = jo.GetStatic<AndroidJavaObject>("currentActivity");
		// The method is looked up by name at run time, so CancelDownLoad must match the Java
		// spelling exactly.
		cl.Call("CancelDownLoad");
	}
	
	
	public static string getKey()
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.lanbevan.Tools.NativeUtils");
		// Returns whatever string Java gives on each call. The keys field is not set here.
		return jo.CallStatic<string>("GetTheKey");
	}
	
	public static void QRCode()
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject cl = jo.GetStatic<AndroidJavaObject>("currentActivity");
		cl.Call("Show");
	}


	// 参数：传递的 hashtable，回调对象名


	public static void ShareTuwen( Hashtable content,string callbackObjectName )
	{
		// PopMessageBox does nothing if the panel is already out, but the content is still
		// replaced, so a second request before a tap overwrites the first.
		ShareToMutilPlatform.Instance.PopMessageBox(false);
		ShareToMutilPlatform.Instance.RequestMessage(content,false);
	}
	
	// 参数：传递的 hashtable，回调对象名
	public static void ShareImage( Hashtable content,string callbackObjectName )
	{
		ShareToMutilPlatform.Instance.PopMessageBox(false);
		// Passing true makes the panel's tap call ShareImage instead of ShareTuwen.
		ShareToMutilPlatform.Instance.RequestMessage(content,true);
	}

	//调用java 显示 loading
	public static void ShowLoading()
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject cl = jo.GetStatic<AndroidJavaObject>("currentActivity");
		cl.Call("ShowLoading");
	}
	
	//调用java 隐藏 loading
	public static void HideLoading()
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject cl = jo.GetStatic<AndroidJavaObject>("currentActivity");
		cl.Call("HideLoading");
	}
	// 调用安卓中的相应方法显示debug信息
	public static void ShowDebugMessage(string msg)
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject cl = jo.GetStatic<AndroidJavaObject>("currentActivity");
		cl.Call("ShowMessage", msg);
	}


	//保存图片到系统
	public static void SavePicIntoDCIM(string path)
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject cl = jo.GetStatic<AndroidJavaObject>("currentActivity");
		cl.Call("SavePic",path);
	}

	//保存图片到系统
	public static void CopyPicToDCIM(string path,string filename)
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.lanbevan.Tools.NativeUtils");
		jo.CallStatic("SavePicToDCIM",path,filename);
	}
	public static void InitOss(string[] p)
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject cl = jo.GetStatic<AndroidJavaObject>("currentActivity");
		// Wrapping the array in object[] sends it as one String[] argument. Passed bare, the
		// params array would spread its items as separate arguments.
		cl.Call("InitOss",new object[]{p});
	}

	public static void DownLoadList(string[] downLists)
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject cl = jo.GetStatic<AndroidJavaObject>("currentActivity");
		// Wrapped the same way, so the list arrives as one array.
		cl.Call("InitDownList",new object[]{downLists});
		AndroidJNI.DeleteLocalRef(System.IntPtr.Zero);
	}

	public static void BeginDownload()
	{
		AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject cl = jo.GetStatic<AndroidJavaObject>("currentActivity");
		cl.Call("BeginDownLoad");
	}
}
