/*
 * At Start, caches every CrowdAnimator under the scene object named Crowds, then switches their
 * cheer state all together. Releasing Left Shift starts the cheer and releasing Right Shift stops
 * it.
 */
using UnityEngine;

public class CrowdManager : MonoBehaviour {

	private CrowdAnimator[] crowdAnim;

	// Use this for initialization
	void Start () {
		SetupCrowd ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.LeftShift)) {
			PlayCrowdAnimation();
		}

		if (Input.GetKeyUp (KeyCode.RightShift)) {
			StopCrowdAnimation();
		}
	}

	public void SetupCrowd() {
		// Only crowd members under Crowds at this call are reached. The Find must succeed, or the
		// GetComponentsInChildren call on null throws.
		crowdAnim = GameObject.Find ("Crowds").GetComponentsInChildren <CrowdAnimator> ();
	}

	public void PlayCrowdAnimation() {
		foreach(CrowdAnimator a in crowdAnim) {
			a.PlayCheerAnimation();
		}
	}

	public void StopCrowdAnimation() {
		foreach(CrowdAnimator a in crowdAnim) {
			a.StopCheerAnimation();
		}
	}
}
