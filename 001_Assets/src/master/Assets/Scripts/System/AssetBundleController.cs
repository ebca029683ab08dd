/*
 * Runs the loading screen that fetches the game's asset bundles. At Start, Init finds the loading
 * UI, subscribes ErrorMessage to the manager's error actions and starts two coroutines. One is the
 * XML-driven bundle download in AssetBundleManager. The other is CalculateProgress, which eases
 * the loading bar toward the manager's progress value and cycles status phrases. On an error, the
 * progress coroutine is stopped, the bar is reset and a retry box is shown whose OK calls
 * DownloadAssetBundle again. Once progress reaches 100, MainMenu is loaded asynchronously and held
 * until both lens flares read zero brightness, followed by a 1.5 second wait. Releasing C clears
 * the bundle cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AssetBundleController : MonoBehaviour {

	public string url;
	public int version;

	private AsyncOperation operation;
	private GameObject loadingBar;
	private Text loadingText;
	private LensFlare flareTop;
	private LensFlare flareBottom;

	private float loadingBarInitialX;
	private float loadingPhraseInterval;

	private string[] loadingPhrase = new string[]{"Building stadiums", "Cleaning up locker room", "Packing up equipments", "Changing clothes",
															"Checking out rackets", "Styling hairstyle", "Choosing shoes", "Warming up",
															"Testing out shuttlecocks", "Getting comfortable"};

	// Use this for initialization
	void Start () {
		Init ();
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.C)) {
			AssetBundleManager.CleanCache ();
		}
	}

	void Init() {
		// With ten phrases this is 10, so the phrase advances each time the shown percentage
		// passes another 10 (10, 20, 30 and so on).
		loadingPhraseInterval = (float) loadingPhrase.Length;

		loadingBar = GameObject.Find ("LoadingBar");
		loadingText = GameObject.Find ("LoadingText").GetComponent <Text> ();
		flareTop = GameObject.Find ("FlareTop").GetComponent <LensFlare> ();
		flareBottom = GameObject.Find ("FlareBottom").GetComponent <LensFlare> ();
		loadingBarInitialX = loadingBar.transform.position.x;

		// Subscribed once from Init, so a download error and a manifest error both lead to the
		// same retry box.
		AssetBundleManager.OnErrorDownload += ErrorMessage;
		AssetBundleManager.OnXMLErrorDownload += ErrorMessage;

		DownloadAssetBundle ();
	}

	void DownloadAssetBundle() {
		AlertMessageController.Instance.DestroyMessageBox (true);

		// This coroutine is started by name so that ErrorMessage can stop it by name. The download
		// coroutine is started from an IEnumerator and is not stopped there.
		StartCoroutine ("CalculateProgress");
		StartCoroutine (AssetBundleManager.DownloadAssetBundle (url, version, DownloadAssetBundleType.XML, ProgressType.MULTIPLE));
	}

	void ErrorMessage() {
		StopCoroutine ("CalculateProgress");

		Debug.Log ("Error Message");

		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, "Could not connect to server. Please press OK to retry.", "OK", string.Empty, DownloadAssetBundle, null,
															  true);

		// Puts the bar back at its starting x so that a retry animates from zero again.
		loadingBar.transform.position = new Vector3 (loadingBarInitialX, loadingBar.transform.position.y, loadingBar.transform.position.z);
		loadingText.text = "Downloading..0%";
	}

	IEnumerator CalculateProgress() {

		float loadingPhraseNextTarget = loadingPhraseInterval;
		int loadingPhraseSequence = 0;

		float percentage = 0F;
		bool doneFlare = false;
		bool doneLoading = false;

		float loadingBarMaxLength = loadingBar.GetComponent <RectTransform> ().rect.width;
	
		// The loop keeps going until the manager reports 100 and the bar has also reached its
		// clamp point, so the bar finishes its animation before the scene load starts.
		while (AssetBundleManager.GetDownloadProgress () < 100F || !doneLoading) {

			float downloadProgress = AssetBundleManager.GetDownloadProgress ();
			float startPoint = loadingBar.transform.position.x;
			// Maps progress to a target x. For example, with a width of 400, a start x of -200 and
			// progress at 50, the target is 400 * 0.5 - 200 = 0.
			float endPoint = loadingBarMaxLength * (downloadProgress / 100F) + loadingBarInitialX;

			Debug.Log (downloadProgress);

			while (startPoint < endPoint) {

				// Half the bar width is treated as the final x. Reaching it caps the target and
				// marks loading as done.
				if ( endPoint >= loadingBarMaxLength*0.5F) {
					endPoint = loadingBarMaxLength*0.5F;
					doneLoading = true;
				}

				// Shown percentage derived from the bar position. With a width of 400, x = 0 gives
				// 50% and x = 200 gives 100%.
				percentage = ((startPoint + loadingBarMaxLength*0.5F)/loadingBarMaxLength) * 100.0F;

				loadingText.text = loadingPhrase[loadingPhraseSequence] + "..." + Mathf.Floor (percentage) + "%";
				// A Lerp factor of 0.05 moves the bar 5% of the remaining distance each frame.
				// That never quite arrives, hence the snap once it is within 1 unit.
				loadingBar.transform.position = Vector3.Lerp (new Vector3(startPoint, loadingBar.transform.position.y, loadingBar.transform.position.z),
				                                              new Vector3(endPoint, loadingBar.transform.position.y, loadingBar.transform.position.z),
				                                              0.05F);

				if (loadingBar.transform.position.x > endPoint - 1F) {
					loadingBar.transform.position = new Vector3 (endPoint, loadingBar.transform.position.y, loadingBar.transform.position.z);
					break;
				}

				startPoint = loadingBar.transform.position.x;
				yield return null;
			}

			// Advances to the next phrase and raises the next threshold, wrapping back to the
			// first phrase after the last one.
			if (percentage >= loadingPhraseNextTarget) {
				if (loadingPhraseSequence < loadingPhrase.Length) {
					loadingText.text = loadingPhrase[loadingPhraseSequence] + "..." + Mathf.Floor (percentage) + "%";
					loadingPhraseSequence++;
					loadingPhraseNextTarget += loadingPhraseInterval;
				}

				if (loadingPhraseSequence == loadingPhrase.Length) {
					loadingPhraseSequence = 0;
				}
			}

			yield return null;
		}

		// Continues only on exactly 100, which the manager sets once every file has completed.
		if (AssetBundleManager.GetDownloadProgress () == 100F) {

			loadingText.text = loadingPhrase [loadingPhrase.Length - 1] + "...100%";

			operation = Application.LoadLevelAsync ("MainMenu");
			// Holds the loaded scene back from activating until the flare wait and the pause below
			// are over.
			operation.allowSceneActivation = false;

			loadingBar.transform.position = new Vector3 (loadingBarMaxLength*0.5F, loadingBar.transform.position.y, loadingBar.transform.position.z);

			// Polls every 0.1 seconds. The flares are hidden and the loop ends only when both
			// report a brightness of exactly 0.
			while (!doneFlare) {
				
				//animateFlare
				if (flareBottom.brightness == 0F && flareTop.brightness == 0F) {
					doneFlare = true;

					flareBottom.gameObject.SetActive (false);
					flareTop.gameObject.SetActive (false);
				}
				
				yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (0.1F));
			}

			yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (1.5F));

			operation.allowSceneActivation = true;
			yield return operation;
		}
	}
}
