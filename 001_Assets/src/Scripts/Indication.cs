using UnityEngine;
using System.Collections;

// An on-screen hint (the smash and supershot guides): shows itself and slides its finger along the
// swipe to make, over and over in real time (the guides appear during slow motion), until stopped.
public class Indication : MonoBehaviour
{
	// The finger image that slides along the swipe.
	public RectTransform finger;

	private Vector3 fingerRestPosition;
	private bool hasRestPosition;

	// _swipe: the finger's slide; _slideTime: how long one slide takes; _pauseTime: the rest between slides.
	public void StartGuide(Vector3 _swipe, float _slideTime, float _pauseTime)
	{
		StopAllCoroutines();
		ResetFinger();
		gameObject.SetActive(true);
		StartCoroutine(Guide(_swipe, _slideTime, _pauseTime));
	}

	public void StopGuide()
	{
		StopAllCoroutines();
		ResetFinger();
		gameObject.SetActive(false);
	}

	public void HideGuide()
	{
		gameObject.SetActive(false);
	}

	private IEnumerator Guide(Vector3 _swipe, float _slideTime, float _pauseTime)
	{
		while (true)
		{
			float elapsed = 0.0f;
			while (elapsed < _slideTime)
			{
				elapsed += Time.unscaledDeltaTime;
				if (finger != null)
				{
					finger.localPosition = fingerRestPosition + _swipe * Mathf.Clamp01(elapsed / _slideTime);
				}
				yield return null;
			}
			float paused = 0.0f;
			while (paused < _pauseTime)
			{
				paused += Time.unscaledDeltaTime;
				yield return null;
			}
			ResetFinger();
		}
	}

	private void ResetFinger()
	{
		if (finger == null)
		{
			return;
		}
		if (!hasRestPosition)
		{
			fingerRestPosition = finger.localPosition;
			hasRestPosition = true;
		}
		finger.localPosition = fingerRestPosition;
	}
}
