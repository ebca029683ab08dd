/*
 * Drives the daily achievement popup. It asks DailyAchievementManager for the current achievements
 * and their progress, builds the popup from a prefab, fills one slot per achievement, and wires
 * its single button either to claim the reward or to close. Init shows the popup once per day, and
 * UpdateProgress shows it again when a game's progress finishes an achievement. Closing waits for
 * the UIController transition before the popup object is destroyed. Progress values are kept as
 * strings and shown as "progress/target".
 */
using System;
using System.Collections.Generic;
using Achievement.DailyAchievements;
using UnityEngine;
using UnityEngine.UI;

public class DailyAchievementController : MonoBehaviour {

	/// <summary>
	/// One shared instance is reached through this static field. The empty static constructor keeps
	/// the field from being initialized before the type is first used.
	/// </summary>
	public static readonly DailyAchievementController Instance = new DailyAchievementController();

	static DailyAchievementController()
	{
	}

	/// <summary>
	/// The last fetched map of achievement id to progress count, both held as strings.
	/// </summary>
	private Dictionary<string, string> dailyAchievementDict = new Dictionary<string, string>();

	public void Init()
	{
		// Nothing is shown when the XML list fails to load. Fetching the achievements may start a
		// new day, which sets the first-time flag checked next; clearing that flag before showing
		// keeps the popup from opening again that day.
		if (DailyAchievementManager.Instance.InitDailyAchievement())
		{
			dailyAchievementDict = DailyAchievementManager.Instance.GetDailyAchievement();
			if (DailyAchievementManager.Instance.CheckIsFirstTimeOfTheDay())
			{
				DailyAchievementManager.Instance.SetCheckedToday();
				ShowDailyAchievement();
			}
		}
	}

	public bool UpdateProgress(DailyAchievementProgressData _progressData)
	{
		// The manager returns true only when this update finished at least one achievement, e.g.
		// progress 2 of 5 plus 4 smashes; the popup then opens to show it.
		bool _isCompletedDaily = DailyAchievementManager.Instance.UpdateDailyAchivementsProgress(_progressData);
		if (_isCompletedDaily)
		{
			ShowDailyAchievement();
			return true;
		}
		return false;

	}

	public void ShowDailyAchievement()
	{
		int _dailyNo = 1;
		int _iconToShow = 0;
		bool _isAllCompleted = true;
		// The clone is renamed so DestroyDailyAchievement can find it by this exact name.
		GameObject dailyAchievementMain = (GameObject)Instantiate(Resources.Load("Prefabs/DailyAchievement/DailyAchievementMain"));
		dailyAchievementMain.name = "DailyAchievementMain";
		DailyAchievementView dailyAchievementView = GameObject.Find("DailyAchievementView").GetComponent<DailyAchievementView>();
		UIController uiController = dailyAchievementView.UiController.GetComponent<UIController>();
		uiController.ActivateUI(true, new string[]{"DailyAchievement"});
		dailyAchievementDict = DailyAchievementManager.Instance.GetDailyAchievement();

		//SET TEXT
		dailyAchievementView.DailyAchievementTitle.GetComponent<Text>().text = LanguageManager.Instance.GetText("achievement");
		dailyAchievementView.DailyAchievementDescriptionText.GetComponent<Text>().text = LanguageManager.Instance.GetText("ach_description");

		// Slots are filled in dictionary order, one per entry. The counter also advances when an
		// id has no data, so that slot keeps its prefab text, and entries past the third fall to
		// the default case.
		foreach (var entry in dailyAchievementDict)
		{
			DailyAchievement _achievementData = DailyAchievementManager.Instance.GetAchievementData(entry.Key); //Get daily achievement data

			if (_achievementData != null)
			{
				switch (_dailyNo)
				{
				case 1:
					dailyAchievementView.DailyOneName.GetComponent<Text>().text = LanguageManager.Instance.GetText(_achievementData.name);
					// With progress "2" and count "5" this appends " (2/5)"; a reward of "10"
					// shows as "10x".
					dailyAchievementView.DailyOneDescription.GetComponent<Text>().text = LanguageManager.Instance.GetText(_achievementData.description) + 
						" (" + entry.Value + "/" + _achievementData.count + ")";
					dailyAchievementView.DailyOneCoinAmount.GetComponent<Text>().text = _achievementData.reward + "x";

					// Any unfinished achievement clears _isAllCompleted, which decides what the
					// button does below.
					if (DailyAchievementManager.Instance.CheckIsDailyCompleted(entry.Value, _achievementData.count)) //If daily achievement complete
					{
						dailyAchievementView.DailyOneCompleted.SetActive(true);

					}
					else
					{
						_isAllCompleted = false;
						dailyAchievementView.DailyOneCompleted.SetActive(false);
					}

					// Exactly one of the three icons stays active, chosen by the achievement type
					// through GetIconToShow.
					_iconToShow = GetIconToShow(_achievementData.achievementType);
					switch (_iconToShow)
					{
					case 1:
						dailyAchievementView.DailyOneIcon1.SetActive(true);
						dailyAchievementView.DailyOneIcon2.SetActive(false);
						dailyAchievementView.DailyOneIcon3.SetActive(false);
						break;

					case 2:
						dailyAchievementView.DailyOneIcon1.SetActive(false);
						dailyAchievementView.DailyOneIcon2.SetActive(true);
						dailyAchievementView.DailyOneIcon3.SetActive(false);
						break;

					case 3:
						dailyAchievementView.DailyOneIcon1.SetActive(false);
						dailyAchievementView.DailyOneIcon2.SetActive(false);
						dailyAchievementView.DailyOneIcon3.SetActive(true);
						break;
					}
					break;

				case 2:
					dailyAchievementView.DailyTwoName.GetComponent<Text>().text = LanguageManager.Instance.GetText(_achievementData.name);
					dailyAchievementView.DailyTwoDescription.GetComponent<Text>().text = LanguageManager.Instance.GetText(_achievementData.description) + 
						" (" + entry.Value + "/" + _achievementData.count + ")";
					dailyAchievementView.DailyTwoCoinAmount.GetComponent<Text>().text = _achievementData.reward + "x";

					if (DailyAchievementManager.Instance.CheckIsDailyCompleted(entry.Value, _achievementData.count))
					{
						dailyAchievementView.DailyTwoCompleted.SetActive(true);
					}
					else
					{
						_isAllCompleted = false;
						dailyAchievementView.DailyTwoCompleted.SetActive(false);
					}

					_iconToShow = GetIconToShow(_achievementData.achievementType);
					switch (_iconToShow)
					{
					case 1:
						dailyAchievementView.DailyTwoIcon1.SetActive(true);
						dailyAchievementView.DailyTwoIcon2.SetActive(false);
						dailyAchievementView.DailyTwoIcon3.SetActive(false);
						break;

					case 2:
						dailyAchievementView.DailyTwoIcon1.SetActive(false);
						dailyAchievementView.DailyTwoIcon2.SetActive(true);
						dailyAchievementView.DailyTwoIcon3.SetActive(false);
						break;

					case 3:
						dailyAchievementView.DailyTwoIcon1.SetActive(false);
						dailyAchievementView.DailyTwoIcon2.SetActive(false);
						dailyAchievementView.DailyTwoIcon3.SetActive(true);
						break;
					}
					break;

				case 3:
					dailyAchievementView.DailyThreeName.GetComponent<Text>().text = LanguageManager.Instance.GetText(_achievementData.name);
					dailyAchievementView.DailyThreeDescription.GetComponent<Text>().text = LanguageManager.Instance.GetText(_achievementData.description) + 
						" (" + entry.Value + "/" + _achievementData.count + ")";
					dailyAchievementView.DailyThreeCoinAmount.GetComponent<Text>().text = _achievementData.reward + "x";

					if (DailyAchievementManager.Instance.CheckIsDailyCompleted(entry.Value, _achievementData.count))
					{
						dailyAchievementView.DailyThreeCompleted.SetActive(true);

					}
					else
					{
						_isAllCompleted = false;
						dailyAchievementView.DailyThreeCompleted.SetActive(false);
					}

					_iconToShow = GetIconToShow(_achievementData.achievementType);
					switch (_iconToShow)
					{
					case 1:
						dailyAchievementView.DailyThreeIcon1.SetActive(true);
						dailyAchievementView.DailyThreeIcon2.SetActive(false);
						dailyAchievementView.DailyThreeIcon3.SetActive(false);
						break;

					case 2:
						dailyAchievementView.DailyThreeIcon1.SetActive(false);
						dailyAchievementView.DailyThreeIcon2.SetActive(true);
						dailyAchievementView.DailyThreeIcon3.SetActive(false);
						break;

					case 3:
						dailyAchievementView.DailyThreeIcon1.SetActive(false);
						dailyAchievementView.DailyThreeIcon2.SetActive(false);
						dailyAchievementView.DailyThreeIcon3.SetActive(true);
						break;
					}
					break;

				default:
					break;
				}

			}

			//increase view num;
			_dailyNo++;
		}

		//IF ALREADY CLAIM REWARD
		if (DailyAchievementManager.Instance.CheckIsClaimReward())
		{
			// A reward already claimed counts as not claimable, so the button falls through to
			// "done".
			_isAllCompleted = false;
		}

		//IF ALL COMPLETE
		if (_isAllCompleted)
		{
			dailyAchievementView.DailyAchievementButtonText.GetComponent<Text>().text = LanguageManager.Instance.GetText("claim_reward");
			// The button claims only when every shown achievement is complete and the reward is
			// unclaimed; ClaimRewards then also closes the popup.
			dailyAchievementView.DailyAchievementButton.GetComponent<Button>().onClick.AddListener(() =>
				{
					ClaimRewards();
				});
		}
		else
		{
			//IF DONE AND CLAIMED ALREADY
			dailyAchievementView.DailyAchievementButtonText.GetComponent<Text>().text = LanguageManager.Instance.GetText("done");
			if (DailyAchievementManager.Instance.CheckIsClaimReward())
			{
				// Once the reward is claimed, the description changes and the coin image is
				// hidden.
				dailyAchievementView.DailyAchievementDescriptionText.GetComponent<Text>().text = LanguageManager.Instance.GetText("ach_redeemed");
				dailyAchievementView.DailyAchievementCoin.SetActive(false);
			}
			dailyAchievementView.DailyAchievementButton.GetComponent<Button>().onClick.AddListener(() =>
				{
					CloseDailyAchievement();
				});
		}
	}//End ShowDailyAchievement


	private void CloseDailyAchievement()
	{
		DailyAchievementView dailyAchievementView = GameObject.Find("DailyAchievementView").GetComponent<DailyAchievementView>();
		UIController uiController = dailyAchievementView.UiController.GetComponent<UIController>();
		UIAudio uiAudio = dailyAchievementView.UiAudio.GetComponent<UIAudio>();
		// With a controller, the closing transition plays first and the prefab is destroyed from
		// its OnCompleteTransition event; without one, it is destroyed at once.
		if (uiController != null)
		{
			if (uiAudio != null)
			{
				uiAudio.OnButtonClicked();
			}
			uiController.ActivateUI(false, new string[]{"DailyAchievement"});
			uiController.OnCompleteTransition += DestroyDailyAchievement;
		}
		else
		{
			DestroyDailyAchievement();
		}
	}

	private void DestroyDailyAchievement()
	{
		GameObject obj = GameObject.Find("DailyAchievementMain");
		// DestroyImmediate removes the popup within this call instead of at the end of the frame.
		DestroyImmediate(obj);
	}

	/// <summary>
	/// Smash and supershot types, and any unknown type, show icon 1; game wins show icon 2 and
	/// tournament wins show icon 3. Matching ignores case.
	/// </summary>
	private int GetIconToShow(string _type)
	{
		//RULES
		if (_type.Equals("SmashCount", StringComparison.OrdinalIgnoreCase))
		{
			return 1;
		}
		else if (_type.Equals("SupershotCount", StringComparison.OrdinalIgnoreCase))
		{
			return 1;
		}
		else if (_type.Equals("WinGameCount", StringComparison.OrdinalIgnoreCase))
		{
			return 2;
		}
		else if (_type.Equals("WinTournamentCount", StringComparison.OrdinalIgnoreCase))
		{
			return 3;
		}
		return 1;
	}

	//Claim rewards button
	private void ClaimRewards()
	{
		// The manager pays the reward and records the claim before the popup closes.
		DailyAchievementManager.Instance.ClaimRewards();
		CloseDailyAchievement();
	}
}//End DailyAchievementController
