/*
 * Runs a background-music player that persists across scenes, with an on-screen track card.
 * GetInstance finds the scene objects once and caches them, their alphas and their positions in
 * static fields; every other member relies on that cache. StartPlayBGM plays tracks in order from
 * a random start, timing each clip in real seconds, and starts OnMusicPlayerTransition for each
 * new track. That transition rotates and fades the card in, then chains OffMusicPlayerTransition,
 * which hides it after seven seconds. ForceOffMusicPlayer is a faster hide used when the loading
 * scene is active.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MusicPlayerManager : MonoBehaviour
{
	/// <summary>
	/// Track timing shared by all instances: a track ends when clipTimer, the real seconds since
	/// realTimeInSecondsForBGM, reaches clipLength, and stopBGM ends the playback loop.
	/// </summary>
	private static float clipLength;
	private static int maxNumberOfTracks;
	private static int trackNumber;
	private static float clipTimer;
	private static float realTimeInSecondsForBGM;
	private static bool stopBGM;

	/// <summary>
	/// Text components of SongName and SingerName, rewritten on each track change.
	/// </summary>
	private static Text songName;
	private static Text singerName;
    /// <summary>
    /// True from the start of an on transition until a fade-out completes; OffMusicPlayerTransition
    /// skips its fade when it is false.
    /// </summary>
    private static bool isMusicPlayerOn;

	private static GameObject songNameObject;
	private static GameObject singerNameObject;
	private static GameObject diskIconObject;
	private static GameObject jumpSmashIconObject;

    private static GameObject musicPlayerCameraObject;
    private static GameObject musicPlayerUiObject;
    private static GameObject musicPlayerMainGO;
    private static GameObject musicPlayerObject;

	/// <summary>
	/// Starting alpha for each element's next fade; read from the scene in GetInstance and
	/// recaptured after every completed fade. Lerp starts from these values, not from the color's
	/// current alpha.
	/// </summary>
	private static float singerNameAlpha;
	private static float songNameAlpha;
	private static float diskIconAlpha;
	private static float jumpSmashIconAlpha;

    /// <summary>
    /// Read once in GetInstance; ResetMusicPlayer places each text yOffset below this, and the on
    /// transition slides it back up.
    /// </summary>
    private static Vector3 singerNameOriginalPosition;
    private static Vector3 songNameOriginalPosition;

    private static float yOffset;
    /// <summary>
    /// Set while ForceOffMusicPlayer runs; a waiting OffMusicPlayerTransition that sees it exits
    /// without hiding anything.
    /// </summary>
    private static bool isForceOff;

    /// <summary>
    /// A MonoBehaviour made with new has no native object, so Unity's overloaded == reports it as
    /// null. GetInstance still runs its setup on the first call, and Awake does not treat it as an
    /// existing instance.
    /// </summary>
    private static MusicPlayerManager instance = new MusicPlayerManager();

    public static MusicPlayerManager GetInstance()
	{
		if (instance == null)
		{
            musicPlayerMainGO = GameObject.Find("MusicPlayerMain");

            // Without MusicPlayerMain, returns null and leaves the cache unset, so a later call
            // repeats the lookup.
            if (musicPlayerMainGO == null)
                return null;

            musicPlayerUiObject = GameObject.Find("MusicPlayerUI");
            musicPlayerObject = GameObject.Find("MusicPlayer");
            musicPlayerCameraObject = GameObject.Find("MusicPlayerCamera");

			songNameObject = GameObject.Find("SongName");
			singerNameObject = GameObject.Find("SingerName");
			diskIconObject = GameObject.Find("DiskIcon");
			jumpSmashIconObject = GameObject.Find("JumpSmashIcon");

            // Read before anything changes them, so the first fade and ResetMusicPlayer use the
            // scene's authored values.
            singerNameAlpha = singerNameObject.GetComponent<Text>().color.a;
            songNameAlpha = songNameObject.GetComponent<Text>().color.a;
            diskIconAlpha = diskIconObject.GetComponent<Image>().color.a;
            jumpSmashIconAlpha = jumpSmashIconObject.GetComponent<Image>().color.a;

            singerNameOriginalPosition = singerNameObject.transform.localPosition;
            songNameOriginalPosition = songNameObject.transform.localPosition;

			songName = songNameObject.GetComponent<Text>();
			singerName = singerNameObject.GetComponent<Text>();

            // From here instance is a live component, so later calls skip this block.
            instance = GameObject.Find("MusicPlayerManager").GetComponent<MusicPlayerManager>();
    
			// Keeps the player root across scene loads; a copy brought in by a later scene removes
			// itself in Awake.
			DontDestroyOnLoad(musicPlayerMainGO);

			isMusicPlayerOn = false;
            isForceOff = false;

            yOffset = 5f;

			// Music volume is the BGM setting scaled to a fifth, e.g. 0.5 becomes 0.1.
			AudioManager.instance.SetVolume(SettingManager.Instance.GetSettingValue(SETTING_TYPE.VOL_BGM) * 0.2f, ChannelType.MUSICPLAYER);

            // Stays hidden until StartPlayBGM or a transition activates it.
            musicPlayerObject.SetActive(false);
		}

		return instance;
	}

	void Awake()
	{
		// Once GetInstance has stored the scene component, any MusicPlayerManager that awakes
		// later removes its parent object at once.
		if(instance != null) {
            DestroyImmediate(gameObject.transform.parent.gameObject);
        }
	}

	void Start()
	{
		stopBGM = false;
	}

	void Update()
	{
    }

	public IEnumerator StartPlayBGM()
	{
        // Needs at least one entry in BackgroundAudioData; integer Random.Range(0, n) excludes n,
        // so the first track is 0..n-1.
        maxNumberOfTracks = AudioManager.GetInstance().GetAudioDataByName("BackgroundAudioData").audioDatabase.Count;

        musicPlayerObject.SetActive(true);
        musicPlayerCameraObject.SetActive(true);

        stopBGM = false;
        clipTimer = 0;
       
        trackNumber = UnityEngine.Random.Range(0, maxNumberOfTracks);
        
        // PlayAudio's return is kept as the track length and compared with elapsed real time, so
        // it is treated as seconds.
        clipLength = AudioManager.GetInstance().PlayAudio(ChannelType.MUSICPLAYER, AudioManager.GetInstance().GetAudioDataByName("BackgroundAudioData").audioDatabase[trackNumber].name);
        songName.text = AudioManager.GetInstance().GetAudioDataByName("BackgroundAudioData").audioDatabase[trackNumber].name;
        singerName.text = AudioManager.GetInstance().GetAudioDataByName("BackgroundAudioData").audioDatabase[trackNumber].authorName;
        
        // Each pass times one track with realtimeSinceStartup, so tracks advance even when
        // Time.timeScale is 0, and stopBGM is checked every frame.
        while(!stopBGM)
        {
            realTimeInSecondsForBGM = Time.realtimeSinceStartup;

            while(clipTimer < clipLength)
            {
                if(stopBGM)
                    break;

                clipTimer = Time.realtimeSinceStartup - realTimeInSecondsForBGM;
                yield return null;
            }

            if(!stopBGM)
            {
                clipTimer = 0;
                // Tracks advance in order and wrap: with 5 tracks, track 4 is followed by 0.
                trackNumber++;

                if (trackNumber == maxNumberOfTracks)
                    trackNumber = 0;

                clipLength = AudioManager.GetInstance().PlayAudio(ChannelType.MUSICPLAYER, AudioManager.GetInstance().GetAudioDataByName("BackgroundAudioData").audioDatabase[trackNumber].name);
                songName.text = AudioManager.GetInstance().GetAudioDataByName("BackgroundAudioData").audioDatabase[trackNumber].name;
                singerName.text = AudioManager.GetInstance().GetAudioDataByName("BackgroundAudioData").audioDatabase[trackNumber].authorName;

                // The next track starts at once, but its timer starts only at the top of the outer
                // loop, so time spent on the loading scene is not counted toward its length; the
                // card is shown once loading is over.
                while (Application.loadedLevelName.Equals("LoadingScene"))
                    yield return null;

                if (!Application.loadedLevelName.Equals("LoadingScene"))
                    StartCoroutine(OnMusicPlayerTransition());
            }
        }
	}

	public void StopPlayBGM()
	{
		StopCoroutine(StartPlayBGM());
		// This flag ends a running StartPlayBGM: its inner loop breaks on the next frame and the
		// outer loop exits without starting another track.
		stopBGM = true;
		AudioManager.GetInstance().StopAudio();

        // Hides the objects StartPlayBGM activated.
        musicPlayerObject.SetActive(false);
        musicPlayerCameraObject.SetActive(false);
	}

	//transition on
	public IEnumerator OnMusicPlayerTransition()
	{
		// Times are measured in real seconds from this coroutine's start: the card rotates in from
		// 1.0 to 1.5 s, icons appear at 1.2 s and text at 1.7 s.
		float endTimeIcon = 1.2f;
		float endTimeText = 1.7f;
		float transitionTimer = 0f;
		float realTimeInSecondsForTransition = Time.realtimeSinceStartup;
		float t = 0f;
		float fadeSpeed = 4f;
        bool firstTime = true;

        isMusicPlayerOn = true;
        // Puts the card into its starting pose before any tween reads positions or alphas.
        ResetMusicPlayer();

        LeanTween.rotateY(musicPlayerObject, 0, 0.5f).setEase(LeanTweenType.easeInOutQuad).setDelay(1f);

		while(transitionTimer < endTimeIcon)
		{
			transitionTimer = Time.realtimeSinceStartup - realTimeInSecondsForTransition;
			yield return null;
		}

		jumpSmashIconObject.SetActive(true);
		diskIconObject.SetActive(true);

		// Fades use Time.deltaTime, so at fadeSpeed 4 they take about 0.25 s of scaled time,
		// unlike the real-time waits; Mathf.Lerp clamps t, so overshooting 1 still ends at full
		// alpha.
		while(t < 1f)
		{
			t += Time.deltaTime * fadeSpeed;
			
			jumpSmashIconObject.GetComponent<Image>().color = new Color(jumpSmashIconObject.GetComponent<Image>().color.r, jumpSmashIconObject.GetComponent<Image>().color.g, jumpSmashIconObject.GetComponent<Image>().color.b, Mathf.Lerp(jumpSmashIconAlpha, 1f, t));
			diskIconObject.GetComponent<Image>().color = new Color(diskIconObject.GetComponent<Image>().color.r, diskIconObject.GetComponent<Image>().color.g, diskIconObject.GetComponent<Image>().color.b, Mathf.Lerp(diskIconAlpha, 1f, t));
			yield return null;
		}

		t = 0f;
		// The timer is recomputed from the same start time, so the text waits until 1.7 s after
		// the transition began, not 1.7 s after the icons.
		transitionTimer = 0f;

		while(transitionTimer < endTimeText)
		{
			transitionTimer = Time.realtimeSinceStartup - realTimeInSecondsForTransition;
			yield return null;
		}

		singerNameObject.SetActive(true);
		songNameObject.SetActive(true);

		while(t < 1f)
		{
            // On the first frame only, the texts slide up by yOffset over 0.1 s, back to where
            // they were before ResetMusicPlayer lowered them; e.g. original y 20, reset to 15,
            // tween to 20.
            if (firstTime)
            {
                LeanTween.moveLocalY(singerNameObject, singerNameObject.transform.localPosition.y + yOffset, 0.1f);
                LeanTween.moveLocalY(songNameObject, songNameObject.transform.localPosition.y + yOffset, 0.1f);
                
                firstTime = false;
            }

            t += Time.deltaTime * fadeSpeed;
			
			singerNameObject.GetComponent<Text>().color = new Color(singerNameObject.GetComponent<Text>().color.r, singerNameObject.GetComponent<Text>().color.g, singerNameObject.GetComponent<Text>().color.b, Mathf.Lerp(singerNameAlpha, 1f, t));
			songNameObject.GetComponent<Text>().color = new Color(songNameObject.GetComponent<Text>().color.r, songNameObject.GetComponent<Text>().color.g, songNameObject.GetComponent<Text>().color.b, Mathf.Lerp(songNameAlpha, 1f, t));

			yield return null;
		}

		// The full alphas become the starting point of the fade-out.
		songNameAlpha = songNameObject.GetComponent<Text>().color.a;
		singerNameAlpha = singerNameObject.GetComponent<Text>().color.a;
		diskIconAlpha = diskIconObject.GetComponent<Image>().color.a;
		jumpSmashIconAlpha = jumpSmashIconObject.GetComponent<Image>().color.a;

		// Each on transition schedules its own hide.
		StartCoroutine(OffMusicPlayerTransition());
    }

	//transition off
    public IEnumerator OffMusicPlayerTransition()
    {
		float endTime = 7f;
		float transitionTimer = 0f;
		float realTimeInSecondsForTransition = Time.realtimeSinceStartup;
		float t = 0f;
		float fadeSpeed = 4f;
        bool firstTime = true;

		// The card stays up for 7 real seconds, checked every frame.
		while(transitionTimer < endTime)
		{
            // A forced hide already in progress handles cleanup, so this exits without fading or
            // deactivating anything.
            if (isForceOff)
                yield break;

            // Reaching the loading scene hands the hide to the faster ForceOffMusicPlayer and ends
            // the wait early.
            if(Application.loadedLevelName.Equals("LoadingScene")) {
                StartCoroutine(ForceOffMusicPlayer());
                break;
            }

			transitionTimer = Time.realtimeSinceStartup - realTimeInSecondsForTransition;
			yield return null;
		}

        // Skipped when the player is already off, leaving only the deactivation below.
        if (isMusicPlayerOn)
        {
            // The texts slide down by yOffset over 0.3 s and fade out before the card turns away.
            while (t < 1f)
            {
                if(firstTime)
                {
                    LeanTween.moveLocalY(singerNameObject, singerNameObject.transform.localPosition.y - yOffset, 0.3f);
                    LeanTween.moveLocalY(songNameObject, songNameObject.transform.localPosition.y - yOffset, 0.3f);
                    firstTime = false;
                }

                t += Time.deltaTime * fadeSpeed;

                singerNameObject.GetComponent<Text>().color = new Color(singerNameObject.GetComponent<Text>().color.r, singerNameObject.GetComponent<Text>().color.g, singerNameObject.GetComponent<Text>().color.b, Mathf.Lerp(singerNameAlpha, 0f, t));
                songNameObject.GetComponent<Text>().color = new Color(songNameObject.GetComponent<Text>().color.r, songNameObject.GetComponent<Text>().color.g, songNameObject.GetComponent<Text>().color.b, Mathf.Lerp(songNameAlpha, 0f, t));

                yield return null;
            }

            // The card rotates back to 90 degrees over 0.5 s and is deactivated on completion,
            // while the icons fade at fadeSpeed - 1, about a third of a second.
            LeanTween.rotateY(musicPlayerObject, 90, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(HideMusicPlayer);

            t = 0f;

            while (t < 1f)
            {
                t += Time.deltaTime * (fadeSpeed - 1);

                jumpSmashIconObject.GetComponent<Image>().color = new Color(jumpSmashIconObject.GetComponent<Image>().color.r, jumpSmashIconObject.GetComponent<Image>().color.g, jumpSmashIconObject.GetComponent<Image>().color.b, Mathf.Lerp(jumpSmashIconAlpha, 0f, t));
                diskIconObject.GetComponent<Image>().color = new Color(diskIconObject.GetComponent<Image>().color.r, diskIconObject.GetComponent<Image>().color.g, diskIconObject.GetComponent<Image>().color.b, Mathf.Lerp(diskIconAlpha, 0f, t));
                yield return null;
            }

            // The alphas, now near 0, become the start of the next fade-in.
            songNameAlpha = songNameObject.GetComponent<Text>().color.a;
            singerNameAlpha = singerNameObject.GetComponent<Text>().color.a;
            jumpSmashIconAlpha = jumpSmashIconObject.GetComponent<Image>().color.a;
            diskIconAlpha = diskIconObject.GetComponent<Image>().color.a;

            isMusicPlayerOn = false;
        }

        // Runs whether or not a fade happened, so all four elements end inactive.
        singerNameObject.SetActive(false);
		songNameObject.SetActive(false);
		jumpSmashIconObject.SetActive(false);
		diskIconObject.SetActive(false);
	}

    public IEnumerator ForceOffMusicPlayer()
    {
        float t = 0f;
        float fadeSpeed = 10f;
        bool firstTime = true;
        // fadeSpeed 10 makes this fade about 0.1 s of scaled time; isForceOff stays set until the
        // end, stopping any OffMusicPlayerTransition waiting in parallel.
        isForceOff = true;

        if (isMusicPlayerOn)
        {
            while (t < 1f)
            {
                if (firstTime)
                {
                    LeanTween.moveLocalY(singerNameObject, singerNameObject.transform.localPosition.y - yOffset, 0.1f);
                    LeanTween.moveLocalY(songNameObject, songNameObject.transform.localPosition.y - yOffset, 0.1f);

                    firstTime = false;
                }

                t += Time.deltaTime * fadeSpeed;

                //show or hide UI
                singerNameObject.GetComponent<Text>().color = new Color(singerNameObject.GetComponent<Text>().color.r, singerNameObject.GetComponent<Text>().color.g, singerNameObject.GetComponent<Text>().color.b, Mathf.Lerp(singerNameAlpha, 0f, t));
                songNameObject.GetComponent<Text>().color = new Color(songNameObject.GetComponent<Text>().color.r, songNameObject.GetComponent<Text>().color.g, songNameObject.GetComponent<Text>().color.b, Mathf.Lerp(songNameAlpha, 0f, t));
                jumpSmashIconObject.GetComponent<Image>().color = new Color(jumpSmashIconObject.GetComponent<Image>().color.r, jumpSmashIconObject.GetComponent<Image>().color.g, jumpSmashIconObject.GetComponent<Image>().color.b, Mathf.Lerp(jumpSmashIconAlpha, 1f, t));
                diskIconObject.GetComponent<Image>().color = new Color(diskIconObject.GetComponent<Image>().color.r, diskIconObject.GetComponent<Image>().color.g, diskIconObject.GetComponent<Image>().color.b, Mathf.Lerp(diskIconAlpha, 1f, t));

                yield return null;
            }

            songNameAlpha = songNameObject.GetComponent<Text>().color.a;
            singerNameAlpha = singerNameObject.GetComponent<Text>().color.a;
            diskIconAlpha = diskIconObject.GetComponent<Image>().color.a;
            jumpSmashIconAlpha = jumpSmashIconObject.GetComponent<Image>().color.a;

            // The card turns edge-on in 0.1 s and HideMusicPlayer deactivates it when the tween
            // finishes.
            LeanTween.rotateY(musicPlayerObject, 90f, 0.1f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(HideMusicPlayer);

            isMusicPlayerOn = false;
        }

        // Both flags are cleared even when nothing was shown, so later transitions are not
        // blocked.
        isMusicPlayerOn = false;
        isForceOff = false;

        singerNameObject.SetActive(false);
		songNameObject.SetActive(false);
		diskIconObject.SetActive(false);
        jumpSmashIconObject.SetActive(false);
    }

    /// <summary>
    /// Tween-completion callback shared by both hide paths.
    /// </summary>
    private void HideMusicPlayer()
    {
        musicPlayerObject.SetActive(false);
    }

	public bool GetStopBGM()
	{
		return stopBGM;
	}

	public bool GetIsMusicPlayerOn()
	{
		return isMusicPlayerOn;
	}

    /// <summary>
    /// Puts the card into the pose the on transition animates from: turned 90 degrees on Y, texts
    /// yOffset below their captured positions, and all four elements white, transparent and
    /// inactive. The stored alpha fields are left unchanged.
    /// </summary>
    private void ResetMusicPlayer()
    {
        musicPlayerObject.SetActive(true);
        musicPlayerObject.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));

        singerNameObject.transform.localPosition = new Vector3(singerNameOriginalPosition.x, singerNameOriginalPosition.y - yOffset, singerNameOriginalPosition.z);
        songNameObject.transform.localPosition = new Vector3(songNameOriginalPosition.x, songNameOriginalPosition.y - yOffset, songNameOriginalPosition.z);

        singerNameObject.GetComponent<Text>().color = new Color(1f, 1f, 1f, 0f);
        songNameObject.GetComponent<Text>().color = new Color(1f, 1f, 1f, 0f);
        diskIconObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        jumpSmashIconObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

        singerNameObject.SetActive(false);
        songNameObject.SetActive(false);
        diskIconObject.SetActive(false);
        jumpSmashIconObject.SetActive(false);
    }
}
