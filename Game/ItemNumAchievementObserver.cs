/*
 * Configures the inherited item-achievement logic with its own keys and thresholds: one list of
 * ten totals and a table of rows, each holding six thresholds. Awake copies these into the base
 * fields before base.Awake runs. It then fills the %UNIT% placeholder of both caption templates
 * after base.Awake returns. Start sets totalNum to the saved total plus the items held now, before
 * the base Start runs.
 */
using UnityEngine;

public class ItemNumAchievementObserver : ItemAchievementObserver {
	/// <summary>
	/// Localization keys for achievement names and captions, handed to the base class in Awake.
	/// </summary>
	private const string
		_NAME_KEY_TOTAL = "ACHIEVEMENT_ITEM_NUM_TOTAL_",
		_NAME_KEY_EACH = "ACHIEVEMENT_ITEM_NUM_EACH_",
		_CAPTION_KEY_TOTAL = "ACHIEVEMENT_CAPTION_ITEM_NUM_TOTAL",
		_CAPTION_KEY_EACH = "ACHIEVEMENT_CAPTION_ITEM_NUM_EACH";
	/// <summary>
	/// Matches the ten entries of _achievementsTotal.
	/// </summary>
	private const int _countAchievementsTotal = 10;

	private string unitNum;

	/// <summary>
	/// Total-count thresholds from 1 to 50,000, tied to achievement indexes 49 to 58.
	/// </summary>
	private Achievement[] _achievementsTotal = {
		new Achievement(49, 1M),
		new Achievement(50, 100M),
		new Achievement(51, 1000M),
		new Achievement(52, 2000M),
		new Achievement(53, 3500M),
		new Achievement(54, 6000M),
		new Achievement(55, 10000M),
		new Achievement(56, 20000M),
		new Achievement(57, 30000M),
		new Achievement(58, 50000M)
	};

	/// <summary>
	/// Matches the six entries in every row of _achievements.
	/// </summary>
	private int _countAchievementsEach = 6;

	/// <summary>
	/// Sixteen rows of six thresholds, tied to indexes 67 to 162 in order. Every row starts at 1
	/// and then 10, and the top threshold falls from 300 in the first row to 145 in the last.
	/// </summary>
	private Achievement[][] _achievements = {
		new Achievement[] {
			new Achievement(67, 1M),
			new Achievement(68, 10M),
			new Achievement(69, 50M),
			new Achievement(70, 100M),
			new Achievement(71, 200M),
			new Achievement(72, 300M),
		},
		new Achievement[] {
			new Achievement(73, 1M),
			new Achievement(74, 10M),
			new Achievement(75, 50M),
			new Achievement(76, 100M),
			new Achievement(77, 190M),
			new Achievement(78, 285M),
		},
		new Achievement[] {
			new Achievement(79, 1M),
			new Achievement(80, 10M),
			new Achievement(81, 50M),
			new Achievement(82, 100M),
			new Achievement(83, 180M),
			new Achievement(84, 275M),
		},
		new Achievement[] {
			new Achievement(85, 1M),
			new Achievement(86, 10M),
			new Achievement(87, 50M),
			new Achievement(88, 95M),
			new Achievement(89, 170M),
			new Achievement(90, 265M),
		},
		new Achievement[] {
			new Achievement(91, 1M),
			new Achievement(92, 10M),
			new Achievement(93, 50M),
			new Achievement(94, 95M),
			new Achievement(95, 160M),
			new Achievement(96, 255M),
		},
		new Achievement[] {
			new Achievement(97, 1M),
			new Achievement(98, 10M),
			new Achievement(99, 50M),
			new Achievement(100, 95M),
			new Achievement(101, 150M),
			new Achievement(102, 245M),
		},
		new Achievement[] {
			new Achievement(103, 1M),
			new Achievement(104, 10M),
			new Achievement(105, 50M),
			new Achievement(106, 90M),
			new Achievement(107, 145M),
			new Achievement(108, 235M),
		},
		new Achievement[] {
			new Achievement(109, 1M),
			new Achievement(110, 10M),
			new Achievement(111, 50M),
			new Achievement(112, 90M),
			new Achievement(113, 140M),
			new Achievement(114, 225M),
		},
		new Achievement[] {
			new Achievement(115, 1M),
			new Achievement(116, 10M),
			new Achievement(117, 50M),
			new Achievement(118, 90M),
			new Achievement(119, 135M),
			new Achievement(120, 215M),
		},
		new Achievement[] {
			new Achievement(121, 1M),
			new Achievement(122, 10M),
			new Achievement(123, 45M),
			new Achievement(124, 85M),
			new Achievement(125, 130M),
			new Achievement(126, 205M),
		},
		new Achievement[] {
			new Achievement(127, 1M),
			new Achievement(128, 10M),
			new Achievement(129, 45M),
			new Achievement(130, 85M),
			new Achievement(131, 125M),
			new Achievement(132, 195M),
		},
		new Achievement[] {
			new Achievement(133, 1M),
			new Achievement(134, 10M),
			new Achievement(135, 40M),
			new Achievement(136, 80M),
			new Achievement(137, 120M),
			new Achievement(138, 185M),
		},
		new Achievement[] {
			new Achievement(139, 1M),
			new Achievement(140, 10M),
			new Achievement(141, 40M),
			new Achievement(142, 75M),
			new Achievement(143, 115M),
			new Achievement(144, 175M),
		},
		new Achievement[] {
			new Achievement(145, 1M),
			new Achievement(146, 10M),
			new Achievement(147, 35M),
			new Achievement(148, 70M),
			new Achievement(149, 110M),
			new Achievement(150, 165M),
		},
		new Achievement[] {
			new Achievement(151, 1M),
			new Achievement(152, 10M),
			new Achievement(153, 30M),
			new Achievement(154, 65M),
			new Achievement(155, 105M),
			new Achievement(156, 155M),
		},
		new Achievement[] {
			new Achievement(157, 1M),
			new Achievement(158, 10M),
			new Achievement(159, 30M),
			new Achievement(160, 60M),
			new Achievement(161, 100M),
			new Achievement(162, 145M),
		},
	};

	/// <summary>
	/// The protected fields are filled first, so they are already set when base.Awake runs.
	/// </summary>
	protected override void Awake() {
		NAME_KEY_TOTAL = _NAME_KEY_TOTAL;
		NAME_KEY_EACH = _NAME_KEY_EACH;
		CAPTION_KEY_TOTAL = _CAPTION_KEY_TOTAL;
		CAPTION_KEY_EACH = _CAPTION_KEY_EACH;
		countAchievementsTotal = _countAchievementsTotal;
		countAchievementsEach = _countAchievementsEach;
		achievementsTotal = _achievementsTotal;
		achievements = _achievements;

		base.Awake();

		unitNum = Localize.GetString("UNIT_NUM");

		// The replacement runs on the caption templates as they stand once base.Awake has
		// returned.
		captionBaseTotal = captionBaseTotal.Replace("%UNIT%", unitNum);
		captionBaseEach = captionBaseEach.Replace("%UNIT%", unitNum);
	}

	protected override void Start() {
		// An empty preference counts as zero. The saved total and the current item count are
		// added: a saved "120" with 30 items held gives 150, which passes the 1 and 100 totals but
		// falls short of 1,000.
		string totalItemNumStr = PlayerPrefs.GetString("totalItemNum");
		if (totalItemNumStr == string.Empty) {
			totalNum = 0M;
		} else {
			totalNum = decimal.Parse(totalItemNumStr);
		}
		ItemController itemController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ItemController>();
		totalNum += itemController.GetItemNum();
		base.Start();
	}
}
