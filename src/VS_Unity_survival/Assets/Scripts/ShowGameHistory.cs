/*
 * Plays the story scroll before arcade mode. Update slides storyElements until its local x reaches
 * finishPosition, and the horizontal axis chooses normal, fast or slow speed. When the scroll
 * ends, CallGotoFirstStage shows the fight text after 2 seconds. Three seconds later,
 * GoToFirstStage loads the scene named by StageSelect.firstArcadeRandomStageName. Two flags make
 * the coroutine start only once and the scene load only once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ShowGameHistory : MonoBehaviour
{
    public float startPosition;
    public float finishPosition;
    public float normalSpeed;
    public float slowSpeed;
    public float fastSpeed;
    public GameObject storyElements;
    public GameObject loadingPanel;

    private AudioSource audioSource;

    private bool firstStageCalled;
    private bool callGotoFirstStageStarted;

    public GameObject fightText;

    private void Awake()
    {
        // Load volume
        if (PlayerPrefs.HasKey("masterVolume"))
        {
            // Applies the saved master volume. On first run the default of 1 is stored, so the key
            // exists from then on.
            AudioListener.volume = PlayerPrefs.GetFloat("masterVolume");
        }
        else
        {
            AudioListener.volume = 1.0f;
            PlayerPrefs.SetFloat("masterVolume", 1f);
            PlayerPrefs.Save();
        }
    }

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        loadingPanel.SetActive(false);

        fightText.SetActive(false);
    }

    private void Update()
    {
        if (storyElements.transform.localPosition.x > finishPosition)
        {
            // A raw axis value of 0 uses normalSpeed, 1 uses fastSpeed and -1 uses slowSpeed; any
            // other value leaves the scroll still for that frame.
            if (Input.GetAxisRaw("Horizontal") == 0)
            {
                storyElements.transform.Translate(normalSpeed, 0, 0);
            }
            else if (Input.GetAxisRaw("Horizontal") == 1)
            {
                storyElements.transform.Translate(fastSpeed, 0, 0);
            }
            else if (Input.GetAxisRaw("Horizontal") == -1)
            {
                storyElements.transform.Translate(slowSpeed, 0, 0);
            }
        }

        if (storyElements.transform.localPosition.x <= finishPosition && !callGotoFirstStageStarted)
        {
            callGotoFirstStageStarted = true;
            StartCoroutine("CallGotoFirstStage");
        }

        // Mantain the selected GameObject, if it is no longer selected.
        var system = EventSystem.current;
        // Restores the EventSystem's first selected object whenever selection is lost, for example
        // after a mouse click on empty space, so keyboard or pad input still has a target.
        if (system.currentSelectedGameObject == null)
        {
            system.SetSelectedGameObject(system.firstSelectedGameObject);
        }
    }

    public void GoToFirstStage()
    {
        if (!firstStageCalled)
        {
            firstStageCalled = true;
            loadingPanel.SetActive(true);

            SceneManager.LoadScene(StageSelect.firstArcadeRandomStageName);
        }
    }

    IEnumerator CallGotoFirstStage()
    {
        yield return new WaitForSeconds(2f);

        fightText.SetActive(true);

        yield return new WaitForSeconds(3f);

        GoToFirstStage();
    }
}
