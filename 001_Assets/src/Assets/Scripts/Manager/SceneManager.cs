/*
 * Loads scenes for the whole game through one persistent singleton whose state is held in static
 * fields. On first GetInstance it loads the SceneData asset from Resources and starts a visit
 * counter at zero for every scene name it lists. Each scene loaded afterwards, except the loading
 * and start scenes, increments its counter. LoadLevel records the target and current scene names,
 * then opens "LoadingScene" asynchronously, leaving the target for GetNextLevel. The _Fast
 * variants load the target directly. A separate pair of calls shows and removes an in-scene
 * loading overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour
{
		public static SceneManager instance = null;
		static bool isAudioStop;
		static SceneData sceneData;
		static bool isLoading;
		static bool isFirstTime;
		static bool isPremium;

		static string nextLevel;
		static string previousLevel;

		static Dictionary<string, int> sceneCount;

		public static SceneManager GetInstance ()
		{
				if (instance == null) {
						GameObject audioManager = new GameObject ("~SceneManager");

						sceneData = Resources.Load<SceneData> ("Data/Scene/SceneData");


						audioManager.AddComponent<SceneManager> ();

						instance = audioManager.GetComponent<SceneManager> ();

						sceneCount = new Dictionary<string, int> ();

						foreach (var database in sceneData.sceneDatabase) {
								sceneCount.Add (database.name, 0);
						}
				}

				return instance;
		}

		// Use this for initialization
		void Awake ()
		{
				DontDestroyOnLoad (this.gameObject);
		}

		#region Scene Management
		/// <summary>
		/// The name must be one of the SceneData names seeded in GetInstance; otherwise the indexer
		/// throws KeyNotFoundException.
		/// </summary>
		public void SetSceneCount (string _name)
		{
				sceneCount [_name]++;
		}

		public void SetAllSceneCount (Dictionary<string, int> _sceneCount)
		{
				sceneCount.Clear ();
				// Replaces the counters with a copy, so later edits to the caller's dictionary do
				// not affect them.
				sceneCount = new Dictionary<string, int> (_sceneCount);
		}

		public int GetSceneCount (string _name)
		{
				return sceneCount [_name];
		}

		public Dictionary<string, int> GetAllSceneCount ()
		{
				return sceneCount;
		}

		void OnLevelWasLoaded (int _level)
		{
				// Skips the intermediate loading scene and the start scene so only real
				// destinations are counted. Every other loaded scene must appear in SceneData, or
				// SetSceneCount throws.
				if (Application.loadedLevelName != "LoadingScene" && Application.loadedLevelName != "StartScene") {
						SetSceneCount (Application.loadedLevelName);
				}
		}
		#endregion

		#region PARENTS_LOADING
		/// <summary>
		/// The music player is forced off whatever the isLoading state. The isLoading guard blocks
		/// a second trip to "LoadingScene" until SetIsLoading(false) or FinishWaiting clears it.
		/// The audio flag is only stored for GetIsAudioStop; this path does not stop the music
		/// itself.
		/// </summary>
		void StartLoading (bool _stopAudio)
		{
				isAudioStop = _stopAudio;

				if (MusicPlayerManager.GetInstance () != null && MusicPlayerManager.GetInstance ().GetIsMusicPlayerOn ()) {
						StartCoroutine (MusicPlayerManager.GetInstance ().ForceOffMusicPlayer ());
				}

				if (!isLoading) {
						isLoading = true;
						Application.LoadLevelAsync ("LoadingScene");
				}
		}

		/// <summary>
		/// Skips the loading scene and the isLoading guard. It stops background music right away
		/// when asked.
		/// </summary>
		void StartLoading_Fast (bool _stopAudio)
		{
				isAudioStop = _stopAudio;

				if (MusicPlayerManager.GetInstance () != null && MusicPlayerManager.GetInstance ().GetIsMusicPlayerOn ()) {
						StartCoroutine (MusicPlayerManager.GetInstance ().ForceOffMusicPlayer ());
				}

				if (isAudioStop && MusicPlayerManager.GetInstance () != null) {
						MusicPlayerManager.GetInstance ().StopPlayBGM ();
				}

				Application.LoadLevelAsync (nextLevel);
		}

		public void SetIsLoading (bool _isLoading)
		{
				isLoading = _isLoading;
		}
		#endregion

		public bool GetIsLoading ()
		{
				return isLoading;
		}

		public string GetNextLevel ()
		{
				return nextLevel;
		}

		public string GetPreviousLevel ()
		{
				return previousLevel;
		}

		public bool GetIsAudioStop ()
		{
				return isAudioStop;
		}

		#region LOAD_LEVEL
		public void LoadLevel (int _sceneID)
		{
				LoadLevel (_sceneID, true);
		}

		public void LoadLevel (int _sceneID, bool _stopAudio)
		{
				nextLevel = GetSceneID (_sceneID);
				previousLevel = Application.loadedLevelName;

				StartLoading (_stopAudio);
		}

		public void LoadLevel_Fast (int _sceneID)
		{
				LoadLevel_Fast (_sceneID, true);
		}

		public void LoadLevel_Fast (int _sceneID, bool _stopAudio)
		{
				nextLevel = GetSceneID (_sceneID);
				previousLevel = Application.loadedLevelName;

				StartLoading_Fast (_stopAudio);
		}

		public void LoadLevel (string _sceneName)
		{
				LoadLevel (_sceneName, true);
		}

		public void LoadLevel (string _sceneName, bool _stopAudio)
		{
				nextLevel = _sceneName;
				previousLevel = Application.loadedLevelName;

				StartLoading (_stopAudio);
		}

		public void LoadLevel_Fast (string _sceneName)
		{
				LoadLevel_Fast (_sceneName, true);
		}

		public void LoadLevel_Fast (string _sceneName, bool _stopAudio)
		{
				nextLevel = _sceneName;
				previousLevel = Application.loadedLevelName;

				StartLoading_Fast (_stopAudio);
		}
		#endregion

		#region BACKTO
		public void BackToPrevious ()
		{
				BackToPrevious (false);
		}

		/// <summary>
		/// Swaps the two names. Example: after going from A to B, next becomes A and previous
		/// becomes B, so repeated calls alternate between two scenes. Defaults to keeping audio,
		/// unlike LoadLevel.
		/// </summary>
		public void BackToPrevious (bool _stopAudio)
		{
				nextLevel = previousLevel;
				previousLevel = Application.loadedLevelName;

				StartLoading (_stopAudio);
		}

		public void BackToMenu ()
		{
				BackToMenu (false);
		}

		public void BackToMenu (bool _stopAudio)
		{
				// Scene ID 0 in SceneData is treated as the menu.
				LoadLevel (0, _stopAudio);
		}
		#endregion

		#region IN_SCENE_LOADING
		/// <summary>
		/// Spawns the "Textures/Loading" prefab and sets isLoading only after half a second.
		/// </summary>
		public void InSceneLoadingStart ()
		{
				GameObject loadingPrefab = new GameObject ();

				loadingPrefab = (GameObject)Resources.Load ("Textures/Loading");

				if (loadingPrefab == null) {
						Debug.LogError ("No loading is running");
				}

				Instantiate (loadingPrefab, new Vector3 (0.5f, 0.5f, 0), Quaternion.identity);

				StartCoroutine (StartWaiting ());
		}

		IEnumerator StartWaiting ()
		{
				yield return new WaitForSeconds (0.5f);

				isLoading = true;
		}

		public void InSceneLoadingFinish ()
		{
				StartCoroutine (FinishWaiting ());
		}

		/// <summary>
		/// After a one-second delay, finds the overlay by the "(Clone)" name Unity gives
		/// instantiated copies, clears isLoading and destroys it.
		/// </summary>
		IEnumerator FinishWaiting ()
		{
				yield return new WaitForSeconds (1f);

				GameObject loading = GameObject.Find ("Loading(Clone)");
				if (loading == null) {
						Debug.LogError ("No loading is running");
				}

				isLoading = false;
				Destroy (loading);
		}
		#endregion

		#region SCENE_ID
		/// <summary>
		/// Returns the name of the last SceneData entry with this ID, or an empty string when none
		/// matches.
		/// </summary>
		string GetSceneID (int _sceneID)
		{
				string scenename = string.Empty;
				foreach (var database in sceneData.sceneDatabase) {
						if (database.ID == _sceneID) {
								scenename = database.name;
						}
				}

				return scenename;
		}
		#endregion
}
