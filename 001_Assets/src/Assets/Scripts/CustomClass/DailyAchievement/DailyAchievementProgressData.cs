/*
 * Plain data holder for one day's achievement progress: two counters and two flags, each behind a
 * get/set property with no checks, starting at zero and false.
 */
using UnityEngine;

public class DailyAchievementProgressData
{
	private int smashCount;
	private bool winGame;
	private int supershotCount;
	private bool winTournament;

	public DailyAchievementProgressData ()
	{
	}

	public int SmashCount {
		set { smashCount = value; }
		get { return smashCount; }
	}

	public bool WinGame {
		set { winGame = value; }
		get { return winGame; }
	}

	public int SupershotCount {
		set { supershotCount = value; }
		get { return supershotCount; }
	}

	public bool WinTournament {
		set { winTournament = value; }
		get { return winTournament; }
	}

}
