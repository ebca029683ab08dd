/*
 * Fades a CanvasGroup found on the object named "screenFader" between maxAlpha and minAlpha using
 * LeanTween value tweens. On Awake, when isSceneStarting is set, it snaps the group to opaque and
 * fades it to clear. FadeToBlack runs the reverse tween and passes the caller's callback to
 * LeanTween's completion.
 */
using UnityEngine;


public class ScreenFaderManager : MonoBehaviour {

	public float minAlpha;
	public float maxAlpha			= 1f;
	public float fadeOutSpeed		= 3f;
	public float fadeInSpeed		= 1.5f;

	public bool isSceneStarting		= true;
	public CanvasGroup buttonPlane;

	void Awake () {
		buttonPlane						= GameObject.Find("screenFader").GetComponent<CanvasGroup>();

		if(isSceneStarting){
			buttonPlane.alpha			= maxAlpha;
			FadeToClear();
		}
	}
	
	void Update () {
	
	}

	void FadeToClear(){
		LeanTween.value (gameObject, FadeAlpha, maxAlpha, minAlpha, fadeOutSpeed).setOnComplete(OnFadeToClearComplete);
	}

	public void FadeToBlack(System.Action _callback = null){
		LeanTween.value (gameObject, FadeAlpha, minAlpha, maxAlpha, fadeInSpeed).setOnComplete(_callback);
	}

	void OnFadeToClearComplete(){
		if(buttonPlane.alpha <= 0.5f)
		{
			isSceneStarting						= false;
		}
	}

	void FadeAlpha(float _alpha){
		buttonPlane.alpha							= _alpha;
	}
}
