/*
 * Manages the sixteen purchasable items. Per-item counts and levels are kept in lists indexed by
 * item id, persisted in PlayerPrefs, and summed into totalIncrement, which is passed to
 * GameController after each change. An item contributes base increment × count × 2^(level − 1),
 * and its price grows by PRICE_MULTIPLIER for each unit owned. UpdateButtons binds one ItemButton
 * per item, decides which ones are revealed and shows four per page. OnPageMove and OnPageMoved
 * switch pages around a slide, and AddItem and LevelUpItem spend GameController.point.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ItemController : MonoBehaviour {
    public const int NUM_OF_ITEMS = 16;

    public Transform buttonsRoot;
    public PageButton pageButton;

    private const int NUM_OF_BUTTONS_PER_PAGE = 4;
    private List<ItemButton> itemButtons;
    /// <summary>
    /// Base points per second for one unit, indexed by item id and parallel to itemPrices.
    /// </summary>
    private List<decimal> itemIncrements = new List<decimal>() {
        1, 2, 4, 8, 24, 96, 480, 2880, 20160, 161280,
        1452000, 14500000, 160000000, 1900000000, 25000000000,
        350000000000 };
    /// <summary>
    /// Price of the first unit of each item. After n units are owned, the next one costs this value
    /// × PRICE_MULTIPLIER^n.
    /// </summary>
    private List<decimal> itemPrices = new List<decimal>() {
        10, 100, 500, 2500, 15000, 105000, 840000, 7560000, 75600000, 830000000, 
        10000000000, 130000000000, 1800000000000,
        27000000000000, 436000000000000, 7500000000000000 };

    /// <summary>
    /// Applied once per owned unit. Item 0 costs 10, then about 11.49 after one purchase and about
    /// 13.20 after two.
    /// </summary>
    public const decimal PRICE_MULTIPLIER = 1.14869835499704m;

    private List<string> itemNames;
    private List<decimal> itemNums;
    private List<int> itemLevels;

    private GameController gameController;
    private AchievementController achievementController;

    [HideInInspector]
    public decimal totalIncrement;

    // Use this for initialization
    void Awake() {
        gameController = GetComponent<GameController>();
        achievementController = GameObject.FindGameObjectWithTag("AchievementController").GetComponent<AchievementController>();
        itemNames = new List<string>(NUM_OF_ITEMS);
        itemNums = new List<decimal>(NUM_OF_ITEMS);
        itemLevels = new List<int>(NUM_OF_ITEMS);

        // アイテム情報リストア
        for (int i = 0; i < NUM_OF_ITEMS; i++) {
            string itemName = Localize.GetString("ITEM_" + i);
            itemNames.Add(itemName);

            // Counts are stored as decimal strings rather than ints. A missing key means 0.
            string stringItemNum = PlayerPrefs.GetString("item-" + i);
            decimal itemNum;
            if (stringItemNum == string.Empty) {
                itemNum = 0;
            } else {
                itemNum = decimal.Parse(stringItemNum);
            }
            itemNums.Add(itemNum);

            // Levels start at 1, and GetLevelMultiply turns level L into 2^(L − 1).
            int itemLevel = PlayerPrefs.GetInt("item-lv-" + i);

            // 商品を持っているのにレベルデータが無い場合は1
            if (itemLevel == 0) {
                itemLevel = 1;
            }

            itemLevels.Add(itemLevel);

            // アイテム追加数を加算
            totalIncrement += itemIncrements[i] * itemNum * GetLevelMultiply(itemLevel);
        }

        // The restored sum reaches the rate here. For example, three units of item 1 (base 2) at
        // level 2 contribute 2 × 3 × 2 = 12.
        gameController.SetItemIncrements(totalIncrement);
    }

    // Use this for initialization
    void Start () {
        UpdateButtons();
        buttonsRoot.gameObject.SetActive(false);
    }

    public void OnPageMove(string _name) {
        if (_name != "ItemButtons") {
            return;
        }

        // itemButtons is built only by UpdateButtons, so page moves before that are ignored.
        if (itemButtons == null) {
            return;
        }

        // 新規ボタン表示
        int startPageIndex = pageButton.page * NUM_OF_BUTTONS_PER_PAGE;
        for (int i = 0; i < NUM_OF_ITEMS; i++) {
            ItemButton button = itemButtons[i];

            if (i >= startPageIndex && i <= startPageIndex + NUM_OF_BUTTONS_PER_PAGE - 1) {
                // The new page's buttons turn on when the slide starts, and OnPageMoved turns the
                // others off when it ends, so both pages are visible during the slide. Buttons off
                // the new page have any pending level-up cancelled.
                button.gameObject.SetActive(true);
            } else {
                button.CancelLevelUp();
            }
        }
    }

    public void OnPageMoved(string _name) {
        if (_name != "ItemButtons") {
            return;
        }

        int startPageIndex = pageButton.page * NUM_OF_BUTTONS_PER_PAGE;
        for (int i = 0; i < NUM_OF_ITEMS; i++) {
            ItemButton button = itemButtons[i];
            if (i < startPageIndex || i > startPageIndex + NUM_OF_BUTTONS_PER_PAGE - 1) {
                button.gameObject.SetActive(false);
            }
        }
    }

    public void ShowPanel(string panelName) {
        if (panelName != "ItemPanel") {
            return;
        }

        buttonsRoot.gameObject.SetActive(true);
    }

    public void HidePanel(string panelName) {
        if (panelName != "ItemPanel") {
            return;
        }

        // Passing null cancels the level-up on every button, since no button equals null.
        BroadcastCancelLevelUp(null);
        buttonsRoot.gameObject.SetActive(false);
    }

    // 他のボタンのレベルアップキャンセル
    public void BroadcastCancelLevelUp(ItemButton _itemButton) {
        for (int i = 0; i < NUM_OF_ITEMS; i++) {
            ItemButton button = itemButtons[i];

            if (button != _itemButton) {
                button.CancelLevelUp();
            }

        }
    }

    public void AddItem(ItemButton item) {
        int id = item.itemID;

        // When point is short, nothing is bought, but pending level-ups are still cancelled at the
        // end.
        if (gameController.point >= item.price) {
            gameController.point -= item.price;

            itemNums[id]++;

            // Adds one more unit at the current level. For item 2 (base 4) at level 3 this adds 4
            // × 4 = 16.
            totalIncrement += itemIncrements[id] * GetLevelMultiply(itemLevels[id]);
            gameController.SetItemIncrements(totalIncrement);

            item.canDisplay = true;

            if (id < NUM_OF_ITEMS - 1) {
                bool isNextDisplay = true;

                // The next item is revealed only if every earlier item is already revealed. The
                // bought item itself was marked just above.
                for (int i = 0; i < id; i++) {
                    if (!itemButtons[i].canDisplay) {
                        isNextDisplay = false;
                        break;
                    }
                }

                if (isNextDisplay && !itemButtons[id + 1].canDisplay) {
                    itemButtons[id + 1].canDisplay = true;
                    itemButtons[id + 1].UpdateLabel();
                }
            }

            // The next price is the old price × the multiplier, the same growth UpdateButtons
            // recomputes from the count.
            item.SetParam(itemNums[id], item.price * PRICE_MULTIPLIER);
            achievementController.AddItem(id, itemNums[id]);
        }

        BroadcastCancelLevelUp(null);
    }

    public void LevelUpItem(ItemButton item) {
        int id = item.itemID;

        if (gameController.point >= item.levelUpPrice) {
            gameController.point -= item.levelUpPrice;

            itemLevels[id]++;

            // Because the multiplier doubles per level, this adds the item's previous contribution
            // again. Ten units of item 2 going from level 1 to 2 add 4 × 10 × (2 − 1) = 40.
            totalIncrement += itemIncrements[id] * itemNums[id] * (GetLevelMultiply(itemLevels[id]) - GetLevelMultiply(itemLevels[id] - 1));
            gameController.SetItemIncrements(totalIncrement);

            item.increment = itemIncrements[id] * GetLevelMultiply(itemLevels[id]);
            item.level = itemLevels[id];
            // Ten times the new level, so 30 at level 3. TutorialCanLvup tests counts against the
            // same count-over-ten ratio.
            item.levelUpNum = itemLevels[id] * 10;
            item.levelUpPrice = GetLevelUpPrice(id);
            item.UpdateLabel();

            achievementController.ItemLevelUp(id, itemLevels[id]);
        }
    }

    // 商品の総保有数を計算する
    public decimal GetItemNum() {
        decimal itemNum = 0;
        foreach (decimal num in itemNums) {
            itemNum += num;
        }

        return itemNum;
    }

    // レベルアップしたアイテムの数を計算する
    public int GetLevelUpNum() {
        int levelupNum = 0;
        foreach (int level in itemLevels) {
            // Level 1 counts as no level-ups, so sixteen items at level 1 give 0.
            levelupNum += level - 1;
        }

        return levelupNum;
    }

    public void Reset() {
        // Replaced by zero counts and level 1, then saved so the cleared values overwrite the
        // stored ones before the buttons are rebuilt.
        itemNums = new List<decimal>(NUM_OF_ITEMS);
        itemLevels = new List<int>(NUM_OF_ITEMS);
        for (int i = 0; i < NUM_OF_ITEMS; i++) {
            itemNums.Add(0);
            itemLevels.Add(1);
        }

        totalIncrement = 0;
        Save();
        pageButton.ResetPage();
        UpdateButtons();
    }

    public void Save() {
        for (int i = 0; i < NUM_OF_ITEMS; i++) {
            PlayerPrefs.SetString("item-" + i, itemNums[i].ToString());
            PlayerPrefs.SetInt("item-lv-" + i, itemLevels[i]);
        }

        PlayerPrefs.Save();
    }

    // チュートリアルメッセージ表示可否取得
    public bool TutorialCanLvup() {
        for (int i = 0; i < NUM_OF_ITEMS; i++) {
            // レベルアップできる数を持っているか
            if (itemNums[i] / 10 >= itemLevels[i]) {
                return true;
            }
        }

        return false;
    }

    // ボタンを更新する
    private void UpdateButtons() {
        itemButtons = new List<ItemButton>(NUM_OF_ITEMS);

        int startPageIndex = pageButton.page * NUM_OF_BUTTONS_PER_PAGE;
        decimal cost;
        bool hasDisplayedButton = true;
        for (int i = 0; i < NUM_OF_ITEMS; i++ ) {
            ItemButton button = buttonsRoot.FindChild("ItemButton" + (i + 1)).GetComponent<ItemButton>();
            button.itemID = i;
            button.itemName = itemNames[i];
            button.increment = itemIncrements[i] * GetLevelMultiply(itemLevels[i]);
            button.num = itemNums[i];
            button.level = itemLevels[i];
            button.levelUpNum = itemLevels[i] * 10;
            button.levelUpPrice = GetLevelUpPrice(i);

            cost = itemPrices[i];
            // Rebuilds the current price from the count. Item 0 with 2 units costs 10 × 1.1487² ≈
            // 13.20.
            for (int j = 0; j < itemNums[i]; j++) {
                cost *= PRICE_MULTIPLIER;
            }

            // Owned or affordable items are revealed. Of the rest, only the first in id order is
            // revealed; the flag is then cleared and every later one stays hidden.
            if ((button.num > 0) || (gameController.point >= cost)) {
                button.canDisplay = true;
            } else if (hasDisplayedButton) {
                button.canDisplay = true;
                hasDisplayedButton = false;
            } else {
                button.canDisplay = false;
            }

            button.SetParam(itemNums[i], cost);
            button.itemController = this;

            if (i >= startPageIndex && i <= startPageIndex + NUM_OF_BUTTONS_PER_PAGE - 1) {
                button.gameObject.SetActive(true);
            } else {
                button.gameObject.SetActive(false);
            }

            itemButtons.Add(button);
        }
    }

    // レベルアップによる増加値の増分を算出
    private decimal GetLevelMultiply(int level) {
        // A float power cast to decimal: level 1 gives 1 and level 3 gives 4.
        return (decimal)Mathf.Pow(2f, level - 1);
    }

    // レベルアップ金額を計算する
    private decimal GetLevelUpPrice(int index) {
        decimal price = itemPrices[index];
        try {
            // The level-up price is base × PRICE_MULTIPLIER^(10 × level) × level, so item 0 at
            // level 2 costs 10 × multiplier^20 × 2. Overflow at any step clamps the price to
            // decimal.MaxValue.
            for (int i = 0; i < itemLevels[index] * 10; i++) {
                price *= PRICE_MULTIPLIER;
            }
            price *= itemLevels[index];
        } catch (System.OverflowException) {
            price = decimal.MaxValue;
        }

        return price;
    }
}
