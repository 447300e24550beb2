/*
 * Supplies the item-level tables and text keys to the item base class. There are eight total
 * level-up steps (slots 59 to 66) and five level steps for each item row (slots 163 to 242). Awake
 * sets every protected field before base Awake, because the base sizes its name arrays from the
 * counts and reads the keys. Start seeds totalNum from the saved "totalLevelUpNum" plus
 * ItemController's GetLevelUpNum. Then base Start picks the observed steps.
 */
using UnityEngine;

public class ItemLevelAchievementObserver : ItemAchievementObserver {
	private const string _NAME_KEY_TOTAL = "ACHIEVEMENT_ITEM_LEVEL_TOTAL_";
	private const string _NAME_KEY_EACH = "ACHIEVEMENT_ITEM_LEVEL_EACH_";
	private const string _CAPTION_KEY_TOTAL = "ACHIEVEMENT_CAPTION_ITEM_LEVEL_TOTAL";
	private const string _CAPTION_KEY_EACH = "ACHIEVEMENT_CAPTION_ITEM_LEVEL_EACH";

	/// <summary>
	/// The base loops by this count rather than by the array length, so it must match the number of
	/// _achievementsTotal entries.
	/// </summary>
	private const int _countAchievementsTotal = 8;
	/// <summary>
	/// Each inner row below must have at least this many entries.
	/// </summary>
	private const int _countAchievementsEach = 5;

	/// <summary>
	/// Thresholds for the total track, counted in AddNum calls from 1 to 5000.
	/// </summary>
	private Achievement[] _achievementsTotal = new Achievement[] {
		new Achievement ( 59,	1),
		new Achievement ( 60,	10),
		new Achievement ( 61,	50),
		new Achievement ( 62,	100),
		new Achievement ( 63,	500),
		new Achievement ( 64,	1000),
		new Achievement ( 65,	2000),
		new Achievement ( 66,	5000)
	};

	/// <summary>
	/// Row i belongs to item i, and base Start indexes one row per item up to
	/// ItemController.NUM_OF_ITEMS. Row r starts at slot 163 + 5r, so row 15 starts at 238. The top
	/// level falls from 30 in row 0 to 15 in row 15.
	/// </summary>
	private Achievement[][] _achievements = new Achievement[][] {
		new Achievement[] {
			new Achievement ( 163, 2),
			new Achievement ( 164, 5),
			new Achievement ( 165, 10),
			new Achievement ( 166, 20),
			new Achievement ( 167, 30)
		},
		new Achievement[] {
			new Achievement ( 168, 2),
			new Achievement ( 169, 5),
			new Achievement ( 170, 10),
			new Achievement ( 171, 19),
			new Achievement ( 172, 29)
		},
		new Achievement[] {
			new Achievement ( 173, 2),
			new Achievement ( 174, 5),
			new Achievement ( 175, 10),
			new Achievement ( 176, 18),
			new Achievement ( 177, 28)
		},
		new Achievement[] {
			new Achievement ( 178, 2),
			new Achievement ( 179, 4),
			new Achievement ( 180, 9),			
			new Achievement ( 181, 17),
			new Achievement ( 182, 27)
		},
		new Achievement[] {
			new Achievement ( 183, 2),
			new Achievement ( 184, 4),
			new Achievement ( 185, 9),
			new Achievement ( 186, 16),
			new Achievement ( 187, 26)
		},
		new Achievement[] {
			new Achievement ( 188, 2),
			new Achievement ( 189, 4),
			new Achievement ( 190, 8),
			new Achievement ( 191, 15),
			new Achievement ( 192, 25)
		},
		new Achievement[] {
			new Achievement ( 193, 2),
			new Achievement ( 194, 4),
			new Achievement ( 195, 8),
			new Achievement ( 196, 15),
			new Achievement ( 197, 24)
		},
		new Achievement[] {
			new Achievement ( 198, 2),
			new Achievement ( 199, 4),
			new Achievement ( 200, 8),			
			new Achievement ( 201, 14),
			new Achievement ( 202, 23)
		},
		new Achievement[] {
			new Achievement ( 203, 2),
			new Achievement ( 204, 4),
			new Achievement ( 205, 7),
			new Achievement ( 206, 13),
			new Achievement ( 207, 22)
		},
		new Achievement[] {
			new Achievement ( 208, 2),
			new Achievement ( 209, 3),
			new Achievement ( 210, 6),
			new Achievement ( 211, 12),
			new Achievement ( 212, 21)
		},
		new Achievement[] {
			new Achievement ( 213, 2),
			new Achievement ( 214, 3),
			new Achievement ( 215, 6),
			new Achievement ( 216, 12),
			new Achievement ( 217, 20)
		},
		new Achievement[] {
			new Achievement ( 218, 2),
			new Achievement ( 219, 3),
			new Achievement ( 220, 6),			
			new Achievement ( 221, 11),
			new Achievement ( 222, 19)
		},
		new Achievement[] {
			new Achievement ( 223, 2),
			new Achievement ( 224, 3),
			new Achievement ( 225, 5),
			new Achievement ( 226, 10),
			new Achievement ( 227, 18)
		},
		new Achievement[] {
			new Achievement ( 228, 2),
			new Achievement ( 229, 3),
			new Achievement ( 230, 5),
			new Achievement ( 231, 10),
			new Achievement ( 232, 17)
		},
		new Achievement[] {
			new Achievement ( 233, 2),
			new Achievement ( 234, 3),
			new Achievement ( 235, 5),
			new Achievement ( 236, 10),
			new Achievement ( 237, 16)
		},
		new Achievement[] {
			new Achievement ( 238, 2),
			new Achievement ( 239, 3),
			new Achievement ( 240, 5),			
			new Achievement ( 241, 10),
			new Achievement ( 242, 15)
		}
	};

	/// <summary>
	/// unitTimes fills %UNIT% in the total caption, and unitLevel fills it in the per-item caption.
	/// </summary>
	private string unitTimes;
	private string unitLevel;

	protected override void Awake() {
		NAME_KEY_TOTAL = _NAME_KEY_TOTAL;
		NAME_KEY_EACH = _NAME_KEY_EACH;
		CAPTION_KEY_TOTAL = _CAPTION_KEY_TOTAL;
		CAPTION_KEY_EACH = _CAPTION_KEY_EACH;

		countAchievementsTotal = _countAchievementsTotal;
		countAchievementsEach = _countAchievementsEach;
		achievementsTotal = _achievementsTotal;
		achievements = _achievements;

		// Must come after the assignments above, since the base reads the counts and keys.
		base.Awake();
		
		unitTimes = Localize.GetString("UNIT_TIMES");
		unitLevel = Localize.GetString("UNIT_LEVEL");
		
		// Only %UNIT% is replaced here; %NAME% and %NUM% are filled per step in base Start.
		captionBaseTotal = captionBaseTotal.Replace("%UNIT%", unitTimes);
		captionBaseEach = captionBaseEach.Replace("%UNIT%", unitLevel);
	}

	protected override void Start () {
		string saveNum = PlayerPrefs.GetString ("totalLevelUpNum");
		if ( saveNum == string.Empty ) totalNum = 0;
		else {
			// The saved value is a decimal string, for example "120".
			totalNum = decimal.Parse(saveNum);
		}

		ItemController itemController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ItemController>();
		// The saved total and ItemController's current count are added together, so later AddNum
		// calls continue from their sum.
		totalNum += itemController.GetLevelUpNum();

		base.Start();
	}
}
