using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the ImageTargetAbstractBehaviour for Unity integration
    /// </summary>
    public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
    {

    }
}
