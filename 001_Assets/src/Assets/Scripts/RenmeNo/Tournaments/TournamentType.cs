/*
 * Defines tournament types, numbered implicitly from zero in declared order, Open first.
 */
using UnityEngine;

public enum TournamentType
{
	Open,
	Grand_Prix,
	Master_Series,
	World_Cup,
	Youth_Series,
}
