/*
 * Shows one bracket card of two competitors, each with an avatar, a name and a dim overlay. It
 * keeps both character IDs so callers can read them back when deciding which side to dim.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentCompetitor : MonoBehaviour
{
	public Image playerOneImage;
	public Text playerOneText;
	public GameObject playerOneDim;

	public Image playerTwoImage;
	public Text playerTwoText;
	public GameObject playerTwoDim;

	private int playerOneID;
	private int playerTwoID;

	/// <summary>
	/// Fills only the first side, for the player. It uses ID 0, a sprite from the caller, and the
	/// raw FullName of character 0 rather than a localized key.
	/// </summary>
	public void SetPlayer(Sprite _sprite)
	{
		playerOneID = 0;
		playerOneImage.sprite = _sprite;
		playerOneText.text = DataManager.Instance.GetCharacterDataById(0).FullName;
	}

	public void SetPlayerOne(int _id)
	{
		playerOneID = _id;
		playerOneImage.sprite = DataManager.Instance.GetCharacterDataById(_id).squareAvatar;
		// The shown name is the localized text for the key FullName + "_Full".
		playerOneText.text = LanguageManager.Instance.GetText(DataManager.Instance.GetCharacterDataById(_id).FullName + "_Full");
	}

	public int GetPlayerOne()
	{
		return playerOneID;
	}

	public void SetPlayerTwo(int _id)
	{
		playerTwoID = _id;
		playerTwoImage.sprite = DataManager.Instance.GetCharacterDataById(_id).squareAvatar;
		playerTwoText.text = LanguageManager.Instance.GetText(DataManager.Instance.GetCharacterDataById(_id).FullName + "_Full");
	}

	public int GetPlayerTwo()
	{
		return playerTwoID;
	}

	/// <summary>
	/// A side's dim overlay is active when its flag is false, so passing true keeps that competitor
	/// bright.
	/// </summary>
	public void SetDim(bool _playerOne, bool _playerTwo)
	{
		playerOneDim.SetActive(!_playerOne);
		playerTwoDim.SetActive(!_playerTwo);
	}
}
