using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the SmartTerrainTrackerAbstractBehaviour for Unity integration
    /// </summary>
    public class SmartTerrainTrackerBehaviour : SmartTerrainTrackerAbstractBehaviour
    {
    }
}
