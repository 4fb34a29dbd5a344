/*
 * Each frame, this component reads the Animator's current state on layer 0 and switches on exactly
 * one of three body boxes. The crouch box is active during CrouchBlock, the low box during a fixed
 * list of hit, wake-up and dash states, and the stand box in every other state. The Animator is
 * cached in Start from the same GameObject, so Update relies on Start having run and an Animator
 * being attached. The class also holds a large set of public per-attack values that Unity
 * serializes and shows in the Inspector. Each attack has one timing float followed by one or more
 * box and duration pairs.
 */
using UnityEngine;

public class HitBoxManager : MonoBehaviour
{
    /// <summary>
    /// Cached in Start with GetComponent on this GameObject. If no Animator is attached it stays
    /// null, and the first PlayerBoxesManager call then throws.
    /// </summary>
    private Animator playerAnimator;
    /// <summary>
    /// PlayerBoxesManager writes all three boxes every frame, so every one must be assigned in the
    /// Inspector or SetActive throws on a null reference.
    /// </summary>
    public GameObject standBox, crouchBox, lowBox;

    /// <summary>
    /// Every attack group follows this layout: a move-level Time float, then a Box GameObject with
    /// its own BoxTime float. Nothing in this class reads these values; they only carry Inspector
    /// data.
    /// </summary>
    public float lightPunchTime;
    public GameObject lightPunchBox;
    public float lightPunchBoxTime;

    public float lightKickTime;
    public GameObject lightKickBox;
    public float lightKickBoxTime;

    public float crouchLightPunchTime;
    public GameObject crouchLightPunchBox;
    public float crouchLightPunchBoxTime;

    public float crouchLightKickTime;
    public GameObject crouchLightKickBox;
    public float crouchLightKickBoxTime;

    public float crouchPunchTime;
    public GameObject crouchPunchBox;
    public float crouchPunchBoxTime;

    public float crouchKickTime;
    public GameObject crouchKickBox;
    public float crouchKickBoxTime;

    public float punch1Time;
    public GameObject punch1Box;
    public float punch1BoxTime;

    public float punch2Time;
    public GameObject punch2Box;
    public float punch2BoxTime;
    /// <summary>
    /// punch2 is the one basic attack with a second box and duration pair, suffixed 2.
    /// </summary>
    public GameObject punch2Box2;
    public float punch2BoxTime2;

    public float punch3Time;
    public GameObject punch3Box;
    public float punch3BoxTime;

    public float punch4Time;
    public GameObject punch4Box;
    public float punch4BoxTime;

    public float kick1Time;
    public GameObject kick1Box;
    public float kick1BoxTime;

    public float kick2Time;
    public GameObject kick2Box;
    public float kick2BoxTime;

    /// <summary>
    /// Special moves 1 to 12 each carry five box and duration pairs. The first pair has no suffix
    /// and the rest are numbered 2 to 5, so a move's third box is specialMoveNBox3 with
    /// specialMoveNBoxTime3.
    /// </summary>
    public float specialMove1Time;
    public GameObject specialMove1Box;
    public float specialMove1BoxTime;
    public GameObject specialMove1Box2;
    public float specialMove1BoxTime2;
    public GameObject specialMove1Box3;
    public float specialMove1BoxTime3;
    public GameObject specialMove1Box4;
    public float specialMove1BoxTime4;
    public GameObject specialMove1Box5;
    public float specialMove1BoxTime5;

    public float specialMove2Time;
    public GameObject specialMove2Box;
    public float specialMove2BoxTime;
    public GameObject specialMove2Box2;
    public float specialMove2BoxTime2;
    public GameObject specialMove2Box3;
    public float specialMove2BoxTime3;
    public GameObject specialMove2Box4;
    public float specialMove2BoxTime4;
    public GameObject specialMove2Box5;
    public float specialMove2BoxTime5;

    public float specialMove3Time;
    public GameObject specialMove3Box;
    public float specialMove3BoxTime;
    public GameObject specialMove3Box2;
    public float specialMove3BoxTime2;
    public GameObject specialMove3Box3;
    public float specialMove3BoxTime3;
    public GameObject specialMove3Box4;
    public float specialMove3BoxTime4;
    public GameObject specialMove3Box5;
    public float specialMove3BoxTime5;

    public float specialMove4Time;
    public GameObject specialMove4Box;
    public float specialMove4BoxTime;
    public GameObject specialMove4Box2;
    public float specialMove4BoxTime2;
    public GameObject specialMove4Box3;
    public float specialMove4BoxTime3;
    public GameObject specialMove4Box4;
    public float specialMove4BoxTime4;
    public GameObject specialMove4Box5;
    public float specialMove4BoxTime5;

    public float specialMove5Time;
    public GameObject specialMove5Box;
    public float specialMove5BoxTime;
    public GameObject specialMove5Box2;
    public float specialMove5BoxTime2;
    public GameObject specialMove5Box3;
    public float specialMove5BoxTime3;
    public GameObject specialMove5Box4;
    public float specialMove5BoxTime4;
    public GameObject specialMove5Box5;
    public float specialMove5BoxTime5;

    public float specialMove6Time;
    public GameObject specialMove6Box;
    public float specialMove6BoxTime;
    public GameObject specialMove6Box2;
    public float specialMove6BoxTime2;
    public GameObject specialMove6Box3;
    public float specialMove6BoxTime3;
    public GameObject specialMove6Box4;
    public float specialMove6BoxTime4;
    public GameObject specialMove6Box5;
    public float specialMove6BoxTime5;

    public float specialMove7Time;
    public GameObject specialMove7Box;
    public float specialMove7BoxTime;
    public GameObject specialMove7Box2;
    public float specialMove7BoxTime2;
    public GameObject specialMove7Box3;
    public float specialMove7BoxTime3;
    public GameObject specialMove7Box4;
    public float specialMove7BoxTime4;
    public GameObject specialMove7Box5;
    public float specialMove7BoxTime5;

    public float specialMove8Time;
    public GameObject specialMove8Box;
    public float specialMove8BoxTime;
    public GameObject specialMove8Box2;
    public float specialMove8BoxTime2;
    public GameObject specialMove8Box3;
    public float specialMove8BoxTime3;
    public GameObject specialMove8Box4;
    public float specialMove8BoxTime4;
    public GameObject specialMove8Box5;
    public float specialMove8BoxTime5;

    public float specialMove9Time;
    public GameObject specialMove9Box;
    public float specialMove9BoxTime;
    public GameObject specialMove9Box2;
    public float specialMove9BoxTime2;
    public GameObject specialMove9Box3;
    public float specialMove9BoxTime3;
    public GameObject specialMove9Box4;
    public float specialMove9BoxTime4;
    public GameObject specialMove9Box5;
    public float specialMove9BoxTime5;

    public float specialMove10Time;
    public GameObject specialMove10Box;
    public float specialMove10BoxTime;
    public GameObject specialMove10Box2;
    public float specialMove10BoxTime2;
    public GameObject specialMove10Box3;
    public float specialMove10BoxTime3;
    public GameObject specialMove10Box4;
    public float specialMove10BoxTime4;
    public GameObject specialMove10Box5;
    public float specialMove10BoxTime5;

    public float specialMove11Time;
    public GameObject specialMove11Box;
    public float specialMove11BoxTime;
    public GameObject specialMove11Box2;
    public float specialMove11BoxTime2;
    public GameObject specialMove11Box3;
    public float specialMove11BoxTime3;
    public GameObject specialMove11Box4;
    public float specialMove11BoxTime4;
    public GameObject specialMove11Box5;
    public float specialMove11BoxTime5;

    public float specialMove12Time;
    public GameObject specialMove12Box;
    public float specialMove12BoxTime;
    public GameObject specialMove12Box2;
    public float specialMove12BoxTime2;
    public GameObject specialMove12Box3;
    public float specialMove12BoxTime3;
    public GameObject specialMove12Box4;
    public float specialMove12BoxTime4;
    public GameObject specialMove12Box5;
    public float specialMove12BoxTime5;

    /// <summary>
    /// finishUp and finishDown use the same five-pair layout as the special moves.
    /// </summary>
    public float finishUpTime;
    public GameObject finishUpBox;
    public float finishUpBoxTime;
    public GameObject finishUpBox2;
    public float finishUpBoxTime2;
    public GameObject finishUpBox3;
    public float finishUpBoxTime3;
    public GameObject finishUpBox4;
    public float finishUpBoxTime4;
    public GameObject finishUpBox5;
    public float finishUpBoxTime5;

    public float finishDownTime;
    public GameObject finishDownBox;
    public float finishDownBoxTime;
    public GameObject finishDownBox2;
    public float finishDownBoxTime2;
    public GameObject finishDownBox3;
    public float finishDownBoxTime3;
    public GameObject finishDownBox4;
    public float finishDownBoxTime4;
    public GameObject finishDownBox5;
    public float finishDownBoxTime5;

    public float flyingKickTime;
    public GameObject flyingKickBox;
    public float flyingKickBoxTime;

    public float flyingPunchTime;
    public GameObject flyingPunchBox;
    public float flyingPunchBoxTime;

    public float superTime;
    public GameObject superBox;
    public float superBoxTime;

    /// <summary>
    /// superAttack is the only super-related group with five box pairs. superTime, superConfirmTime
    /// and the two throw groups each hold a single pair.
    /// </summary>
    public float superAttackTime;
    public GameObject superAttackBox;
    public float superAttackBoxTime;
    public GameObject superAttackBox2;
    public float superAttackBoxTime2;
    public GameObject superAttackBox3;
    public float superAttackBoxTime3;
    public GameObject superAttackBox4;
    public float superAttackBoxTime4;
    public GameObject superAttackBox5;
    public float superAttackBoxTime5;

    public float superConfirmTime;
    public GameObject superConfirmBox;
    public float superConfirmBoxTime;

    public float throwTime;
    public GameObject throwBox;
    public float throwBoxTime;

    public float throwConfirmTime;
    public GameObject throwConfirmBox;
    public float throwConfirmBoxTime;

    // Start is called before the first frame update
    void Start()
    {
        // Start runs before the first Update, so the reference is set before PlayerBoxesManager
        // first reads it.
        playerAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        //Boxes detection for player boxes enableds
        PlayerBoxesManager();
    }

    //Boxes detection for player boxes enableds
    void PlayerBoxesManager()
    {
        // Only base layer 0 is inspected. IsName compares against the current state's name. While
        // a transition is in progress, GetCurrentAnimatorStateInfo still reports the source state,
        // so the box switches once the new state becomes current.
        if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("CrouchBlock")) //Block Crouch, crouch body box enable
        {
            // Each branch sets all three boxes explicitly. Whatever box an earlier frame left
            // active is turned off, and exactly one stays on.
            standBox.SetActive(false);
            crouchBox.SetActive(true);
            lowBox.SetActive(false);
        }
        else
        {
            // Matching any one of these ten state names selects the low box. For example, in
            // DashLeft the stand box is turned off, the crouch box off and the low box on. A new
            // state that needs the low box must be added to this list. Each test calls
            // GetCurrentAnimatorStateInfo(0) again for the same frame.
            if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("WallBounce")
                || playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("LowHit4")
                || playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeavyHit2")
                || playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("SuperConfirmHit")
                || playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("WakeUp1")
                || playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("WakeUp2")
                || playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("WakeUp3")
                || playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("DashRight")
                || playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("DashLeft")
                || playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("ComboBreakHit")) //Extrem hits let player air, low body box enable
            {
                // Same full write of all three boxes as the crouch branch, with only lowBox left
                // active.
                standBox.SetActive(false);
                crouchBox.SetActive(false);
                lowBox.SetActive(true);
            }
            else //Else, stand body box enable
            {
                // The fallback covers every state not named above, including idle, attacks and any
                // state added to the Animator later, so the stand box is the default.
                standBox.SetActive(true);
                crouchBox.SetActive(false);
                lowBox.SetActive(false);
            }
        }
    }
}
