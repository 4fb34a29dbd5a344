/*
 * When enabled, this component shows a particle object for 1.5 seconds. For player 1 in arcade
 * mode it also writes character biography and stats into two tagged TextMeshPro objects. Each
 * frame it keeps its name canvas visible only while the menu's character select panel is active in
 * the hierarchy. The Menu reference is found in Start, which runs after the first OnEnable, so
 * OnEnable uses only the static Menu.arcade flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class InstantieteOnEnable : MonoBehaviour
{
    //INSTANTIATE MODE
    public bool showParticleOnEnable;
    public GameObject playerParticle;

    //ARCADE MODE
    public string playerHistoryText, playerName, playerFightStyle, playerAge, playerHeight, playerWeight;
    public bool isPlayer1;
    public GameObject playerNameCanvas;
    private Menu menu;

    // Start is called before the first frame update
    void Start()
    {
        menu = FindObjectOfType<Menu>();
    }

    //Update is called once per frame
    void Update()
    {
        //ARCADE MODE
        if(menu.characterSelectPanel.activeInHierarchy && playerNameCanvas != null)
        {
            // Shown only while the select panel is active and the canvas is assigned. Any other
            // case hides it, and a null canvas is skipped.
            playerNameCanvas.SetActive(true);
        }
        else
        {
            if(playerNameCanvas != null)
            {
                playerNameCanvas.SetActive(false);
            }
        }
        //ARCADE MODE
    }

    private void OnEnable()
    {
        //INSTANTIATE MODE
        showParticleOnEnable = true;
        // The flag is set just before this call, so a coroutine started here always takes the
        // timed show-then-hide branch.
        StartCoroutine("EnablePlayerParticle");

        //ARCADE MODE
        if(isPlayer1 && Menu.arcade)
        {
            SetPlayerHistory();
        }
    }

    IEnumerator EnablePlayerParticle()
    {
        if (playerParticle != null && showParticleOnEnable == true)
        {
            playerParticle.SetActive(true);
            // The particle stays on for 1.5 seconds of scaled game time before the coroutine
            // resumes and hides it.
            yield return new WaitForSeconds(1.5f);
            playerParticle.SetActive(false);
        }
        else if (playerParticle != null)
        {
            playerParticle.SetActive(false);
        }
    }

    void SetPlayerHistory()
    {
        GameObject.FindGameObjectWithTag("PlayerHistoryText").GetComponent<TextMeshProUGUI>().text = playerHistoryText;
        // Builds one multi-line block of label and value pairs. "m" is appended after height and
        // "Kg" after weight, so those fields are expected to hold bare numbers as text, e.g.
        // "1.80" becomes "1.80m".
        GameObject.FindGameObjectWithTag("PlayerInformationText").GetComponent<TextMeshProUGUI>().text = "Name:\n" + playerName + "\n\nFight Style:\n" + playerFightStyle + "\n\nAge:\n" + playerAge + "\n\nHeight:\n" + playerHeight + "m" + "\n\nWeight:\n" + playerWeight + "Kg";
    }
}
