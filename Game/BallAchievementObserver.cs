/*
 * Counts balls collected, starting from the saved "totalBallNum" plus the saved "ballNum", and
 * unlocks slots 34 to 41 at 1 to 3000 balls. Start turns off the per-frame Update. Instead, each
 * GetBall adds one ball and calls Update directly, so the check only runs when a ball arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallAchievementObserver : AchievementObserver {
	private const string CAPTION_KEY = "ACHIEVEMENT_CAPTION_BALL";
	private List<Achievement> _achievements = new List<Achievement> {
		new Achievement ( 34,	1 ),
		new Achievement ( 35,	10 ),
		new Achievement ( 36,	50 ),
		new Achievement ( 37,	100 ),
		new Achievement ( 38,	200 ),
		new Achievement ( 39,	500 ),
		new Achievement ( 40,	1000 ),
		new Achievement ( 41,	3000 )
	};

	private decimal totalBallNum;
	private string unitNum;

	protected override void Awake() {
		base.Awake();
		achievements = _achievements;
		string saveNum = PlayerPrefs.GetString("totalBallNum");
		if ( saveNum == string.Empty ) totalBallNum = 0; 
		else totalBallNum = decimal.Parse(saveNum);
		
		saveNum = PlayerPrefs.GetString("ballNum");
		if ( saveNum != string.Empty ) totalBallNum += decimal.Parse(saveNum);

		captionBase = Localize.GetString(CAPTION_KEY);

		unitNum = Localize.GetString("UNIT_NUM");
		captionBase = captionBase.Replace("%UNIT%", unitNum);
	}

	protected override void Start() {
		base.Start();
		this.enabled = false;
	}

	public void GetBall () {
		// Once the last step is unlocked, observingIndex is -1 and the count stops growing.
		if ( observingIndex > -1 ) {
			totalBallNum ++;
			Update();
		}
	}

	protected override string InitCaption (int _index) {
		// The "#,0" format drops decimals and groups digits, so 3000 becomes 3,000 where the
		// culture groups with commas.
		return captionBase.Replace( "%NUM%", achievements[_index].threshold.ToString("#,0") );
	}

	protected override bool CheckThreshold () {
		return (totalBallNum >= threshold);
	}
}
