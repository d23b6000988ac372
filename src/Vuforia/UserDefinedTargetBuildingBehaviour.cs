using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the UserDefinedTargetBuildingAbstractBehaviour for Unity integration
    /// </summary>
    public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
    {
    }
}
