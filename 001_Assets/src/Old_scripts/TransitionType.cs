/*
 * Defines transition kinds; NONE is zero, so an unset value means no transition.
 */
using UnityEngine;

public enum TransitionType
{
	NONE,
	SLIDE,
	FADE,
	POP,
	FLIP
}
