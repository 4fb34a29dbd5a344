/*
 * Drives one fighter in a two-player fighting match, for local play, AI or training opponents, and
 * networked play through Photon. Each frame Update looks up both tagged fighters and runs
 * SetConfigurations once to bind the enemy, HUD objects and controller mapping. It then either
 * reads this fighter's pad and keyboard through CallAllMethods or, for AI-driven, training or
 * remote copies, only keeps it facing the enemy. Every attack follows one path: PlayAnimation
 * starts the state (by RPC when online), SetMoveFalseAndTrue locks input for the move's length,
 * and timed coroutines open hitboxes and play sounds only if that state is still playing. The move
 * flag, the punch flags, givingSuperAttack and the animator state together decide what CanMove
 * allows next.
 */
using System.Collections;
using Photon.Pun;
using TMPro;
using UnityEngine;
using XInputDotNetPure;

public class PlayerController : MonoBehaviourPun
{
    /// <summary>
    /// The other fighter, set once in SetConfigurations from the opposite tag and read for facing,
    /// distance and its animator state.
    /// </summary>
    GameObject enemy;

    Animator playerAnimator;
    Animator enemyAnimator;

    /// <summary>
    /// Scene and sibling components, bound in SetConfigurations; they stay null until both fighters
    /// exist.
    /// </summary>
    CameraController cameraController;
    HitBoxManager hitBoxManager;
    PlayerSoundManager playerSoundManager;
    RoundManager roundManager;
    ArtificialInteligence artificialInteligence;


    /// <summary>
    /// Fetched again in Awake, Start and SetConfigurations; every RPC in this class is sent through
    /// it, and IsMine on it decides which copy reads input.
    /// </summary>
    public PhotonView photonView;

    /// <summary>
    /// HUD objects found by per-side tags. Their x scale is the value the code tests: health above
    /// 0 means alive, health at 0.25 or less allows the low-health super, and a super bar at
    /// exactly 1 counts as full. superHealth is hidden once the low-health super is spent.
    /// </summary>
    GameObject superHealth;
    public GameObject superBar;
    public GameObject playerHealth;
    GameObject enemyHealth;


    /// <summary>
    /// True for the Player1-tagged fighter; picks which RoundManager flag, p1Super or p2Super,
    /// Super reads and DisableSuperSignal clears.
    /// </summary>
    bool IamPlayer1;
    /// <summary>
    /// Set while the stick is held away from the enemy (block) or down (crouchBlock). Online they
    /// change only through the RPC setters, so every copy of this fighter holds the same value.
    /// </summary>
    public bool block, crouchBlock;

    /// <summary>
    /// punch1 to punch3 stay true for a short window after each punch and make Finish true; the
    /// click flags mark the first tap of a double tap for dashTime seconds.
    /// </summary>
    bool punch1, punch2, punch3, leftClick, rightClick, downClick, upClick, throwControl, givingSuperAttack;

    /// <summary>
    /// playersDistance holds the latest measured distance to the enemy; maxDistance is the distance
    /// past which backward walking and dashing switch to their in-place animations.
    /// </summary>
    float playersDistance, maxDistance = 5;
    /// <summary>
    /// Seconds within which a second full press in the same direction counts as a double tap for
    /// running or dashing.
    /// </summary>
    float dashTime = 0.3f;

    /// <summary>
    /// Input Manager axis and button names for this fighter, filled by whichever mapping method
    /// SetButtons picks.
    /// </summary>
    string Horizontal, Vertical, LightPunchButton, LightKickButton, KickButton, PunchButton, SuperButton, ThrowButton;

    /// <summary>
    /// move is cleared for the length of each attack or dash and is one of the CanMove conditions;
    /// throwLookAt lets the throw-reaction turn in LookAtEnemy happen at most once per three
    /// seconds.
    /// </summary>
    bool move = true, throwLookAt = true;

    /// <summary>
    /// Becomes true once both Player1 and Player2 tags exist and SetConfigurations has run; nothing
    /// sets it back, so configuration happens once per instance.
    /// </summary>
    bool playersActivated;

    /// <summary>
    /// Looked up again by tag every frame in Update, because online the tags arrive by RPC and may
    /// not exist yet when Start runs.
    /// </summary>
    GameObject player1, player2;

    /// <summary>
    /// The nickname labels are bound only online; the two ping labels come from RoundManager.
    /// </summary>
    TextMeshProUGUI playerNickName, enemyNickName, player1PingText, player2PingText;

    private void Awake()
    {
        // Turns off the ArtificialInteligence component unless the menu enabled it; Update later
        // branches on that component's enabled state to choose between reading input and only
        // turning toward the enemy.
        if (!Menu.artificialInteligence)
        {
            GetComponent<ArtificialInteligence>().enabled = false;
        }

        photonView = GetComponent<PhotonView>();

        // Only the owning client sends the tag RPC, so each networked fighter is tagged once, by
        // the machine that controls it.
        if (photonView.IsMine)
        {
            CallSetPlayerTag();
        }

        // Cached once; both the count and the names decide the controller mapping in SetButtons
        // and whether pad vibration is attempted.
        joystickNames = Input.GetJoystickNames();
    }

    void Start()
    {
        photonView = GetComponent<PhotonView>();
        playerAnimator = GetComponent<Animator>();
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        // Start and Update share this check, so configuration runs on the first frame in which
        // both fighters are tagged.
        if (player1 != null && player2 != null && !playersActivated)
        {
            playersActivated = true;
            SetConfigurations();
        }

        // Keyboard keys count for Player1 locally and for every online fighter; local Player2
        // reads only its pad buttons.
        if (gameObject.transform.tag == "Player1" || Menu.isOnline)
        {
            useFirstController = true;
        }
        else
        {
            useFirstController = false;
        }
    }

    void Update()
    {
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        if (player1 != null && player2 != null && !playersActivated)
        {
            playersActivated = true;
            SetConfigurations();
        }

        // Direct input runs for a fighter this machine controls (offline, or online and owned)
        // that has no enabled AI and is not Player2 in training. playersActivated is tested before
        // artificialInteligence, so the short circuit stops before that field is read while it is
        // still unset.
        if ((Menu.isOffline || photonView.IsMine) && playersActivated && !artificialInteligence.enabled
            && (!Menu.training || transform.tag != "Player2"))
        {
            CallAllMethods();
        }
        else if (playersActivated && (artificialInteligence.enabled || Menu.training))
        {
            // AI-driven and training fighters get facing, collider handling and the between-rounds
            // reset here, but no input reading.
            StartCoroutine("LookAtEnemy");
            SetCapsuleColliderOff();

            if (!RoundManager.playersMove)
            {
                DisablePlayerAnimationStates();
            }
        }
        else if (Menu.isOnline && playersActivated && player1 != null && player2 != null)
        {
            // A remote copy online is positioned by the Photon view components, so here it only
            // turns toward the enemy and refreshes the latency label.
            OnlineLookAt();
            SetPing();
        }

        // Clears the walk and run bools whenever input is locked, so a fighter that is hit or
        // mid-attack does not keep a walk bool set from before the lock.
        if (!CanMove())
        {
            playerAnimator.SetBool("WalkFoward", false);
            playerAnimator.SetBool("WalkBackward", false);
            playerAnimator.SetBool("WalkLeft", false);
            playerAnimator.SetBool("WalkRight", false);
            playerAnimator.SetBool("Run", false);
        }

        // With the game paused (timeScale 0), WaitForSeconds in the vibration coroutines stops
        // advancing, so both pads are silenced here directly.
        if (Configurations.vibration && Time.timeScale == 0)
        {
            if (joystickNames.Length >= 1)
            {
                GamePad.SetVibration(PlayerIndex.One, 0, 0);
            }

            if (joystickNames.Length >= 2)
            {
                GamePad.SetVibration(PlayerIndex.Two, 0, 0);
            }
        }
    }

    void OnEnable()
    {
        // Offline, the Photon view and its sync components are switched off so the fighter runs
        // purely locally.
        if (Menu.isOffline)
        {
            GetComponent<PhotonView>().enabled = false;
            GetComponent<PhotonAnimatorView>().enabled = false;
            GetComponent<PhotonTransformViewClassic>().enabled = false;
        }
    }

    PlayerIndex playerIndex;
    GamePadState state;
    GamePadState prevState;

    /// <summary>
    /// True for 0.5 s after JoystickVibratingTime last (re)started; the vibration coroutines skip
    /// their stop while it is set.
    /// </summary>
    bool controllerIsVibrating;

    string[] joystickNames;
    /// <summary>
    /// Decides whether the keyboard keys are read in addition to the pad buttons; set in Start.
    /// </summary>
    bool useFirstController;

    /// <summary>
    /// Rumbles this fighter's own pad for 0.5 s. It first restarts the enemy's
    /// JoystickVibratingTime, so a pending coroutine on the enemy that rumbled this same pad skips
    /// its stop and does not cut this rumble short.
    /// </summary>
    IEnumerator VibrateMyController()
    {
        enemy.GetComponent<PlayerController>().StopCoroutine("JoystickVibratingTime");
        enemy.GetComponent<PlayerController>().StartCoroutine("JoystickVibratingTime");

        // Online, the owner always uses pad one, because each machine reads its own first pad.
        if (Menu.isOnline && photonView.IsMine)
        {
            if (Configurations.vibration && joystickNames.Length >= 1)
            {
                GamePad.SetVibration(PlayerIndex.One, 0.5f, 0.5f);
                yield return new WaitForSeconds(0.5f);
                GamePad.SetVibration(PlayerIndex.One, 0, 0);
            }
        }
        else if (transform.tag == "Player1")
        {
            if (Configurations.vibration && joystickNames.Length >= 1)
            {
                GamePad.SetVibration(PlayerIndex.One, 0.5f, 0.5f);
                yield return new WaitForSeconds(0.5f);
                GamePad.SetVibration(PlayerIndex.One, 0, 0);
            }
        }
        else if (transform.tag == "Player2")
        {
            // Local Player2's pad is pad two, which rumbles only in pvp with at least two pads.
            if (Configurations.vibration && joystickNames.Length >= 2 && Menu.pvp)
            {
                GamePad.SetVibration(PlayerIndex.Two, 0.5f, 0.5f);
                yield return new WaitForSeconds(0.5f);
                GamePad.SetVibration(PlayerIndex.Two, 0, 0);
            }
        }
    }

    /// <summary>
    /// Public entry point; it starts VibrateMyController by name.
    /// </summary>
    public void CallVibrateMyController()
    {
        StartCoroutine("VibrateMyController");
    }

    /// <summary>
    /// Rumbles the other fighter's pad. Online it sends an RPC naming the opponent's side, and each
    /// machine then decides locally whether its pad one belongs to that side. Offline, Player1
    /// rumbles pad two (only in pvp) and Player2 rumbles pad one.
    /// </summary>
    IEnumerator VibrateOpponentController()
    {
        StopCoroutine("JoystickVibratingTime");
        StartCoroutine("JoystickVibratingTime");

        if (Menu.isOnline)
        {
            if (transform.tag == "Player1")
            {
                photonView.RPC("CallVibratePlayer2OnlineController", RpcTarget.All);
            }
            else if (transform.tag == "Player2")
            {
                photonView.RPC("CallVibratePlayer1OnlineController", RpcTarget.All);
            }
        }
        else if (transform.tag == "Player1")
        {
            if (Configurations.vibration && Menu.pvp && joystickNames.Length >= 2)
            {
                GamePad.SetVibration(PlayerIndex.Two, 0.5f, 0.5f);
                yield return new WaitForSeconds(0.5f);

                // The stop is skipped while controllerIsVibrating is still set, which a newer call
                // within the 0.5 s keeps true, so overlapping rumbles are not ended early by the
                // older coroutine.
                if (!controllerIsVibrating)
                {
                    GamePad.SetVibration(PlayerIndex.Two, 0, 0);
                }
            }
        }
        else if (transform.tag == "Player2")
        {
            if (Configurations.vibration && joystickNames.Length >= 1)
            {
                GamePad.SetVibration(PlayerIndex.One, 0.5f, 0.5f);
                yield return new WaitForSeconds(0.5f);

                if (!controllerIsVibrating)
                {
                    GamePad.SetVibration(PlayerIndex.One, 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Callers stop and restart this by name, so the flag stays true for 0.5 s after the most
    /// recent call.
    /// </summary>
    IEnumerator JoystickVibratingTime()
    {
        controllerIsVibrating = true;
        yield return new WaitForSeconds(0.5f);
        controllerIsVibrating = false;
    }

    /// <summary>
    /// Requires vibration to be on and at least one pad before anything runs, including the online
    /// RPC path inside VibrateOpponentController.
    /// </summary>
    public void CallVibration()
    {
        if (Configurations.vibration && joystickNames.Length >= 1)
        {
            StartCoroutine("VibrateOpponentController");
        }
    }

    /// <summary>
    /// Runs on every client; VibratePlayer1OnlineController then acts only on the machine where
    /// PhotonLobby.IamTheServer is true.
    /// </summary>
    [PunRPC]
    void CallVibratePlayer1OnlineController()
    {
        StopCoroutine("JoystickVibratingTime");
        StartCoroutine("JoystickVibratingTime");

        StartCoroutine("VibratePlayer1OnlineController");
    }

    [PunRPC]
    void CallVibratePlayer2OnlineController()
    {
        StopCoroutine("JoystickVibratingTime");
        StartCoroutine("JoystickVibratingTime");

        StartCoroutine("VibratePlayer2OnlineController");
    }

    /// <summary>
    /// The server owns Player1 (see CallSetPlayerTag), so only the server rumbles here, on its own
    /// pad one.
    /// </summary>
    IEnumerator VibratePlayer1OnlineController()
    {
        if (PhotonLobby.IamTheServer && Configurations.vibration && joystickNames.Length >= 1)
        {
            GamePad.SetVibration(PlayerIndex.One, 0.5f, 0.5f);
            yield return new WaitForSeconds(0.5f);

            if (!controllerIsVibrating)
            {
                GamePad.SetVibration(PlayerIndex.One, 0, 0);
            }
        }
    }

    /// <summary>
    /// Counterpart for Player2 on the non-server machine, also using pad one because that machine's
    /// player holds its own first pad.
    /// </summary>
    IEnumerator VibratePlayer2OnlineController()
    {
        if (!PhotonLobby.IamTheServer && Configurations.vibration && joystickNames.Length >= 1)
        {
            GamePad.SetVibration(PlayerIndex.One, 0.5f, 0.5f);
            yield return new WaitForSeconds(0.5f);

            if (!controllerIsVibrating)
            {
                GamePad.SetVibration(PlayerIndex.One, 0, 0);
            }
        }
    }

    /// <summary>
    /// Binds everything that needs both fighters present and runs once per instance from Start or
    /// Update. Order matters: enemy must be found before enemyAnimator and the nickname lookup, and
    /// SetButtons relies on joystickNames cached in Awake.
    /// </summary>
    void SetConfigurations()
    {
        if (transform.tag == "Player1")
        {
            enemy = GameObject.FindGameObjectWithTag("Player2");
        }
        else
        {
            enemy = GameObject.FindGameObjectWithTag("Player1");
        }

        artificialInteligence = GetComponent<ArtificialInteligence>();
       
        SetButtons();

        photonView = GetComponent<PhotonView>();
        playerAnimator = GetComponent<Animator>();
        enemyAnimator = enemy.GetComponent<Animator>();

        cameraController = FindObjectOfType<CameraController>();
        hitBoxManager = GetComponent<HitBoxManager>();
        playerSoundManager = GetComponent<PlayerSoundManager>();
        roundManager = FindObjectOfType<RoundManager>();

        // Each side takes its own super and health bars and the other side's health bar by tag;
        // Player2 mirrors the Player1 lookups.
        if (transform.tag == "Player1")
        {
            IamPlayer1 = true;

            superHealth = GameObject.FindGameObjectWithTag("P1SuperHealth");
            superBar = GameObject.FindGameObjectWithTag("P1SuperBar");
            playerHealth = GameObject.FindGameObjectWithTag("P1Health");
            enemyHealth = GameObject.FindGameObjectWithTag("P2Health");

            if (Menu.isOnline)
            {
                playerNickName = GameObject.FindGameObjectWithTag("P1NickName").GetComponent<TextMeshProUGUI>();
                enemyNickName = GameObject.FindGameObjectWithTag("P2NickName").GetComponent<TextMeshProUGUI>();
            }
        }
        else if (transform.tag == "Player2")
        {
            IamPlayer1 = false;

            superHealth = GameObject.FindGameObjectWithTag("P2SuperHealth");
            superBar = GameObject.FindGameObjectWithTag("P2SuperBar");
            playerHealth = GameObject.FindGameObjectWithTag("P2Health");
            enemyHealth = GameObject.FindGameObjectWithTag("P1Health");

            if (Menu.isOnline)
            {
                playerNickName = GameObject.FindGameObjectWithTag("P2NickName").GetComponent<TextMeshProUGUI>();
                enemyNickName = GameObject.FindGameObjectWithTag("P1NickName").GetComponent<TextMeshProUGUI>();
            }
        }

        if (Menu.isOnline)
        {
            SetPlayersNickName();
        }

        player1PingText = roundManager.player1PingText;
        player2PingText = roundManager.player2PingText;

        // Online, each machine shows one ping label: Player1's on the server and Player2's
        // otherwise, matching the label SetPing writes.
        if (Menu.isOnline)
        {
            if (PhotonLobby.IamTheServer)
            {
                player1PingText.gameObject.SetActive(true);
                player2PingText.gameObject.SetActive(false);
            }
            else
            {
                player2PingText.gameObject.SetActive(true);
                player1PingText.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs every frame for a locally controlled fighter. The attack readers all run one after
    /// another in the same frame and are kept from firing together by their stick and state
    /// conditions rather than by early returns.
    /// </summary>
    void CallAllMethods()
    {
        if (CanMove())
        {
            Move();
            BasicAttacks();
            PunchCombo();
            KickCombo();
            SpecialAttacks();
            SuperAndTrow();
            Block();
            CrouchBlock();
            FlyingAttacks();

            // AxisDown starts only on frames where neither axis is at full deflection, so after
            // its short wait it can see full deflection only on the first frame of a fresh press;
            // AxisDown2 watches the horizontal axis alone the same way.
            if (Mathf.Abs(Input.GetAxisRaw(Horizontal)) != 1 && Input.GetAxisRaw(Vertical) != -1 && Input.GetAxisRaw(Vertical) != 1)
            {
                StartCoroutine("AxisDown");
            }

            if (Mathf.Abs(Input.GetAxisRaw(Horizontal)) != 1)
            {
                StartCoroutine("AxisDown2");
            }
        }

        // Runs whether or not CanMove allowed input this frame.
        SetCapsuleColliderOff();

        // While players may not move (between rounds), all walk and block bools are forced off so
        // no held state carries over.
        if (!RoundManager.playersMove)
        {
            DisablePlayerAnimationStates();
        }

        // Started by name every frame; each copy either turns at once and ends, or in the throw
        // case holds throwLookAt false for three seconds.
        StartCoroutine("LookAtEnemy");
    }

    void DisablePlayerAnimationStates()
    {
        playerAnimator.SetBool("WalkFoward", false);
        playerAnimator.SetBool("WalkBackward", false);
        playerAnimator.SetBool("WalkLeft", false);
        playerAnimator.SetBool("WalkRight", false);
        playerAnimator.SetBool("BackInPlace", false);
        playerAnimator.SetBool("Run", false);
        playerAnimator.SetBool("Block", false);
        playerAnimator.SetBool("CrouchBlock", false);
    }

    /// <summary>
    /// Picks an input mapping from the cached joystick names. Player1 and every online fighter read
    /// pad one, defaulting to Player1XboxJoystickController when there are no pads or no name
    /// matches. Local Player2 reads pad three and returns early when a third pad's name matches
    /// neither 'Twin USB' nor 'Wireless Controller' (or matches the first pattern); otherwise it
    /// reads pad two. Example: two names, the second containing 'Twin USB', gives
    /// Player2GenericJoystickController.
    /// </summary>
    void SetButtons()
    {
        if (transform.tag == "Player1" || Menu.isOnline)
        {
            if (joystickNames.Length == 0)
            {
                Player1XboxJoystickController();
            }
            else if (joystickNames.Length >= 1)
            {
                if (joystickNames[0].Contains("XBOX"))
                {
                    Player1XboxJoystickController();
                }
                else if (joystickNames[0].Contains("Twin USB"))
                {
                    Player1GenericJoystickController();
                }
                else if (joystickNames[0].Contains("Wireless Controller"))
                {
                    Player1PS4JoystickController();
                }
                else
                {
                    Player1XboxJoystickController();
                }
            }
        }
        else if (transform.tag == "Player2")
        {
            if (joystickNames.Length >= 3)
            {
                if ((!joystickNames[2].Contains("Twin USB") && !joystickNames[2].Contains("Wireless Controller")) || joystickNames[2].Contains("XBOX"))
                {
                    Player3XboxJoystickController();
                    return;
                }
            }

            if (joystickNames.Length >= 2)
            {
                if (joystickNames[1].Contains("XBOX"))
                {
                    Player2XboxJoystickController();
                }
                else if (joystickNames[1].Contains("Twin USB"))
                {
                    Player2GenericJoystickController();
                }
                else if (joystickNames[1].Contains("Wireless Controller"))
                {
                    Player2PS4JoystickController();
                }
                else
                {
                    Player2XboxJoystickController();
                }
            }
        }
    }

    /// <summary>
    /// The mapping methods differ only in axis names and in which Joy-numbered buttons serve the
    /// four attacks; buttons 4 and 5 are Super and Throw in every layout.
    /// </summary>
    void Player1XboxJoystickController()
    {
        Horizontal = "Horizontal";
        Vertical = "Vertical";
        LightPunchButton = "Joy1-button 3";
        LightKickButton = "Joy1-button 1";
        KickButton = "Joy1-button 0";
        PunchButton = "Joy1-button 2";
        SuperButton = "Joy1-button 4";
        ThrowButton = "Joy1-button 5";
    }

    /// <summary>
    /// Reads its own horizontal axis name and assigns the four face buttons in a different order
    /// from the other two layouts.
    /// </summary>
    void Player1PS4JoystickController()
    {
        Horizontal = "HorizontalPS4";
        Vertical = "Vertical";
        LightPunchButton = "Joy1-button 3";
        LightKickButton = "Joy1-button 2";
        KickButton = "Joy1-button 1";
        PunchButton = "Joy1-button 0";
        SuperButton = "Joy1-button 4";
        ThrowButton = "Joy1-button 5";
    }

    void Player1GenericJoystickController()
    {
        Horizontal = "Horizontal";
        Vertical = "Vertical";
        LightPunchButton = "Joy1-button 0";
        LightKickButton = "Joy1-button 1";
        KickButton = "Joy1-button 2";
        PunchButton = "Joy1-button 3";
        SuperButton = "Joy1-button 4";
        ThrowButton = "Joy1-button 5";
    }

    void Player2XboxJoystickController()
    {
        Horizontal = "Horizontal2";
        Vertical = "Vertical2";
        LightPunchButton = "Joy2-button 3";
        LightKickButton = "Joy2-button 1";
        KickButton = "Joy2-button 0";
        PunchButton = "Joy2-button 2";
        SuperButton = "Joy2-button 4";
        ThrowButton = "Joy2-button 5";
    }

    /// <summary>
    /// Pad three layout, used for Player2 when SetButtons' third-pad test passes.
    /// </summary>
    void Player3XboxJoystickController()
    {
        Horizontal = "Horizontal3";
        Vertical = "Vertical3";
        LightPunchButton = "Joy3-button 3";
        LightKickButton = "Joy3-button 1";
        KickButton = "Joy3-button 0";
        PunchButton = "Joy3-button 2";
        SuperButton = "Joy3-button 4";
        ThrowButton = "Joy3-button 5";
    }

    void Player2PS4JoystickController()
    {
        Horizontal = "Horizontal2PS4";
        Vertical = "Vertical2";
        LightPunchButton = "Joy2-button 3";
        LightKickButton = "Joy2-button 2";
        KickButton = "Joy2-button 1";
        PunchButton = "Joy2-button 0";
        SuperButton = "Joy2-button 4";
        ThrowButton = "Joy2-button 5";
    }

    void Player2GenericJoystickController()
    {
        Horizontal = "Horizontal2";
        Vertical = "Vertical2";
        LightPunchButton = "Joy2-button 0";
        LightKickButton = "Joy2-button 1";
        KickButton = "Joy2-button 2";
        PunchButton = "Joy2-button 3";
        SuperButton = "Joy2-button 4";
        ThrowButton = "Joy2-button 5";
    }

    /// <summary>
    /// Marked PunRPC but started locally by name every frame. When this fighter enters
    /// ThrowReaction, it turns to face the enemy once, pulses throwControl for 0.01 s, and blocks
    /// that branch for 3 s. Otherwise it faces the enemy every frame except in the listed idle,
    /// block, throw, wake and stay-down states, or while players may not move.
    /// </summary>
    [PunRPC]
    IEnumerator LookAtEnemy()
    {
        if (throwLookAt && isPlaying("ThrowReaction"))
        {
            throwLookAt = false;
            throwControl = true;
            yield return new WaitForSeconds(0.01f);
            throwControl = false;

            // LookAt aims the whole transform at the enemy's position, so a height difference
            // between the two also tilts the fighter.
            transform.LookAt(enemy.transform.position);

            yield return new WaitForSeconds(3);

            throwLookAt = true;
        }
        else if (!isPlaying("Idle") && !isPlaying("Block") && !isPlaying("CrouchBlock") && !isPlaying("ThrowConfirm")
            && !isPlaying("ThrowReaction") && !isPlaying("WakeUp3") && !isPlaying("StayDown1") && !isPlaying("StayDown2")
            && RoundManager.playersMove)
        {
            transform.LookAt(enemy.transform.position);
        }

        yield return null;
    }

    /// <summary>
    /// Remote copies online skip fewer states than LookAtEnemy does, so they keep turning during
    /// block and throw states.
    /// </summary>
    void OnlineLookAt()
    {
        if (!isPlaying("Idle") && !isPlaying("WakeUp3") && !isPlaying("StayDown1") && !isPlaying("StayDown2") && RoundManager.playersMove)
        { 
            transform.LookAt(enemy.transform.position);
        }
    }

    /// <summary>
    /// Only the owning client writes the labels; the enemy's name comes from the owner of the
    /// enemy's PhotonView.
    /// </summary>
    [PunRPC]
    void SetPlayersNickName()
    {
        if (photonView.IsMine)
        {
            playerNickName.text = photonView.Owner.NickName;
            enemyNickName.text = enemy.GetComponent<PlayerController>().photonView.Owner.NickName;
        }
    }

    /// <summary>
    /// Writes this machine's latency to the label shown on this machine, chosen the same way as in
    /// SetConfigurations.
    /// </summary>
    void SetPing()
    {
        if (PhotonLobby.IamTheServer)
        {
            player1PingText.text = "Latency: " + PhotonNetwork.GetPing() + " ms";
        }
        else
        {
            player2PingText.text = "Latency: " + PhotonNetwork.GetPing() + " ms";
        }
    }

    /// <summary>
    /// The server's fighter becomes Player1 and the other client's fighter becomes Player2.
    /// AllBufferedViaServer keeps the call in the room buffer, so a client that joins later still
    /// receives the tag.
    /// </summary>
    void CallSetPlayerTag()
    {
        if (PhotonLobby.IamTheServer)
        {
            photonView.RPC("SetPlayer1TagOnline", RpcTarget.AllBufferedViaServer);
        }
        else
        {
            photonView.RPC("SetPlayer2TagOnline", RpcTarget.AllBufferedViaServer);
        }
    }

    [PunRPC]
    void SetPlayer1TagOnline()
    {
        Debug.Log("Player1 Tag Set");
        transform.tag = "Player1";
    }

    [PunRPC]
    void SetPlayer2TagOnline()
    {
        Debug.Log("Player2 Tag Set");
        transform.tag = "Player2";
    }

    /// <summary>
    /// The fighter nearer to the camera's leftPoint counts as the left one, and every directional
    /// input is mirrored by this so that forward always means toward the enemy. Example: self 2
    /// units from leftPoint and enemy 6 units away gives true, so positive horizontal input is
    /// forward.
    /// </summary>
    bool IsLeft()
    {
        if ((Vector3.Distance(transform.position, cameraController.leftPoint.transform.position) < Vector3.Distance(enemy.transform.position, cameraController.leftPoint.transform.position)))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Turns stick input into animator bools for four directions. Each direction clears its own
    /// bools when its condition fails, so releasing the stick stops that animation on the next
    /// frame. Forward and back need the vertical axis within ±0.5, and the sidesteps need the
    /// horizontal axis within ±0.5.
    /// </summary>
    void Move()
    {
        if (((Input.GetAxis(Horizontal) > 0 && IsLeft()) || (Input.GetAxis(Horizontal) < 0 && !IsLeft()))
            && Input.GetAxis(Vertical) > -0.5f && Input.GetAxis(Vertical) < 0.5f && CanMove())
        {
            // A running fighter keeps Run rather than dropping to a walk; Run itself is started by
            // AxisDown's double tap.
            if (!isPlaying("Run"))
            {
                PlayAnimation("WalkFoward");
                playerAnimator.SetBool("WalkFoward", true);
            }
            else
            {
                playerAnimator.SetBool("Run", true);
            }
        }
        else
        {
            playerAnimator.SetBool("WalkFoward", false);
            playerAnimator.SetBool("Run", false);
        }

        // Backing away is refused while blocking or in a block reaction or break.
        if (((Input.GetAxis(Horizontal) < 0 && IsLeft()) || (Input.GetAxis(Horizontal) > 0 && !IsLeft()))
            && Input.GetAxis(Vertical) > -0.5f && Input.GetAxis(Vertical) < 0.5f && CanMove() && !isPlaying("Block") && !isPlaying("BlockReact") && !isPlaying("BlockReact2") && !isPlaying("BlockBreak"))
        {
            playersDistance = Vector3.Distance(transform.position, enemy.transform.position);

            // With maxDistance 5: at distance 4 the fighter plays WalkBackward; at distance 6 it
            // plays BackInPlace instead.
            if (playersDistance < maxDistance)
            {
                PlayAnimation("WalkBackward");
                playerAnimator.SetBool("WalkBackward", true);
                playerAnimator.SetBool("BackInPlace", false);
            }
            else
            {
                PlayAnimation("BackInPlace");
                playerAnimator.SetBool("BackInPlace", true);
                playerAnimator.SetBool("WalkBackward", false);
            }
        }
        else
        {
            playerAnimator.SetBool("WalkBackward", false);
            playerAnimator.SetBool("BackInPlace", false);
        }

        // The vertical axis drives sidesteps, mirrored by IsLeft, so the same stick direction
        // gives WalkLeft for the left fighter and WalkRight for the right one.
        if (((Input.GetAxis(Vertical) > 0 && IsLeft()) || (Input.GetAxis(Vertical) < 0 && !IsLeft()))
            && Input.GetAxis(Horizontal) > -0.5f && Input.GetAxis(Horizontal) < 0.5f && CanMove() && !isPlaying("CrouchBlock") && !isPlaying("Block") && !isPlaying("BlockReact") && !isPlaying("BlockReact2"))
        {
            PlayAnimation("WalkLeft");
            playerAnimator.SetBool("WalkLeft", true);
        }
        else
        {
            playerAnimator.SetBool("WalkLeft", false);
        }

        if (((Input.GetAxis(Vertical) < 0 && IsLeft()) || (Input.GetAxis(Vertical) > 0 && !IsLeft()))
            && Input.GetAxis(Horizontal) > -0.5f && Input.GetAxis(Horizontal) < 0.5f && CanMove() && !isPlaying("CrouchBlock") && !isPlaying("Block") && !isPlaying("BlockReact") && !isPlaying("BlockReact2"))
        {
            PlayAnimation("WalkRight");
            playerAnimator.SetBool("WalkRight", true);
        }
        else
        {
            playerAnimator.SetBool("WalkRight", false);
        }
    }

    /// <summary>
    /// Double-tap detection toward the enemy and along the vertical axis. The first full press sets
    /// a click flag for dashTime, and a second full press while it is set clears it and triggers
    /// the move. Example with dashTime 0.3: press at 0.0 s, release, press at 0.2 s gives Run; a
    /// second press at 0.4 s only opens a new window.
    /// </summary>
    IEnumerator AxisDown()
    {
        // The short wait lets a coroutine started while the stick was short of full deflection
        // resume on a later frame, so it reacts only to a new press.
        yield return new WaitForSeconds(0.001f);

        if ((Input.GetAxisRaw(Horizontal) == 1 && IsLeft()) || (Input.GetAxisRaw(Horizontal) == -1 && !IsLeft()))
        {
            if (rightClick)
            {
                rightClick = false;
                PlayAnimation("Run");
            }
            else
            {
                rightClick = true;
                yield return new WaitForSeconds(dashTime);
                rightClick = false;
            }
        }

        if ((Input.GetAxisRaw(Vertical) == 1 && IsLeft()) || (Input.GetAxisRaw(Vertical) == -1 && !IsLeft()))
        {
            // Sidestep dashes lock input for 0.6 s; Run does not lock input at all.
            if (upClick)
            {
                upClick = false;
                PlayAnimation("DashLeft");
                StartCoroutine(SetMoveFalseAndTrue(0.6f));
            }
            else
            {
                upClick = true;
                yield return new WaitForSeconds(dashTime);
                upClick = false;
            }
        }

        if ((Input.GetAxisRaw(Vertical) == -1 && IsLeft()) || (Input.GetAxisRaw(Vertical) == 1 && !IsLeft()))
        {
            if (downClick)
            {
                downClick = false;
                PlayAnimation("DashRight");
                StartCoroutine(SetMoveFalseAndTrue(0.6f));
            }
            else
            {
                downClick = true;
                yield return new WaitForSeconds(dashTime);
                downClick = false;
            }
        }
    }

    /// <summary>
    /// Same double-tap pattern for the away direction. Within maxDistance it plays DashBack and
    /// beyond it DashBackInPlace; both lock input for 0.7 s.
    /// </summary>
    IEnumerator AxisDown2()
    {
        yield return new WaitForSeconds(0.001f);

        if ((Input.GetAxisRaw(Horizontal) == -1 && IsLeft()) || (Input.GetAxisRaw(Horizontal) == 1 && !IsLeft()))
        {
            if (leftClick)
            {
                leftClick = false;

                playersDistance = Vector3.Distance(transform.position, enemy.transform.position);

                if (playersDistance <= maxDistance)
                {
                    PlayAnimation("DashBack");
                    StartCoroutine(SetMoveFalseAndTrue(0.7f));
                }
                else
                {
                    PlayAnimation("DashBackInPlace");
                    StartCoroutine(SetMoveFalseAndTrue(0.7f));
                }
            }
            else
            {
                leftClick = true;
                yield return new WaitForSeconds(dashTime);
                leftClick = false;
            }
        }
    }

    /// <summary>
    /// Used by Block so that a diagonal stick counts only for the dominant axis.
    /// </summary>
    bool HorizontarAxisIsBiggerThanVertical()
    {
        if (Mathf.Abs(Input.GetAxis(Horizontal)) > Mathf.Abs(Input.GetAxis(Vertical)))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Used by CrouchBlock; on an exact diagonal both helpers return false, so neither block is
    /// set.
    /// </summary>
    bool VerticalAxisIsBiggerThanHorizontal()
    {
        if (Mathf.Abs(Input.GetAxis(Vertical)) > Mathf.Abs(Input.GetAxis(Horizontal)))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when the stick is centred or pushed fully into a corner. Examples: (0,0) true, (1,-1)
    /// true, (0.4,0) false, (0,-1) false. Standing attacks and the combo chains require it, which
    /// keeps them apart from the directional specials and crouch attacks.
    /// </summary>
    bool GetAxisIsNull()
    {
        if ((Input.GetAxis(Horizontal) == 0 && Input.GetAxis(Vertical) == 0) || (Mathf.Abs(Input.GetAxis(Horizontal)) == 1 && Mathf.Abs(Input.GetAxis(Vertical)) == 1))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// `&amp;&amp;` binds before `||`, so each pad button counts on its own while its keyboard key
    /// counts only when useFirstController is set. Standing and crouch versions share a button and
    /// differ by the stick: at (0,-1) only the crouch attack fires, and at (0,0) only the standing
    /// one.
    /// </summary>
    void BasicAttacks()
    {
        if (Input.GetButtonDown(LightPunchButton) || Input.GetKeyDown(KeyCode.N) && useFirstController)
        {
            if (!isPlaying("LightPunch") && GetAxisIsNull() && CanMove())
            {
                LightPunch();
            }
        }

        if (Input.GetButtonDown(LightKickButton) || Input.GetKeyDown(KeyCode.M) && useFirstController)
        {
            if (!isPlaying("LightKick") && GetAxisIsNull() && CanMove())
            {
                LightKick();
            }
        }

        if (Input.GetButtonDown(LightPunchButton) || Input.GetKeyDown(KeyCode.N) && useFirstController)
        {
            if (!isPlaying("CrouchLightPunch") && CanMove() && Input.GetAxisRaw(Vertical) == -1 && Mathf.Abs(Input.GetAxisRaw(Horizontal)) != 1)
            {
                CrouchLightPunch();
            }
        }

        if (Input.GetButtonDown(LightKickButton) || Input.GetKeyDown(KeyCode.M) && useFirstController)
        {
            if (!isPlaying("CrouchLightKick") && CanMove() && Input.GetAxisRaw(Vertical) == -1 && Mathf.Abs(Input.GetAxisRaw(Horizontal)) != 1)
            {
                CrouchLightKick();
            }
        }

        if (Input.GetButtonDown(PunchButton) || Input.GetKeyDown(KeyCode.J) && useFirstController)
        {
            if (!isPlaying("CrouchPunch") && CanMove() && Input.GetAxisRaw(Vertical) == -1 && Mathf.Abs(Input.GetAxisRaw(Horizontal)) != 1)
            {
                CrouchPunch();
            }
        }

        if (Input.GetButtonDown(KickButton) || Input.GetKeyDown(KeyCode.K) && useFirstController)
        {
            if (CanMove() && Input.GetAxisRaw(Vertical) == -1 && Mathf.Abs(Input.GetAxisRaw(Horizontal)) != 1)
            {
                CrouchKick();
            }
        }
    }

    /// <summary>
    /// The recipe shared by every attack method below: start the animation, lock input for the
    /// move's total time, open the hitbox at its box time, and schedule the attack sound 0.2 s
    /// before that. The times and boxes are HitBoxManager fields.
    /// </summary>
    public void LightPunch()
    {
        PlayAnimation("LightPunch");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.lightPunchTime));
        StartCoroutine(CallHitbox("LightPunch", hitBoxManager.lightPunchBox, hitBoxManager.lightPunchBoxTime));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.lightPunchBoxTime, "LightPunch"));
    }

    public void LightKick()
    {
        PlayAnimation("LightKick");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.lightKickTime));
        StartCoroutine(CallHitbox("LightKick", hitBoxManager.lightKickBox, hitBoxManager.lightKickBoxTime));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.lightKickBoxTime, "LightKick"));
    }

    public void CrouchLightPunch()
    {
        PlayAnimation("CrouchLightPunch");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.crouchLightPunchTime));
        StartCoroutine(CallHitbox("CrouchLightPunch", hitBoxManager.crouchLightPunchBox, hitBoxManager.crouchLightPunchBoxTime));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.crouchLightPunchBoxTime, "CrouchLightPunch"));
    }

    public void CrouchLightKick()
    {
        PlayAnimation("CrouchLightKick");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.crouchLightKickTime));
        StartCoroutine(CallHitbox("CrouchLightKick", hitBoxManager.crouchLightKickBox, hitBoxManager.crouchLightKickBoxTime));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.crouchLightKickBoxTime, "CrouchLightKick"));
    }

    public void CrouchPunch()
    {
        PlayAnimation("CrouchPunch");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.crouchPunchTime));
        StartCoroutine(CallHitbox("CrouchPunch", hitBoxManager.crouchPunchBox, hitBoxManager.crouchPunchBoxTime));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.crouchPunchBoxTime, "CrouchPunch"));
    }

    public void CrouchKick()
    {
        PlayAnimation("CrouchKick");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.crouchKickTime));
        StartCoroutine(CallHitbox("CrouchKick", hitBoxManager.crouchKickBox, hitBoxManager.crouchKickBoxTime));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.crouchKickBoxTime, "CrouchKick"));
    }

    /// <summary>
    /// Each press advances the chain by one step. The four checks cannot cascade within one frame,
    /// because isPlaying reads the animator's current state, which Animator.Play changes only on
    /// the animator's next update. Example: pressing during Punch1 skips the first check and fires
    /// Punch2, and the Punch2 check still sees Punch1.
    /// </summary>
    public void PunchCombo()
    {
        if (Input.GetButtonDown(PunchButton) || Input.GetKeyDown(KeyCode.J) && useFirstController)
        {
            if (!isPlaying("Punch1") && !isPlaying("Punch2") && !isPlaying("Punch3") && GetAxisIsNull() && CanMove())
            {
                Punch1();
            }
        }

        if (Input.GetButtonDown(PunchButton) || Input.GetKeyDown(KeyCode.J) && useFirstController)
        {
            if (isPlaying("Punch1") && GetAxisIsNull() && CanMove())
            {
                Punch2();
            }
        }

        if (Input.GetButtonDown(PunchButton) || Input.GetKeyDown(KeyCode.J) && useFirstController)
        {
            if (isPlaying("Punch2") && GetAxisIsNull() && CanMove())
            {
                Punch3();
            }
        }

        if (Input.GetButtonDown(PunchButton) || Input.GetKeyDown(KeyCode.J) && useFirstController)
        {
            if (isPlaying("Punch3")
                && GetAxisIsNull()
                && CanMove())
            {
                Punch4();
            }
        }
    }

    /// <summary>
    /// Also opens a 1.2 s window in which Finish is true, letting a kick or a directional punch
    /// become a finisher.
    /// </summary>
    public void Punch1()
    {
        PlayAnimation("Punch1");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.punch1Time));
        StartCoroutine(CallHitbox("Punch1", hitBoxManager.punch1Box, hitBoxManager.punch1BoxTime));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.punch1BoxTime, "Punch1"));

        StartCoroutine(Punch1FalseTime(1.2f));
    }

    /// <summary>
    /// Two hitboxes on separate timers; the sound is timed to the second one.
    /// </summary>
    public void Punch2()
    {
        PlayAnimation("Punch2");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.punch2Time));
        StartCoroutine(CallHitbox("Punch2", hitBoxManager.punch2Box, hitBoxManager.punch2BoxTime));
        StartCoroutine(CallHitbox("Punch2", hitBoxManager.punch2Box2, hitBoxManager.punch2BoxTime2));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.punch2BoxTime2, "Punch2"));

        StartCoroutine(Punch2FalseTime(1.3f));
    }

    public void Punch3()
    {
        PlayAnimation("Punch3");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.punch3Time));
        StartCoroutine(CallHitbox("Punch3", hitBoxManager.punch3Box, hitBoxManager.punch3BoxTime));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.punch3BoxTime, "Punch3"));

        StartCoroutine(Punch3FalseTime(1f));
    }

    /// <summary>
    /// Last step of the chain; it opens no Finish window.
    /// </summary>
    public void Punch4()
    {
        PlayAnimation("Punch4");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.punch4Time));
        StartCoroutine(CallHitbox("Punch4", hitBoxManager.punch4Box, hitBoxManager.punch4BoxTime));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.punch4BoxTime, "Punch4"));
    }

    /// <summary>
    /// While a punch window keeps Finish true, a kick goes straight to Kick2 through KickFinish;
    /// otherwise it starts Kick1, and a second kick during Kick1 plays Kick2. Example: Punch1 at
    /// 0.0 s and a kick at 0.8 s (once input is unlocked) gives KickFinish, while a kick at 1.5 s
    /// gives Kick1.
    /// </summary>
    public void KickCombo()
    {
        if (Input.GetButtonDown(KickButton) || Input.GetKeyDown(KeyCode.K) && useFirstController)
        {
            if (!isPlaying("Kick2") && GetAxisIsNull() && CanMove() && Finish())
            {
                KickFinish();
            }
        }

        if (Input.GetButtonDown(KickButton) || Input.GetKeyDown(KeyCode.K) && useFirstController)
        {
            if (!isPlaying("Kick1") && GetAxisIsNull() && CanMove() && !Finish())
            {
                Kick1();
            }
        }

        if (Input.GetButtonDown(KickButton) || Input.GetKeyDown(KeyCode.K) && useFirstController)
        {
            if (isPlaying("Kick1") && GetAxisIsNull() && CanMove())
            {
                Kick2();
            }
        }
    }

    public void KickFinish()
    {
        PlayAnimation("Kick2");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.kick2Time));
        StartCoroutine(CallHitbox("Kick2", hitBoxManager.kick2Box, hitBoxManager.kick2BoxTime));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.kick2BoxTime, "Kick2"));
    }

    public void Kick1()
    {
        PlayAnimation("Kick1");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.kick1Time));
        StartCoroutine(CallHitbox("Kick1", hitBoxManager.kick1Box, hitBoxManager.kick1BoxTime));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.kick1BoxTime, "Kick1"));
    }

    public void Kick2()
    {
        PlayAnimation("Kick2");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.kick2Time));
        StartCoroutine(CallHitbox("Kick2", hitBoxManager.kick2Box, hitBoxManager.kick2BoxTime));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.kick2BoxTime, "Kick2"));
    }

    /// <summary>
    /// Directional specials. For each attack button, full deflection toward the enemy, full +1 on
    /// the vertical axis, or full away selects one of three moves. Forward and away need the
    /// vertical axis short of full, and the vertical-axis move needs horizontal short of full.
    /// Light punch gives SpecialMove1 to 3, light kick 7 to 9, kick 10 to 12, and punch 4 to 6,
    /// with FinishDown and FinishUp replacing 4 and 5 while Finish is true.
    /// </summary>
    public void SpecialAttacks()
    {
        if (Input.GetButtonDown(LightPunchButton) || Input.GetKeyDown(KeyCode.N) && useFirstController)
        {
            if (!isPlaying("SpecialMove1") && CanMove())
            {
                // Example: fighter on the left, raw horizontal 1 and vertical 0 gives
                // SpecialMove1; the same with vertical at -1 gives nothing here.
                if ((IsLeft() && Input.GetAxisRaw(Horizontal) == 1) || (!IsLeft() && Input.GetAxisRaw(Horizontal) == -1))
                {
                    if (Mathf.Abs(Input.GetAxisRaw(Vertical)) != 1)
                    {
                        SpecialMove1();
                    }
                }
            }
        }

        if (Input.GetButtonDown(LightPunchButton) || Input.GetKeyDown(KeyCode.N) && useFirstController)
        {
            if (!isPlaying("SpecialMove2") && CanMove() && Input.GetAxisRaw(Vertical) == 1 && Mathf.Abs(Input.GetAxisRaw(Horizontal)) != 1)
            {
                SpecialMove2();
            }
        }

        if (Input.GetButtonDown(LightPunchButton) || Input.GetKeyDown(KeyCode.N) && useFirstController)
        {
            if (!isPlaying("SpecialMove3") && CanMove())
            {
                if ((IsLeft() && Input.GetAxisRaw(Horizontal) == -1) || (!IsLeft() && Input.GetAxisRaw(Horizontal) == 1))
                {
                    if (Mathf.Abs(Input.GetAxisRaw(Vertical)) != 1)
                    {
                        SpecialMove3();
                    }
                }
            }
        }

        // While running, the forward punch is left to FlyingPunch, which is called later in the
        // same frame, unless Finish allows FinishDown; SpecialMove10 declines the running kick the
        // same way.
        if (Input.GetButtonDown(PunchButton) || Input.GetKeyDown(KeyCode.J) && useFirstController)
        {
            if (!isPlaying("SpecialMove4") && CanMove())
            {
                if ((IsLeft() && Input.GetAxisRaw(Horizontal) == 1) || (!IsLeft() && Input.GetAxisRaw(Horizontal) == -1))
                {
                    if (Mathf.Abs(Input.GetAxisRaw(Vertical)) != 1)
                    {
                        if (!isPlaying("FinishDown") && Finish())
                        {
                            FinishDown();
                        }
                        else if (!isPlaying("SpecialMove4") && !isPlaying("Run"))
                        {
                            SpecialMove4();
                        }
                    }
                }
            }
        }

        // The vertical-axis punch prefers FinishUp during a punch window and falls back to
        // SpecialMove5 otherwise.
        if (Input.GetButtonDown(PunchButton) || Input.GetKeyDown(KeyCode.J) && useFirstController)
        {
            if (CanMove() && Input.GetAxisRaw(Vertical) == 1 && Mathf.Abs(Input.GetAxisRaw(Horizontal)) != 1)
            {
                if (!isPlaying("FinishUp") && Finish())
                {
                    FinishUp();
                }
                else if (!isPlaying("SpecialMove5"))
                {
                    SpecialMove5();
                }
            }
        }

        if (Input.GetButtonDown(PunchButton) || Input.GetKeyDown(KeyCode.J) && useFirstController)
        {
            if (!isPlaying("SpecialMove6") && CanMove())
            {
                if ((IsLeft() && Input.GetAxisRaw(Horizontal) == -1) || (!IsLeft() && Input.GetAxisRaw(Horizontal) == 1))
                {
                    if (Mathf.Abs(Input.GetAxisRaw(Vertical)) != 1)
                    {
                        SpecialMove6();
                    }
                }
            }
        }

        if (Input.GetButtonDown(LightKickButton) || Input.GetKeyDown(KeyCode.M) && useFirstController)
        {
            if (!isPlaying("SpecialMove7") && CanMove())
            {
                if ((IsLeft() && Input.GetAxisRaw(Horizontal) == 1) || (!IsLeft() && Input.GetAxisRaw(Horizontal) == -1))
                {
                    if (Mathf.Abs(Input.GetAxisRaw(Vertical)) != 1)
                    {
                        SpecialMove7();
                    }
                }
            }
        }

        if (Input.GetButtonDown(LightKickButton) || Input.GetKeyDown(KeyCode.M) && useFirstController)
        {
            if (!isPlaying("SpecialMove8") && CanMove() && Input.GetAxisRaw(Vertical) == 1 && Mathf.Abs(Input.GetAxisRaw(Horizontal)) != 1)
            {
                SpecialMove8();
            }
        }

        if (Input.GetButtonDown(LightKickButton) || Input.GetKeyDown(KeyCode.M) && useFirstController)
        {
            if (!isPlaying("SpecialMove9") && CanMove())
            {
                if ((IsLeft() && Input.GetAxisRaw(Horizontal) == -1) || (!IsLeft() && Input.GetAxisRaw(Horizontal) == 1))
                {
                    if (Mathf.Abs(Input.GetAxisRaw(Vertical)) != 1)
                    {
                        SpecialMove9();
                    }
                }
            }
        }

        if (Input.GetButtonDown(KickButton) || Input.GetKeyDown(KeyCode.K) && useFirstController)
        {
            if (!isPlaying("SpecialMove10") && !isPlaying("Run") && CanMove())
            {
                if ((IsLeft() && Input.GetAxisRaw(Horizontal) == 1) || (!IsLeft() && Input.GetAxisRaw(Horizontal) == -1))
                {
                    if (Mathf.Abs(Input.GetAxisRaw(Vertical)) != 1)
                    {
                        SpecialMove10();
                    }
                }
            }
        }

        if (Input.GetButtonDown(KickButton) || Input.GetKeyDown(KeyCode.K) && useFirstController)
        {
            if (!isPlaying("SpecialMove11") && CanMove() && Input.GetAxisRaw(Vertical) == 1 && Mathf.Abs(Input.GetAxisRaw(Horizontal)) != 1)
            {
                SpecialMove11();
            }
        }

        if (Input.GetButtonDown(KickButton) || Input.GetKeyDown(KeyCode.K) && useFirstController)
        {
            if (!isPlaying("SpecialMove12") && CanMove())
            {
                if ((IsLeft() && Input.GetAxisRaw(Horizontal) == -1) || (!IsLeft() && Input.GetAxisRaw(Horizontal) == 1))
                {
                    if (Mathf.Abs(Input.GetAxisRaw(Vertical)) != 1)
                    {
                        SpecialMove12();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Up to five hitboxes, each on its own timer; any slot HitBoxManager leaves null is skipped by
    /// CallHitbox's null check. The sound follows the first box.
    /// </summary>
    public void SpecialMove1()
    {
        PlayAnimation("SpecialMove1");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove1Time));
        StartCoroutine(CallHitbox("SpecialMove1", hitBoxManager.specialMove1Box, hitBoxManager.specialMove1BoxTime));
        StartCoroutine(CallHitbox("SpecialMove1", hitBoxManager.specialMove1Box2, hitBoxManager.specialMove1BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove1", hitBoxManager.specialMove1Box3, hitBoxManager.specialMove1BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove1", hitBoxManager.specialMove1Box4, hitBoxManager.specialMove1BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove1", hitBoxManager.specialMove1Box5, hitBoxManager.specialMove1BoxTime5));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.specialMove1BoxTime, "SpecialMove1"));
    }

    public void SpecialMove2()
    {
        PlayAnimation("SpecialMove2");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove2Time));
        StartCoroutine(CallHitbox("SpecialMove2", hitBoxManager.specialMove2Box, hitBoxManager.specialMove2BoxTime));
        StartCoroutine(CallHitbox("SpecialMove2", hitBoxManager.specialMove2Box2, hitBoxManager.specialMove2BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove2", hitBoxManager.specialMove2Box3, hitBoxManager.specialMove2BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove2", hitBoxManager.specialMove2Box4, hitBoxManager.specialMove2BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove2", hitBoxManager.specialMove2Box5, hitBoxManager.specialMove2BoxTime5));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.specialMove2BoxTime, "SpecialMove2"));
    }

    public void SpecialMove3()
    {
        PlayAnimation("SpecialMove3");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove3Time));
        StartCoroutine(CallHitbox("SpecialMove3", hitBoxManager.specialMove3Box, hitBoxManager.specialMove3BoxTime));
        StartCoroutine(CallHitbox("SpecialMove3", hitBoxManager.specialMove3Box2, hitBoxManager.specialMove3BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove3", hitBoxManager.specialMove3Box3, hitBoxManager.specialMove3BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove3", hitBoxManager.specialMove3Box4, hitBoxManager.specialMove3BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove3", hitBoxManager.specialMove3Box5, hitBoxManager.specialMove3BoxTime5));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.specialMove3BoxTime, "SpecialMove3"));
    }

    /// <summary>
    /// Chosen instead of SpecialMove4 while a punch window keeps Finish true.
    /// </summary>
    public void FinishDown() // SPECIAL MOVE 4
    {
        PlayAnimation("FinishDown");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.finishDownTime));
        StartCoroutine(CallHitbox("FinishDown", hitBoxManager.finishDownBox, hitBoxManager.finishDownBoxTime));
        StartCoroutine(CallHitbox("FinishDown", hitBoxManager.finishDownBox2, hitBoxManager.finishDownBoxTime2));
        StartCoroutine(CallHitbox("FinishDown", hitBoxManager.finishDownBox3, hitBoxManager.finishDownBoxTime3));
        StartCoroutine(CallHitbox("FinishDown", hitBoxManager.finishDownBox4, hitBoxManager.finishDownBoxTime4));
        StartCoroutine(CallHitbox("FinishDown", hitBoxManager.finishDownBox5, hitBoxManager.finishDownBoxTime5));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.finishDownBoxTime, "FinishDown"));
    }

    public void SpecialMove4()
    {
        PlayAnimation("SpecialMove4");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove4Time));
        StartCoroutine(CallHitbox("SpecialMove4", hitBoxManager.specialMove4Box, hitBoxManager.specialMove4BoxTime));
        StartCoroutine(CallHitbox("SpecialMove4", hitBoxManager.specialMove4Box2, hitBoxManager.specialMove4BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove4", hitBoxManager.specialMove4Box3, hitBoxManager.specialMove4BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove4", hitBoxManager.specialMove4Box4, hitBoxManager.specialMove4BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove4", hitBoxManager.specialMove4Box5, hitBoxManager.specialMove4BoxTime5));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.specialMove4BoxTime, "SpecialMove4"));
    }

    /// <summary>
    /// Chosen instead of SpecialMove5 while a punch window keeps Finish true.
    /// </summary>
    public void FinishUp() // SPECIAL MOVE 5
    {
        PlayAnimation("FinishUp");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.finishUpTime));
        StartCoroutine(CallHitbox("FinishUp", hitBoxManager.finishUpBox, hitBoxManager.finishUpBoxTime));
        StartCoroutine(CallHitbox("FinishUp", hitBoxManager.finishUpBox2, hitBoxManager.finishUpBoxTime2));
        StartCoroutine(CallHitbox("FinishUp", hitBoxManager.finishUpBox3, hitBoxManager.finishUpBoxTime3));
        StartCoroutine(CallHitbox("FinishUp", hitBoxManager.finishUpBox4, hitBoxManager.finishUpBoxTime4));
        StartCoroutine(CallHitbox("FinishUp", hitBoxManager.finishUpBox5, hitBoxManager.finishUpBoxTime5));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.finishUpBoxTime, "FinishUp"));
    }

    public void SpecialMove5()
    {
        PlayAnimation("SpecialMove5");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove5Time));
        StartCoroutine(CallHitbox("SpecialMove5", hitBoxManager.specialMove5Box, hitBoxManager.specialMove5BoxTime));
        StartCoroutine(CallHitbox("SpecialMove5", hitBoxManager.specialMove5Box2, hitBoxManager.specialMove5BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove5", hitBoxManager.specialMove5Box3, hitBoxManager.specialMove5BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove5", hitBoxManager.specialMove5Box4, hitBoxManager.specialMove5BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove5", hitBoxManager.specialMove5Box5, hitBoxManager.specialMove5BoxTime5));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.specialMove5BoxTime, "SpecialMove5"));
    }

    public void SpecialMove6()
    {
        PlayAnimation("SpecialMove6");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove6Time));
        StartCoroutine(CallHitbox("SpecialMove6", hitBoxManager.specialMove6Box, hitBoxManager.specialMove6BoxTime));
        StartCoroutine(CallHitbox("SpecialMove6", hitBoxManager.specialMove6Box2, hitBoxManager.specialMove6BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove6", hitBoxManager.specialMove6Box3, hitBoxManager.specialMove6BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove6", hitBoxManager.specialMove6Box4, hitBoxManager.specialMove6BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove6", hitBoxManager.specialMove6Box5, hitBoxManager.specialMove6BoxTime5));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.specialMove6BoxTime, "SpecialMove6"));
    }

    public void SpecialMove7()
    {
        PlayAnimation("SpecialMove7");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove7Time));
        StartCoroutine(CallHitbox("SpecialMove7", hitBoxManager.specialMove7Box, hitBoxManager.specialMove7BoxTime));
        StartCoroutine(CallHitbox("SpecialMove7", hitBoxManager.specialMove7Box2, hitBoxManager.specialMove7BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove7", hitBoxManager.specialMove7Box3, hitBoxManager.specialMove7BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove7", hitBoxManager.specialMove7Box4, hitBoxManager.specialMove7BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove7", hitBoxManager.specialMove7Box5, hitBoxManager.specialMove7BoxTime5));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.specialMove7BoxTime, "SpecialMove7"));
    }

    public void SpecialMove8()
    {
        PlayAnimation("SpecialMove8");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove8Time));
        StartCoroutine(CallHitbox("SpecialMove8", hitBoxManager.specialMove8Box, hitBoxManager.specialMove8BoxTime));
        StartCoroutine(CallHitbox("SpecialMove8", hitBoxManager.specialMove8Box2, hitBoxManager.specialMove8BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove8", hitBoxManager.specialMove8Box3, hitBoxManager.specialMove8BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove8", hitBoxManager.specialMove8Box4, hitBoxManager.specialMove8BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove8", hitBoxManager.specialMove8Box5, hitBoxManager.specialMove8BoxTime5));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.specialMove8BoxTime, "SpecialMove8"));
    }

    public void SpecialMove9()
    {
        PlayAnimation("SpecialMove9");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove9Time));
        StartCoroutine(CallHitbox("SpecialMove9", hitBoxManager.specialMove9Box, hitBoxManager.specialMove9BoxTime));
        StartCoroutine(CallHitbox("SpecialMove9", hitBoxManager.specialMove9Box2, hitBoxManager.specialMove9BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove9", hitBoxManager.specialMove9Box3, hitBoxManager.specialMove9BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove9", hitBoxManager.specialMove9Box4, hitBoxManager.specialMove9BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove9", hitBoxManager.specialMove9Box5, hitBoxManager.specialMove9BoxTime5));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.specialMove9BoxTime, "SpecialMove9"));
    }

    public void SpecialMove10()
    {
        PlayAnimation("SpecialMove10");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove10Time));
        StartCoroutine(CallHitbox("SpecialMove10", hitBoxManager.specialMove10Box, hitBoxManager.specialMove10BoxTime));
        StartCoroutine(CallHitbox("SpecialMove10", hitBoxManager.specialMove10Box2, hitBoxManager.specialMove10BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove10", hitBoxManager.specialMove10Box3, hitBoxManager.specialMove10BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove10", hitBoxManager.specialMove10Box4, hitBoxManager.specialMove10BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove10", hitBoxManager.specialMove10Box5, hitBoxManager.specialMove10BoxTime5));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.specialMove10BoxTime, "SpecialMove10"));
    }

    public void SpecialMove11()
    {
        PlayAnimation("SpecialMove11");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove11Time));
        StartCoroutine(CallHitbox("SpecialMove11", hitBoxManager.specialMove11Box, hitBoxManager.specialMove11BoxTime));
        StartCoroutine(CallHitbox("SpecialMove11", hitBoxManager.specialMove11Box2, hitBoxManager.specialMove11BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove11", hitBoxManager.specialMove11Box3, hitBoxManager.specialMove11BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove11", hitBoxManager.specialMove11Box4, hitBoxManager.specialMove11BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove11", hitBoxManager.specialMove11Box5, hitBoxManager.specialMove11BoxTime5));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.specialMove11BoxTime, "SpecialMove11"));
    }

    public void SpecialMove12()
    {
        PlayAnimation("SpecialMove12");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.specialMove12Time));
        StartCoroutine(CallHitbox("SpecialMove12", hitBoxManager.specialMove12Box, hitBoxManager.specialMove12BoxTime));
        StartCoroutine(CallHitbox("SpecialMove12", hitBoxManager.specialMove12Box2, hitBoxManager.specialMove12BoxTime2));
        StartCoroutine(CallHitbox("SpecialMove12", hitBoxManager.specialMove12Box3, hitBoxManager.specialMove12BoxTime3));
        StartCoroutine(CallHitbox("SpecialMove12", hitBoxManager.specialMove12Box4, hitBoxManager.specialMove12BoxTime4));
        StartCoroutine(CallHitbox("SpecialMove12", hitBoxManager.specialMove12Box5, hitBoxManager.specialMove12BoxTime5));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.specialMove12BoxTime, "SpecialMove12"));
    }

    /// <summary>
    /// Only while the Run state plays; these take the forward punch and kick that SpecialMove4 and
    /// SpecialMove10 decline while running.
    /// </summary>
    void FlyingAttacks()
    {
        if (Input.GetButtonDown(KickButton) || Input.GetKeyDown(KeyCode.K) && useFirstController)
        {
            if (isPlaying("Run") && CanMove())
            {
                FlyingKick();
            }
        }

        if (Input.GetButtonDown(PunchButton) || Input.GetKeyDown(KeyCode.J) && useFirstController)
        {
            if (isPlaying("Run") && CanMove())
            {
                FlyingPunch();
            }
        }
    }

    public void FlyingKick()
    {
        PlayAnimation("FlyingKick");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.flyingKickTime));
        StartCoroutine(CallHitbox("FlyingKick", hitBoxManager.flyingKickBox, hitBoxManager.flyingKickBoxTime));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.flyingKickBoxTime, "FlyingKick"));
    }

    public void FlyingPunch()
    {
        PlayAnimation("FlyingPunch");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.flyingPunchTime));
        StartCoroutine(CallHitbox("FlyingPunch", hitBoxManager.flyingPunchBox, hitBoxManager.flyingPunchBoxTime));
        StartCoroutine(CallPlayAttackSound2(hitBoxManager.flyingPunchBoxTime, "FlyingPunch"));
    }

    /// <summary>
    /// The super is allowed with own health at 0.25 or below, a super bar exactly at 1, or in
    /// training, and only while the enemy's health is above 0. The throw needs only a living enemy
    /// and no throw attempt already playing.
    /// </summary>
    void SuperAndTrow()
    {
        if (Input.GetButtonDown(SuperButton) || Input.GetKeyDown(KeyCode.O) && useFirstController)
        {
            if (!isPlaying("Super"))
            {
                if (playerHealth.transform.localScale.x <= 0.25f || superBar.transform.localScale.x == 1 || Menu.training)
                {
                    if (enemyHealth.transform.localScale.x > 0 && CanMove())
                    {
                        Super();
                    }
                }
            }
        }

        if (Input.GetButtonDown(ThrowButton) || Input.GetKeyDown(KeyCode.L) && useFirstController)
        {
            if (!isPlaying("ThrowAttempt") && enemyHealth.transform.localScale.x > 0 && CanMove())
            {
                Throw();
            }
        }
    }

    /// <summary>
    /// Chooses which resource pays for the super. Low health with this side's round flag still set,
    /// or practice mode, spends the once-per-round low-health super; otherwise a full bar is
    /// emptied. Example: health 0.2, p1Super false and bar 1 takes the bar path; health 0.2 with
    /// p1Super true takes the flag path and leaves the bar alone. Nothing happens once the round
    /// timer is 0 or either fighter's health is 0.
    /// </summary>
    public void Super()
    {
        if (roundManager.time > 0)
        {
            if (playerHealth.transform.localScale.x > 0
            && enemyHealth.transform.localScale.x > 0)
            {
                // `&&` binds before `||`, so practiceSuper alone is enough to choose this path.
                if (playerHealth.transform.localScale.x <= 0.25f
               && ((IamPlayer1 && roundManager.p1Super) || (!IamPlayer1 && roundManager.p2Super))
                 || (TuturialMode.practiceSuper))
                {
                    if (Menu.isOffline)
                    {
                        DisableSuperSignal();
                    }
                    else
                    {
                        // Online the RPC goes to all clients, so every copy hides the signal and
                        // clears the flag.
                        photonView.RPC("DisableSuperSignal", RpcTarget.All);
                    }
                }
                else if (superBar.transform.localScale.x == 1)
                {
                    if (Menu.isOffline)
                    {
                        ResetPlayerSuperBar();
                    }
                    else
                    {
                        // Online every copy empties the bar through the RPC.
                        photonView.RPC("ResetPlayerSuperBar", RpcTarget.All);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the Super attack itself; both payment paths end here.
    /// </summary>
    void EmptySpecialBar()
    {
        PlayAnimation("Super");
        StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.superTime));
        StartCoroutine(CallHitbox("Super", hitBoxManager.superBox, hitBoxManager.superBoxTime));
        StartCoroutine(CallPlayAttackSound1(hitBoxManager.superBoxTime, "Super"));
    }

    /// <summary>
    /// Plays the super sound, empties the bar and starts the attack.
    /// </summary>
    [PunRPC]
    void ResetPlayerSuperBar()
    {
        playerSoundManager.PlaySoundOneShot(playerSoundManager.superSound);

        // Only x is zeroed; the bar's y and z scale are kept.
        superBar.transform.localScale = new Vector3(0, superBar.transform.localScale.y, superBar.transform.localScale.z);
        EmptySpecialBar();
    }

    /// <summary>
    /// Spends the low-health super: plays the sound, hides superHealth and starts the attack.
    /// </summary>
    [PunRPC]
    void DisableSuperSignal()
    {
        playerSoundManager.PlaySoundOneShot(playerSoundManager.superSound);

        superHealth.SetActive(false);
        EmptySpecialBar();

        // In training Player1 keeps p1Super, so the low-health super can be repeated there;
        // Player2's flag is always cleared.
        if (IamPlayer1 && !Menu.training)
        {
            roundManager.p1Super = false;
        }
        else if (!IamPlayer1)
        {
            roundManager.p2Super = false;
        }
    }

    /// <summary>
    /// Rechecks the enemy's health, so a call from outside SuperAndTrow also needs a living enemy.
    /// </summary>
    public void Throw()
    {
        if (enemyHealth.transform.localScale.x > 0)
        {
            PlayAnimation("ThrowAttempt");
            StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.throwTime));
            StartCoroutine(CallHitbox("ThrowAttempt", hitBoxManager.throwBox, hitBoxManager.throwBoxTime));
            StartCoroutine(CallPlayAttackSound1(hitBoxManager.throwBoxTime, "ThrowAttempt"));
        }
    }

    /// <summary>
    /// Public RPC that starts the super follow-up. The routine holds givingSuperAttack true, which
    /// CanMove treats as locked, until SuperConfirm's hitbox closes or this fighter's health
    /// reaches 0.
    /// </summary>
    [PunRPC]
    public void ConfirmSuper()
    {
        StartCoroutine("ConfirmSuperRoutine");
    }

    IEnumerator ConfirmSuperRoutine()
    {
        givingSuperAttack = true;

        yield return new WaitForSeconds(0.1f);

        // Skips the whole follow-up if SuperAttack is already playing, so a repeated confirm does
        // not restart it.
        if (!isPlaying("SuperAttack"))
        {
            if (playerHealth.transform.localScale.x > 0)
            {
                PlayAnimation("SuperAttack");
                StartCoroutine(CallHitbox("SuperAttack", hitBoxManager.superAttackBox, hitBoxManager.superAttackBoxTime));
                StartCoroutine(CallHitbox("SuperAttack", hitBoxManager.superAttackBox2, hitBoxManager.superAttackBoxTime2));
                StartCoroutine(CallHitbox("SuperAttack", hitBoxManager.superAttackBox3, hitBoxManager.superAttackBoxTime3));
                StartCoroutine(CallHitbox("SuperAttack", hitBoxManager.superAttackBox4, hitBoxManager.superAttackBoxTime4));
                StartCoroutine(CallHitbox("SuperAttack", hitBoxManager.superAttackBox5, hitBoxManager.superAttackBoxTime5));
                StartCoroutine(CallPlayAttackSound2(hitBoxManager.superAttackBoxTime, "SuperAttack"));
            }

            // SuperConfirm follows after superAttackTime; while either fighter is in SuperConfirm,
            // CanMove is false for both of them.
            yield return new WaitForSeconds(hitBoxManager.superAttackTime);

            if (playerHealth.transform.localScale.x > 0)
            {
                PlayAnimation("SuperConfirm");
                StartCoroutine(CallHitbox("SuperConfirm", hitBoxManager.superConfirmBox, hitBoxManager.superConfirmBoxTime));
                StartCoroutine(CallPlayAttackSound2(hitBoxManager.superConfirmBoxTime, "SuperConfirm"));
            }
            else
            {
                givingSuperAttack = false;
            }
        }
    }

    /// <summary>
    /// Public RPC: plays the throw follow-up and locks input for throwConfirmTime, unless
    /// ThrowConfirm is already playing.
    /// </summary>
    [PunRPC]
    public void ConfirmThrow()
    {
        if (!isPlaying("ThrowConfirm"))
        {
            PlayAnimation("ThrowConfirm");
            StartCoroutine(SetMoveFalseAndTrue(hitBoxManager.throwConfirmTime));
        }
    }

    /// <summary>
    /// Runs every frame for local, AI and training fighters. The capsule is off only while this
    /// fighter is in ThrowConfirm and the enemy is in ThrowReaction, and is turned back on in every
    /// other frame.
    /// </summary>
    void SetCapsuleColliderOff()
    {
        if (EnemyIsPlaying("ThrowReaction") && isPlaying("ThrowConfirm"))
        {
            GetComponent<CapsuleCollider>().enabled = false;
        }
        else
        {
            GetComponent<CapsuleCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Holding away from the enemy with horizontal dominant sets block. The Block animation plays
    /// only when the enemy is in an attack state, no block reaction or break is playing, and the
    /// fighters are more than 2 units apart. Each branch returns early, so the reset at the end
    /// runs only when the hold condition fails.
    /// </summary>
    public void Block()
    {
        if (CanMove() && playerHealth.transform.localScale.x > 0 && ((Input.GetAxis(Horizontal) < 0 && IsLeft()) || (Input.GetAxis(Horizontal) > 0 && !IsLeft())))
        {
            if (HorizontarAxisIsBiggerThanVertical())
            {
                if (Menu.isOffline)
                {
                    SetBlockTrue();
                }
                else
                {
                    // Online, the owner sends the RPC only when the flag changes, so it is not
                    // sent again every frame while the stick is held.
                    if (!block)
                    {
                        if (photonView.IsMine)
                        {
                            photonView.RPC("SetBlockTrue", RpcTarget.All);
                        }
                    }
                }

                if (EnemyIsAttacking() && !isPlaying("CrouchBlock") && !isPlaying("BlockReact") && !isPlaying("BlockReact2") && !isPlaying("BlockBreak"))
                {
                    playersDistance = Vector3.Distance(transform.position, enemy.transform.position);

                    // At 2 units or closer the block flag is still set but the Block animation
                    // does not start. Example: at 1.5 units block is true and the current
                    // animation carries on.
                    if (playersDistance <= 2)
                    {
                        return;
                    }
                    else
                    {
                        PlayAnimation("Block");
                        playerAnimator.SetBool("Block", true);
                        return;
                    }
                    
                }
                else
                {
                    playerAnimator.SetBool("Block", false);
                    return;
                }
            }
        }

        // Reached when input is locked, the fighter has no health, the stick is not held away, or
        // the vertical axis is dominant.
        if (Menu.isOffline)
        {
            SetBlockFalse();
        }
        else
        {
            if (block)
            {
                if (photonView.IsMine)
                {
                    photonView.RPC("SetBlockFalse", RpcTarget.All);
                }
            }
        }

        playerAnimator.SetBool("Block", false);
    }

    /// <summary>
    /// RPC setters keep the block flags equal on every client; offline they are called directly.
    /// </summary>
    [PunRPC]
    void SetBlockFalse()
    {
        block = false;
    }

    [PunRPC]
    void SetBlockTrue()
    {
        block = true;
    }

    /// <summary>
    /// Holding down (raw vertical below 0) with vertical dominant sets crouchBlock, and CrouchBlock
    /// plays only while the enemy is attacking and this fighter is not in BlockBreak. Unlike Block
    /// there is no distance test. Offline the flag is written every frame; online only the owner
    /// sends it, and only on a change.
    /// </summary>
    public void CrouchBlock()
    {
        if (CanMove() && Input.GetAxisRaw(Vertical) < 0 && VerticalAxisIsBiggerThanHorizontal())
        {
            if (Menu.isOffline)
            {
                CrouchSetBlockTrue();
            }
            else
            {
                if (!crouchBlock)
                {
                    if (photonView.IsMine)
                    {
                        photonView.RPC("CrouchSetBlockTrue", RpcTarget.All);
                    }
                }
            }

            if (EnemyIsAttacking() && !isPlaying("BlockBreak"))
            {
                PlayAnimation("CrouchBlock");
                playerAnimator.SetBool("CrouchBlock", true);
            }
            else
            {
                playerAnimator.SetBool("CrouchBlock", false);
            }
        }
        else
        {
            if (Menu.isOffline)
            {
                SetCrouchBlockFalse();
            }
            else
            {
                if (crouchBlock)
                {
                    if (photonView.IsMine)
                    {
                        photonView.RPC("SetCrouchBlockFalse", RpcTarget.All);
                    }
                }
            }

            playerAnimator.SetBool("CrouchBlock", false);
        }
    }

    [PunRPC]
    void SetCrouchBlockFalse()
    {
        crouchBlock = false;
    }

    [PunRPC]
    void CrouchSetBlockTrue()
    {
        crouchBlock = true;
    }

    /// <summary>
    /// True for 1.2, 1.3 or 1 s after Punch1, Punch2 or Punch3 respectively; KickCombo and
    /// SpecialAttacks read it to choose finishers.
    /// </summary>
    public bool Finish()
    {
        if (punch1 || punch2 || punch3)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks the state name on animator layer 0 only, and returns false before the animator is
    /// assigned.
    /// </summary>
    public bool isPlaying(string animationName)
    {
        if (playerAnimator != null)
        {
            if (playerAnimator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Needs enemyAnimator, so it can be used only after SetConfigurations has run.
    /// </summary>
    public bool EnemyIsPlaying(string state)
    {
        if (enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName(state))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Locks are not counted: the first running copy to finish sets move back to true, even if a
    /// longer lock started later is still waiting.
    /// </summary>
    IEnumerator SetMoveFalseAndTrue(float waitingTime)
    {
        move = false;
        yield return new WaitForSeconds(waitingTime);
        move = true;
    }

    /// <summary>
    /// The enemy attack states that make Block and CrouchBlock play their animations; blocking
    /// reacts only to states listed here.
    /// </summary>
    public bool EnemyIsAttacking()
    {
        if (EnemyIsPlaying("LightPunch") || EnemyIsPlaying("LightKick")
          || EnemyIsPlaying("CrouchLightPunch") || EnemyIsPlaying("CrouchLightKick")
          || EnemyIsPlaying("CrouchKick") || EnemyIsPlaying("CrouchPunch")
          || EnemyIsPlaying("Punch1") || EnemyIsPlaying("Punch2")
          || EnemyIsPlaying("Punch3") || EnemyIsPlaying("Punch4")
          || EnemyIsPlaying("FinishDown") || EnemyIsPlaying("FinishUp")
          || EnemyIsPlaying("LightKick") || EnemyIsPlaying("LightKick")
          || EnemyIsPlaying("LightKick") || EnemyIsPlaying("LightKick")
          || EnemyIsPlaying("Kick1") || EnemyIsPlaying("Kick2")
          || EnemyIsPlaying("Super") || EnemyIsPlaying("SuperConfirm")
          || EnemyIsPlaying("ThrowAttempt") || EnemyIsPlaying("ThrowConfirm")
          || EnemyIsPlaying("SpecialMove1") || EnemyIsPlaying("SpecialMove2")
          || EnemyIsPlaying("SpecialMove3") || EnemyIsPlaying("SpecialMove4")
          || EnemyIsPlaying("SpecialMove5") || EnemyIsPlaying("SpecialMove6")
          || EnemyIsPlaying("SpecialMove7") || EnemyIsPlaying("SpecialMove8")
          || EnemyIsPlaying("SpecialMove9") || EnemyIsPlaying("SpecialMove10")
          || EnemyIsPlaying("SpecialMove11") || EnemyIsPlaying("SpecialMove12")
          || EnemyIsPlaying("FlyingKick") || EnemyIsPlaying("FlyingPunch"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// While any listed reaction state plays, CanMove is false and input is ignored.
    /// </summary>
    public bool NotPlayingHitAnimations()
    {
        if (!isPlaying("Hit1") && !isPlaying("Hit2") && !isPlaying("Hit3") && !isPlaying("Hit4") && !isPlaying("Hit5") && !isPlaying("Hit6")
            && !isPlaying("LowHit1") && !isPlaying("LowHit2") && !isPlaying("LowHit3") && !isPlaying("LowHit4")
            && !isPlaying("HeavyHit1") && !isPlaying("HeavyHit2")
            && !isPlaying("AirHit") && !isPlaying("AirHit1") && !isPlaying("AirHit2")
            && !isPlaying("ThrowReaction")
            && !isPlaying("ComboBreakHit")
            && !isPlaying("SuperHit") && !isPlaying("SuperAttack") && !isPlaying("SuperConfirmHit") && !isPlaying("WallBounce") && !isPlaying("Die") && !isPlaying("AirSuperHit")
            && !isPlaying("BlockBreak"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The single gate for input. All of these must hold: the move lock is clear, no reaction state
    /// plays, health is above 0, players may move, no super follow-up is running, this fighter is
    /// not in ThrowConfirm, and neither fighter is in SuperConfirm.
    /// </summary>
    public bool CanMove()
    {
        if (move
            && NotPlayingHitAnimations()
            && playerHealth.transform.localScale.x > 0
            && RoundManager.playersMove
            && !givingSuperAttack
            && !isPlaying("ThrowConfirm")
            && !isPlaying("SuperConfirm") && !EnemyIsPlaying("SuperConfirm"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each punch-flag coroutine sets its flag, waits and clears it; Punch1 to Punch3 pass 1.2, 1.3
    /// and 1 s.
    /// </summary>
    IEnumerator Punch1FalseTime(float waitingTime)
    {
        punch1 = true;
        yield return new WaitForSeconds(waitingTime);
        punch1 = false;
    }

    IEnumerator Punch2FalseTime(float waitingTime)
    {
        punch2 = true;
        yield return new WaitForSeconds(waitingTime);
        punch2 = false;
    }

    IEnumerator Punch3FalseTime(float waitingTime)
    {
        punch3 = true;
        yield return new WaitForSeconds(waitingTime);
        punch3 = false;
    }

    /// <summary>
    /// Opens a hitbox for 0.02 s after waitingTime, but only if the attack's state is still playing
    /// and the box exists, so an attack interrupted by a hit never opens its box. The swing sound
    /// plays with it, on every client when online. When the SuperConfirm box closes,
    /// givingSuperAttack is cleared and input unlocks.
    /// </summary>
    IEnumerator CallHitbox(string state, GameObject hitbox, float waitingTime)
    {
        yield return new WaitForSeconds(waitingTime);

        if (isPlaying(state) && hitbox != null)
        {
            hitbox.SetActive(true);

            if (Menu.isOffline)
            {
                // Offline the RPC method is simply called directly.
                PlaySwingSoundOnline();
            }
            else
            {
                photonView.RPC("PlaySwingSoundOnline", RpcTarget.All);
            }

            yield return new WaitForSeconds(0.02f);

            hitbox.SetActive(false);

            if (state == "SuperConfirm")
            {
                givingSuperAttack = false;
            }
        }
    }

    [PunRPC]
    void PlaySwingSoundOnline()
    {
        playerSoundManager.PlaySoundOneShot(playerSoundManager.swingSound);
    }

    /// <summary>
    /// Schedules the attack sound 0.2 s before the hitbox time, with the clamp acting as a floor at
    /// zero: 0.5 gives 0.3, and 0.15 gives 0. It plays only if the state is still running at that
    /// moment, and the coroutine skips the wait altogether when the fighter has no attackSound1.
    /// </summary>
    IEnumerator CallPlayAttackSound1(float waitingTime, string state)
    {
        waitingTime -= 0.2f;
        waitingTime = Mathf.Clamp(waitingTime, 0, waitingTime);

        if (playerSoundManager.attackSound1 != null)
        {
            yield return new WaitForSeconds(waitingTime);

            if (isPlaying(state))
            {
                if (Menu.isOffline)
                {
                    PlayAttackSound1();
                }
                else
                {
                    photonView.RPC("PlayAttackSound1", RpcTarget.All);
                }
            }
        }

        yield return null;
    }

    [PunRPC]
    void PlayAttackSound1()
    {
        playerSoundManager.audioSource.PlayOneShot(playerSoundManager.attackSound1);
    }

    /// <summary>
    /// Same as CallPlayAttackSound1 but with attackSound2; each attack method picks one of the two.
    /// </summary>
    IEnumerator CallPlayAttackSound2(float waitingTime, string state)
    {
        waitingTime -= 0.2f;
        waitingTime = Mathf.Clamp(waitingTime, 0, waitingTime);

        if (playerSoundManager.attackSound2 != null)
        {
            yield return new WaitForSeconds(waitingTime);

            if (isPlaying(state))
            {
                if (Menu.isOffline)
                {
                    PlayAttackSound2();
                }
                else
                {
                    photonView.RPC("PlayAttackSound2", RpcTarget.All);
                }
            }
        }

        yield return null;
    }

    [PunRPC]
    void PlayAttackSound2()
    {
        playerSoundManager.audioSource.PlayOneShot(playerSoundManager.attackSound2);
    }

    /// <summary>
    /// RPC target; Animator.Play switches this fighter's animator to the named state on whichever
    /// machine runs it.
    /// </summary>
    [PunRPC]
    void PlayAnimationOnlineOffline(string state)
    {
        playerAnimator.Play(state);
    }

    /// <summary>
    /// Every animation start goes through here: offline it plays directly, and online it goes by
    /// RPC to all clients so each copy of this fighter plays the same state. With neither menu flag
    /// set, nothing plays.
    /// </summary>
    void PlayAnimation(string state)
    {
        if (Menu.isOffline)
        {
            PlayAnimationOnlineOffline(state);
        }
        else if (Menu.isOnline)
        {
            photonView.RPC("PlayAnimationOnlineOffline", RpcTarget.All, state);
        }
    }
}
