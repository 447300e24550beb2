/*
 * Drives a panel of recommended apps that slides in and out of view. Start fills each app slot
 * from the apps table and then hides the panel. ShowAppsPanel and HideAppsPanel swap the panel
 * with the menu panel and call MovePanel. MovePanel starts an iTween value tween: its per-step
 * callback MovePage moves both anchors, and its completion callback PageMoved turns the panel off
 * after a slide out. The button handlers open the store page of one table entry or the developer
 * listing.
 */
using UnityEngine;
using System.Collections;

public class AppsController : MonoBehaviour
{
    private const int NUM_OF_APPS = 2;

    private const string MOKUS_APPS_URL = "https://play.google.com/store/apps/developer?id=garbezo";

    public GameObject menuPanel;
    private UIWidget widget;
    private float panelSize;
    private GameObject hideButton;

    /// <summary>
    /// Entries are indexed by slot. Index 0 fills child App1 and is opened by OnClickAppButton1;
    /// index 1 fills App2 and is opened by OnClickAppButton2. The name and caption are localization
    /// keys, not display text.
    /// </summary>
    private App[] apps = new App[NUM_OF_APPS] {
        new App("JoyfulWords", "JOYFUL_WORDS_NAME", "JOYFUL_WORDS_CAPTION", "https://play.google.com/store/apps/details?id=com.norlarix.JoyfulWords"),
        new App("KickFarAway", "KICK_FAR_AWAY_NAME", "KICK_FAR_AWAY_CAPTION", "http://play.google.com/store/apps/details?id=com.norlarix.KickFarAway")
    };

    // Use this for initialization
    void Start()
    {
        widget = gameObject.GetComponent<UIWidget>();
        // This is the panel's height in relative anchor units. MovePage adds it to the bottom
        // anchor so the panel keeps this height while sliding.
        panelSize = widget.topAnchor.relative - widget.bottomAnchor.relative;

        // 非表示ボタン
        hideButton = this.gameObject.transform.FindChild("HideButton").gameObject;

        // おすすめアプリを表示
        for (int i = 0; i < NUM_OF_APPS; i++) {
            InitAppButton(i);
        }

        // The panel starts hidden, and ShowAppsPanel turns it back on before sliding it in.
        gameObject.SetActive(false);
    }

    // おすすめアプリパネル表示ボタン
    public void ShowAppsPanel() {
        if (TweetController.isTweetButtonClicked) return;

        AudioManager.PlayButtonSE();

        // メニューパネルを非表示
        menuPanel.SetActive(false);

        gameObject.SetActive(true);
        hideButton.SetActive(true);
        MovePanel(1f);
    }

    // おすすめアプリパネル非表示ボタン
    public void HideAppsPanel() {
        AudioManager.PlayButtonSE();
        // The panel stays active here. PageMoved turns it off once the slide of -1 finishes, so
        // the slide out stays visible, while the menu panel comes back at once.
        MovePanel(-1f);

        // 非表示ボタン非表示
        hideButton.SetActive(false);

        // メニューパネル表示
        menuPanel.SetActive(true);
    }

    // おすすめアプリボタン押下
    public void OnClickAppButton1() {
        AudioManager.PlayButtonSE();
        OpenAppPage(0);
    }

    public void OnClickAppButton2() {
        AudioManager.PlayButtonSE();
        OpenAppPage(1);
    }

    // 他のアプリボタン押下
    public void OnClickOtherAppsButton() {
        AudioManager.PlayButtonSE();
        Application.OpenURL(MOKUS_APPS_URL);
    }

    // おすすめアプリパネルボタン更新
    private void InitAppButton(int index) {
        // Slot objects are found by name, so index 0 looks up the child "App1".
        Transform appTransform = transform.FindChild("App" + (index + 1));
        UISprite sprite = appTransform.FindChild("Icon").GetComponent<UISprite>();
        UILabel labelName = appTransform.FindChild("LabelName").GetComponent<UILabel>();
        UILabel labelCaption = appTransform.FindChild("LabelCaption").GetComponent<UILabel>();

        sprite.spriteName = apps[index].iconName;
        labelName.text = Localize.GetString(apps[index].appNameKey);
        labelCaption.text = Localize.GetString(apps[index].captionKey);
    }

    // おすすめアプリ詳細URLを開く
    private void OpenAppPage(int index) {
        Application.OpenURL(apps[index].url);
    }

    // おすすめアプリパネルをスライド
    private void MovePanel(float movement) {
        Hashtable param = new Hashtable();

        // Only the bottom anchor is tweened. With a bottom of -1 and a movement of 1, values run
        // from -1 to 0 over 0.2 s, and MovePage sets the top anchor to value + panelSize at each
        // step.
        param.Add("from", widget.bottomAnchor.relative);
        param.Add("to", widget.bottomAnchor.relative + movement);
        param.Add("time", 0.2f);
        param.Add("onupdate", "MovePage");
        param.Add("oncomplete", "PageMoved");
        // PageMoved gets the movement so that it deactivates the panel only after a negative
        // slide.
        param.Add("oncompleteparams", movement);

        iTween.ValueTo(gameObject, param);
    }

    // おすすめアプリパネルの表示位置更新
    private void MovePage(float relative) {
        widget.topAnchor.relative = relative + panelSize;
        widget.bottomAnchor.relative = relative;
    }

    // おすすめアプリパネル移動完了
    private void PageMoved(float movement) {
        // おすすめアプリパネルの非表示
        if (movement < 0f) {
            gameObject.SetActive(false);
        }
    }
}
