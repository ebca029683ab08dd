/*
 * Defines tournament states, numbered implicitly from zero, so SELECT is the default value.
 */
using UnityEngine;

public enum TournamentState
{
	SELECT,
	START,
	COMPETITOR,
	JSSHOP,
	RANKING,
}
