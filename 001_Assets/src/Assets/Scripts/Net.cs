using UnityEngine;
using System.Collections;

// The net across the court: the ball measures its flight from it (the top of its collider is the
// net's height) and, when the ball runs into it, the net's mesh sways back from the hit point.
public class Net : MonoBehaviour
{
	// The net's visible mesh, moved by the hit animation (the collider stays where it is).
	public Transform netMesh;

	private const float swayDepth = 0.15f;
	private const float swayTime = 0.6f;
	private const float swayCycles = 3.0f;

	private float netHeight;
	private Vector3 meshRestPosition;
	private bool isInitialized;

	public void Initialize()
	{
		netHeight = collider.bounds.max.y;
		if (netMesh != null)
		{
			meshRestPosition = netMesh.localPosition;
		}
		isInitialized = true;
	}

	// The height of the net's top edge.
	public float GetNetHeight()
	{
		if (!isInitialized)
		{
			Initialize();
		}
		return netHeight;
	}

	// The net gives way where the ball struck it, swinging back and forth a few times.
	public void RunHitNetAnimation(Vector3 _hitPoint)
	{
		if (netMesh == null)
		{
			return;
		}
		if (!isInitialized)
		{
			Initialize();
		}
		StopCoroutine("Sway");
		StartCoroutine("Sway", _hitPoint);
	}

	private IEnumerator Sway(Vector3 _hitPoint)
	{
		// The ball pushes the net away from the side it came from.
		float direction = _hitPoint.z >= transform.position.z ? -1.0f : 1.0f;
		float elapsed = 0.0f;
		while (elapsed < swayTime)
		{
			elapsed += Time.deltaTime;
			float progress = Mathf.Clamp01(elapsed / swayTime);
			float offset = swayDepth * (1.0f - progress) * Mathf.Sin(progress * swayCycles * 2.0f * Mathf.PI);
			netMesh.localPosition = meshRestPosition + new Vector3(0.0f, 0.0f, offset * direction);
			yield return null;
		}
		netMesh.localPosition = meshRestPosition;
	}
}
