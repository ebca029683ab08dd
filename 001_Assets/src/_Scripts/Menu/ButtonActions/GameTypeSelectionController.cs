using System;
using UnityEngine;

public class GameTypeSelectionController : MonoBehaviour, ISelection
{
    GameType[] gameTypes;
    GameType gameType;
    GameMode gameMode;
    SelectionController selection;

    int selectedInt = 0;

    bool isDataReady;

    public Action OnSubmitGameType;

	// Use this for initialization
	public void SetDataReference()
	{
        // isDataReady is set only when the parent carries a SelectionController.
        selection = transform.parent.GetComponent<SelectionController>();

        if (selection != null)
			isDataReady = true;

        // Enum order decides which game type each button index maps to.
        gameTypes = (GameType[])Enum.GetValues(typeof(GameType));

        if (gameTypes.Length == 0)
        {
            Debug.Log("GameTypeSelection : Not able to find appropriate game types ");
        }
    }
	
	/// <summary>
	/// Raises the check data availability event.
	/// </summary>
	/// <returns><c>true</c>, if check data availability was oned, <c>false</c> otherwise.</returns>
	public bool OnCheckDataAvailability()
	{
		return true;
	}

	/// <summary>
	/// Raises the submit selection event.
	/// </summary>
	public void OnSubmitSelection()
	{
        gameMode = GameMode.EXHIBITION;
        // selectedInt is 0 or 1 from the OnGUI buttons, so GameType needs at least two values,
        // with the first two matching "Single" and "Double".
        gameType = gameTypes[selectedInt];

        DataManager.Instance.OnSaveSelectedGameMode(gameMode);
        DataManager.Instance.OnSaveSelectedGameType(gameType);

        if (OnSubmitGameType != null)
        {
            OnSubmitGameType();
        }
    }

    Rect win;

    /// <summary>
    /// Raises the GU event.
    /// </summary>
    void OnGUI()
    {
        win = new Rect(10, 10, Screen.width - 10, Screen.height - 10);

        // Start a new group
        GUI.BeginGroup(win);

        // Two 100x100 buttons 20 apart around the centre: with win.width 800 they span x 290–390
        // and 410–510.
        if (GUI.Button(new Rect((win.width / 2) - 110, (win.height / 2) - 50, 100, 100), "Single"))
        {
            selectedInt = 0;
            OnSubmitSelection();
        }


        if (GUI.Button(new Rect((win.width / 2) + 10, (win.height / 2) - 50, 100, 100), "Double"))
        {
            selectedInt = 1;
            OnSubmitSelection();
        }

        GUI.EndGroup();

    }
}
