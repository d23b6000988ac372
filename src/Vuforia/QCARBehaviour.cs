/*
 * Before the base behaviour starts, chooses the platform player and hands it to the base class. It
 * then adds the component whose Awake installs the component factory.
 */
using UnityEngine;



namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the QCARAbstractBehaviour for Unity integration
    /// </summary>
    public class QCARBehaviour : QCARAbstractBehaviour
    {
        #region UNITY_MONOBEHAVIOUR_METHODS

        protected void Awake()
        {
            // Determine and instantiate the correct IUnityPlayer type
            IUnityPlayer unityPlayer = new NullUnityPlayer();

            // Android is checked first, then iOS, then play mode. If none of them matches, the
            // null player set above is kept.
            if (Application.platform == RuntimePlatform.Android)
            {
                unityPlayer = new AndroidUnityPlayer();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                unityPlayer = new IOSUnityPlayer();
            }
            else if (QCARRuntimeUtilities.IsPlayMode())
            {
                unityPlayer = new PlayModeUnityPlayer();
            }

            base.SetUnityPlayerImplementation(unityPlayer);
            // This is added only after the player is set, so the factory starter's Awake runs on
            // an object whose base behaviour is already configured.
            gameObject.AddComponent<ComponentFactoryStarterBehaviour>();
        }

        #endregion // UNITY_MONOBEHAVIOUR_METHODS
    }
}
