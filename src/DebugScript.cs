/*
 * Passes a message straight on to Unity's Debug.Log.
 */
using UnityEngine;

/// <summary>
/// 调试信息输出
/// </summary>
public class DebugScript
{
    public static void debug(string message)
    {
        Debug.Log(message);
    }
}
