using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the ObjectTargetAbstractBehaviour for Unity integration
    /// </summary>
    public class ObjectTargetBehaviour : ObjectTargetAbstractBehaviour
    {
    }
}
