/*
 * When the tracker is enabled at start, every material slot on this object's renderer is swapped
 * for maskMaterial. The swap is made on the shared materials.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the MaskOutAbstractBehaviour for Unity integration
    /// </summary>
    public class MaskOutBehaviour : MaskOutAbstractBehaviour
    {
        #region UNITY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            if (QCARRuntimeUtilities.IsQCAREnabled())
            {
                Renderer rendererComponent = GetComponent<Renderer>();

                // material is replaced with sharedMaterials.
                int numOfSharedMaterials = rendererComponent.sharedMaterials.Length;
                // With one slot, only sharedMaterial is set. With three slots, the else branch
                // builds the array [mask, mask, mask], so the slot count stays the same.
                if(numOfSharedMaterials==1) { 
                    rendererComponent.sharedMaterial = maskMaterial;
                }else {
                    Material[] newSharedMaterials = new Material[numOfSharedMaterials];
                    for(int i=0; i<numOfSharedMaterials; i++) {
                        newSharedMaterials[i] = maskMaterial;
                    }
                    rendererComponent.sharedMaterials = newSharedMaterials;
                }
            }
        }

        #endregion
    }
}
