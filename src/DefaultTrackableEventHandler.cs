/*
 * Shows or hides a target's attached content as the tracker reports it found or lost, and tells
 * the scene's manager each time. Start finds the manager and registers this component with the
 * TrackableBehaviour on the same object. Each status change is then sorted into found or lost.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	#region PRIVATE_MEMBER_VARIABLES

	private TrackableBehaviour mTrackableBehaviour;
	private ARGlobleManager ArGlobleManager;
	/// <summary>
	/// Stays empty until the first found event, so a lost event that comes before it passes an
	/// empty name to the manager.
	/// </summary>
	string SignName = string.Empty;

	#endregion // PRIVATE_MEMBER_VARIABLES


	#region UNTIY_MONOBEHAVIOUR_METHODS

	void Start()
	{
		// GameObject.Find returns null when no object has that name, and the GetComponent call on
		// it then throws, so that object must exist before this Start runs.
		ArGlobleManager = GameObject.Find(ARGlobleManager.MainManager).GetComponent<ARGlobleManager>();
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		// Without a TrackableBehaviour nothing registers, and no status callbacks ever arrive.
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	public void OnTrackableStateChanged(
									TrackableBehaviour.Status previousStatus,
									TrackableBehaviour.Status newStatus)
	{
		// Any of these three statuses counts as visible. Every other status, such as NOT_FOUND,
		// takes the lost path.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
	}

	#endregion // UNTIY_MONOBEHAVIOUR_METHODS

	#region PRIVATE_METHODS


	void OnTrackingFound()
	{
		// Kept in a field so that OnTrackingLost reports the same name that was found.
		SignName = mTrackableBehaviour.TrackableName;
		ArGlobleManager.OnTrackingFound(SignName, this.gameObject);

		// Passing true also collects components on inactive children.
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

		// Enable rendering:
		foreach (Renderer component in rendererComponents)
		{
			component.enabled = true;
		}

		// Enable colliders:
		foreach (Collider component in colliderComponents)
		{
			component.enabled = true;
		}
	}


	void OnTrackingLost()
	{
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

		
		// Disable rendering:
		foreach (Renderer component in rendererComponents)
		{
			component.enabled = false;
		}

		// Disable colliders:
		foreach (Collider component in colliderComponents)
		{
			component.enabled = false;
		}

		// The manager is told after the content is hidden, while on found it is told before the
		// content is enabled.
		ArGlobleManager.OnTrackingLost(SignName, this.gameObject);
	}

	#endregion // PRIVATE_METHODS
}
