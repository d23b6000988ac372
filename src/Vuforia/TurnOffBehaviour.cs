/*
 * When the tracker is enabled, removes this object's mesh renderer and mesh filter on Awake, so
 * the object is never drawn at runtime.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the TurnOffAbstractBehaviour for Unity integration
    /// </summary>
    public class TurnOffBehaviour : TurnOffAbstractBehaviour
    {
        #region UNITY_MONOBEHAVIOUR_METHODS

        void Awake()
        {
            if (QCARRuntimeUtilities.IsQCAREnabled())
            {
                // Removal happens in Awake, before the object's first rendered frame.
                MeshRenderer rendererComponent = GetComponent<MeshRenderer>();
                Destroy(rendererComponent);

                MeshFilter meshFilterComponent = GetComponent<MeshFilter>();
                Destroy(meshFilterComponent);
            }
        }

        #endregion
    }
}
