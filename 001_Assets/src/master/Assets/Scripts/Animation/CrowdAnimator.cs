using UnityEngine;

public class CrowdAnimator : MonoBehaviour {

	private Animator anim;

	private bool playAnim;

	// Use this for initialization
	void Start () {
		anim = GetComponent <Animator> ();
		// Crowd animations play at triple speed.
		anim.speed = 3f;
	}
	
	// Update is called once per frame
	void Update () {
		// Applied every frame, so calls made before Start only set the flag and take effect once
		// the animator is fetched.
		anim.SetBool ("PlayAnim", playAnim);
	}

	public void PlayCheerAnimation() {
		playAnim = true;
	}

	public void StopCheerAnimation() {
		playAnim = false;
	}
}
