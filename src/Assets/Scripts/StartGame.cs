/*
 * Runs the title screen: Awake restores the saved master volume, Update pulses the prompt and
 * waits for a key, and Begin plays the confirm sound with the loader showing before loading the
 * Menu scene. The startGame flag keeps later key presses from starting Begin again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
{
    public GameObject pressAnyKeyText;
    public GameObject radiusLoading;
    public AudioClip confirmSound;

    AudioSource audioSource;
    bool startGame;
    float pressAnyKeyScale;


    void Awake()
    {
        if (PlayerPrefs.HasKey("masterVolume")) {
            AudioListener.volume = PlayerPrefs.GetFloat("masterVolume");
        } else {
            AudioListener.volume = 1;
            PlayerPrefs.SetFloat("masterVolume", 1);
            PlayerPrefs.Save();
        }

    }
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        radiusLoading.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (pressAnyKeyText.activeInHierarchy) {
            // PingPong climbs from 0 to 1.3 and back, and the clamp holds the scale at 1 for the
            // low part, so at Time.time 0.5 the scale is 1 and at 1.2 it is 1.2.
            pressAnyKeyScale = Mathf.PingPong(Time.time * 1f, 1.3f);
            pressAnyKeyScale = Mathf.Clamp(pressAnyKeyScale, 1f, 1.3f);
            pressAnyKeyText.transform.localScale = new Vector3(pressAnyKeyScale, pressAnyKeyScale, pressAnyKeyScale);
        }


        if (!startGame && Input.anyKeyDown) {
            StartCoroutine(Begin());
        }
    }

    IEnumerator Begin() {
        // Set before the yield so a key press on the next frame doesn't start a second Begin.
        startGame = true;
        audioSource.PlayOneShot(confirmSound);
        pressAnyKeyText.SetActive(false);
        radiusLoading.SetActive(true);
        // the scene swap would cut the confirm sound off: the loader spins while it plays
        yield return new WaitForSeconds(confirmSound.length);
        SceneManager.LoadScene("Menu");
    }
   
}
