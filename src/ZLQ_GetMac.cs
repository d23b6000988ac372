/*
 * Calls the Java method Show, with no arguments, on Unity's current Android activity.
 */
using UnityEngine;

/// <summary>
/// 调用手机的二维码扫描
/// </summary>
public class ZLQ_GetMac
{
    public static void Scane()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject cl = jo.GetStatic<AndroidJavaObject>("currentActivity");
        cl.Call("Show");
    }
}
