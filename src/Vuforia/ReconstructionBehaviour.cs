using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the ReconstructionAbstractBehaviour for Unity integration
    /// </summary>
    public class ReconstructionBehaviour : ReconstructionAbstractBehaviour
    {
    }
}
