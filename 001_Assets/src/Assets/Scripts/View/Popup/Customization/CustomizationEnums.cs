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

// The avatar's body sizes (CharacterData.BodySize - 1).
public enum CurrentBodySize
{
	SLIM = 0,
	MEDIUM,
	LARGE
}

// The CustoMe editor's buttons: the number each button passes to CustomizationCharacter.ButtonPressed.
public enum CustomizationButton
{
	NATIONALITY = 1,
	HAIR = 2,
	HEAD = 3,
	BODY = 4,
	NAME = 10,
	LEFT = 20,
	RIGHT = 21,
	RANDOMIZE = 30,
	COLOR1 = 31,
	COLOR2 = 32,
	COLOR3 = 33,
	COLOR4 = 34
}
