using UnityEngine;

/// <summary>
/// Four-state machine with start and end callbacks. It enforces no transition rules: any state may
/// follow any state, including itself.
/// </summary>
public class StateMachine : MonoBehaviour
{
    #region Delegator
    public delegate void ThisDelegate();

    #endregion

    private ThisDelegate OnIdleStateStart;
    private ThisDelegate OnIdleStateEnd;
    private ThisDelegate OnActionStateStart;
    private ThisDelegate OnActionStateEnd;
    private ThisDelegate OnServeStateStart;
    private ThisDelegate OnServeStateEnd;
    private ThisDelegate OnEndStateEnd;
    private ThisDelegate OnEndStateStart;

    private StateType currentState;
    private StateType previousState;

    /// <summary>
    /// Sets Idle without running any handlers. previousState keeps its default value until the
    /// first ChangeState.
    /// </summary>
    public void Init()
    {
        currentState = StateType.Idle;
    }

    public void StartStateMachine()
    {
        // Runs only the current state's start handlers, once for each call.
        LoadStartStateEventHandler();
    }

    public StateType GetCurrentState()
    {
        return currentState;
    }

    public StateType GetPreviousState()
    {
        return previousState;
    }

    /// <summary>
    /// The order is: record previousState, run the old state's end handlers, then the new state's
    /// start handlers. End handlers already see the new state in GetCurrentState. A change to the
    /// same state runs both sets. A handler that calls ChangeState re-enters before this call
    /// finishes.
    /// </summary>
    public void ChangeState(StateType _state)
    {
        previousState = currentState;
        currentState = _state;
        LoadEndStateEventHandler();
        LoadStartStateEventHandler();
    }

    private void LoadEndStateEventHandler()
    {
        switch (previousState)
        {
            case StateType.Idle:
                // A delegate with no subscribers is null, so invoking it unchecked would throw.
                if (OnIdleStateEnd != null)
                {
                    OnIdleStateEnd();
                }
                break;
            case StateType.Action:
                if (OnActionStateEnd != null)
                {
                    OnActionStateEnd();
                }
                break;
            case StateType.Serve:
                if (OnServeStateEnd != null)
                {
                    OnServeStateEnd();
                }
                break;
            case StateType.End:
                if (OnEndStateEnd != null)
                {
                    OnEndStateEnd();
                }
                break;

            // Reached only for a StateType value with no case here.
            default:
                Debug.LogWarning("StateMachine INFO: There are no event for " + previousState.ToString() + " after changing state.");
                break;
        }
    }

    private void LoadStartStateEventHandler()
    {
        switch (currentState)
        {
            case StateType.Idle:
                if (OnIdleStateStart != null)
                {
                    OnIdleStateStart();
                }
                break;
            case StateType.Action:
                if (OnActionStateStart != null)
                {
                    OnActionStateStart();
                }
                break;
            case StateType.Serve:
                if (OnServeStateStart != null)
                {
                    OnServeStateStart();
                }
                break;
            case StateType.End:
                if (OnEndStateStart != null)
                {
                    OnEndStateStart();
                }
                break;

            default:
                Debug.LogWarning("StateMachine INFO: There are no event for " + currentState.ToString() + " when changing state.");
                break;
        }
    }

    #region State Start Callback
    /// <summary>
    /// To add start callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void AddIdleStateStartEventHandler(ThisDelegate _callback)
    {
        // += keeps duplicates. A handler added twice runs twice and needs two removes.
        OnIdleStateStart += _callback;
    }
    /// <summary>
    /// To add end callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void AddIdleStateEndEventHandler(ThisDelegate _callback)
    {
        OnIdleStateEnd += _callback;
    }

    /// <summary>
    /// To add start callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void AddActionStateStartEventHandler(ThisDelegate _callback)
    {
        OnActionStateStart += _callback;
    }
    /// <summary>
    /// To add end callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void AddActionStateEndEventHandler(ThisDelegate _callback)
    {
        OnActionStateEnd += _callback;
    }

    /// <summary>
    /// To add start callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void AddServeStateStartEventHandler(ThisDelegate _callback)
    {
        OnServeStateStart += _callback;
    }
    /// <summary>
    /// To add end callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void AddServeStateEndEventHandler(ThisDelegate _callback)
    {
        OnServeStateEnd += _callback;
    }
    /// <summary>
    /// To add start callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void AddEndStateStartEventHandler(ThisDelegate _callback)
    {
        OnEndStateStart += _callback;
    }
    /// <summary>
    /// To add end callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void AddEndStateEndEventHandler(ThisDelegate _callback)
    {
        OnEndStateEnd += _callback;
    }

    /// <summary>
    /// To remove start callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void RemoveIdleStateStartEventHandler(ThisDelegate _callback)
    {
        // Removes one matching entry, which must be the same method on the same target. Removing a
        // handler that was never added leaves the list unchanged.
        OnIdleStateStart -= _callback;
    }
    /// <summary>
    /// To remove end callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void RemoveIdleStateEndEventHandler(ThisDelegate _callback)
    {
        OnIdleStateEnd -= _callback;
    }

    /// <summary>
    /// To remove start callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void RemoveActionStateStartEventHandler(ThisDelegate _callback)
    {
        OnActionStateStart -= _callback;
    }
    /// <summary>
    /// To remove end callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void RemoveActionStateEndEventHandler(ThisDelegate _callback)
    {
        OnActionStateEnd -= _callback;
    }
    /// <summary>
    /// To remove start callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void RemoveServeStateStartEventHandler(ThisDelegate _callback)
    {
        OnServeStateStart -= _callback;
    }
    /// <summary>
    /// To remove end callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void RemoveServeStateEndEventHandler(ThisDelegate _callback)
    {
        OnServeStateEnd -= _callback;
    }
    /// <summary>
    /// To remove start callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void RemoveEndStateStartEventHandler(ThisDelegate _callback)
    {
        OnEndStateStart -= _callback;
    }
    /// <summary>
    /// To remove end callback event
    /// </summary>
    /// <param name="_callback"></param>
    public void RemoveEndStateEndEventHandler(ThisDelegate _callback)
    {
        OnEndStateEnd -= _callback;
    }
    #endregion
}
