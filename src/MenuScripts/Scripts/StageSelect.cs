/*
 * Loads the chosen stage scene for local, online, arcade and training play. Awake copies the
 * inspector's stage list into a static field and finds the Menu whose sounds and loading panel the
 * handlers use. LoadStage and TrainingStageSelect clear both pick flags before loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageSelect : MonoBehaviour
{
    // stage scenes, as the stage select panel lists them
    public string[] stageNames;
    // the 10 arcade stage scenes, in the order of ArcadeModeManager.stageNames
    public string[] arcadeStageNames;
    public string trainingStageName;

    public static string[] stageNames2;
    public static int onlineStageNumber;
    public static string firstArcadeRandomStageName;

    Menu menu;

    void Awake() {
        stageNames2 = stageNames;
        menu = FindObjectOfType<Menu>();
    }

    // stage select panel buttons
    public void LoadStage(int stageNumber) {
        menu.audioSource.PlayOneShot(menu.confirmSound);
        menu.loadingPanel.SetActive(true);
        Menu.player1Selected = Menu.player2Selected = false;
        SceneManager.LoadScene(stageNames2[stageNumber]);
    }

    public string OnlineStageSelect() {
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length-1.
        onlineStageNumber = Random.Range(0, stageNames2.Length);
        return stageNames2[onlineStageNumber];
    }

    public void ArcadeStageSelect() {
        int randomStage = Random.Range(0, arcadeStageNames.Length);

        // 99 marks a stage already used. The pick repeats until it lands on an unmarked stage,
        // which it marks and remembers before loading History.
        if (ArcadeModeManager.stagePosition[randomStage] != 99) {
            ArcadeModeManager.stagePosition[randomStage] = 99;
            firstArcadeRandomStageName = arcadeStageNames[randomStage];
            SceneManager.LoadScene("History");
        } else {
            ArcadeStageSelect();
        }
    }

    public void TrainingStageSelect() {
        menu.loadingPanel.SetActive(true);
        Menu.player1Selected = Menu.player2Selected = false;
        SceneManager.LoadScene(trainingStageName);
    }
}
