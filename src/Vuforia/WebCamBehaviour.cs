using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the WebCamAbstractBehaviour for Unity integration
    /// </summary>
    public class WebCamBehaviour : WebCamAbstractBehaviour
    {
    }
}
