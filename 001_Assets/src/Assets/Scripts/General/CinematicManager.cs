/*
 * Shows one of five cinematic scene objects at a time and, once a loop is started, keeps replacing
 * it with a different random scene after that scene's fixed running time. PlayAllSceneLoop starts
 * a coroutine that clears isTriggerLoopScene, picks and activates a scene, waits its running time
 * plus one frame, and then sets the flag again. Update sees the flag and starts the next round, so
 * one round follows another until StopPlayingAllScene interrupts a wait. Start hooks each scene's
 * Fading component so that its OnSceneFinished event is passed on through OnSceneFinishedLoading.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Cinematic manager. Controls cinematic playback and loops
/// </summary>
public class CinematicManager : MonoBehaviour {

    public GameObject scene1;
    public GameObject scene2;
    public GameObject scene3;
    public GameObject scene4;
    public GameObject scene5;
    public GameObject stadiumAmerica;
    public GameObject stadiumEngland;
    public GameObject stadiumIndia;
    public GameObject stadiumMalaysia;
    public LightmapLoader lightmaploader;

    private Fading fadeScript1;
    private Fading fadeScript2;
    private Fading fadeScript3;
    private Fading fadeScript4;
    private Fading fadeScript5;

    /// <summary>
    /// Raised whenever any of the five scenes' Fading components reports OnSceneFinished; it may be
    /// left null.
    /// </summary>
    public System.Action OnSceneFinishedLoading;

    /// <summary>
    /// Set by PlayAllScene when a round's wait is over, and cleared by it again at the start of the
    /// next round, so it stays false if StopPlayingAllScene stops the coroutine mid-wait.
    /// </summary>
    private bool isTriggerLoopScene = false;
	/// <summary>
	/// Last scene number chosen by PlayRandomScene; it starts at 0, which matches no scene, so the
	/// first random draw is always accepted.
	/// </summary>
	private int currentCinematicScene;
	/// <summary>
	/// Seconds the shown scene runs, set by DisplayScene; an invalid scene number leaves the
	/// previous value in place.
	/// </summary>
	private float totalCinematicTime;


    void Start()
    {
        SetupDelegate();
    } 

    void Update () 
    {
        if(isTriggerLoopScene)
		{
            PlayAllSceneLoop();
		}
    }

    /// <summary>
    /// Calls the scene.
    /// </summary>
    /// <param name="s">S.</param>
    private void CallScene(GameObject s)
    {
        // Deactivating all five first leaves exactly the requested scene active, even when that
        // scene was already active.
        scene1.SetActive(false);
        scene2.SetActive(false);
        scene3.SetActive(false);
        scene4.SetActive(false);
        scene5.SetActive(false);

        s.SetActive(true);
    }

    private void SetupStadium(GameObject s)
    {
        // Same pattern as CallScene: all four stadiums off, then only the given one on.
        stadiumAmerica.SetActive(false);
        stadiumEngland.SetActive(false);
        stadiumIndia.SetActive(false);
        stadiumMalaysia.SetActive(false);

        s.SetActive(true);
    }

    /// <summary>
    /// Play loop that plays all scene.
    /// </summary>
	IEnumerator PlayAllScene()
	{
        isTriggerLoopScene = false;
        PlayRandomScene();
        // Waits the chosen scene's running time, e.g. 25 s for scene 4, then one more frame before
        // Update may start the next round.
        yield return new WaitForSeconds(totalCinematicTime);
        yield return  null;
        isTriggerLoopScene = true;
	} 

    private void SetupDelegate()
    {
        // Each scene object is expected to carry a Fading component; all five fade events route
        // into the same OnSceneFinished handler.
        fadeScript1 = scene1.GetComponent<Fading>();
        fadeScript2 = scene2.GetComponent<Fading>();
        fadeScript3 = scene3.GetComponent<Fading>();
        fadeScript4 = scene4.GetComponent<Fading>();
        fadeScript5 = scene5.GetComponent<Fading>();

        //Setup callback
        fadeScript1.OnSceneFinished += OnSceneFinished;
        fadeScript2.OnSceneFinished += OnSceneFinished;
        fadeScript3.OnSceneFinished += OnSceneFinished;
        fadeScript4.OnSceneFinished += OnSceneFinished;
        fadeScript5.OnSceneFinished += OnSceneFinished;
    }

    /// <summary>
    /// Displays the scene.
    /// </summary>
    /// <param name="s">S.</param>
    private void DisplayScene(int s)
    {
        // Scene numbers 1 to 5 select scene1 to scene5 and their running times in seconds; any
        // other number only logs and changes nothing.
        switch (s)
        {
            case 1:
                CallScene(scene1);
                totalCinematicTime = 21.0f;
                break;
            case 2:
                CallScene(scene2);
                totalCinematicTime = 21.5f;
                break;
            case 3:
                CallScene(scene3);
                totalCinematicTime = 21.5f;
                break;
            case 4:
                CallScene(scene4);
                totalCinematicTime = 25.0f;
                break;
            case 5:
                CallScene(scene5);
                totalCinematicTime = 25.0f;
                break;
            default:
                Debug.Log("Invalid Scene");
                break;
        }
    }

    public void OnSceneFinished()
    {
        if(OnSceneFinishedLoading != null)
        {
            OnSceneFinishedLoading();
        }
    }


    /// <summary>
    /// Plays the selected scene.
    /// </summary>
    /// <param name="s">S.</param>
    public void PlaySelectedScene(int s)
    {
        DisplayScene(s);
    }

    /// <summary>
    /// Plays a random scene.
    /// </summary>
    public void PlayRandomScene()
    {
        int i;
        do{
            // Random.Range with int arguments excludes the upper bound, so this draws 1 to 5;
            // redrawing while equal to the previous pick means consecutive random scenes differ,
            // e.g. after 3 the next is 1, 2, 4 or 5.
            i = Random.Range(1,6);
        }while (currentCinematicScene == i);

        currentCinematicScene = i;
        DisplayScene(i);
    }

    /// <summary>
    /// Enable coroutine that will continuously play all available scene.
    /// </summary>
    public void PlayAllSceneLoop()
    {
        // Started by name so StopPlayingAllScene can stop it by the same name.
        StartCoroutine("PlayAllScene");
    }

    /// <summary>
    /// Disable coroutine that will stop playing all scene.
    /// </summary>
    public void StopPlayingAllScene()
    {
        StopCoroutine("PlayAllScene");
    }

    /// <summary>
    /// Destroys this cinematic manager obj.
    /// </summary>
    public void RemoveScene()
    {
        Destroy(this.transform.gameObject);
    }
}
