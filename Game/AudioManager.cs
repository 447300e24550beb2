/*
 * Plays background music and sound effects through the AudioSource on one object. That instance is
 * stored in a static field in Awake, so every static method needs that Awake to have run. The mute
 * state and the selected track index are read from PlayerPrefs in Awake and written back when they
 * are toggled or switched.
 */
using UnityEngine;

/*
 * サウンド再生を行うクラス
 */
public class AudioManager : MonoBehaviour {
    /// <summary>
    /// Display names, indexed the same way as gameBGMs. GetBGMName reads them for indexes 0 to 2.
    /// </summary>
    private static string[] bgmNames = new string[NUM_OF_BGMS] { "Easy Jazz", "Caribbean Isle", "Happy Place" };
    private const int NUM_OF_BGMS = 3;

    public AudioClip[] gameBGMs;    // ゲーム画面のBGM(0:Easy Jazz, 1:Caribbean Isle, 2:Happy Place)
    public AudioClip buttonSE;      // ボタンクリック時のSE

    private static AudioManager audioManager;       // 自身

    private static int indexBGM;                    // 選択中のBGM
    // -1: 無音, 0: Easy Jazz, 1: Caribbean Isle, 2: Happy Place

    // Use this for initialization
    void Awake() {
        audioManager = this;

        // ミュート取得
        audioManager.GetComponent<AudioSource>().mute = PlayerPrefs.GetInt("Mute") != 0;

        // BGM選択状態取得
        indexBGM = PlayerPrefs.GetInt("indexBGM");
    }

    // SE再生
    public static void PlaySE(AudioClip clip) {
        audioManager.GetComponent<AudioSource>().PlayOneShot(clip);
    }

    // ミュート状態取得
    public static bool GetMute() {
        return audioManager.GetComponent<AudioSource>().mute;
    }

    // ミュート切替
    public static bool ToggleMute() {
        audioManager.GetComponent<AudioSource>().mute = !audioManager.GetComponent<AudioSource>().mute;
        // Stored as 1 or 0, which matches the nonzero test in Awake.
        PlayerPrefs.SetInt("Mute", (audioManager.GetComponent<AudioSource>().mute ? 1 : 0));
        return audioManager.GetComponent<AudioSource>().mute;
    }

    // ボタン効果音を鳴らす
    public static void PlayButtonSE() {
        audioManager.GetComponent<AudioSource>().PlayOneShot(audioManager.buttonSE);
    }

    // BGM再生
    public static void PlayBGM() {
        switch (indexBGM) {
            // Index -1 means silence: playback stops and the clip is cleared.
            case -1:
                audioManager.GetComponent<AudioSource>().Stop();
                audioManager.GetComponent<AudioSource>().clip = null;
                break;
            default:
                audioManager.GetComponent<AudioSource>().clip = audioManager.gameBGMs[indexBGM];
                audioManager.GetComponent<AudioSource>().Play();
                break;
        }
    }

    // BGM切り替え
    public static void SwitchBGM() {
        // The index cycles 0 → 1 → 2 → -1 → 0. After the last track it wraps to silence, and
        // silence increments back to the first track.
        indexBGM++;

        // BGM最後まで選択したら無音設定に
        if (indexBGM >= NUM_OF_BGMS) {
            indexBGM = -1;
        }

        PlayBGM();

        // BGM選択状態を保存
        PlayerPrefs.SetInt("indexBGM", indexBGM);
        PlayerPrefs.Save();
    }

    // 選択中のBGMの曲名を取得する
    public static string GetBGMName() {
        switch (indexBGM) {
            case -1:
                // Silence has no track name, so a localized label is shown instead.
                return Localize.GetString("BGM_MUTE");
            default:
                return bgmNames[indexBGM];

        }
    }
}
