/*
 * Tracks play-time achievements in minutes. The saved total and the saved session time, both
 * stored as ticks, form a base, and each check adds the time elapsed since Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayTimeAchievementObserver : AchievementObserver {
	private const string CAPTION_KEY = "ACHIEVEMENT_CAPTION_PLAY_TIME";
	
	private List<Achievement> _achievements = new List<Achievement> {
		new Achievement(20, 1M),
		new Achievement(21, 10M),
		new Achievement(22, 60M),
		new Achievement(23, 180M),
		new Achievement(24, 360M),
		new Achievement(25, 720M),
		new Achievement(26, 1440M)
	};

	private DateTime startDate;
	
	private TimeSpan totalPlayTimeBase;

	protected override void Awake() {
		base.Awake();
		achievements = _achievements;
		startDate = DateTime.Now;

		string totalPlayTimeStr = PlayerPrefs.GetString("totalPlayTime");
		if (totalPlayTimeStr == string.Empty) {
			totalPlayTimeBase = TimeSpan.Zero;
		} else {
			totalPlayTimeBase = new TimeSpan(long.Parse(totalPlayTimeStr));
		}

		string playTimeStr = PlayerPrefs.GetString("playTime");
		if (playTimeStr != string.Empty) {
			totalPlayTimeBase = totalPlayTimeBase + new TimeSpan(long.Parse(playTimeStr));
		}

		captionBase = Localize.GetString(CAPTION_KEY);
	}

	protected override string InitCaption(int _index) {
		string unit;
		string num;
		// Each threshold in minutes is shown in the largest unit it reaches: minutes, hours, days
		// or weeks. For example, 180 becomes 3 hours, and 1440 becomes 1 with the singular day
		// unit.
		decimal playMin = achievements[_index].threshold;
		if (playMin < 60M) {
			num = playMin.ToString();
			unit = Localize.GetString("UNIT_MINUTE");
		} else if (playMin < 1440M) {
			num = (playMin / 60).ToString();
			unit = Localize.GetString("UNIT_HOUR");
		} else if (playMin < 10080M) {
			num = (playMin / 1440).ToString();
			if (playMin == 1440M) {
				unit = Localize.GetString("UNIT_DAY");
			} else {
				unit = Localize.GetString("UNIT_DAYS");
			}
		} else {
			num = (playMin / 10080).ToString();
			unit = Localize.GetString("UNIT_WEEK");
		}
		string caption = captionBase.Replace("%NUM%", num);
		caption = caption.Replace("%UNIT%", unit);

		return caption;
	}
	
	protected override bool CheckThreshold() {
		// For example, a base of 20 minutes plus 45 minutes since Awake reaches the 60-minute
		// threshold.
		return (DateTime.Now - startDate + totalPlayTimeBase).TotalMinutes >= (double)threshold;
	}
}
