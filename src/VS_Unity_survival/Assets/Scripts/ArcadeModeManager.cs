/*
 * Runs single-player arcade progression. Start labels the current stage from
 * Menu.arcadeStageNumber. NextArcadeStage advances that number, lowers Menu.AILevel, and picks the
 * next opponent and scene. Opponents and stages are drawn at random from static tables that mark
 * used slots with 99, so picks do not repeat until ResetArcadeMode clears them. Stages 1 to 7 load
 * a random stage, stage 8 loads the fixed "X9" scene against character 13, and stage 9 runs the
 * Credits coroutine. Player and music objects are found by tag in Start, so they must already be
 * in the scene when it runs.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArcadeModeManager : MonoBehaviour
{
    public TextMeshProUGUI stageText;
    private MenuPause menuPause;
    public string[] stageNames;
    /// <summary>
    /// Static, so the used marks survive scene loads. A value of 99 means the stage at that index
    /// was already played, and each index lines up with stageNames.
    /// </summary>
    public static int[] stagePosition = new int[10];
    /// <summary>
    /// Uses the same 99 marking for opponents. Random picks only reach indices 0 to 11, and the
    /// final-stage opponent 13 is assigned without touching this table.
    /// </summary>
    public static int[] characterPositions = new int[14];
    public GameObject creditsPanel;

    private AudioSource audioSource;

    private GameObject player1;
    private GameObject player2;

    private void Start()
    {
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");
        menuPause = FindObjectOfType<MenuPause>();
        audioSource = GameObject.FindGameObjectWithTag("CreditMusic").GetComponent<AudioSource>();

        if (Menu.arcade)
        {
            stageText.gameObject.SetActive(true);

            // Stages 1 to 7 show their number and stage 8 shows "Final Stage"; any higher number
            // keeps whatever text the label already had.
            if (Menu.arcadeStageNumber < 8)
            {
                stageText.text = "Stage " + Menu.arcadeStageNumber.ToString();
            }
            else if (Menu.arcadeStageNumber == 8)
            {
                stageText.text = "Final Stage";
            }
        }
        else
        {
            stageText.gameObject.SetActive(false);
        }
    }

    public void NextArcadeStage()
    {
        Menu.arcadeStageNumber++;
        // Scales the AI level by 0.95 per stage and keeps it within 0 to 3.5. For example, 3.0
        // becomes 2.85, while 5.0 becomes 4.75 and then clamps to 3.5.
        Menu.AILevel *= 0.95f;
        Menu.AILevel = Mathf.Clamp(Menu.AILevel, 0f, 3.5f);

        if (Menu.arcadeStageNumber < 8)
        {
            SelectRandomCharacter();
        }
        else
        {
            Menu.player2Position = 13;
        }

        if (Menu.arcadeStageNumber < 8)
        {
            SelectRandomStage();
        }
        else if (Menu.arcadeStageNumber == 8)
        {
            SceneManager.LoadScene("X9");
        }
        else if (Menu.arcadeStageNumber == 9)
        {
            StartCoroutine("Credits");
        }
    }

    public void SelectRandomCharacter()
    {
        // Random.Range with ints excludes the upper bound, so this draws 0 to 11. On a slot
        // already marked 99, the method calls itself again until it lands on an unmarked one.
        int randomCharacter = Random.Range(0, 12);
        if (characterPositions[randomCharacter] != 99)
        {
            characterPositions[randomCharacter] = 99;
            Menu.player2Position = randomCharacter;
        }
        else
        {
            SelectRandomCharacter();
        }
    }

    private void SelectRandomStage()
    {
        // Draws 0 to 9 for the ten-slot table and retries by recursion on a used slot. stageNames
        // needs an entry for every index that can be drawn.
        int randomStage = Random.Range(0, stagePosition.Length);
        if (stagePosition[randomStage] != 99)
        {
            stagePosition[randomStage] = 99;
            menuPause.loadingPanel.SetActive(true);
            SceneManager.LoadScene(stageNames[randomStage]);
        }
        else
        {
            SelectRandomStage();
        }
    }

    public void ResetArcadeMode()
    {
        Menu.arcadeStageNumber = 1;

        for (int i = 0; i < stagePosition.Length; i++)
        {
            stagePosition[i] = 0;
        }
        for (int i = 0; i < characterPositions.Length; i++)
        {
            characterPositions[i] = 0;
        }
    }

    public IEnumerator Credits()
    {
        // Waits 5 seconds before swapping the fight scene for the credits panel.
        yield return new WaitForSeconds(5f);

        creditsPanel.SetActive(true);

        if (GameObject.FindGameObjectWithTag("Scene") != null)
        {
            GameObject.FindGameObjectWithTag("Scene").SetActive(false);
        }

        // The players are hidden only if both were found by tag in Start.
        if (player1 != null && player2 != null)
        {
            player1.SetActive(false);
            player2.SetActive(false);
        }

        GameObject.FindGameObjectWithTag("StageMusic").GetComponent<AudioSource>().Stop();
        // Stopping first makes Play restart the credit music from the beginning.
        audioSource.Stop();
        audioSource.Play();
    }
}
