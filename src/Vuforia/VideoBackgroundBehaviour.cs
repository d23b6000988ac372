using UnityEngine;



namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the VideoBackgroundAbstractBehaviour for Unity integration
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class VideoBackgroundBehaviour : VideoBackgroundAbstractBehaviour
    {
    }
}
