/*
 * Shows or hides a tracked target's content. Start registers the handler with the
 * TrackableBehaviour on the same object. Each later status change enables or disables every
 * Renderer, Collider and WireframeBehaviour beneath the object, inactive ones included, and logs
 * the target name.
 */
using UnityEngine;

namespace Vuforia
{
	public class WireframeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
	{

		#region PRIVATE_MEMBER_VARIABLES
		
		private TrackableBehaviour mTrackableBehaviour;
		
		#endregion // PRIVATE_MEMBER_VARIABLES
	
		#region UNTIY_MONOBEHAVIOUR_METHODS
		
		void Start()
		{
			// Without a TrackableBehaviour on this object the handler is never registered, and the
			// children keep whatever state they have.
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			if (mTrackableBehaviour) {
				mTrackableBehaviour.RegisterTrackableEventHandler (this);
			}
		}

		#endregion // UNTIY_MONOBEHAVIOUR_METHODS
		public void OnTrackableStateChanged (
			TrackableBehaviour.Status previousStatus,
			TrackableBehaviour.Status newStatus)
		{
			// DETECTED and TRACKED count as found; any other status hides the children.
			if (newStatus == TrackableBehaviour.Status.DETECTED ||
			    newStatus == TrackableBehaviour.Status.TRACKED) {

				OnTrackingFound ();
			} else {
				OnTrackingLost ();
			}
		}
		#region PRIVATE_METHODS
		
		
		private void OnTrackingFound()
		{
			// Passing true includes components on inactive child objects.
			Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
			Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
			WireframeBehaviour[] wireframeBehaviourComponents = GetComponentsInChildren<WireframeBehaviour>(true);
			
			// Enable rendering:
			foreach (Renderer component in rendererComponents) {
				component.enabled = true;
			}

			// Enable colliders:
			foreach (Collider component in colliderComponents) {
				component.enabled = true;
			}

			// Enable wireframe behaviours:
			foreach (WireframeBehaviour component in wireframeBehaviourComponents) {
				component.enabled = true;
			}
			
			Debug.Log ("Trackable " + mTrackableBehaviour.TrackableName + " found");
		}

		private void OnTrackingLost()
		{
			Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
			Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
			WireframeBehaviour[] wireframeBehaviourComponents = GetComponentsInChildren<WireframeBehaviour>(true);
			
			// Disable rendering:
			foreach (Renderer component in rendererComponents) {
				component.enabled = false;
			}
			
			// Disable colliders:
			foreach (Collider component in colliderComponents) {
				component.enabled = false;
			}
			
			// Disable wireframe behaviour:
			foreach (WireframeBehaviour component in wireframeBehaviourComponents) {
				component.enabled = false;
			}
		
			Debug.Log ("Trackable " + mTrackableBehaviour.TrackableName + " lost");
		}
		#endregion // PRIVATE_METHODS
	}
}
