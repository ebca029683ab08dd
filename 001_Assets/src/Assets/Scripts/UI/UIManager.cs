/*
 * Runs the show and hide tweens with LeanTween for UISystem components and reports them to the
 * UIController on the same GameObject. OnAwake, called from UIController.Awake, caches the
 * controller and registers listeners for LeanTween events 1 and 2, whose data is the UISystem to
 * show or hide. Each handler picks slide, fade, pop or flip by the system's transitionType. Tweens
 * on systems not marked isIndividual bump the controller's counter when they start and call
 * OnComplete when they end, which decrements the counter and fires the controller's completion
 * callbacks. Fade and pop exits also move the system to its outside position once finished.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Completion callback attached to every counted tween; after AddEventListener it holds
    /// OnCompleteTween.
    /// </summary>
    System.Action OnComplete;

    /// <summary>
    /// Scratch delegate that FadeOut and PopOut use to build a one-off completion callback; it is
    /// reset to null right after each use.
    /// </summary>
    System.Action OnCompleteTransition;

    private UIController uiController;

    public void OnAwake()
    {
        uiController = GetComponent<UIController>();

        AddEventListener();
    }

    /// <summary>
    /// OnCompleteTransition is still null at this point, so only OnCompleteTween ends up in
    /// OnComplete. FadeOut and PopOut combine their own callbacks with OnComplete on each call
    /// instead.
    /// </summary>
    private void AddEventListener()
    {
        OnComplete += OnCompleteTween;
        OnComplete += OnCompleteTransition;


        LeanTween.addListener(1, TransitionActive);
        LeanTween.addListener(2, TransitionDeactive);
    }

    /// <summary>
    /// The listeners were registered through static LeanTween calls, so they are removed here to
    /// stop events reaching a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        LeanTween.removeListener(1, TransitionActive);
        LeanTween.removeListener(2, TransitionDeactive);
    }

    /// <summary>
    /// Event data must be a UISystem. Transition types other than the four handled here do nothing.
    /// </summary>
    private void TransitionActive(LTEvent e)
    {
        UISystem component = (UISystem)e.data;

        switch (component.transitionType)
        {
            case TransitionType.SLIDE:
                SlideIn(component); break;
            case TransitionType.FADE:
                FadeIn(component); break;
            case TransitionType.POP:
                PopIn(component); break;
            case TransitionType.FLIP:
                FlipIn(component); break;
        }
    }

    private void TransitionDeactive(LTEvent e)
    {
        UISystem component = (UISystem)e.data;

        switch (component.transitionType)
        {
            case TransitionType.SLIDE:
                SlideOut(component); break;
            case TransitionType.FADE:
                FadeOut(component); break;
            case TransitionType.POP:
                PopOut(component); break;
            case TransitionType.FLIP:
                FlipOut(component); break;
        }
    }

    #region ACTIVATE USER INTERFACE
    /// <summary>
    /// Calls BackToStartingPosition, then moves the system to originPos over SetSpeed seconds after
    /// delayTime.
    /// </summary>
    private void SlideIn(UISystem _go)
    {
        _go.BackToStartingPosition();

        if (!_go.isIndividual)
        {
            uiController.OnStartingTransitionCounter();
            // A counted tween increments the controller first and passes OnComplete, so the
            // matching decrement happens when the tween ends; individual tweens skip both steps.
            LeanTween.move(_go.gameObject, _go.originPos, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnComplete);
        }
        else
        {
            LeanTween.move(_go.gameObject, _go.originPos, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime);
        }
    }

    private void FadeIn(UISystem _go)
    {
        _go.BackToStartingPosition();

        if (!_go.isIndividual)
        {
            uiController.OnStartingTransitionCounter();
            // Tweens a value from 0 to 1 and, on each update, passes the UISystem to SetAlpha
            // through setOnUpdateParam.
            LeanTween.value(_go.gameObject, SetAlpha, 0f, 1f, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnUpdateParam(_go).setOnComplete(OnComplete);
        }
        else
        {
            LeanTween.value(_go.gameObject, SetAlpha, 0f, 1f, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnUpdateParam(_go);
        }
    }

    private void PopIn(UISystem _go)
    {
        _go.BackToStartingPosition();

        if (!_go.isIndividual)
        {
            uiController.OnStartingTransitionCounter();
            // Scales to (1, 1) from whatever scale the system has after BackToStartingPosition.
            LeanTween.scale(_go.gameObject, new Vector2(1, 1), SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnComplete);
        }
        else
        {
            LeanTween.scale(_go.gameObject, new Vector2(1, 1), SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime);
        }
    }
    /// <summary>
    /// Spins 359 degrees around the up axis without resetting the position first; FlipOut runs the
    /// same rotation.
    /// </summary>
    private void FlipIn(UISystem _go)
    {
        if (!_go.isIndividual)
        {
            uiController.OnStartingTransitionCounter();
            LeanTween.rotateAround(_go.gameObject, Vector3.up, 359f, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnComplete);
        }
        else
        {
            LeanTween.rotateAround(_go.gameObject, Vector3.up, 359f, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime);
        }
    }
    #endregion

    #region DEACTIVATE USER INTERFACE

    private void SlideOut(UISystem _go)
    {
        // The slide target is the position returned by GoToOutsidePosition.
        Vector2 _v = _go.GoToOutsidePosition();

        if (!_go.isIndividual)
        {
            uiController.OnStartingTransitionCounter();
            LeanTween.move(_go.gameObject, _v, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnComplete);
        }
        else
        {
            LeanTween.move(_go.gameObject, _v, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime);
        }
    }

    private void FadeOut(UISystem _go)
    {
        if (!_go.isIndividual)
        {
            uiController.OnStartingTransitionCounter();
            // The closure captures this _go, so the system is moved to its outside position after
            // the fade ends. Nulling the field right after keeps the next call from firing this
            // closure again.
            OnCompleteTransition += delegate ()
            {
                OnTransitionOutFinish(_go);
            };
            // OnCompleteTransition comes before OnComplete in the combined delegate, so the system
            // is repositioned before the counter drops.
            LeanTween.value(_go.gameObject, SetAlpha, 1f, 0f, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnUpdateParam(_go).setOnComplete(OnCompleteTransition + OnComplete);
            OnCompleteTransition = null;
        }
        else
        {
            OnCompleteTransition += delegate ()
            {
                OnTransitionOutFinish(_go);
            };
            LeanTween.value(_go.gameObject, SetAlpha, 1f, 0f, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnUpdateParam(_go).setOnComplete(OnCompleteTransition);
            OnCompleteTransition = null;
        }
    }
    private void PopOut(UISystem _go)
    {
        // PopOutValue supplies the target scale; the exit then finishes like FadeOut, with a
        // captured reposition step.
        Vector2 _v = _go.PopOutValue();

        if (!_go.isIndividual)
        {
            uiController.OnStartingTransitionCounter();
            OnCompleteTransition += delegate ()
            {
                OnTransitionOutFinish(_go);
            };
            LeanTween.scale(_go.gameObject, _v, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnCompleteTransition + OnComplete);
            OnCompleteTransition = null;

        }
        else
        {
            OnCompleteTransition += delegate ()
            {
                OnTransitionOutFinish(_go);
            };
            LeanTween.scale(_go.gameObject, _v, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnCompleteTransition);
            OnCompleteTransition = null;

        }
    }
    private void FlipOut(UISystem _go)
    {
        if (!_go.isIndividual)
        {
            uiController.OnStartingTransitionCounter();
            LeanTween.rotateAround(_go.gameObject, Vector3.up, 359f, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime).setOnComplete(OnComplete);
        }
        else
        {
            LeanTween.rotateAround(_go.gameObject, Vector3.up, 359f, SetSpeed(_go)).setEase(_go.movementType).setDelay(_go.delayTime);
        }
    }
    /// <summary>
    /// Places the system at GoToOutsidePosition once a fade or pop exit finishes.
    /// </summary>
    private void OnTransitionOutFinish(UISystem _go)
    {
        _go.transform.position = _go.GoToOutsidePosition();
    }
    #endregion

    /// <summary>
    /// Update callback for LeanTween.value; _go is the UISystem passed through setOnUpdateParam.
    /// </summary>
    private void SetAlpha(float _alpha, object _go)
    {
        UISystem g = _go as UISystem;
        g.group.alpha = _alpha;
    }


    /// <summary>
    /// Turns transitionSpeed into a duration in seconds using (11 - speed) / 10, so 1 gives 1.0, 6
    /// gives 0.5 and 11 gives 0. Zero or anything above 11 gives 0, while values below zero pass
    /// the test, so -4 gives 1.5.
    /// </summary>
    private float SetSpeed(UISystem _go)
    {
        float value = 0;
        if (_go.transitionSpeed != 0 && _go.transitionSpeed <= 11)
        {
            value = ((11 - _go.transitionSpeed) / 10f);
        }
        return value;
    }
    /// <summary>
    /// Runs once per finished counted tween. It fires the controller's completion callbacks first,
    /// then decrements its counter through OnTransitionCounter.
    /// </summary>
    private void OnCompleteTween()
    {
        if (uiController.OnCompleteTransition != null)
        {
            uiController.OnCompleteTransition();
        }

        if (uiController.OnTransitionCounter != null)
        {
            uiController.OnTransitionCounter();
        }
    }
}
