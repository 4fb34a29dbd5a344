/*
 * Places a camera for a two-player scene according to each player's Animator state. Update finds
 * the objects tagged Player1 and Player2 and runs SetConfigurations once both exist. It then
 * routes to the follow, intro or victory method. Static RoundManager flags pick alternate shots or
 * force the start position, and PlayerCharacteristics on each player supplies the target
 * transforms. Player spacing also sets how far back a tracking point under CenterPosition sits,
 * and the follow mode copies that point.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Set once both players are found; stops SetConfigurations from running again and gates the
    /// per-frame camera work.
    /// </summary>
    private bool playersActivated;
    public GameObject leftPoint;
    private CenterPosition centerPosition;
    private Transform player1Transform;
    private Transform player2Transform;
    /// <summary>
    /// Player separation, scaled, negated and clamped, then written to the local x of the tracking
    /// point.
    /// </summary>
    private float xDistance;

    /// <summary>
    /// Both bounds are negated before clamping, so they are given as positive magnitudes.
    /// </summary>
    public float minDistance;
    public float maxDistance;

    public float offset;
    public float lerpTime;

    private GameObject player1;
    private GameObject player2;

    private Animator player1Animator;
    private Animator player2Animator;

    private Transform cameraStartPosition;


    /// <summary>
    /// Configures the camera on the first frame if both players already exist; otherwise Update
    /// keeps trying.
    /// </summary>
    void Start(){ 
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");
        cameraStartPosition = GameObject.FindGameObjectWithTag("CameraStartPosition").transform;

        if (player1 != null && player2 != null && !playersActivated)
        {
            playersActivated = true;
            SetConfigurations();
        }

    }

    void Update()
    {
        // Players are looked up by tag every frame, so late-spawned players are picked up and the
        // block below is skipped while either is missing.
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        if (player1 != null && player2 != null && !playersActivated)
        {
            playersActivated = true;
            SetConfigurations();
        }

        if (playersActivated && player1 != null && player2 != null)
        {
            // Normal follow runs only when neither player is in Intro or Victory. Intro is checked
            // first, so if one player is in Intro and the other is in Victory, the intro shot
            // wins.
            if (!player1Animator.GetCurrentAnimatorStateInfo(0).IsName("Intro") &&
                !player2Animator.GetCurrentAnimatorStateInfo(0).IsName("Intro") &&
                !player1Animator.GetCurrentAnimatorStateInfo(0).IsName("Victory") &&
                !player2Animator.GetCurrentAnimatorStateInfo(0).IsName("Victory"))
            {
                FallowCameraPosition();
            }
            else if (player1Animator.GetCurrentAnimatorStateInfo(0).IsName("Intro") ||
                     player2Animator.GetCurrentAnimatorStateInfo(0).IsName("Intro"))
            {
                FallowCameraIntroPosition();
            }
            else if (player1Animator.GetCurrentAnimatorStateInfo(0).IsName("Victory") ||
                     player2Animator.GetCurrentAnimatorStateInfo(0).IsName("Victory"))
            {
                FallowCameraVictoryPosition();
            }


            // Example: players 4 apart with offset 1.5 give 6, negated to -6. With minDistance 3
            // and maxDistance 10, the clamp to [-10, -3] keeps -6. Players 1 apart give -1.5,
            // which is pushed back to -3.
            xDistance = Vector3.Distance(player1Transform.position, player2Transform.position) * offset;
            xDistance *= -1;

            xDistance = Mathf.Clamp(xDistance, maxDistance * -1, minDistance * -1);



            // Only x changes. FallowCameraPosition already ran this frame, so it copied the
            // point's position from the previous frame's spacing.
            centerPosition.cameraPosition.localPosition = new Vector3(xDistance, centerPosition.cameraPosition.localPosition.y, centerPosition.cameraPosition.localPosition.z);

        }

    }

    /// <summary>
    /// Caches CenterPosition and both players' transforms and Animators. Update's state checks
    /// depend on these, so this must run before any camera method.
    /// </summary>
    void SetConfigurations()
    {
        playersActivated = true;
        centerPosition = FindObjectOfType<CenterPosition>();
        player1Transform = GameObject.FindGameObjectWithTag("Player1").transform;
        player2Transform = GameObject.FindGameObjectWithTag("Player2").transform;
        player1Animator = GameObject.FindGameObjectWithTag("Player1").GetComponent<Animator>();
        player2Animator = GameObject.FindGameObjectWithTag("Player2").GetComponent<Animator>();


    }

    /// <summary>
    /// Uses the tracking point when following is enabled, the start position is not forced, and
    /// nobody is in ThrowConfirm, SuperConfirm or SuperAttack. Otherwise it tries player 1's super
    /// shots, then player 2's, then holding still for a throw, then the start position. If
    /// following is off and no other case matches, the camera is not moved.
    /// </summary>
    void FallowCameraPosition()
    {
        if (RoundManager.cameraFallowPosition && !RoundManager.forceCameratoBeInStartPosition &&
                 !player1Animator.GetCurrentAnimatorStateInfo(0).IsName("ThrowConfirm") &&
                 !player2Animator.GetCurrentAnimatorStateInfo(0).IsName("ThrowConfirm") &&
                 !player1Animator.GetCurrentAnimatorStateInfo(0).IsName("SuperConfirm") &&
                 !player2Animator.GetCurrentAnimatorStateInfo(0).IsName("SuperConfirm") &&
                 !player1Animator.GetCurrentAnimatorStateInfo(0).IsName("SuperAttack") &&
                 !player2Animator.GetCurrentAnimatorStateInfo(0).IsName("SuperAttack"))
        {
            transform.position = centerPosition.cameraPosition.position;
        }
        else if (player1Animator.GetCurrentAnimatorStateInfo(0).IsName("SuperConfirm"))
        {
            transform.position = player1.GetComponent<PlayerCharacteristics>().cameraSuperPosition.position;
      
        }
        else if (player1Animator.GetCurrentAnimatorStateInfo(0).IsName("SuperAttack"))
        {
            transform.position = player1.GetComponent<PlayerCharacteristics>().cameraSuperAttackPosition.position;
  
        }
        else if (player2Animator.GetCurrentAnimatorStateInfo(0).IsName("SuperConfirm"))
        {
            transform.position = player2.GetComponent<PlayerCharacteristics>().cameraSuperPosition.position;
 
        }
        else if (player2Animator.GetCurrentAnimatorStateInfo(0).IsName("SuperAttack"))
        {
            transform.position = player2.GetComponent<PlayerCharacteristics>().cameraSuperAttackPosition.position;
        
        }
        else if (player1Animator.GetCurrentAnimatorStateInfo(0).IsName("ThrowConfirm") ||
                 player2Animator.GetCurrentAnimatorStateInfo(0).IsName("ThrowConfirm"))
        {
            // Keeps the camera in place during the throw.
            transform.position = this.transform.position;
        }
        else if (RoundManager.forceCameratoBeInStartPosition)
        {
            transform.position = cameraStartPosition.position;
        }


        // Runs after every branch, so even the super shots end up aimed at the CenterPosition
        // object.
        transform.LookAt(centerPosition.transform.position);
    }

    /// <summary>
    /// Player 1's intro takes precedence over player 2's.
    /// </summary>
    void FallowCameraIntroPosition()
    {
        if (player1Animator.GetCurrentAnimatorStateInfo(0).IsName("Intro"))
        {
            // The RoundManager flag chooses between the player's two intro camera transforms.
            if(RoundManager.p1CameraFirstIntroPosition)
            {
                transform.position = player1.GetComponent<PlayerCharacteristics>().cameraIntroPosition1.position;
            }
            else if (!RoundManager.p1CameraFirstIntroPosition)
            {
                transform.position = player1.GetComponent<PlayerCharacteristics>().cameraIntroPosition2.position;
            }
            // Aims one unit above the player's pivot.
            transform.LookAt(new Vector3(player1.transform.position.x, 
                player1.transform.position.y + 1f, player1.transform.position.z));
        }
        else if (player2Animator.GetCurrentAnimatorStateInfo(0).IsName("Intro"))
        {
            if (RoundManager.p2CameraFirstIntroPosition)
            {
                transform.position = player2.GetComponent<PlayerCharacteristics>().cameraIntroPosition1.position;
            }
            else if (!RoundManager.p2CameraFirstIntroPosition)
            {
                transform.position = player2.GetComponent<PlayerCharacteristics>().cameraIntroPosition2.position;
            }
            transform.LookAt(new Vector3(player2.transform.position.x,
                player2.transform.position.y + 1f, player2.transform.position.z));
        }
    }

    /// <summary>
    /// Mirrors the intro logic for Victory, using the victory transforms and flags, again favoring
    /// player 1.
    /// </summary>
    void FallowCameraVictoryPosition()
    {
        if (player1Animator.GetCurrentAnimatorStateInfo(0).IsName("Victory"))
        {
            if (RoundManager.p1CameraFirstVictoryPosition)
            {
                transform.position = player1.GetComponent<PlayerCharacteristics>().cameraVictoryPosition1.position;
            }
            else if (!RoundManager.p1CameraFirstVictoryPosition)
            {
                transform.position = player1.GetComponent<PlayerCharacteristics>().cameraVictoryPosition2.position;
            }
            transform.LookAt(new Vector3(player1.transform.position.x,
                player1.transform.position.y + 1f, player1.transform.position.z));
        }
        else if (player2Animator.GetCurrentAnimatorStateInfo(0).IsName("Victory"))
        {
            if (RoundManager.p2CameraFirstVictoryPosition)
            {
                transform.position = player2.GetComponent<PlayerCharacteristics>().cameraVictoryPosition1.position;
            }
            else if (!RoundManager.p2CameraFirstVictoryPosition)
            {
                transform.position = player2.GetComponent<PlayerCharacteristics>().cameraVictoryPosition2.position;
            }
            transform.LookAt(new Vector3(player2.transform.position.x,
                player2.transform.position.y + 1f, player2.transform.position.z));
        }
    }
}
