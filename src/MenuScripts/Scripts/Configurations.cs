/*
 * Backs the game settings panel. On Awake it loads each stored PlayerPrefs preference, or seeds a
 * default, and pushes it into the engine (listener volume, resolution, quality level, round count,
 * music volumes) and into the panel labels. Handler methods each toggle or set one preference,
 * persist it and refresh its label. Static musicVolume, vibration and RoundManager.roundNumbers
 * carry the chosen values to other scripts. The confirm click stays silent until Start sets
 * playConfirmSound, so the SetScreeanResolution call inside Awake plays no sound.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using XInputDotNetPure;
using UnityEngine.SceneManagement;

public class Configurations : MonoBehaviour {


    public Slider masterVolumeSlider;
    public TextMeshProUGUI volumePercentText;
    public TextMeshProUGUI roundNumberText;
    AudioSource audioSource;
    public AudioClip confirmSound;
    public TextMeshProUGUI fullScreenStatusText;
    public TextMeshProUGUI currentResolutionText;
    public TextMeshProUGUI vSyncStatusText;
    public TextMeshProUGUI vibrationText;
    Menu menu;
    public TMP_Dropdown ddpQuality;
    List<string> quality = new List<string>();

    public TextMeshProUGUI currentLanguageText;



    /// <summary>
    /// Display names indexed by the language index that ChangeTextLanguage receives, in the same
    /// order as the ChangeLanguage fields.
    /// </summary>
    private string[] textLanguagueList = new[] { "English", "Chinese", "Russian", "Spanish", "Portuguese", "Turkish", "German", "Polish", "Korean", "Frensh", "Japanese" };
    public TextMeshProUGUI musicVolumeText;
    /// <summary>
    /// Static, so other scripts read the music and vibration choices without a reference to this
    /// component; Awake and the toggles keep them in step with the music and vibration keys.
    /// </summary>
    public static bool musicVolume = true;
    public static bool vibration = true;

   

    public AudioSource menuMusic, characterSelectMusic, onlineLobbyMusic;

    public static float menuMusicValue, characterSelectMusicValue, onlineLobbyMusicValue;

    /// <summary>
    /// False until Start, so any handler run during Awake skips the confirm click.
    /// </summary>
    bool playConfirmSound;

    PlayerIndex playerIndex;
    GamePadState state;
    GamePadState prevState;


    void Awake () {
        menu = FindObjectOfType<Menu>();
        audioSource = GetComponent<AudioSource>();

        if (PlayerPrefs.HasKey("masterVolume")) {

            masterVolumeSlider.value = PlayerPrefs.GetFloat("masterVolume");
            AudioListener.volume = PlayerPrefs.GetFloat("masterVolume");
        } else {
            masterVolumeSlider.value = 1;
            AudioListener.volume = 1;
            PlayerPrefs.SetFloat("masterVolume", 1);
            PlayerPrefs.Save();
        }

        // On first run, SetScreeanResolution is called before the fullScreen key exists, so it
        // uses the current Screen.fullScreen flag; the seeded 1920 gives a 1920 x 1080 request.
        if (PlayerPrefs.HasKey("screenResolution")) {
            SetScreeanResolution(PlayerPrefs.GetInt("screenResolution"));
        } else {
            SetScreeanResolution(1920);
            PlayerPrefs.SetInt("screenResolution", 1920);
            PlayerPrefs.Save();
            Screen.fullScreen = true;
            fullScreenStatusText.text = "Yes";
            PlayerPrefs.SetInt("fullScreen", 1);
            PlayerPrefs.Save();
        }

        quality = QualitySettings.names.ToList();
        ddpQuality.AddOptions(quality);

        // The dropdown is set from the stored index (key ddQualityIbdex) or, on first run, from
        // the engine's current level, which is then stored.
        if (PlayerPrefs.HasKey("ddQualityIbdex")) {
            ddpQuality.value = PlayerPrefs.GetInt("ddQualityIbdex");
        } else {
            ddpQuality.value = QualitySettings.GetQualityLevel();
            PlayerPrefs.SetInt("ddQualityIbdex", ddpQuality.value);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("roundNumber")) {
            RoundManager.roundNumbers = PlayerPrefs.GetInt("roundNumber");
            roundNumberText.text = PlayerPrefs.GetInt("roundNumber").ToString();
        } else {
            RoundManager.roundNumbers = 3;
            roundNumberText.text = "3";
            PlayerPrefs.SetInt("roundNumber", 3);
            PlayerPrefs.Save();
        }

        // A stored music value of 1 or 0 sets the three music volumes to 0.5 or 0, and a missing
        // key is seeded as 1; any other stored value matches no branch and leaves musicVolume as
        // it is.
        if (PlayerPrefs.HasKey("music") && (PlayerPrefs.GetInt("music") == 1)) {
            musicVolume = true;
            musicVolumeText.text = "Yes";
            menuMusic.volume = 0.5f;
            characterSelectMusic.volume = 0.5f;
            onlineLobbyMusic.volume = 0.5f;
        } else if (PlayerPrefs.HasKey("music") && (PlayerPrefs.GetInt("music") == 0)) {
            musicVolume = false;
            musicVolumeText.text = "No";
            menuMusic.volume = 0f;
            characterSelectMusic.volume = 0f;
            onlineLobbyMusic.volume = 0f;
        } else if (!PlayerPrefs.HasKey("music")) {
            PlayerPrefs.SetInt("music", 1);
            PlayerPrefs.Save();
            musicVolume = true;
            musicVolumeText.text = "Yes";
            menuMusic.volume = 0.5f;
            characterSelectMusic.volume = 0.5f;
            onlineLobbyMusic.volume = 0.5f;
        }

        if (PlayerPrefs.HasKey("fullScreen") && (PlayerPrefs.GetInt("fullScreen") == 0)) {
            fullScreenStatusText.text = "No";
        } else if (PlayerPrefs.HasKey("fullScreen") && (PlayerPrefs.GetInt("fullScreen") == 1)) {
            fullScreenStatusText.text = "Yes";
        } else if(!PlayerPrefs.HasKey("fullScreen")){
            fullScreenStatusText.text = "Yes";
        }

        if (PlayerPrefs.HasKey("vibration") && PlayerPrefs.GetInt("vibration") == 1) {
            vibrationText.text = "Yes";
            vibration = true;
        } else if(PlayerPrefs.HasKey("vibration") && PlayerPrefs.GetInt("vibration") == 0){
            vibrationText.text = "No";
            vibration = false;
        } else if(!PlayerPrefs.HasKey("vibration")){
            PlayerPrefs.SetInt("vibration", 1);
            PlayerPrefs.Save();
            vibrationText.text = "Yes";
            vibration = true;

        }
    }

    void Start () {
        playConfirmSound = true;
    }

    /// <summary>
    /// Runs only while the settings panel is shown: with fullScreen stored as 1 it shows
    /// Screen.currentResolution, and otherwise (0 or no key) the label reads Window Mode.
    /// </summary>
    private void Update() {
        if (menu.gameSettingsPanel.activeInHierarchy) {

            if (PlayerPrefs.HasKey("fullScreen") && PlayerPrefs.GetInt("fullScreen") == 1) {
                currentResolutionText.text = Screen.currentResolution.width.ToString() + " x " + Screen.currentResolution.height.ToString();
            } else {
                currentResolutionText.text = "Window Mode";
            }
        }
    }

    public void SetScreeanResolution(int screenResolution) {
        if (playConfirmSound) {
            audioSource.PlayOneShot(confirmSound);
        }

        // Height is the width divided by 16:9 and rounded by adding 0.5 before the int cast: 1920
        // gives 1080, and 1366 gives 768.375 + 0.5, truncated to 768.
        float aspectRatio = 16 / 9.0f;

        // Every branch makes the same call with the current Screen.fullScreen state; a stored
        // value other than 0 or 1 skips the call, but the width is still saved below.
        if (PlayerPrefs.HasKey("fullScreen") && PlayerPrefs.GetInt("fullScreen") == 1) {
            Screen.SetResolution(screenResolution, (int)((screenResolution / aspectRatio) + 0.5f), currentWindowMode());
        } else if (PlayerPrefs.HasKey("fullScreen") && PlayerPrefs.GetInt("fullScreen") == 0) {
            Screen.SetResolution(screenResolution, (int)((screenResolution / aspectRatio) + 0.5f), currentWindowMode());
        } else if (!PlayerPrefs.HasKey("fullScreen")) {
            Screen.SetResolution(screenResolution, (int)((screenResolution / aspectRatio) + 0.5f), currentWindowMode());
        }

        PlayerPrefs.SetInt("screenResolution", screenResolution);
        PlayerPrefs.Save();
    }

    bool currentWindowMode () {

        if (Screen.fullScreen) {
            return true;
        } else {
            return false;
        }
    }

    public void setQuality () {
        if (playConfirmSound) {
            audioSource.PlayOneShot(confirmSound);
        }
       
        // The dropdown index works as the quality level because Awake filled the options from
        // QualitySettings.names; true also applies expensive changes at once.
        QualitySettings.SetQualityLevel(ddpQuality.value, true);
        PlayerPrefs.SetInt("ddQualityIbdex", ddpQuality.value);
        PlayerPrefs.Save();
    }
    
    public void SetFullScreeAndWindowMode () {
        if (playConfirmSound) {
            audioSource.PlayOneShot(confirmSound);
        }
       
      // Toggles the stored flag and Screen.fullScreen together; a missing key counts as windowed,
      // so the first press turns full screen on.
      if (PlayerPrefs.HasKey("fullScreen") && PlayerPrefs.GetInt("fullScreen") == 0) {
            Screen.fullScreen = true;
            fullScreenStatusText.text = "Yes";
            PlayerPrefs.SetInt("fullScreen", 1);
            PlayerPrefs.Save();
        } else if (PlayerPrefs.HasKey("fullScreen") && PlayerPrefs.GetInt("fullScreen") == 1) {
            Screen.fullScreen = false;
            fullScreenStatusText.text = "No";
            PlayerPrefs.SetInt("fullScreen", 0);
            PlayerPrefs.Save();
        } else if (!PlayerPrefs.HasKey("fullScreen")) {
            Screen.fullScreen = true;
            fullScreenStatusText.text = "Yes";
            PlayerPrefs.SetInt("fullScreen", 1);
            PlayerPrefs.Save();
        }
    }
    public void SetMasterVolume () {
        if (playConfirmSound) {
            audioSource.PlayOneShot(confirmSound);
        }
        AudioListener.volume = masterVolumeSlider.value;
        PlayerPrefs.SetFloat("masterVolume", masterVolumeSlider.value);
        PlayerPrefs.Save();
        // The fraction is truncated, not rounded: a slider value of 0.756 shows 75%.
        int vol = (int)(masterVolumeSlider.value * 100);
        volumePercentText.text = vol.ToString() + "%";
    }

    /// <summary>
    /// Puts the count in RoundManager.roundNumbers and in the roundNumber key that Awake reads
    /// back.
    /// </summary>
    public void SetRoundNumber(int roundNumber) {
        if (playConfirmSound) {
            audioSource.PlayOneShot(confirmSound);
        }
        RoundManager.roundNumbers = roundNumber;
        roundNumberText.text = roundNumber.ToString();
        PlayerPrefs.SetInt("roundNumber", roundNumber);
    }

    /// <summary>
    /// Toggles the enableFpsCount key and menu.fpsText; a missing key, or any value other than 1,
    /// turns the counter on.
    /// </summary>
    public void ShowFpsCount(TextMeshProUGUI fpsStatus) {
        if (playConfirmSound) {
            audioSource.PlayOneShot(confirmSound);
        }
        if (PlayerPrefs.HasKey("enableFpsCount") && PlayerPrefs.GetInt("enableFpsCount") == 1) {
            PlayerPrefs.SetInt("enableFpsCount", 0);
            PlayerPrefs.Save();
            fpsStatus.text = "No";
            menu.fpsText.SetActive(false);
        } else {
            PlayerPrefs.SetInt("enableFpsCount", 1);
            PlayerPrefs.Save();
            fpsStatus.text = "Yes";
            menu.fpsText.SetActive(true);
        }
    }

    public void Vibration () {
        if (playConfirmSound) {
            audioSource.PlayOneShot(confirmSound);
        }

        // Awake seeds this key, so one branch normally matches. Turning vibration on gives a test
        // pulse if at least one joystick name is reported.
        if (PlayerPrefs.HasKey("vibration") && PlayerPrefs.GetInt("vibration") == 1) {
            PlayerPrefs.SetInt("vibration", 0);
            PlayerPrefs.Save();
            vibrationText.text = "No";
            vibration = false;
        } else if (PlayerPrefs.HasKey("vibration") && PlayerPrefs.GetInt("vibration") == 0) {
            PlayerPrefs.SetInt("vibration", 1);
            PlayerPrefs.Save();
            vibrationText.text = "Yes";
            vibration = true;

            if (Input.GetJoystickNames().Length >= 1) {
                StartCoroutine("Vibrate");
            }
           
        }
    }

    /// <summary>
    /// Runs both motors of the first XInput pad at half strength and stops them after 0.5 s; it is
    /// started by name, so renaming it breaks the StartCoroutine call.
    /// </summary>
    IEnumerator Vibrate () {
        GamePad.SetVibration(PlayerIndex.One, 0.5f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        GamePad.SetVibration(PlayerIndex.One, 0, 0);
    }

    public void DisableMusicVolume () {
        if (playConfirmSound) {
            audioSource.PlayOneShot(confirmSound);
        }

        // Toggles the three music sources between 0.5 and 0 and mirrors the choice in musicVolume
        // and the music key; since Awake creates the key, one branch matches unless another value
        // was stored.
        if (PlayerPrefs.HasKey("music") && PlayerPrefs.GetInt("music") == 1) {
            musicVolume = false;
            musicVolumeText.text = "No";
            PlayerPrefs.SetInt("music", 0);
            PlayerPrefs.Save();
            menuMusic.volume = 0;
            characterSelectMusic.volume = 0;
            onlineLobbyMusic.volume = 0;
        } else if(PlayerPrefs.HasKey("music") && PlayerPrefs.GetInt("music") == 0) {
            musicVolume = true;
            musicVolumeText.text = "Yes";
            PlayerPrefs.SetInt("music", 1);
            PlayerPrefs.Save();
            menuMusic.volume = 0.5f;
            characterSelectMusic.volume = 0.5f;
            onlineLobbyMusic.volume = 0.5f;
        }

       
    }

    /// <summary>
    /// The index must be 0 to 10, or the list lookup throws before any text updates. The key is
    /// written without PlayerPrefs.Save, and each object tagged Text needs a ChangeLanguage
    /// component that re-reads the key.
    /// </summary>
    public void ChangeTextLanguage (int index) {
        PlayerPrefs.SetInt("languageIndex", index);
        currentLanguageText.text = textLanguagueList[index];

       GameObject[] texts =  GameObject.FindGameObjectsWithTag("Text");

        foreach (var item in texts) {
            item.GetComponent<ChangeLanguage>().SetLanguage();
        }
    }
}
