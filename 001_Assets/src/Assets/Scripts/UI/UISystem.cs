using UnityEngine;

public enum SlideInDirection
{
    TOP
}

public enum SlideOutDirection
{
    TOP
}

public enum PopDirection
{
    CENTER
}

// The transition speed a TempUISystem has unless it is given another (1 slowest ... 10 fastest).
public enum TransitionSpeedType
{
    DEFAULT = 6
}

// A panel that UIController moves in and out: it keeps the transition settings its
// TempUISystem gives it and hands itself to UIManager through LeanTween event 1 (in) or 2 (out).
public class UISystem : MonoBehaviour
{
    public TransitionType transitionType;
    public LeanTweenType movementType;
    public bool isCustom;
    public SlideInDirection transitionSlideIn;
    public SlideOutDirection transitionSlideOut;
    public PopDirection popDirection;
    public Vector2 customPos;
    public int transitionSpeed = 6;
    public float delayTime;
    public bool isIndividual;

    public bool isActive;
    public Vector3 originPos;
    public CanvasGroup group;

    public void OnAwake()
    {
        Initialize();
    }

    // Keeps where the panel stands on screen and readies its fade.
    public void Initialize()
    {
        originPos = transform.position;
        group = GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = gameObject.AddComponent<CanvasGroup>();
        }
    }

    public void SetActive()
    {
        SetActive(!isActive);
    }

    public void SetActive(bool _isActive)
    {
        isActive = _isActive;
        if (_isActive)
        {
            gameObject.SetActive(true);
        }
        LeanTween.dispatchEvent(_isActive ? 1 : 2, this);
    }

    public bool CheckIsTweening()
    {
        return LeanTween.isTweening(gameObject);
    }

    // Puts the panel where its way in starts.
    public void BackToStartingPosition()
    {
        switch (transitionType)
        {
            case TransitionType.SLIDE:
                transform.position = isCustom ? (Vector3)customPos : originPos + new Vector3(0f, Screen.height, 0f);
                break;
            case TransitionType.FADE:
                transform.position = originPos;
                group.alpha = 0f;
                break;
            case TransitionType.POP:
                transform.position = originPos;
                transform.localScale = Vector3.zero;
                break;
        }
    }

    // Where the panel goes when it slides out: off the top of the screen.
    public Vector2 GoToOutsidePosition()
    {
        return isCustom ? customPos : (Vector2)(originPos + new Vector3(0f, Screen.height, 0f));
    }

    // The scale a panel pops out to: it shrinks into its centre.
    public Vector2 PopOutValue()
    {
        return Vector2.zero;
    }
}
