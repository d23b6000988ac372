using UnityEngine;




namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the KeepAliveAbstractBehaviour
    /// </summary>
    [RequireComponent(typeof(QCARBehaviour))]
    public class KeepAliveBehaviour : KeepAliveAbstractBehaviour
    {
    }
}
