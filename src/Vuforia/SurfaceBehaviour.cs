using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the SurfaceAbstractBehaviour for Unity integration
    /// </summary>
    public class SurfaceBehaviour : SurfaceAbstractBehaviour
    {
    }
}
