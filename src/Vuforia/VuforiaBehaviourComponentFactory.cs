using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Makes the concrete Vuforia behaviours of this project for the library.
    /// </summary>
    public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory
    {
        public ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<ImageTargetBehaviour>();
        }
    }
}
