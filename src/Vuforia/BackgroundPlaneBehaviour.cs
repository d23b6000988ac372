using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the BackgroundPlaneAbstractBehaviour
    /// </summary>
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {
    }
}
