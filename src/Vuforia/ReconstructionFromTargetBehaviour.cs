using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the ReconstructionFromTargetAbstractBehaviour for Unity integration
    /// </summary>
    public class ReconstructionFromTargetBehaviour : ReconstructionFromTargetAbstractBehaviour
    {
    }
}
