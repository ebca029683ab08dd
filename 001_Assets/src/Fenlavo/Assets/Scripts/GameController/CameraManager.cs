using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// The match's cameras: the game camera behind the player follows the player across the court and
// keeps the shuttle in view; after each rally a close-up camera shows the player, then the logo
// transition brings the game camera back. Slow motion and supershots "burst" the game camera's vignette.
public class CameraManager : MonoBehaviour
{
	public static CameraManager instance;

	// Fired when the logo transition after a close-up has finished.
	public Action OnLogoTransitionComplete;

	// The logo wipe shown between the close-up and the next rally.
	public GameObject logoTransition;

	private const float followShare = 0.5f;
	private const float followSpeed = 4.0f;
	private const float ballLookShare = 0.35f;
	private const float closeUpTime = 1.5f;
	private const float logoTransitionTime = 0.5f;
	private const float courtReach = 50.0f;

	private Camera gameCamera;
	private Camera closeUpCamera;
	private InputController input;
	private Vignetting vignetting;
	private float vignetteRestIntensity;
	private readonly List<int> activeBursts = new List<int>();

	private GameObject target;
	private GameObject ballTarget;
	private GameObject closeUpPlayer;
	private GameObject closeUpOpponent;
	private Vector3 cameraRestPosition;

	void Awake()
	{
		instance = this;

		GameObject gameCameraObject = GameObject.Find("GameCamera");
		if (gameCameraObject != null)
		{
			gameCamera = gameCameraObject.GetComponent<Camera>();
			vignetting = gameCameraObject.GetComponent<Vignetting>();
			cameraRestPosition = gameCameraObject.transform.position;
		}
		if (vignetting != null)
		{
			vignetteRestIntensity = vignetting.intensity;
		}

		GameObject closeUpObject = GameObject.Find("CloseUpCamera");
		if (closeUpObject != null)
		{
			closeUpCamera = closeUpObject.GetComponent<Camera>();
			closeUpCamera.enabled = false;
		}
		if (logoTransition != null)
		{
			logoTransition.SetActive(false);
		}
		input = FindObjectOfType<InputController>();
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	// Behind the player: follow the player's side-to-side moves, look between the court and the shuttle.
	void LateUpdate()
	{
		// The player's input reads the screen through the game camera (Camera.main): while it is on, so is the game camera.
		if (gameCamera != null && !gameCamera.enabled && input != null && input.GetIsPlayerInputEnabled())
		{
			gameCamera.enabled = true;
		}
		if (gameCamera == null || target == null)
		{
			return;
		}
		Transform cameraTransform = gameCamera.transform;
		Vector3 wanted = cameraRestPosition;
		wanted.x += target.transform.position.x * followShare;
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, wanted, Mathf.Clamp01(followSpeed * Time.deltaTime));

		Vector3 lookAt = new Vector3(target.transform.position.x * followShare, 1.0f, 0.0f);
		if (ballTarget != null && ballTarget.transform.position.magnitude < courtReach)
		{
			lookAt = Vector3.Lerp(lookAt, ballTarget.transform.position, ballLookShare);
		}
		cameraTransform.LookAt(lookAt);
	}

	public void SetTarget(GameObject _target)
	{
		target = _target;
	}

	public void SetBallTarget(GameObject _ball)
	{
		ballTarget = _ball;
	}

	public void SetupCloseUpCamera(GameObject _player, GameObject _opponent)
	{
		closeUpPlayer = _player;
		closeUpOpponent = _opponent;
	}

	// The close-up of the player after a rally, then the logo transition back to the game camera.
	public IEnumerator PlayCloseUpCam(Action _onComplete)
	{
		GameObject focus = closeUpPlayer != null ? closeUpPlayer : closeUpOpponent;
		if (closeUpCamera != null && focus != null)
		{
			Transform focusTransform = focus.transform;
			closeUpCamera.transform.position = focusTransform.position + focusTransform.forward * 2.5f + Vector3.up * 1.6f;
			closeUpCamera.transform.LookAt(focusTransform.position + Vector3.up * 1.4f);
			closeUpCamera.enabled = true;
			if (gameCamera != null)
			{
				gameCamera.enabled = false;
			}
		}

		yield return new WaitForSeconds(closeUpTime);

		// The wipe runs on while the caller sets up the next rally; its end starts that rally.
		StartCoroutine(LogoTransition(_onComplete));
	}

	private IEnumerator LogoTransition(Action _onComplete)
	{
		if (logoTransition != null)
		{
			logoTransition.SetActive(true);
		}
		// Back to the game camera under the wipe: the next rally may already read the player's input.
		if (closeUpCamera != null)
		{
			closeUpCamera.enabled = false;
		}
		if (gameCamera != null)
		{
			gameCamera.enabled = true;
		}
		yield return new WaitForSeconds(logoTransitionTime);
		if (logoTransition != null)
		{
			logoTransition.SetActive(false);
		}

		if (OnLogoTransitionComplete != null)
		{
			OnLogoTransitionComplete();
		}
		if (_onComplete != null)
		{
			_onComplete();
		}
	}

	public void EnableGameCamera(bool _control)
	{
		if (gameCamera != null)
		{
			gameCamera.enabled = _control;
		}
	}

	// 1: slow motion, 2: supershot; the stronger burst shows while both are on.
	public void OnBurst(int _level)
	{
		if (!activeBursts.Contains(_level))
		{
			activeBursts.Add(_level);
		}
		ShowBurst();
	}

	public void OffBurst(int _level)
	{
		activeBursts.Remove(_level);
		ShowBurst();
	}

	private void ShowBurst()
	{
		if (vignetting == null)
		{
			return;
		}
		int strongest = 0;
		foreach (int level in activeBursts)
		{
			strongest = Math.Max(strongest, level);
		}
		vignetting.intensity = strongest == 0 ? vignetteRestIntensity : vignetteRestIntensity + 2.5f * strongest;
	}
}
