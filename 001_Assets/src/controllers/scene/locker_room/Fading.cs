using UnityEngine;
using System.Collections;

// The black screen of a cinematic or fade camera. FadeInEffect darkens it to black, FadeOutEffect clears it
// (alpha: 1 = black, 0 = clear). On a cinematic camera (sceneLength > 0) it also marks the end of the
// cinematic: OnSceneFinished fires sceneLength seconds after the camera is enabled, where the cinematic's
// animation ends (its animation event calls SceneFinished).
public class Fading : MonoBehaviour
{
	public float fadeTime = 0.5f;
	public float sceneLength;
	public float alpha = 1f;

	public System.Action OnSceneFinished;

	private int fadeRun;

	void OnEnable()
	{
		if (sceneLength > 0f)
		{
			StopCoroutine("PlayScene");
			StartCoroutine("PlayScene");
		}
	}

	void OnDisable()
	{
		StopCoroutine("PlayScene");
	}

	IEnumerator PlayScene()
	{
		yield return new WaitForSeconds(sceneLength);
		SceneFinished();
	}

	public void SceneFinished()
	{
		if (OnSceneFinished != null)
			OnSceneFinished();
	}

	public IEnumerator FadeInEffect()
	{
		return Fade(1f);
	}

	public IEnumerator FadeOutEffect()
	{
		return Fade(0f);
	}

	// A newer fade takes over from one still running.
	private IEnumerator Fade(float _target)
	{
		int run = ++fadeRun;
		while (alpha != _target)
		{
			if (run != fadeRun)
				yield break;
			float step = Time.deltaTime / fadeTime;
			alpha = System.Math.Abs(_target - alpha) <= step ? _target : alpha + System.Math.Sign(_target - alpha) * step;
			yield return null;
		}
	}
}
