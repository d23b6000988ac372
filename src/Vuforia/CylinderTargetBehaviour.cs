using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the CylinderTargetAbstractBehaviour
    /// </summary>
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {
    }
}
