/*
 * Starts background music and the on-screen track card when the scene starts, then polls
 * DataManager's IsMenuScene flag every 0.1 s. When the flag is set, it clears it and restarts
 * music and card; the first time the flag is seen, it only clears it, since Start already began
 * playback.
 */
using System.Collections;
using UnityEngine;

public class MusicPlayerController : MonoBehaviour
{
	private bool isPlayingGame;
	private bool firstTime;

	// Use this for initialization
	void Start ()
    {
        this.firstTime = true;
        this.isPlayingGame = true;

        StartCoroutine(MusicPlayerManager.GetInstance().StartPlayBGM());
        StartCoroutine(MusicPlayerManager.GetInstance().OnMusicPlayerTransition());
		StartCoroutine(PlayMusicPlayer());
	}

	// Update is called once per frame
	void Update ()
	{
    }

	private IEnumerator PlayMusicPlayer()
	{
		while(isPlayingGame)
		{
			if(DataManager.Instance.IsMenuScene)
			{
				if(!firstTime)
                {
                    StartCoroutine(MusicPlayerManager.GetInstance().StartPlayBGM());
                    StartCoroutine(MusicPlayerManager.GetInstance().OnMusicPlayerTransition());
                }

                DataManager.Instance.IsMenuScene = false;
                firstTime = false;
			}
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.1f));
        }
	}

}
