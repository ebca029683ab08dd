// The tournament screen's buttons, as TournamentView.ButtonPressed hands them to TournamentModel:
// the four calendar days and the three events of a day are consecutive (TournamentModel counts from FIRST_DAY).
public enum TournamentButton
{
	TO_SELECT,
	TO_START,
	TO_SHOW_COMPETITOR,
	TO_JS_SHOP,
	TO_RANKING,
	FIRST_DAY,
	SECOND_DAY,
	THIRD_DAY,
	FORTH_DAY,
	FIRST_EVENT,
	SECOND_EVENT,
	THIRD_EVENT
}
