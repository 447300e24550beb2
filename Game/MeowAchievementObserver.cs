using System;
using System.Collections.Generic;
using UnityEngine;

public class MeowAchievementObserver : AchievementObserver {
	private const string CAPTION_KEY = "ACHIEVEMENT_CAPTION_MEOW";

	private List<Achievement> _achievements;

	private decimal totalMeowBase;

	private string unitMeow;
	
	public MeowAchievementObserver() {
		List<Achievement> achievements = new List<Achievement>();
		achievements.Add(new Achievement(0, 1M));
		achievements.Add(new Achievement(1, 100M));
		achievements.Add(new Achievement(2, 1000M));
		achievements.Add(new Achievement(3, 10000M));
		achievements.Add(new Achievement(4, 1000000M));
		achievements.Add(new Achievement(5, 100000000M));
		achievements.Add(new Achievement(6, new decimal(-727379968, 232, 0, false, 0)));
		achievements.Add(new Achievement(7, new decimal(-1530494976, 232830, 0, false, 0)));
		achievements.Add(new Achievement(8, new decimal(-1486618624, 232830643, 0, false, 0)));
		achievements.Add(new Achievement(9, new decimal(-559939584, 902409669, 54, false, 0)));
		achievements.Add(new Achievement(10, new decimal(-1593835520, 466537709, 54210, false, 0)));
		achievements.Add(new Achievement(11, new decimal(-1, -1, -1, false, 0)));
		_achievements = achievements;
	}

	protected override void Awake() {
		base.Awake();
		achievements = _achievements;

		string totalMeowStr = PlayerPrefs.GetString("totalMeow");
		if (totalMeowStr == String.Empty) {
			totalMeowBase = 0M;
		} else {
			totalMeowBase = Decimal.Parse(totalMeowStr);
		}

		captionBase = Localize.GetString(CAPTION_KEY);
		unitMeow = Localize.GetString("UNIT_MEOW");
		captionBase = captionBase.Replace("%UNIT%", unitMeow);
	}

	public void OnMeowMax() {
		achievementController.UnlockAchievement(achievements[achievements.Count - 1].index);
	}

	protected override String InitCaption(int _index) {
		return captionBase.Replace("%NUM%", achievements[_index].threshold.ToString("#,0"));
	}

	protected override Boolean CheckThreshold() {
		try {
			return gameController.totalPoint + totalMeowBase >= threshold;
		} catch (OverflowException) {
			return true;
		}
	}
}
