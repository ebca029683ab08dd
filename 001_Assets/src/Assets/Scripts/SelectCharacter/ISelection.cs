// One step of the selection screen (game type, character, stadium, score): it finds its
// scene objects, says whether its choice can be made, and saves the choice.
public interface ISelection
{
	void SetDataReference();

	bool OnCheckDataAvailability();

	void OnSubmitSelection();
}
