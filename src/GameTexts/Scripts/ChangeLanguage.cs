/*
 * Fills the TextMeshProUGUI on the same object with one of eleven per-language strings, chosen by
 * the languageIndex key in PlayerPrefs. Awake caches the component and applies the language, and
 * OnEnable applies it again each time the object is enabled. Configurations.ChangeTextLanguage
 * stores a new index and then calls SetLanguage on every object tagged Text.
 */
using UnityEngine;
using TMPro;

public class ChangeLanguage : MonoBehaviour
{
    TextMeshProUGUI currentComponentText;
    /// <summary>
    /// The field order, index 0 English through 10 Japanese, matches textLanguagueList in
    /// Configurations.
    /// </summary>
    public string englishText;
    public string chiniseText;
    public string russiamText;
    public string spanishText;
    public string portugueseText;
    public string turkishText;
    public string germanText;
    public string polishText;
    public string koreanText;
    public string frenchText;
    public string japaneseText;
    int languageIndex;
    Configurations configurations;

    void Awake () {
        currentComponentText = GetComponent<TextMeshProUGUI>();
       
        SetLanguage();
    }

    public void SetLanguage () {
       // Without a TextMeshProUGUI on this object, the method returns without reading or writing
       // PlayerPrefs.
       if (currentComponentText != null) {

            if (PlayerPrefs.HasKey("languageIndex")) {

                languageIndex = PlayerPrefs.GetInt("languageIndex");
            } else {

                // On first run, index 0 is written without PlayerPrefs.Save, so English is used
                // and later reads find the key.
                PlayerPrefs.SetInt("languageIndex", 0);
                languageIndex = 0;
            }
            SetTextInSpecificLanguage(languageIndex);
        }
    }

    /// <summary>
    /// An empty string for the chosen language keeps whatever text the component already shows, and
    /// an index outside 0 to 10 matches no case; for example, index 3 with spanishText empty leaves
    /// the previous text in place.
    /// </summary>
    void SetTextInSpecificLanguage (int index) {
        switch (index) {
            case 0:
                if (englishText != "") {
                    currentComponentText.text = englishText;
                }
            break;
            case 1:
            if (chiniseText != "") {
                    currentComponentText.text = chiniseText;
                }
            break;
            case 2:
                if (russiamText != "") {
                    currentComponentText.text = russiamText;
                }
            break;
            case 3:
                if (spanishText != "") {
                    currentComponentText.text = spanishText;
                }
            break;
            case 4:
                if (portugueseText != "") {
                    currentComponentText.text = portugueseText;
                }
            break;
            case 5:
                if (turkishText != "") {
                    currentComponentText.text = turkishText;
                }
            break;
            case 6:
                if (germanText != "") {
                    currentComponentText.text = germanText;
                }
            break;
            case 7:
                if (polishText != "") {
                    currentComponentText.text = polishText;
                }
            break;
            case 8:
                if (koreanText != "") {
                    currentComponentText.text = koreanText;
                }
            break;
            case 9:
                if (frenchText != "") {
                    currentComponentText.text = frenchText;
                }
            break;
            case 10:
                if (japaneseText != "") {
                    currentComponentText.text = japaneseText;
                }
            break;
        }
    }

    void OnEnable() {

        SetLanguage();
    }
}
