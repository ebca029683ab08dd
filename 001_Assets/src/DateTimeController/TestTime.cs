/*
 * On Start, logs sample output from DateTimeController. It shows the local and UTC current time,
 * the list of dates from now with their day names, and local/UTC conversions in both directions,
 * including converting a value that is already UTC. It also logs offsets of two days and of a
 * TimeSpan, then a comparison and a validity check on the offset date.
 */
using System;
using UnityEngine;

public class TestTime : MonoBehaviour {

	void Start () {
		DateTime currentTime 			= DateTimeController.GetCurrentTime ();
		DateTime currentUTCTime			= DateTimeController.GetCurrentUTCTime();
		
		System.Collections.Generic.List<DateTime> weekList 	= new System.Collections.Generic.List<DateTime>() ;
		weekList				= DateTimeController.GetWeekListFromNow();

		Debug.Log ("Date Now : " + currentTime);
		Debug.Log ("Date UTC : " + currentUTCTime);

		// i runs from 1 to Count so the printed day number starts at 1, while the list is read at
		// i-1.
		for(int i =1; i <= weekList.Count; i++){
			Debug.Log("Day" + i + " : " + DateTimeController.ConverDateToDayOfWeek(weekList[i-1]) + " Date : " + weekList[i-1]);
		}

		Debug.Log ("Convert UTC Time to Local: " + DateTimeController.ConvertDateToLocal (currentUTCTime));
		Debug.Log ("Convert Local Time to UTC: " + DateTimeController.ConvertDateToUTC (currentTime));
		Debug.Log ("Convert Local Time to UTC error: " + DateTimeController.ConvertDateToUTC (currentUTCTime));

		Debug.Log ("Get 2 days from now(Local) :" + DateTimeController.GetTimeFromNowByDay(2));
		Debug.Log ("Get 2 days from now(UTC) :" + DateTimeController.GetUTCTimeFromNowByDay(2));

		DateTime tempDate;
		// The five-argument TimeSpan constructor takes days first, then hours, minutes, seconds
		// and milliseconds, so this span is one day.
		tempDate = DateTimeController.GetTimeFromNowByTimeSpan (new TimeSpan (1, 0, 0, 0, 0));

		Debug.Log ("Get date add 1 hour timespan :" + tempDate);
		Debug.Log ("Get UTC date add 1 hour timespan :" + DateTimeController.GetUTCTimeFromNowByTimeSpan (new TimeSpan (1, 0, 0, 0, 0)));

		Debug.Log ("Compared Day with Now : " + DateTimeController.CompareDateWithLocalTime (tempDate));

		Debug.Log ("Is Valid Date : " + DateTimeController.IsValidPeriod(tempDate));


	}
}
