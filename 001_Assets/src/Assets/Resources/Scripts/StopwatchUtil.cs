/*
 * Sums real-time intervals between start and stop calls into elapsed; while running, the open
 * interval since startedAt is added on each read.
 */
using UnityEngine;

// Times a match in the player's real time, with pauses.
public class StopwatchUtil
{
	private float elapsed;
	private float startedAt;
	private bool running;

	public void StartNewTimeRecoder()
	{
		elapsed = 0f;
		StartTimeRecorder();
	}

	public void StartTimeRecorder()
	{
		// A second start while running is ignored, keeping the open interval.
		if (!running)
		{
			startedAt = Time.realtimeSinceStartup;
			running = true;
		}
	}

	public void StopTimeRecorder()
	{
		if (running)
		{
			elapsed += Time.realtimeSinceStartup - startedAt;
			running = false;
		}
	}

	public int ElapsedSeconds
	{
		get { return (int)(elapsed + (running ? Time.realtimeSinceStartup - startedAt : 0f)); }
	}

	// "h:mm:ss", as GameData.MatchDuration shows it.
	public string ElapsedTime
	{
		get
		{
			int seconds = ElapsedSeconds;
			// For example, 3725 seconds gives 1, 62 % 60 = 2 and 5, so "1:02:05".
			return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
		}
	}
}
