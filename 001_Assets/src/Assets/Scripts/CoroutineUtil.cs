using UnityEngine;
using System.Collections;

public static class CoroutineUtil
{
	// Waits the given seconds of real time, whatever the time scale.
	public static IEnumerator WaitForRealSeconds(float _time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + _time)
		{
			yield return null;
		}
	}
}
