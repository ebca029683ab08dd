// The build of the game: the global release, or a partner's edition.
public enum JumpSmashVersion
{
	DEFAULT,
	TALVIRIO,
	ASTRO
}
