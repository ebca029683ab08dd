using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is the controller for score selection screen.
/// </summary>
public class ScoreSelectionController : MonoBehaviour, ISelection
{
	int selectedInt = 0;

    /// <summary>
    /// selectedInt starts at 0, so 21 is the default winning score.
    /// </summary>
    readonly int[] maxWinningScore = { 21, 11 };
    bool isDataReady;

	Text txtScore;

	UIController uiController = null;

    /// <summary>
    /// The on update UI.
    /// </summary>
    public Action OnUpdateUI;

    UIAudio uiAudio;

	/// <summary>
	/// Sets the data reference.
	/// </summary>
	public void SetDataReference()
	{
        // Must run before any select call, which uses uiAudio.
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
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
		// Saves the score at the current index, not the displayed text.
		DataManager.Instance.OnSaveSelectedWinningScore(maxWinningScore[selectedInt]);
	}

	/// <summary>
	/// Raises the select previous event.
	/// </summary>
	public void OnSelectPrevious()
	{
        uiAudio.OnCameraPan();
        // Wraps: previous from index 0 gives 1 (11 points), and next from 1 gives 0.
        selectedInt = OnSelectNext(selectedInt, maxWinningScore.Length, -1);
		UpdateUI();
	}

	/// <summary>
	/// Raises the select next event.
	/// </summary>
	public void OnSelectNext()
	{
        uiAudio.OnCameraPan();
        selectedInt = OnSelectNext(selectedInt, maxWinningScore.Length);
		UpdateUI();
	}

	/// <summary>
	/// To initialized the compoment if the need assign values.
	/// </summary>
	/// <param name="_scoreText">Score text.</param>
	public void InitUI(Text _scoreText)
	{
		// UpdateUI writes to txtScore, so InitUI has to be called before any selection change.
		txtScore = _scoreText;
		txtScore.text = maxWinningScore[selectedInt] + " " + LanguageManager.Instance.GetText("points");
	}

	/// <summary>
	/// Updates the user interface.
	/// </summary>
	public void UpdateUI()
	{
        if (OnUpdateUI != null)
        {
            OnUpdateUI();
        }

        txtScore.text = maxWinningScore[selectedInt] + " " + LanguageManager.Instance.GetText("points");
    }

    /// <summary>
    /// Gets the winning score.
    /// </summary>
    /// <returns>The winning score.</returns>
    public int GetWinningScore()
	{
		return maxWinningScore[selectedInt];
	}

	/// <summary>
	/// Raises the select next event.
	/// </summary>
	/// <returns>The select next.</returns>
	/// <param name="_selected">Selected.</param>
	/// <param name="_max">Max.</param>
	/// <param name="_sign">Sign.</param>
	public int OnSelectNext(int _selected, int _max, int _sign = 1)
	{
		if (_sign != 1 && _sign != -1)
		{
			Debug.Log ("SelectionController : Please enter appropriate sign number (1 or -1) !!!");
			return 0;
		}

		// With _max 2, index 1 plus 1 becomes 0, and index 0 minus 1 becomes 1.
		_selected += 1 * _sign;
		if (_selected < 0)
			_selected = _max - 1;
		
		if (_selected >= _max)
			_selected = 0;
		
		return _selected;
	}
}
