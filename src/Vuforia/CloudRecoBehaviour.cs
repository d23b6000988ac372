using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the CloudRecoAbstractBehaviour for Unity integration
    /// </summary>
    public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
    {
    }
}
