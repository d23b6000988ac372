using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the PropAbstractBehaviour for Unity integration
    /// </summary>
    public class PropBehaviour : PropAbstractBehaviour
    {
    }
}
