/*
 * When the tracker is enabled, removes this word object's own MeshRenderer. It also destroys a
 * child named "Text" if one exists.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Removes the editor-only word rendering when Vuforia is enabled
    /// </summary>
    public class TurnOffWordBehaviour : MonoBehaviour
    {
        #region UNITY_MONOBEHAVIOUR_METHODS

        void Awake()
        {
            if (QCARRuntimeUtilities.IsQCAREnabled())
            {
                // Only the renderer is destroyed here. The MeshFilter on this object is left in
                // place.
                MeshRenderer rendererComponent = GetComponent<MeshRenderer>();
                Destroy(rendererComponent);

                //remove mesh for the whole word, and only keep the meshes for the individual letters
                Transform wordMesh = transform.FindChild("Text");
                // The child is optional. If it is missing, nothing more is destroyed, and the
                // other children are left as they are.
                if (wordMesh != null)
                {
                    Destroy(wordMesh.gameObject);
                }
            }
        }

        #endregion
    }
}
