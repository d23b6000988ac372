/*
 * When the object starts, calls com.mob.ShareREC.editLastingRecording with a fixed message, a hash
 * holding a score of 10000, and null.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 打开最近一次录制的视频
/// </summary>
public class MyVideos : MonoBehaviour
{
    void Start()
    {
        ShowVideoList();
    }

    /// <summary>
    /// 重新获取
    /// </summary>
    private void ShowVideoList()
    {
        Hashtable hash = new Hashtable();
        hash["score"] = "10000";

        com.mob.ShareREC.editLastingRecording("我在XX游戏中跑了XX米赶紧来吧", hash, null);
    }
}
