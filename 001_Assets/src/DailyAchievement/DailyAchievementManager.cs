/*
 * Keeps the daily achievement state. Definitions are loaded from the "XML/DailyAchievements"
 * resource, while PlayerDataManager holds the id-to-progress map, the date it was drawn, and the
 * first-showing and claim flags. GetDailyAchievement draws a fresh random set when the stored date
 * is a past UTC day and the device time is valid. UpdateDailyAchivementsProgress adds a game's
 * counts, caps each at its target and pays coins per finished achievement, while ClaimRewards pays
 * gold. InitDailyAchievement must succeed first, since the other methods read the loaded list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Achievement.DailyAchievements
{
	public class DailyAchievementManager : MonoBehaviour 
	{
		public static readonly DailyAchievementManager Instance = new DailyAchievementManager();

		static DailyAchievementManager()
		{
		}

		/// <summary>
		/// This field is static, so the loaded definitions are shared by every instance and stay
		/// until the next successful load.
		/// </summary>
		private static List<DailyAchievement> dailyAchievementList;

		public bool InitDailyAchievement()
		{
			DailyAchievementContainer dailyAchievementContainer = new DailyAchievementContainer();
			// The container made above is replaced by the load result. On a null result the
			// previous list, if any, is left as it was and false is returned.
			dailyAchievementContainer = XMLController.LoadByResources<DailyAchievementContainer>("XML/DailyAchievements");
			if (dailyAchievementContainer != null)
			{
				dailyAchievementList = dailyAchievementContainer.dailyAchivementList;
				return true;
			}
			return false;

		} //END InitDailyAchievement

		public Dictionary<string, string> GetDailyAchievement()
		{
			// The new-day check runs before the map is read, and only a non-empty stored map is
			// replaced on a new day.
			bool _isNewDay = CheckIsNewDay();
			if (PlayerDataManager.Instance.dailyAchievementDict.Count > 0)
			{
				//new day
				if (_isNewDay)
				{
					PlayerDataManager.Instance.dailyAchievementDict = GenerateRandomAchievement(); //Generate 3 random achievements
					// Resets the date, clears the claim flag and sets the first-time flag so Init
					// shows the popup once.
					RefreshDailyAchievementDetailData(); //Reset setting for new day
					PlayerDataManager.Instance.SaveDailyAchievementData(); //Save daily achievement
					return PlayerDataManager.Instance.dailyAchievementDict; //Return new random daily achievements
				}
				//DailyAchievement from user data
				return PlayerDataManager.Instance.dailyAchievementDict;
			}
			else
			{
				//no data user
				PlayerDataManager.Instance.dailyAchievementDict = GenerateRandomAchievement();
				// For an empty stored map, the new set is saved without resetting the date or the
				// flags.
				PlayerDataManager.Instance.SaveDailyAchievementData();
				return PlayerDataManager.Instance.dailyAchievementDict;
			}
		}//End Get daily achievements

		/// <summary>
		/// Draws three distinct indices into the definition list, each stored with progress "0".
		/// Without the full game, "Premium" draws are repeated; the first eligible draw is accepted
		/// at once, and later ones only if they differ from every earlier index. The loop ends only
		/// on an accepted draw, so the list must hold at least three eligible entries.
		/// </summary>
		public Dictionary<string, string> GenerateRandomAchievement()
		{
			Dictionary<string, string> _tempDailyAchievementDict = new Dictionary<string, string>();
			List<int> _tempIndexList = new List<int>();
			bool _isValid = true;
			bool _isPremium = false;
			int _randomIndex = 0;

			for (int i = 0; i < 3; i++)
			{
				while(_isValid)
				{
					_randomIndex = UnityEngine.Random.Range(0, dailyAchievementList.Count);

					if (!PlayerDataManager.Instance.FullGameUnlock)
					{
						if (dailyAchievementList[_randomIndex].availability.Equals("Premium", StringComparison.OrdinalIgnoreCase)) //Don't have the game, skip the premium achievement generated
						{
							_isPremium = true;
						}
						else
						{
							_isPremium = false;
						}
					}

					if (!_isPremium) //if doesn't own the game, don't generate premium achievement
					{
						//If the first dailyAchievement
						if (_tempDailyAchievementDict.Count <= 0)
						{
							break;
						}
						else
						{
							//Check if possible duplicated achievement
							for (int j = 0; j < _tempIndexList.Count; j++)
							{
								//found same
								if (_randomIndex == _tempIndexList[j])
								{
									// A match keeps _isValid true so the while loop draws again;
									// matching none leaves it false and ends the loop.
									_isValid = true;
									break;
								}
								else
								{
									_isValid = false;
								}
							}
						}
					}
				}//While

				_tempIndexList.Add(_randomIndex);
				_tempDailyAchievementDict.Add(dailyAchievementList[_randomIndex].id, "0");
				_isValid = true;
			}

			return _tempDailyAchievementDict;
		}//End Random achievement

		//Check for first time of the day?
		public bool CheckIsFirstTimeOfTheDay()
		{
			// The flag is set by RefreshDailyAchievementDetailData on a new day and cleared by
			// SetCheckedToday.
			if (PlayerDataManager.Instance.loadFirstTimeDailyAchievement)
			{
				return true;
			}
			return false;
		}

		public void SetCheckedToday()
		{
			PlayerDataManager.Instance.loadFirstTimeDailyAchievement = false;
			PlayerDataManager.Instance.SaveDailyAchievementDetailData();
		}


		//Check if claim the rewards
		public bool CheckIsClaimReward()
		{
			if (PlayerDataManager.Instance.completeDailyAchievement)
			{
				return true;
			}
			return false;
		}

		//Set if already claim rewards
		private void SetClaimReward()
		{
			PlayerDataManager.Instance.completeDailyAchievement = true;
			PlayerDataManager.Instance.SaveDailyAchievementDetailData();
		}

		//Claim rewards button
		public void ClaimRewards()
		{
			GiveReward(50, 1); //if Daily Achievement complete, give 50 gold as rewards. type 0 = coin, 1 = Gold
			// The claim is recorded after paying, so CheckIsClaimReward blocks a second claim on
			// the same day.
			SetClaimReward();


		}

		//Get achievement data
		public DailyAchievement GetAchievementData(string _id)
		{
			for (int i = 0; i < dailyAchievementList.Count; i++)
			{
				// Ids match ignoring case; an unknown id gives null, which ShowDailyAchievement
				// skips.
				if (_id.Equals(dailyAchievementList[i].id, StringComparison.OrdinalIgnoreCase))
				{
					return dailyAchievementList[i];
				}
			}
			return null;
		}

		//Check if complete any daily achievement
		public bool CheckIsDailyCompleted(string _progressCount, string _totalCount )
		{
			int num = 0, num2 = 0;

			// Only exact equality counts: "5" against "5" is complete, "6" against "5" is not, and
			// a non-number never is. The progress update caps stored values at the target so they
			// meet this test.
			if (int.TryParse(_progressCount, out num) && int.TryParse(_totalCount, out num2))
			{
				if (num == num2)
				{
					return true;
				}
				return false;
			}
			return false;
		}

		public bool UpdateDailyAchivementsProgress(DailyAchievementProgressData _progressData)
		{
			bool _isCommitted = false;
			bool _isCompleted = true; //check all achievements are complete
			Dictionary<string, string> _tempDict = new Dictionary<string, string>();
			Dictionary<string, string> _tempUpdateDict = new Dictionary<string, string>();
			DailyAchievement _achievementData = new DailyAchievement();
			// This call may itself start a new day and reset all progress to "0" before the counts
			// are added.
			_tempDict = GetDailyAchievement();
			int _tempNum = 0;

			foreach (var entry in _tempDict)
			{
				for (int i = 0; i < dailyAchievementList.Count; i++)
				{
					if (entry.Key.Equals(dailyAchievementList[i].id, StringComparison.OrdinalIgnoreCase))
					{
						_achievementData = dailyAchievementList[i];
						break;
					}
				}

				// Already finished entries are copied at their target without paying again.
				if (entry.Value.Equals(_achievementData.count, StringComparison.OrdinalIgnoreCase))
				{
					_tempUpdateDict.Add(entry.Key, _achievementData.count);
					continue;
				}
				else
				{
					_isCompleted = false;
					_tempNum = 0; //refresh

					if (_achievementData.achievementType.Equals("SmashCount", StringComparison.OrdinalIgnoreCase))
					{
						// Example: stored "2", target "5" and 4 smashes gives 6, so "5" is stored
						// and the reward is paid in coins.
						_tempNum = int.Parse(entry.Value) + _progressData.SmashCount;
						if (_tempNum >= int.Parse(_achievementData.count)) //Complete
						{
							_tempUpdateDict.Add(entry.Key, _achievementData.count);
							GiveReward(int.Parse(_achievementData.reward), 0);
							_isCommitted = true;
						}
						else
						{
							_tempUpdateDict.Add(entry.Key, _tempNum.ToString());
						}
					}
					else if (_achievementData.achievementType.Equals("SupershotCount", StringComparison.OrdinalIgnoreCase))
					{
						_tempNum = int.Parse(entry.Value) + _progressData.SupershotCount;
						if (_tempNum >= int.Parse(_achievementData.count)) //Complete
						{
							_tempUpdateDict.Add(entry.Key, _achievementData.count);
							GiveReward(int.Parse(_achievementData.reward), 0);
							_isCommitted = true;
						}
						else
						{
							_tempUpdateDict.Add(entry.Key, _tempNum.ToString());
						}
					}
					else if (_achievementData.achievementType.Equals("WinGameCount", StringComparison.OrdinalIgnoreCase))
					{
						// Win types add at most one per call, and only when the matching flag is
						// set.
						_tempNum = int.Parse(entry.Value);
						if (_progressData.WinGame)
						{
							_tempNum += 1;
						}

						if (_tempNum >= int.Parse(_achievementData.count)) //Complete
						{
							_tempUpdateDict.Add(entry.Key, _achievementData.count);
							GiveReward(int.Parse(_achievementData.reward), 0);
							_isCommitted = true;
						}
						else
						{
							_tempUpdateDict.Add(entry.Key, _tempNum.ToString());
						}
					}
					else if (_achievementData.achievementType.Equals("WinTournamentCount", StringComparison.OrdinalIgnoreCase))
					{
						_tempNum = int.Parse(entry.Value);

						if (_progressData.WinTournament)
						{
							_tempNum += 1;
						}

						if (_tempNum >= int.Parse(_achievementData.count)) //Complete
						{
							_tempUpdateDict.Add(entry.Key, _achievementData.count);
							GiveReward(int.Parse(_achievementData.reward), 0);
							_isCommitted = true;
						}
						else
						{
							_tempUpdateDict.Add(entry.Key, _tempNum.ToString());
						}
					}
				}
			}

			// If every entry was already finished, nothing is saved and false is returned.
			// Otherwise the whole map is replaced and saved, and true means at least one
			// achievement finished in this call.
			if (!_isCompleted)
			{
				UpdateProgress(_tempUpdateDict);
				if (_isCommitted)
				{
					return true;
				}
				return false;
			}
			return false;
		}

		private void UpdateProgress(Dictionary<string, string> _tempDict)
		{
			PlayerDataManager.Instance.dailyAchievementDict = _tempDict;
			PlayerDataManager.Instance.SaveDailyAchievementData();
		}

		//Check new day or not
		private bool CheckIsNewDay()
		{
			//New day if the Date is different AND the device time is valid
			//Same date? = no new day
			DateTime _currentUtcTime = DateTimeController.GetCurrentUTCTime();
			// Comparing only the Date parts means any change of UTC calendar day counts, e.g.
			// 23:58 and then 00:01.
			if (PlayerDataManager.Instance.dailyAchievementDateTime.Date != _currentUtcTime.Date)
			{
				if (PlayerDataManager.Instance.IsValidDateTime)
				{
					return true;
				}
				return false;
			}
			return false;
		}

		//Reset data at new day
		private void RefreshDailyAchievementDetailData()
		{
			PlayerDataManager.Instance.dailyAchievementDateTime = DateTimeController.GetCurrentUTCTime();
			PlayerDataManager.Instance.completeDailyAchievement = false; //reset back to not complete
			PlayerDataManager.Instance.loadFirstTimeDailyAchievement = true;
			PlayerDataManager.Instance.SaveDailyAchievementDetailData();
		}

		private void GiveReward(int _amount, int _type)
		{
			// Types other than 0 and 1 pay nothing.
			if (_type == 0) //coin
			{
				CurrencySystemController.Instance.CurrencySystemManager().AddJSCoin(_amount, false);
			}
			else if (_type == 1) //Gold
			{
				CurrencySystemController.Instance.CurrencySystemManager().AddJSGold(_amount, false);
			}
		}
	}
}
