/*
 * Unlocks slots 12 to 19 as minutes pass since a saved start time, checking every frame through
 * the base class's Update. Thresholds are in minutes, and captions turn each one into a count of
 * the largest fitting unit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ElapsedTimeAchievementObserver : AchievementObserver {
	private const string CAPTION_KEY = "ACHIEVEMENT_CAPTION_ELAPSED_TIME";
	private List<Achievement> _achievements = new List<Achievement> {
		new Achievement ( 12,	10 ),
		new Achievement ( 13,	60 ),
		new Achievement ( 14,	300 ),
		new Achievement ( 15,	600 ),
		new Achievement ( 16,	1440 ),
		new Achievement ( 17,	4320 ),
		new Achievement ( 18,	7200 ),
		new Achievement ( 19,	10080 )
	};

	private DateTime gameStartDate;

	protected override void Awake() {
		base.Awake();
		achievements = _achievements;
		
		string saveDate = PlayerPrefs.GetString("gameStartDate");
		if ( saveDate == string.Empty ) gameStartDate = DateTime.Now;
		else gameStartDate = new DateTime(long.Parse(saveDate)); 

		captionBase = Localize.GetString(CAPTION_KEY);
	}

	protected override string InitCaption (int _index) {
		string num;
		string unit;

		decimal time = achievements[_index].threshold;
		
		// Picks the largest unit below the next boundary (60, 1440, 10080, 43200 minutes). For
		// example, 300 gives 5 hours, 1440 gives 1 with UNIT_DAY, 4320 gives 3 with UNIT_DAYS, and
		// 10080 gives 1 with UNIT_WEEK.
		if ( time < 60 ) {
			num = time.ToString();
			unit = Localize.GetString("UNIT_MINUTE");
		} else if ( time < 1440 ) {
			num = (time / 60).ToString();
			unit = Localize.GetString("UNIT_HOUR");
		} else if ( time < 10080 ) {
			num = (time / 1440).ToString();
			if ( time == 1440 ) {
				unit = Localize.GetString("UNIT_DAY");
			} else {
				unit = Localize.GetString("UNIT_DAYS");
			}
		} else if ( time < 43200 ) {
			num = (time / 10080).ToString();
			if ( time == 10080 ) {
				unit = Localize.GetString("UNIT_WEEK");
			} else {
				unit = Localize.GetString("UNIT_WEEKS");
			}
		} else {
			num = (time / 43200).ToString();
			unit = Localize.GetString("UNIT_MONTH");
		}

		string retString = captionBase.Replace( "%NUM%", num );
		retString = retString.Replace( "%UNIT%", unit );

		return retString;
	}

	protected override bool CheckThreshold () {
		// Elapsed wall-clock minutes, compared as a double with the decimal threshold.
		return (DateTime.Now - gameStartDate).TotalMinutes >= (double)threshold;
	}
}
