/*
 * Drives the tutorial inside training mode, where player 2 is a mannequin. The static
 * currentAttackID selects an instruction in NextInstruction, which sets the on-screen text and
 * counter and, for some steps, schedules the mannequin to block. When the attempted move lands,
 * CallTuturialSuccess runs Successes. That advances the ID, restarts the round through
 * RoundManager and shows the next instruction, or, after the last one, freezes time behind the
 * finished panel. NextTuturial, PrevTuturial and StartOverTheTuturial move through the list by
 * hand with the same round restart. Update copies the block flags to the mannequin's Animator and
 * enables the skip buttons only while RoundManager.jumpTuturial is set.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TuturialMode : MonoBehaviour
{
    private Animator maniquinAnimator;

    private AudioSource audioSource;
    public AudioClip successesSound;

    public GameObject successesBanner;
    private GameObject superBar;
    public GameObject TuturialFinishedPanel;

    public GameObject inputKeys;
    public GameObject instructionTextBackground;
    private GameObject playerHealth;
    private GameObject playerRedHealth;
    private RoundManager roundManager;

    public TextMeshProUGUI currentInstructionText;
    public TextMeshProUGUI currentInstructionNumberText;

    /// <summary>
    /// Public static, so it is shared and readable without a reference. Awake resets it to 1 each
    /// time the scene loads, and valid steps run from 1 to maxInstructions.
    /// </summary>
    public static int currentAttackID;
    /// <summary>
    /// Number of the last instruction. NextInstruction has texts for IDs 1 to 30; any other ID
    /// leaves the previous text in place, though the counter still updates.
    /// </summary>
    public int maxInstructions;

    private MenuPause menuPause;

    public static bool setCurrentAttackID = true;

    /// <summary>
    /// Set true only on the super step (29). It is cleared in Awake, on step 30 and by
    /// PrevTuturial.
    /// </summary>
    public static bool practiceSuper = false;

    /// <summary>
    /// Pending block states for the mannequin. They are raised 2 seconds after certain instructions
    /// and pushed to its Animator each frame by Update.
    /// </summary>
    private bool maniquinBlock;
    private bool maniquinCrouchBlock;

    public Button nextTuturialButton;
    public Button prevTuturialButton;

    private void Awake()
    {
        currentAttackID = 1;
        practiceSuper = false;
        audioSource = GetComponent<AudioSource>();
        roundManager = FindObjectOfType<RoundManager>();
        menuPause = FindObjectOfType<MenuPause>();

        superBar = GameObject.FindGameObjectWithTag("P1SuperBar");
        playerHealth = GameObject.FindGameObjectWithTag("P1Health");
        playerRedHealth = GameObject.FindGameObjectWithTag("P1RedHealth");

        successesBanner.SetActive(false);
        TuturialFinishedPanel.SetActive(false);

        // The instruction text appears only in tutorial training, while the input key display
        // appears in any training session.
        if (Menu.training && Menu.tuturial)
        {
            currentInstructionNumberText.gameObject.SetActive(true);
            currentInstructionText.gameObject.SetActive(true);
            instructionTextBackground.gameObject.SetActive(true);
        }
        else
        {
            currentInstructionNumberText.gameObject.SetActive(false);
            currentInstructionText.gameObject.SetActive(false);
            instructionTextBackground.gameObject.SetActive(false);
        }

        if (Menu.training)
        {
            inputKeys.gameObject.SetActive(true);
        }
        else
        {
            inputKeys.gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        if (Menu.training && Menu.tuturial)
        {
            // Start runs after the scene's Awake calls, so the mannequin tagged Player2 during
            // Awake can be found here.
            maniquinAnimator = GameObject.FindGameObjectWithTag("Player2").GetComponent<Animator>();

            NextInstruction();
        }
    }

    private void Update()
    {
        // Animator bools are written only while RoundManager.playersMove is true, so the mannequin
        // holds its last block state between rounds.
        if (Menu.training && Menu.tuturial && RoundManager.playersMove)
        {
            if (maniquinBlock)
            {
                maniquinAnimator.SetBool("Block", true);
            }
            else
            {
                maniquinAnimator.SetBool("Block", false);
            }

            if (maniquinCrouchBlock)
            {
                maniquinAnimator.SetBool("CrouchBlock", true);
            }
            else
            {
                maniquinAnimator.SetBool("CrouchBlock", false);
            }
        }

        if (Menu.tuturial)
        {
            // NextInstruction clears jumpTuturial, so the skip buttons stay disabled until
            // RoundManager sets it again.
            if (RoundManager.jumpTuturial)
            {
                nextTuturialButton.interactable = true;
                prevTuturialButton.interactable = true;
            }
            else
            {
                nextTuturialButton.interactable = false;
                prevTuturialButton.interactable = false;
            }
        }
    }

    IEnumerator Successes()
    {
        // The ID moves on at once, while the banner and the delay follow over the coroutine's
        // frames.
        currentAttackID++;
        successesBanner.SetActive(true);
        roundManager.fightBanner.gameObject.SetActive(false);
        maniquinBlock = false;
        maniquinCrouchBlock = false;
        // The block coroutines were started by string name, so they can be stopped with the same
        // string. This keeps a pending 2-second timer from raising a block flag on the next
        // instruction.
        StopCoroutine("SetManiquinBlockTrue");
        StopCoroutine("SetManiquinCrouchBlockTrue");

        // The sound also plays for the last move. With maxInstructions at 30, finishing step 30
        // makes the ID 31, which passes this check but not the one below.
        if (currentAttackID <= maxInstructions + 1)
        {
            audioSource.PlayOneShot(successesSound);
        }

        yield return new WaitForSeconds(1f);

        successesBanner.SetActive(false);

        if (currentAttackID <= maxInstructions)
        {
            roundManager.CallBeginRound();
            NextInstruction();
        }
        else
        {
            // After the last step, a further 3 seconds pass before the finished panel appears and
            // time is frozen.
            yield return new WaitForSeconds(3f);

            TuturialFinishedPanel.SetActive(true);
            RoundManager.playersMove = false;
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Skips ahead with no success banner or sound. Within range it restarts the round, holds
    /// player movement, closes the pause panel, resumes time and stops the stage music.
    /// </summary>
    public void NextTuturial()
    {
        currentAttackID++;
        roundManager.fightBanner.gameObject.SetActive(false);
        maniquinBlock = false;
        maniquinCrouchBlock = false;
        StopCoroutine("SetManiquinBlockTrue");
        StopCoroutine("SetManiquinCrouchBlockTrue");

        if (currentAttackID <= maxInstructions)
        {
            roundManager.CallBeginRound();
            NextInstruction();

            RoundManager.playersMove = false;

            menuPause.tuturialModeMenuPausePanel.SetActive(false);
            Time.timeScale = 1f;

            GameObject.FindGameObjectWithTag("StageMusic").GetComponent<AudioSource>().Stop();
        }
        else
        {
            TuturialFinishedPanel.SetActive(true);
            RoundManager.playersMove = false;
            Time.timeScale = 0;
        }
    }

    public void CallNextTuturial()
    {
        // Skipping stops at the last instruction, so this button never reaches the finished panel;
        // for example, at 30 of 30 nothing happens.
        if (currentAttackID < maxInstructions)
        {
            NextTuturial();
        }
    }

    public void PrevTuturial()
    {
        // The ID is clamped to 0..maxInstructions. From step 1 it becomes 0 and nothing reloads,
        // and a following NextTuturial returns it to 1.
        currentAttackID--;
        currentAttackID = Mathf.Clamp(currentAttackID, 0, maxInstructions);
        roundManager.fightBanner.gameObject.SetActive(false);
        maniquinBlock = false;
        maniquinCrouchBlock = false;
        practiceSuper = false;
        StopCoroutine("SetManiquinBlockTrue");
        StopCoroutine("SetManiquinCrouchBlockTrue");

        if (currentAttackID > 0)
        {
            roundManager.CallBeginRound();
            NextInstruction();

            RoundManager.playersMove = false;

            menuPause.tuturialModeMenuPausePanel.SetActive(false);
            Time.timeScale = 1f;

            GameObject.FindGameObjectWithTag("StageMusic").GetComponent<AudioSource>().Stop();
        }
    }

    public void CallTuturialSuccess()
    {
        StartCoroutine("Successes");
    }

    private void NextInstruction()
    {
        RoundManager.jumpTuturial = false;
        // Each case writes back the same ID and sets the prompt. Steps 4, 6 and 30 schedule a
        // standing block, and steps 18 and 21 schedule a crouching block.
        switch (currentAttackID)
        {
            case 1:
                currentAttackID = 1;
                currentInstructionText.text = "Press LP -- Light Punch --";
                break;
            case 2:
                currentAttackID = 2;
                currentInstructionText.text = "Press LK -- Light Kick --"; 
                break;
            case 3:
                currentAttackID = 3;
                currentInstructionText.text = "Hold ↓ + LP -- Crouch Light Punch --";
                break;
            case 4:
                currentAttackID = 4;
                currentInstructionText.text = "Hold ↓ + LK -- Crouch Light Kick --";
                StartCoroutine("SetManiquinBlockTrue");
                break;
            case 5:
                currentAttackID = 5;
                currentInstructionText.text = "Hold ↓ + HP -- Crouch Punch --";
                break;
            case 6:
                currentAttackID = 6;
                currentInstructionText.text = "Hold ↓ + HK -- Crouch Kick --";
                StartCoroutine("SetManiquinBlockTrue");
                break;
            case 7:
                currentAttackID = 7;
                currentInstructionText.text = "Press HP -- Punch Attack 1 --";
                break;
            case 8:
                currentAttackID = 8;
                currentInstructionText.text = "Press HP (2x) -- Punch Attack 2 --";
                break;
            case 9:
                currentAttackID = 9;
                currentInstructionText.text = "Press HP (3x) -- Punch Attack 3 --";
                break;
            case 10:
                currentAttackID = 10;
                currentInstructionText.text = "Press HP (4x) -- Punch Attack 4 --";
                break;
            case 11:
                currentAttackID = 11;
                currentInstructionText.text = "Press HK -- Kick Attack 1 --";
                break;
            case 12:
                currentAttackID = 12;
                currentInstructionText.text = "Press HK (2x) -- Kick Attack 2 --";
                break;
            case 13:
                currentAttackID = 13;
                currentInstructionText.text = "Hold -> + LP -- Special Move 1 --";
                break;
            case 14:
                currentAttackID = 14;
                currentInstructionText.text = "Hold ↑ + LP -- Special Move 2 --";
                break;
            case 15:
                currentAttackID = 15;
                currentInstructionText.text = "Hold <- + LP -- Special Move 3 --";
                break;
            case 16:
                currentAttackID = 16;
                currentInstructionText.text = "Hold -> + HP -- Special Move 4 --";
                break;
            case 17:
                currentAttackID = 17;
                currentInstructionText.text = "Hold ↑ + HP -- Special Move 5 --";
                break;
            case 18:
                currentAttackID = 18;
                currentInstructionText.text = "Hold <- + HP -- Special Move 6 --";
                StartCoroutine("SetManiquinCrouchBlockTrue");
                break;
            case 19:
                currentAttackID = 19;
                currentInstructionText.text = "Hold -> + LK -- Special Move 7 --";
                break;
            case 20:
                currentAttackID = 20;
                currentInstructionText.text = "Hold ↑ + LK -- Special Move 8 --";
                break;
            case 21:
                currentAttackID = 21;
                currentInstructionText.text = "Hold <- + LK -- Special Move 9 --";
                StartCoroutine("SetManiquinCrouchBlockTrue");
                break;
            case 22:
                currentAttackID = 22;
                currentInstructionText.text = "Hold -> + HK -- Special Move 10 --";
                break;
            case 23:
                currentAttackID = 23;
                currentInstructionText.text = "Hold ↑ + HK -- Special Move 11 --";
                break;
            case 24:
                currentAttackID = 24;
                currentInstructionText.text = "Hold <- + HK -- Special Move 12 --";
                break;
            case 25:
                currentAttackID = 25;
                currentInstructionText.text = "Press HP (3x) + ↑ + HP -- Finish Up --";
                break;
            case 26:
                currentAttackID = 26;
                currentInstructionText.text = "Press HP (3x) + -> + HP -- Finish Down --";
                break;
            case 27:
                currentAttackID = 27;
                currentInstructionText.text = "Press -> (2x) + HK (While Running) -- Flying Kick --";
                break;
            case 28:
                currentAttackID = 28;
                currentInstructionText.text = "Press -> (2x) + HP (While Running) -- Flying Punch --";
                break;
            case 29:
                currentAttackID = 29;
                practiceSuper = true;
                currentInstructionText.text = "Press Super Button (if Your Health is Red our Your Super Bar is Full) -- Super --";
                // Super bar full
                superBar.transform.localScale = new Vector3(1, superBar.transform.localScale.y, superBar.transform.localScale.z);
                // Player 1's health and red-health bars are scaled to a quarter width alongside
                // the full super bar; this changes only the bars' transforms.
                playerHealth.transform.localScale = new Vector3(0.25f, playerHealth.transform.localScale.y, playerHealth.transform.localScale.z);
                playerRedHealth.transform.localScale = new Vector3(0.25f, playerRedHealth.transform.localScale.y, playerRedHealth.transform.localScale.z);
                break;
            case 30:
                currentAttackID = 30;
                practiceSuper = false;
                currentInstructionText.text = "Press Throw Button -- Throw --";
                StartCoroutine("SetManiquinBlockTrue");
                break;
        }
        // The counter shows the current step against maxInstructions, for example "Tuturial:
        // 4/30".
        currentInstructionNumberText.text = "Tuturial: " + currentAttackID.ToString() + "/" + maxInstructions.ToString();
    }

    /// <summary>
    /// Restarts from step 1 and sets the time scale back to 1 after Successes or NextTuturial froze
    /// it at 0.
    /// </summary>
    public void StartOverTheTuturial()
    {
        currentAttackID = 1;

        roundManager.CallBeginRound();
        NextInstruction();

        TuturialFinishedPanel.SetActive(false);

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Waits 2 seconds of scaled time, so paused time does not count, then raises the flag.
    /// Successes, NextTuturial and PrevTuturial stop it by name if the step changes first.
    /// </summary>
    IEnumerator SetManiquinBlockTrue()
    {
        yield return new WaitForSeconds(2f);
        maniquinBlock = true;
    }

    IEnumerator SetManiquinCrouchBlockTrue()
    {
        yield return new WaitForSeconds(2f);
        maniquinCrouchBlock = true;
    }
}
