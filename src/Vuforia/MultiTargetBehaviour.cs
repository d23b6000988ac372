using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the MultiTargetAbstractBehaviour for Unity integration
    /// </summary>
    public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
    {
    }
}
