// How far into the court a shot lands, from the net to the back line.
public enum HitRange
{
	FRONT,
	CENTER_FRONT,
	CENTER,
	CENTER_BACK,
	BACK,
	FRONT_BACK
}

// Whether a return attacks or defends.
public enum HitMode
{
	ATTACK,
	DEFEND
}

// How a missed return fails.
public enum OutMode
{
	NONE,
	OUT,
	NET,
	MISS
}

// The AI's combination plays.
public enum AITrick
{
	NONE,
	ComboA,
	ComboB,
	ComboC,
	ComboD
}

// The animations the AI plays between rallies.
public enum AnimationType
{
	IDLE,
	SERVELOW,
	SERVEHIGH,
	SERVEPLAY,
	SERVESTANDBY,
	WIN,
	LOSE
}

// The half of the court the serve is made from.
public enum ServeSide
{
	LEFT,
	RIGHT
}

// Where the serving pair stands in doubles.
public enum ServePosition
{
	LEFT,
	RIGHT
}

// Which side serves.
public enum ServiceSide
{
	PLAYER = 0,
	OPPONENT
}

// The doubles pair's formation: side by side (defense) or front and back (attack).
public enum DoubleFormation
{
	ATTACK,
	DEFENSE
}

// A player's place in the doubles formation.
public enum FormationPosition
{
	ATTACK_1,
	ATTACK_2,
	DEFENSE_1,
	DEFENSE_2
}
