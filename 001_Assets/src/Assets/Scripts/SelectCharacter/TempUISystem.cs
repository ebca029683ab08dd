/*
 * Serializable record describing one named UI transition: a single UISystem, or a list of them
 * when isGroup is set. It holds the transition type, the LeanTween easing, and slide, pop, custom
 * position, speed and delay settings. The setters fill these in after one of the constructors has
 * run.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TempUISystem
{
	public string name;
	/// <summary>
	/// Both constructors set isGroup to match the target they receive: false with uiSystem, true
	/// with uiSystems. Both set isIndividual to false.
	/// </summary>
	public bool isGroup;
	public bool isIndividual;
	public UISystem uiSystem;
	public List<UISystem> uiSystems;
	public TransitionType transitionType;
	public LeanTweenType movementType;

	public bool isCustom;
	public SlideInDirection transitionSlideIn;
	public SlideOutDirection transitionSlideOut;
	public PopDirection popDirection;
	public Vector2 customPos;
	public float delayTime;
	public int transitionSpeed = 6;

	/// <summary>
	/// Leaves every field at its default, with transitionSpeed at 6.
	/// </summary>
	public TempUISystem()
	{}

	public TempUISystem(string _name, UISystem _system, TransitionType _type, LeanTweenType _leanTween)
	{
		name = _name;
		isGroup = false;
		isIndividual = false;
		uiSystem = _system;
		transitionType = _type;
		movementType = _leanTween;
	}

	public TempUISystem(string _name, List<UISystem> _systems, TransitionType _type, LeanTweenType _leanTween)
	{
		name = _name;
		isGroup = true;
		isIndividual = false;
		uiSystems = _systems;
		transitionType = _type;
		movementType = _leanTween;
	}

	#region Setter
	public void SetSlide(SlideInDirection _in, SlideOutDirection _out)
	{
		transitionSlideIn = _in;
		transitionSlideOut = _out;
	}

	public void SetPop(PopDirection _direction)
	{
		popDirection = _direction;
	}

	public void SetIsCustom(bool _isCustom, Vector2 _customPos)
	{
		isCustom = _isCustom;
		customPos = _customPos;
	}

	public void SetSpeed(int _speed)
	{
		transitionSpeed = _speed;
	}

	public void SetDelayTime(float _time)
	{
		delayTime = _time;
	}
	#endregion
}
