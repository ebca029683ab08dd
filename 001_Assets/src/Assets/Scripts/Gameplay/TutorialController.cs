/*
 * Runs a step-by-step gameplay tutorial. Awake caches the UI texts, localized strings and finger
 * hints, then hides the panel. BeginTutorial shows a step and types its text through
 * TyperAnimationManager; most steps also freeze time, blur the camera and loop a finger animation.
 * When typing finishes or is skipped, StartTutorial opens the step for input and raises
 * OnStartTutorial. The caller then passes swipes to OnCheckIfInputValid, which accepts or rejects
 * each one for the step and, on acceptance, resumes time, hides the panel, clears the blur and
 * stops the hint loop. GotoNextTutorial advances the step for the parameterless BeginTutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour 
{
    //## TUTORIAL
    public enum TutorialType {NONE, SERVE, DIRECTION, SMASH, SUPERSHOT, WINSMASH, THANKYOU};
    /// <summary>
    /// Casts to and from int follow enum order, NONE = 0 through THANKYOU = 6.
    /// </summary>
    private TutorialType tutorialType = TutorialType.SERVE;
    
    //## DEFAULT
    private GameObject gameCamera;
    private BlurEffect blurEffect;
    private Text tutorialTitle;
    private Text tutorialText;
    /// <summary>
    /// Full text of the current step, kept so that a skip can show all of it at once.
    /// </summary>
    private string typingText;
    
    //## OBJECT PARENT
    private GameObject tutorialBox;
    private GameObject tutorialArrow;
    private GameObject tutorialFinger1;
    private GameObject tutorialFinger2;

    /// <summary>
    /// Finger currently animated; moveOrigin is its world position after placement, and moveTarget
    /// is used directly as a world position by MoveObj.
    /// </summary>
    private GameObject moveObj;
    private Vector3 moveOrigin;
    private Vector3 moveTarget;

    //## TEXT
    private string introTitle;
    private string introText;

    private string serveTitle;
    private string serveText;

    private string directionTitle;
    private string directionText;

    private string smashTitle;
    private string smashText;

    private string supershotTitle;
    private string supershotText;

    private string finalSmashTitle;
    private string finalSmashText;

    private string thankyouTitle;
    private string thankyouText;

    //## ACTION
    public delegate void MyFunction();

    public System.Action OnStartTutorial;
    public System.Action<int> OnBeginTutorial;

    /// <summary>
    /// isTyping is true from BeginTutorial until typing ends; isBeginTutorial only becomes true in
    /// StartTutorial. Together they make OnCheckIfInputValid reject input while text is showing.
    /// </summary>
    private bool isTyping = false;
    private bool isBeginTutorial = false;

    Vignetting vignetting = new Vignetting();

    void Awake() 
    {
        Init();
    }
    
    void Start()
    {
        PlayerDataManager.Instance.IsFirstTime = false;
    }

    void LateUpdate()
    {
        // A click during typing makes TyperAnimationManager show the full text and then call
        // StartTutorial; isTyping is cleared so further clicks do nothing.
        if(Input.GetMouseButtonDown(0) && isTyping)
        {
            TyperAnimationManager.Instance.SkipTyping(tutorialText, typingText, StartTutorial);
            TyperAnimationManager.Instance.isSkipped = false;
            isTyping = false;
        }
    }
    
    public void Init()
    {
        // GameObject.Find only returns active objects, so these objects and Tutorial must be
        // active when Awake runs; the panel is hidden only at the end.
        tutorialTitle = GameObject.Find("TxtTutorialTitle").GetComponent<Text>();
        tutorialText = GameObject.Find("TxtTutorial").GetComponent<Text>();

        introTitle = LanguageManager.Instance.GetText("tutorial");
        introText = LanguageManager.Instance.GetText("tutorial_description");

        serveTitle = LanguageManager.Instance.GetText("serve");
        serveText = LanguageManager.Instance.GetText("serve_description");

        directionTitle = LanguageManager.Instance.GetText("direction");
        directionText = LanguageManager.Instance.GetText("direction_description");

        smashTitle = LanguageManager.Instance.GetText("smash");
        smashText = LanguageManager.Instance.GetText("smash_description");

        supershotTitle = LanguageManager.Instance.GetText("supershot");
        supershotText = LanguageManager.Instance.GetText("supershot_description");

        finalSmashTitle = LanguageManager.Instance.GetText("final_smash");
        finalSmashText = LanguageManager.Instance.GetText("final_smash_description");

        thankyouTitle = LanguageManager.Instance.GetText("thank_you");
        thankyouText = LanguageManager.Instance.GetText("thank_you_description");   

        tutorialBox = GameObject.Find("Tutorial");
        tutorialFinger1 = tutorialBox.transform.Find("Finger1").gameObject;
        tutorialFinger2 = tutorialBox.transform.Find("Finger2").gameObject;

        tutorialBox.SetActive(false);
    }
    
    public void BeginTutorial(int _type)
    {
        // Values outside 0 to 6 reach the default branch, which only logs, but the lines after the
        // switch still mark the step as typing.
        tutorialType = (TutorialType)_type;
        TyperAnimationManager.Instance.isSkipped = false;
        switch(tutorialType)
        {
            // The intro step shows no fingers, and time keeps running.
            case TutorialType.NONE :
                tutorialBox.SetActive(true);
                tutorialFinger1.SetActive(false);
                tutorialFinger2.SetActive(false);
                tutorialTitle.text = introTitle;
                typingText = introText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial);
            break;
            // Serve does not pause time or blur the camera, so OnCheckIfInputValid has no time
            // scale to restore here.
            case TutorialType.SERVE :
                tutorialBox.SetActive(true);
                tutorialFinger1.SetActive(true);
                tutorialFinger2.SetActive(false);
                tutorialTitle.text = serveTitle;
                typingText = serveText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial);

                moveObj = tutorialFinger1;
                // Local position is set first so that moveOrigin records the resulting world
                // position.
                tutorialFinger1.transform.localPosition = new Vector3(82, -15, 0);
                moveOrigin = tutorialFinger1.transform.position;
                moveTarget = new Vector3(-80, 212, 0);
                BeginGuide();
            break;
            case TutorialType.DIRECTION :
                // A zero timeScale pauses gameplay; the hint still moves because MoveObj advances
                // with unscaled time.
                Time.timeScale = 0f;
                BeginBlur(true);
                tutorialBox.SetActive(true);
                // This step and Smash do not toggle finger visibility, so they keep whatever the
                // previous step set.
                tutorialTitle.text = directionTitle;
                typingText = directionText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial);

                moveObj = tutorialFinger1;
                tutorialFinger1.transform.localPosition = new Vector3(-83, -13, 0);
                moveOrigin = tutorialFinger1.transform.position;
                moveTarget = new Vector3(81, 210, 0);
                BeginGuide();
            break;
            case TutorialType.SMASH :
                Time.timeScale = 0f;
                BeginBlur(true);
                tutorialBox.SetActive(true);
                tutorialTitle.text = smashTitle;
                typingText = smashText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial);

                moveObj = tutorialFinger1;
                tutorialFinger1.transform.localPosition = new Vector3(80, 220, 0);
                moveOrigin = tutorialFinger1.transform.position;
                moveTarget = new Vector3(-69, -8, 0);
                BeginGuide();
            break;
            case TutorialType.SUPERSHOT :
                Time.timeScale = 0f;
                BeginBlur(true);
                tutorialBox.SetActive(true);
                tutorialTitle.text = supershotTitle;
                // Supershot uses the second finger instead of the first.
                tutorialFinger1.SetActive(false);
                tutorialFinger2.SetActive(true);
                typingText = supershotText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial);

                moveObj = tutorialFinger2;
                tutorialFinger2.transform.localPosition = new Vector3(80, 220, 0);
                moveOrigin = tutorialFinger2.transform.position;
                moveTarget = new Vector3(-69, -8, 0);
                BeginGuide();
            break;
            case TutorialType.WINSMASH :
                Time.timeScale = 0f;
                BeginBlur(true);
                tutorialBox.SetActive(true);
                tutorialTitle.text = finalSmashTitle;
                typingText = finalSmashText;
                tutorialFinger1.SetActive(true);
                tutorialFinger2.SetActive(false);
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial);

                moveObj = tutorialFinger1;
                tutorialFinger1.transform.localPosition = new Vector3(80, 220, 0);
                moveOrigin = tutorialFinger1.transform.position;
                moveTarget = new Vector3(-69, -8, 0);
                BeginGuide();
            break;
            case TutorialType.THANKYOU :
                Time.timeScale = 0f;
                BeginBlur(true);
                tutorialBox.SetActive(true);
                tutorialFinger1.SetActive(false);
                tutorialFinger2.SetActive(false);
                // No hint runs here; a loop left over from the previous step was stopped when that
                // step's input was accepted.
                moveObj = null;
                
                tutorialTitle.text = thankyouTitle;
                typingText = thankyouText;
                TyperAnimationManager.Instance.EnableTyping(tutorialText, typingText, StartTutorial);
            break;
            default :
            Debug.Log("TutorialController : Please enter valid tutorial type");
            break;
        }
        // Input stays rejected until StartTutorial runs at the end of typing.
        isTyping = true;
        isBeginTutorial = false;
    }
    
    public void BeginTutorial() 
    {
        // Replays the current step, or the next step after GotoNextTutorial.
        BeginTutorial((int)tutorialType);
    }

    public void StartTutorial()
    {
        isTyping = false;
        isBeginTutorial = true;
        if(OnStartTutorial != null)
        {
            OnStartTutorial();
        }
    }

    public void BeginBlur(bool _control)
    {
        if(blurEffect == null)
        {
            // The Vignetting component on GameCamera replaces the field's initial value before
            // blur is changed.
            vignetting = GameObject.Find("GameCamera").GetComponent<Vignetting>();
        }
            
        if(_control)
        {
            // The current blur is cast to int, which drops any fraction, before being passed to
            // MyMath.Lerp with target 75 and factor 1; the off branch uses target 0.
            vignetting.blur = (float) MyMath.Lerp((int) vignetting.blur, 75, 1f);
        }
        else
        {
            vignetting.blur = (float) MyMath.Lerp((int) vignetting.blur, 0, 1f);
        }
    }

    #region OTHER TUTORIAL FUNCTIONS
    /// <summary>
    /// Each step rejects certain swipe counts or directions. For example, Smash with SOUTH_LONG and
    /// count 1 passes, while SOUTH_SHORT with count 1 fails; Supershot accepts count 2 in any
    /// direction; Thank You accepts count 3; Intro rejects counts 1 to 3.
    /// </summary>
    public bool OnCheckIfInputValid(InputController.SwipeType _input, int _swipeCount = 1) 
    {
        if(isTyping)
            return false;

        if(!isBeginTutorial)
            return false;

        bool isValid = true;
        switch(tutorialType)
        {
            case TutorialType.NONE :
                if(_swipeCount == 1)
                    isValid = false; 
                if(_swipeCount == 2)
                    isValid = false; 
                if(_swipeCount == 3)
                    isValid = false; 
            break;
            case TutorialType.SERVE :
                if(_swipeCount == 2)
                    isValid = false; 
                if(_swipeCount == 3)
                    isValid = false; 
                if(_swipeCount == 4)
                    isValid = false; 
                if(_input == InputController.SwipeType.SOUTH_LONG)
                    isValid = false; 
                if(_input == InputController.SwipeType.SOUTH_SHORT)
                    isValid = false; 
            break;
            case TutorialType.DIRECTION :
                if(_swipeCount == 2)
                    isValid = false; 
                if(_swipeCount == 3)
                    isValid = false; 
                if(_swipeCount == 4)
                    isValid = false; 
                if(_input == InputController.SwipeType.SOUTH_LONG)
                    isValid = false; 
                if(_input == InputController.SwipeType.SOUTH_SHORT)
                    isValid = false;
                // Time is restored only on a valid swipe, so the game stays paused while wrong
                // input is rejected.
                if(isValid)
                    Time.timeScale = 1f; 
            break;
            case TutorialType.SMASH :
                if(_swipeCount == 2)
                    isValid = false; 
                if(_swipeCount == 3)
                    isValid = false; 
                if(_swipeCount == 4)
                    isValid = false; 
                if(_input != InputController.SwipeType.SOUTH_LONG)
                    isValid = false; 
                if(isValid)
                    Time.timeScale = 1f; 
            break;
            case TutorialType.SUPERSHOT :
                if(_swipeCount == 1)
                    isValid = false; 
                if(_swipeCount == 3)
                    isValid = false; 
                if(_swipeCount == 4)
                    isValid = false;
                if(isValid)
                    Time.timeScale = 1f; 
            break;
            case TutorialType.WINSMASH :
                if(_swipeCount == 2)
                    isValid = false; 
                if(_swipeCount == 3)
                    isValid = false; 
                if(_swipeCount == 4)
                    isValid = false; 
                if(_input != InputController.SwipeType.SOUTH_LONG)
                    isValid = false; 
                if(isValid)
                    Time.timeScale = 1f; 
            break;
            case TutorialType.THANKYOU :
                if(_swipeCount == 1)
                    isValid = false; 
                if(_swipeCount == 2)
                    isValid = false; 
                if(_swipeCount == 4)
                    isValid = false; 
                if(isValid)
                    Time.timeScale = 1f; 
            break;
            // An unknown step leaves isValid true, so any input is accepted.
            default :
            Debug.Log("TutorialController : Please enter valid tutorial type");
            break;
        }

        if(!isValid)
            Debug.Log("TutorialController : Invalid input ...");
        
        if(isValid)
        {
            tutorialBox.SetActive(false);
            BeginBlur(false);
            // Stopping by name works because BeginGuide starts the loop by name; a MoveObj already
            // running still finishes its sweep.
            StopCoroutine("CustomInvokeRepeating"); // STOP COROUTINE
        }

        return isValid;
    }

    public void GotoNextTutorial()
    {
        // There is no upper bound: after THANKYOU the value becomes 7, which BeginTutorial sends
        // to its default branch.
        tutorialType++;
    }

    public int GetTutorialType()
    {
        return (int)tutorialType;
    }

    #endregion

    #region TUTORIAL GUIDER
    // <!--## TUTORIAL GUIDER ## -->
    public void BeginGuide()
    {
        MyFunction func = Guide;
        // StartCoroutine by name takes a single argument, so the callback and its 1-unit interval
        // are packed into one array. Any earlier loop is stopped first so that only one runs.
        object[] param = new object[2]{func, 1f};
        StopCoroutine("CustomInvokeRepeating"); // STOP COROUTINE
        StartCoroutine("CustomInvokeRepeating", param);
    }

    public void Guide()
    {
        Vector3 currPos = moveObj.transform.position;
        // Each call restarts the sweep from moveOrigin to moveTarget over 0.5 seconds.
        object[] param = new object[3]{moveOrigin, moveTarget, 0.5f};
        StopCoroutine("MoveObj"); // STOP COROUTINE 
        StartCoroutine("MoveObj", param);
    }
    // <!--## TUTORIAL GUIDER ## -->

    public IEnumerator MoveObj(object[] _obj)
    {
        // Unpacking order must match the array that Guide builds.
        Vector3 from = (Vector3)_obj[0];
        Vector3 to = (Vector3)_obj[1];
        float inTime = (float)_obj[2];
        float t = 0f;
        while(t < 1f)
        {
            moveObj.transform.position = MyMath.Lerp(from, to, t);
            yield return 0;
            // Unscaled time keeps the sweep moving while timeScale is 0; at 60 fps t gains about
            // 0.033 per frame, so a sweep lasts about 30 frames.
            t += ((Time.unscaledDeltaTime) / inTime);
        }      
    }

    public IEnumerator CustomInvokeRepeating(object[] _obj)
    {
        // The first call comes one frame after start, and the counter rises by 0.01 per frame
        // rather than by elapsed time. With interval 1, the method therefore runs about every 100
        // frames, and the real period depends on frame rate.
        yield return 0;
        MyFunction method = (MyFunction)_obj[0];
        float interval = (float)_obj[1];
        float counter = 0f;

        while(true)
        {
            //asumsikan delta time sekitar 0.01
            counter += 0.01f;
            if(counter >= interval)
            {
                counter = 0;
            }
            // The exact comparison holds only right after the reset to literal 0, so the method
            // runs once per wrap.
            if(counter == 0)
            {
                method();
            }
            yield return 0;
        }        
    }
    #endregion
}
