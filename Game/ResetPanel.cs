/*
 * Slides a panel for resetting progress in and out by tweening its bottom anchor with iTween, and
 * shows the bonus a reset would grant. MovePanel starts the tween, MovePage moves both anchors at
 * each step, and PageMoved turns the panel off after a slide out. OnClickReset calls
 * GameController.Reset, slides the panel out and triggers the menu button.
 */
using UnityEngine;
using System.Collections;

public class ResetPanel : MonoBehaviour
{
    public ControlButton menuButton;
    public UILabel labelResetBonus;
    public AudioClip meowAudio;

    private UIWidget widget;
    private float panelSize;

    private GameController gameController;

    // Use this for initialization
    void Awake() {
        widget = gameObject.GetComponent<UIWidget>();
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }


    // Use this for initialization
    void Start() {
        // Measured before the panel is deactivated. MovePage keeps the panel this tall while
        // sliding.
        panelSize = widget.topAnchor.relative - widget.bottomAnchor.relative;

        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputed every frame because totalPoint keeps growing. At 10^14 total points it reads
        // "+ 10 %".
        labelResetBonus.text = "+ " + gameController.GetResetBonus() + " %";
    }

    // メニュー表示ボタン
    public void ShowResetPanel() {
        AudioManager.PlayButtonSE();

        gameObject.SetActive(true);
        MovePanel(1f);
    }

    // メニュー非表示ボタン
    public void HideResetPanel() {
        AudioManager.PlayButtonSE();
        // The panel stays active until PageMoved sees the negative movement.
        MovePanel(-1f);
    }

    public void OnClickReset() {

        AudioManager.PlaySE(meowAudio);
        // After Reset, totalPoint is 0, so the label reads "+ 0 %" while the panel slides out.
        gameController.Reset();

        HideResetPanel();
        menuButton.OnClick();
    }

    // Reset画面をスライド
    private void MovePanel(float movement) {
        Hashtable param = new Hashtable();

        param.Add("from", widget.bottomAnchor.relative);
        // Only the bottom anchor is tweened over 0.2 s. MovePage places the top anchor panelSize
        // above it.
        param.Add("to", widget.bottomAnchor.relative + movement);
        param.Add("time", 0.2f);
        param.Add("onupdate", "MovePage");
        param.Add("oncomplete", "PageMoved");
        param.Add("oncompleteparams", movement);

        iTween.ValueTo(gameObject, param);
    }

    // Reset画面の表示位置更新
    private void MovePage(float relative) {
        widget.topAnchor.relative = relative + panelSize;
        widget.bottomAnchor.relative = relative;
    }

    // Reset画面移動完了
    private void PageMoved(float movement) {
        // Reset画面の非表示
        if (movement < 0f) {
            gameObject.SetActive(false);
        }
    }
}
