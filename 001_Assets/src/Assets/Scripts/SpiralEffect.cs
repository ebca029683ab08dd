using UnityEngine;

// The shuttlecock's trail: trail renderers on a child of the ball that spins around the flight
// direction while the trail is shown, drawing a spiral behind the shuttle.
public class SpiralEffect : MonoBehaviour
{
	public float spinSpeed = 720.0f;

	private TrailRenderer[] trails;
	private bool isTrailEnabled;

	void Awake()
	{
		trails = GetComponentsInChildren<TrailRenderer>(true);
		DisableTrail();
	}

	void Update()
	{
		if (isTrailEnabled)
		{
			transform.Rotate(new Vector3(0.0f, 0.0f, spinSpeed * Time.deltaTime), Space.Self);
		}
	}

	public void EnableTrail()
	{
		SetTrails(true);
	}

	public void DisableTrail()
	{
		SetTrails(false);
	}

	private void SetTrails(bool _enabled)
	{
		if (trails == null)
		{
			trails = GetComponentsInChildren<TrailRenderer>(true);
		}
		isTrailEnabled = _enabled;
		foreach (TrailRenderer trail in trails)
		{
			trail.enabled = _enabled;
		}
	}
}
