using UnityEngine;
using System;

// The swipe trail: a trail renderer that follows one finger in front of the UI camera, then
// stays until its trail has faded once the finger lifts, and removes itself.
public class MouseFollower : MonoBehaviour
{
	// How far in front of the UI camera the trail is drawn.
	public float distanceFromCamera = 10.0f;
	// How long the trail takes to fade after the finger lifts.
	public float fadeTime = 0.3f;

	public Action<MouseFollower> OnDestroyCallbackFunctions;

	private bool isFollowing = true;

	public void UpdatePosition(Camera _camera, Vector3 _screenPosition)
	{
		if (!isFollowing)
		{
			return;
		}
		transform.position = _camera.ScreenPointToRay(_screenPosition).GetPoint(distanceFromCamera);
	}

	public void StopUpdate()
	{
		if (!isFollowing)
		{
			return;
		}
		isFollowing = false;
		Destroy(gameObject, fadeTime);
	}

	void OnDestroy()
	{
		if (OnDestroyCallbackFunctions != null)
		{
			OnDestroyCallbackFunctions(this);
		}
	}
}
