using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the VirtualButtonAbstractBehaviour for Unity integration
    /// </summary>
    public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
    {
    }
}
