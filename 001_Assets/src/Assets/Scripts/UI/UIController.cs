/*
 * Keeps a list of named UI entries, each wrapping one UISystem or a group of them, and drives
 * their show and hide transitions. On Awake it finds or adds the UIManager on the same GameObject
 * and wires it up, then wakes every wrapped system. Each ActivateUI overload first refuses to act
 * while any targeted system is still tweening. It then copies the entry's transition settings onto
 * the systems and calls SetActive. UIManager reports back through OnStartingTransitionCounter and
 * OnTransitionCounter, so transitionCounter tracks how many counted tweens are in flight, and it
 * invokes OnCompleteTransition as each counted tween ends.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Sibling component that runs the tweens; it is found or created in Awake.
    /// </summary>
    private UIManager uiManager;

    //Event
    public System.Action OnCompleteTransition;
    /// <summary>
    /// UIManager invokes this after each counted tween. Initialize subscribes
    /// OnCompleteTransitionCounter here, so the counter drops by one per finished tween.
    /// </summary>
    public System.Action OnTransitionCounter;
    /// <summary>
    /// Number of counted tweens started and not yet finished. It rises in
    /// OnStartingTransitionCounter and falls through OnTransitionCounter; tweens on systems marked
    /// isIndividual never touch it.
    /// </summary>
    private int transitionCounter;

    /// <summary>
    /// Entries are matched by name in the name-based methods. Names are not required to be unique,
    /// and every entry with a matching name is acted on.
    /// </summary>
    public List<TempUISystem> allUI = new List<TempUISystem>(1);

    /// <summary>
    /// Initialize runs first so the counter hook exists before UIManager can start a tween.
    /// UIManager.OnAwake runs before the systems' OnAwake, so its LeanTween listeners are already
    /// registered by then.
    /// </summary>
    private void Awake()
    {
        Initialize();

        // Reuse a UIManager already on this GameObject, otherwise add one. UIManager finds this
        // controller with GetComponent, so both must share the GameObject.
        uiManager = GetComponent<UIManager>();
        if (uiManager == null)
        {
            uiManager = gameObject.AddComponent<UIManager>();
        }
        uiManager.OnAwake();

        // Single entries wake their uiSystem and group entries wake each member; null slots are
        // skipped in both cases.
        foreach (var ui in allUI)
        {
            if (!ui.isGroup)
            {
                if (ui.uiSystem != null)
                {
                    ui.uiSystem.OnAwake();
                }
            }
            else
            {
                foreach (var group in ui.uiSystems)
                {
                    if (group != null)
                    {
                        group.OnAwake();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Removing before adding keeps a given delegate subscribed once, even if this is called
    /// repeatedly with it. A null callback is ignored.
    /// </summary>
    public void AddOnCompleteTransition(Action _callback)
    {
        if (_callback != null)
        {
            OnCompleteTransition -= _callback;
            OnCompleteTransition += _callback;
        }
    }
    /// <summary>
    /// Drops every completion subscriber at once, including any added directly to the public field.
    /// </summary>
    public void ClearOnCompleteTrasition()
    {
        OnCompleteTransition = null;
    }
    /// <summary>
    /// This calls Initialize, not OnAwake, on the added systems. A single entry's uiSystem or a
    /// group's uiSystems list is used without a null check, so it must be set before the call. An
    /// entry whose name already exists is still added, and name-based calls then act on both
    /// entries.
    /// </summary>
    public void AddUISystem(TempUISystem _temp)
    {
        allUI.Add(_temp);

        if (!_temp.isGroup)
        {
            _temp.uiSystem.Initialize();
        }
        else
        {
            foreach (var uis in _temp.uiSystems)
            {
                uis.Initialize();
            }
        }
    }
    /// <summary>
    /// Walks backward so that RemoveAt does not shift entries not yet visited. Every entry with the
    /// name is removed, and an unknown name does nothing. The removed systems are not deactivated
    /// here.
    /// </summary>
    public void RemoveUISystem(string _name)
    {
        for (int i = allUI.Count - 1; i >= 0; i--)
        {
            if (allUI[i].name == _name)
            {
                allUI.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Called once from Awake; a second call would subscribe the decrement twice, so each finished
    /// tween would lower the counter by two.
    /// </summary>
    private void Initialize()
    {
        OnTransitionCounter += OnCompleteTransitionCounter;
    }
    /// <summary>
    /// UIManager calls this just before it starts a counted tween.
    /// </summary>
    public void OnStartingTransitionCounter()
    {
        transitionCounter += 1;
    }
    private void OnCompleteTransitionCounter()
    {
        transitionCounter -= 1;
    }
    /// <summary>
    /// Returns how many counted tweens are still running. For example, activating a group of three
    /// non-individual systems gives 3, which drops to 0 once all three finish.
    /// </summary>
    public int CheckTotalTweening()
    {
        return transitionCounter;
    }
    /// <summary>
    /// Sets originPos on every system of each entry named in _names. An empty allUI only logs an
    /// error, and names that match nothing are ignored. The value is read later by transitions;
    /// SlideIn, for instance, tweens the system to originPos.
    /// </summary>
    public void SetStartingPosition(Vector3 _pos, params string[] _names)
    {
        if (allUI.Count == 0)
        {
            Debug.LogError("No UI is assign");
            return;
        }

        foreach (var ui in allUI)
        {
            foreach (var _name in _names)
            {
                if (ui.name == _name)
                {
                    if (!ui.isGroup)
                    {
                        if (ui.uiSystem != null)
                        {
                            ui.uiSystem.originPos = _pos;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ui.uiSystems.Count; i++)
                        {
                            if (ui.uiSystems[i] != null)
                            {
                                ui.uiSystems[i].originPos = _pos;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Shows or toggles every entry using its own settings. The call is dropped, not queued, when
    /// CheckIsDone finds any system still tweening. CheckIsDone returns true for an empty list, so
    /// the count check below is what reports that case. This overload does not copy isCustom, so
    /// each system keeps its current value.
    /// </summary>
    public void ActivateUI()
    {
        if (!CheckIsDone())
            return;



        if (allUI.Count == 0)
        {
            Debug.LogError("No UI is assign");
            return;
        }

        foreach (var ui in allUI)
        {
            // The settings are copied onto the UISystem before SetActive because UIManager's tween
            // methods read transitionType, movementType, delayTime, transitionSpeed and
            // isIndividual from the system itself.
            if (!ui.isGroup)
            {
                if (ui.uiSystem != null)
                {
                    ui.uiSystem.transitionType = ui.transitionType;
                    ui.uiSystem.movementType = ui.movementType;
                    ui.uiSystem.transitionSlideIn = ui.transitionSlideIn;
                    ui.uiSystem.transitionSlideOut = ui.transitionSlideOut;
                    ui.uiSystem.popDirection = ui.popDirection;
                    ui.uiSystem.customPos = ui.customPos;
                    ui.uiSystem.transitionSpeed = ui.transitionSpeed;
                    ui.uiSystem.delayTime = ui.delayTime;
                    ui.uiSystem.isIndividual = ui.isIndividual;
                    ui.uiSystem.SetActive();
                }
            }
            else
            {
                // Null members are skipped but still use up an index, so the stagger below counts
                // them.
                for (int i = 0; i < ui.uiSystems.Count; i++)
                {
                    if (ui.uiSystems[i] != null)
                    {
                        ui.uiSystems[i].transitionType = ui.transitionType;
                        ui.uiSystems[i].movementType = ui.movementType;
                        ui.uiSystems[i].transitionSlideIn = ui.transitionSlideIn;
                        ui.uiSystems[i].transitionSlideOut = ui.transitionSlideOut;
                        ui.uiSystems[i].popDirection = ui.popDirection;
                        ui.uiSystems[i].customPos = ui.customPos;
                        ui.uiSystems[i].transitionSpeed = ui.transitionSpeed;
                        // Members are staggered by index. With delayTime 0.2, a group of three
                        // starts at 0, 0.2 and 0.4 seconds, so the first member never waits.
                        ui.uiSystems[i].delayTime = ui.delayTime * i;
                        ui.uiSystems[i].isIndividual = ui.isIndividual;
                        ui.uiSystems[i].SetActive();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same as ActivateUI(), but it passes _isActive to SetActive(bool) and also copies isCustom.
    /// </summary>
    public void ActivateUI(bool _isActive)
    {
        if (!CheckIsDone())
            return;

        if (allUI.Count == 0)
        {
            Debug.LogError("No UI is assign");
            return;
        }

        foreach (var ui in allUI)
        {
            if (!ui.isGroup)
            {
                if (ui.uiSystem != null)
                {
                    ui.uiSystem.transitionType = ui.transitionType;
                    ui.uiSystem.movementType = ui.movementType;
                    ui.uiSystem.isCustom = ui.isCustom;
                    ui.uiSystem.transitionSlideIn = ui.transitionSlideIn;
                    ui.uiSystem.transitionSlideOut = ui.transitionSlideOut;
                    ui.uiSystem.popDirection = ui.popDirection;
                    ui.uiSystem.customPos = ui.customPos;
                    ui.uiSystem.transitionSpeed = ui.transitionSpeed;
                    ui.uiSystem.delayTime = ui.delayTime;
                    ui.uiSystem.isIndividual = ui.isIndividual;
                    ui.uiSystem.SetActive(_isActive);
                }
            }
            else
            {
                for (int i = 0; i < ui.uiSystems.Count; i++)
                {
                    if (ui.uiSystems[i] != null)
                    {
                        ui.uiSystems[i].transitionType = ui.transitionType;
                        ui.uiSystems[i].movementType = ui.movementType;
                        ui.uiSystems[i].isCustom = ui.isCustom;
                        ui.uiSystems[i].transitionSlideIn = ui.transitionSlideIn;
                        ui.uiSystems[i].transitionSlideOut = ui.transitionSlideOut;
                        ui.uiSystems[i].popDirection = ui.popDirection;
                        ui.uiSystems[i].customPos = ui.customPos;
                        ui.uiSystems[i].transitionSpeed = ui.transitionSpeed;
                        ui.uiSystems[i].delayTime = ui.delayTime * i;
                        ui.uiSystems[i].isIndividual = ui.isIndividual;
                        ui.uiSystems[i].SetActive(_isActive);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Acts only on entries whose name is in _names, and CheckIsDone checks only those, so other
    /// entries may still be tweening. A name listed twice activates its entry twice in one call.
    /// </summary>
    public void ActivateUI(params string[] _names)
    {
        if (!CheckIsDone(_names))
            return;

        if (allUI.Count == 0)
        {
            Debug.LogError("No UI is assign");
            return;
        }

        foreach (var ui in allUI)
        {
            foreach (var _name in _names)
            {
                if (ui.name == _name)
                {
                    if (!ui.isGroup)
                    {
                        if (ui.uiSystem != null)
                        {
                            ui.uiSystem.transitionType = ui.transitionType;
                            ui.uiSystem.movementType = ui.movementType;
                            ui.uiSystem.isCustom = ui.isCustom;
                            ui.uiSystem.transitionSlideIn = ui.transitionSlideIn;
                            ui.uiSystem.transitionSlideOut = ui.transitionSlideOut;
                            ui.uiSystem.popDirection = ui.popDirection;
                            ui.uiSystem.customPos = ui.customPos;
                            ui.uiSystem.transitionSpeed = ui.transitionSpeed;
                            ui.uiSystem.delayTime = ui.delayTime;
                            ui.uiSystem.isIndividual = ui.isIndividual;
                            ui.uiSystem.SetActive();
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ui.uiSystems.Count; i++)
                        {
                            if (ui.uiSystems[i] != null)
                            {
                                ui.uiSystems[i].transitionType = ui.transitionType;
                                ui.uiSystems[i].movementType = ui.movementType;
                                ui.uiSystems[i].isCustom = ui.isCustom;
                                ui.uiSystems[i].transitionSlideIn = ui.transitionSlideIn;
                                ui.uiSystems[i].transitionSlideOut = ui.transitionSlideOut;
                                ui.uiSystems[i].popDirection = ui.popDirection;
                                ui.uiSystems[i].customPos = ui.customPos;
                                ui.uiSystems[i].transitionSpeed = ui.transitionSpeed;
                                ui.uiSystems[i].delayTime = ui.delayTime * i;
                                ui.uiSystems[i].isIndividual = ui.isIndividual;
                                ui.uiSystems[i].SetActive();
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Name-filtered form that passes _isActivate through to SetActive(bool); group members keep
    /// the index stagger.
    /// </summary>
    public void ActivateUI(bool _isActivate, params string[] _names)
    {
        if (!CheckIsDone(_names))
            return;

        if (allUI.Count == 0)
        {
            Debug.LogError("No UI is assign");
            return;
        }

        foreach (var ui in allUI)
        {
            foreach (var _name in _names)
            {
                if (ui.name == _name)
                {
                    if (!ui.isGroup)
                    {
                        if (ui.uiSystem != null)
                        {
                            ui.uiSystem.transitionType = ui.transitionType;
                            ui.uiSystem.movementType = ui.movementType;
                            ui.uiSystem.isCustom = ui.isCustom;
                            ui.uiSystem.transitionSlideIn = ui.transitionSlideIn;
                            ui.uiSystem.transitionSlideOut = ui.transitionSlideOut;
                            ui.uiSystem.popDirection = ui.popDirection;
                            ui.uiSystem.customPos = ui.customPos;
                            ui.uiSystem.transitionSpeed = ui.transitionSpeed;
                            ui.uiSystem.delayTime = ui.delayTime;
                            ui.uiSystem.isIndividual = ui.isIndividual;
                            ui.uiSystem.SetActive(_isActivate);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ui.uiSystems.Count; i++)
                        {
                            if (ui.uiSystems[i] != null)
                            {
                                ui.uiSystems[i].transitionType = ui.transitionType;
                                ui.uiSystems[i].movementType = ui.movementType;
                                ui.uiSystems[i].isCustom = ui.isCustom;
                                ui.uiSystems[i].transitionSlideIn = ui.transitionSlideIn;
                                ui.uiSystems[i].transitionSlideOut = ui.transitionSlideOut;
                                ui.uiSystems[i].popDirection = ui.popDirection;
                                ui.uiSystems[i].customPos = ui.customPos;
                                ui.uiSystems[i].transitionSpeed = ui.transitionSpeed;
                                ui.uiSystems[i].delayTime = ui.delayTime * i;
                                ui.uiSystems[i].isIndividual = ui.isIndividual;
                                ui.uiSystems[i].SetActive(_isActivate);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// _delayTime replaces the entry's delayTime for every targeted system. Group members all get
    /// the same value, so this overload has no per-index stagger.
    /// </summary>
    public void ActivateUI(float _delayTime ,params string[] _names)
    {
        if (!CheckIsDone(_names))
            return;

        if (allUI.Count == 0)
        {
            Debug.LogError("No UI is assign");
            return;
        }

        foreach (var ui in allUI)
        {
            foreach (var _name in _names)
            {
                if (ui.name == _name)
                {
                    if (!ui.isGroup)
                    {
                        if (ui.uiSystem != null)
                        {
                            ui.uiSystem.transitionType = ui.transitionType;
                            ui.uiSystem.movementType = ui.movementType;
                            ui.uiSystem.isCustom = ui.isCustom;
                            ui.uiSystem.transitionSlideIn = ui.transitionSlideIn;
                            ui.uiSystem.transitionSlideOut = ui.transitionSlideOut;
                            ui.uiSystem.popDirection = ui.popDirection;
                            ui.uiSystem.customPos = ui.customPos;
                            ui.uiSystem.transitionSpeed = ui.transitionSpeed;
                            ui.uiSystem.delayTime = _delayTime;
                            ui.uiSystem.isIndividual = ui.isIndividual;
                            ui.uiSystem.SetActive();
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ui.uiSystems.Count; i++)
                        {
                            if (ui.uiSystems[i] != null)
                            {
                                ui.uiSystems[i].transitionType = ui.transitionType;
                                ui.uiSystems[i].movementType = ui.movementType;
                                ui.uiSystems[i].isCustom = ui.isCustom;
                                ui.uiSystems[i].transitionSlideIn = ui.transitionSlideIn;
                                ui.uiSystems[i].transitionSlideOut = ui.transitionSlideOut;
                                ui.uiSystems[i].popDirection = ui.popDirection;
                                ui.uiSystems[i].customPos = ui.customPos;
                                ui.uiSystems[i].transitionSpeed = ui.transitionSpeed;
                                ui.uiSystems[i].delayTime = _delayTime;
                                ui.uiSystems[i].isIndividual = ui.isIndividual;
                                ui.uiSystems[i].SetActive();
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Combines the explicit state of the bool overloads with the shared, unstaggered delay of the
    /// float overload.
    /// </summary>
    public void ActivateUI(bool _isActivate, float _delayTime, params string[] _names)
    {
        if (!CheckIsDone(_names))
            return;

        if (allUI.Count == 0)
        {
            Debug.LogError("No UI is assign");
            return;
        }

        foreach (var ui in allUI)
        {
            foreach (var _name in _names)
            {
                if (ui.name == _name)
                {
                    if (!ui.isGroup)
                    {
                        if (ui.uiSystem != null)
                        {
                            ui.uiSystem.transitionType = ui.transitionType;
                            ui.uiSystem.movementType = ui.movementType;
                            ui.uiSystem.isCustom = ui.isCustom;
                            ui.uiSystem.transitionSlideIn = ui.transitionSlideIn;
                            ui.uiSystem.transitionSlideOut = ui.transitionSlideOut;
                            ui.uiSystem.popDirection = ui.popDirection;
                            ui.uiSystem.customPos = ui.customPos;
                            ui.uiSystem.transitionSpeed = ui.transitionSpeed;
                            ui.uiSystem.delayTime = _delayTime;
                            ui.uiSystem.isIndividual = ui.isIndividual;
                            ui.uiSystem.SetActive(_isActivate);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ui.uiSystems.Count; i++)
                        {
                            if (ui.uiSystems[i] != null)
                            {
                                ui.uiSystems[i].transitionType = ui.transitionType;
                                ui.uiSystems[i].movementType = ui.movementType;
                                ui.uiSystems[i].isCustom = ui.isCustom;
                                ui.uiSystems[i].transitionSlideIn = ui.transitionSlideIn;
                                ui.uiSystems[i].transitionSlideOut = ui.transitionSlideOut;
                                ui.uiSystems[i].popDirection = ui.popDirection;
                                ui.uiSystems[i].customPos = ui.customPos;
                                ui.uiSystems[i].transitionSpeed = ui.transitionSpeed;
                                ui.uiSystems[i].delayTime = _delayTime;
                                ui.uiSystems[i].isIndividual = ui.isIndividual;
                                ui.uiSystems[i].SetActive(_isActivate);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns true when no non-null wrapped system reports CheckIsTweening, including when allUI
    /// is empty. The break and the early return both end the scan at the first busy system. The
    /// value = true assignments never change the result, because value only becomes false right
    /// before the scan stops.
    /// </summary>
    private bool CheckIsDone()
    {
        bool value = true;

        foreach (var ui in allUI)
        {
            if (!ui.isGroup)
            {
                if (ui.uiSystem != null)
                {
                    if (ui.uiSystem.CheckIsTweening())
                    {
                        value = false;
                        break;
                    }
                    value = true;
                }
            }
            else
            {
                for (int i = 0; i < ui.uiSystems.Count; i++)
                {
                    if (ui.uiSystems[i] != null)
                    {
                        if (ui.uiSystems[i].CheckIsTweening())
                        {
                            return false;
                        }
                        value = true;
                    }
                }
            }
        }

        return value;
    }
    /// <summary>
    /// Same scan limited to entries named in _names. It returns true when no name matches any
    /// entry, so the caller goes on and simply finds nothing to activate.
    /// </summary>
    private bool CheckIsDone(params string[] _names)
    {
        bool value = true;

        foreach (var ui in allUI)
        {
            foreach (var _name in _names)
            {
                if (ui.name == _name)
                {
                    if (!ui.isGroup)
                    {
                        if (ui.uiSystem != null)
                        {
                            if (ui.uiSystem.CheckIsTweening())
                            {
                                return false;
                            }
                            value = true;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ui.uiSystems.Count; i++)
                        {
                            if (ui.uiSystems[i] != null)
                            {
                                if (ui.uiSystems[i].CheckIsTweening())
                                {
                                    return false;
                                }
                                value = true;
                            }
                        }
                    }
                }
            }
        }

        return value;
    }
    /// <summary>
    /// A single entry reports its system's isActive. A group counts as active only if every
    /// non-null member is, so members active, active, inactive give false. Unknown names give
    /// false. When several entries share the name, the last matching one with a non-null system to
    /// read decides the result.
    /// </summary>
    public bool CheckIsActive(string _name)
    {
        bool value = false;
        foreach (var ui in allUI)
        {
            if (ui.name == _name)
            {
                if (!ui.isGroup)
                {
                    if (ui.uiSystem != null)
                    {
                        value = ui.uiSystem.isActive;
                    }
                }
                else
                {
                    for (int i = 0; i < ui.uiSystems.Count; i++)
                    {
                        if (ui.uiSystems[i] != null)
                        {
                            if (ui.uiSystems[i].isActive)
                            {
                                value = true;
                            }
                            else
                            {
                                value = false;
                                // Stop at the first inactive member so that a later active one
                                // cannot turn the result back to true.
                                break;
                            }
                        }
                    }
                }
            }
        }
        return value;
    }
}
