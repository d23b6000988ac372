/*
 * An empty concrete subclass that lets the abstract behaviour be attached as a component.
 */
using UnityEngine;

namespace Vuforia
{
    public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
    {
    }
}
