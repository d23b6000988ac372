using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the MarkerAbstractBehaviour for Unity integration
    /// </summary>
    public class MarkerBehaviour : MarkerAbstractBehaviour
    {
    }
}
