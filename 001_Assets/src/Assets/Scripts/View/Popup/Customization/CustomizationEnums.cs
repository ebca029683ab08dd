// The part of the avatar being customised (the camera's focus follows it).
public enum CustomMode
{
	DEFAULT = 0,
	NATIONALITY,
	HAIR,
	HEAD,
	BODY,
	SHIRTS,
	PANTS,
	SHOES
}

public enum CurrentBodySize
{
}
