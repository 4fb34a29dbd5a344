/*
 * Detects when this attack collider touches the opposing fighter and applies the result: a block
 * reaction, health-bar damage, super-bar gain, hit animations, sounds and particles. Once both
 * tagged fighters exist, SetConfigurations works out which side owns this box and caches the
 * opponent's components and the UI bars, and every later step depends on those references.
 * OnTriggerEnter hands off to HitBoxHitTheOpponent, which chooses a block, opponent-in-super or
 * normal-hit branch and calls the smaller effect methods. In offline play each effect runs
 * directly. Online, only the owning client sends it as a Photon RPC to all clients, so every
 * client runs the same effect locally. Health and super bars are stored as localScale.x in the
 * range 0..1.
 */
using System;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HitBox : MonoBehaviour
{
    /// <summary>
    /// Empty until SetConfigurations runs. Until then OnTriggerEnter compares parent tags against
    /// null, which no tag string equals, so no hit registers before configuration.
    /// </summary>
    private string enemyTag;

    private PhotonView photonView;

    private Animator enemyAnimator;
    private Animator animator;
    private PlayerSoundManager playerSoundManager;
    private PlayerSoundManager enemySoundManager;
    private PlayerController playerController;
    private PlayerController enemyPlayerController;
    private PlayerParticleManager playerParticleManager;
    private RoundManager roundManager;
    private HealthUpdate healthUpdate;
    private TuturialMode tuturialMode;

    private GameObject player;
    private GameObject enemy;
    private GameObject enemyHealth;
    private GameObject playerHealth;
    private GameObject superBar;
    /// <summary>
    /// Compared with TuturialMode.currentAttackID in HitBoxHitTheOpponent to report tutorial
    /// success for this specific attack.
    /// </summary>
    public int hitBoxID;
    /// <summary>
    /// Fraction of the 0..1 health bar removed per hit; UpdateSuperBar also adds 0.6 times this to
    /// the attacker's super bar. Example: 0.1 takes 0.1 off the opponent's health and adds 0.06 to
    /// the super bar.
    /// </summary>
    public float damage;
    /// <summary>
    /// Animator state name to play on the opponent. Start uses it to set the air, particle and
    /// sound flags below, and an empty value plays no hit animation.
    /// </summary>
    public string hitAnimation;
    /// <summary>
    /// True for the ground, low, throw and air reactions listed in Start. Used to continue air
    /// juggles and to choose Die on a knockout.
    /// </summary>
    private bool airHit;
    /// <summary>
    /// Particle selectors read by InstatieteHitParticle; each true flag spawns its own particle, so
    /// several can fire for one hit.
    /// </summary>
    private bool particle1, particle2, particle3;
    /// <summary>
    /// Sound selectors read by CallHitSound, where only the first true flag in order 1, 2, 3 plays.
    /// </summary>
    private bool hitSound1, hitSound2, hitSound3;
    /// <summary>
    /// Ensures configuration is triggered once per component, whichever of Start or Update first
    /// sees both fighters.
    /// </summary>
    private bool playersActivated;

    private GameObject player1;
    private GameObject player2;

    /// <summary>
    /// The hit box must sit two levels below the fighter root. The PlayerController cached here
    /// lets Start and Update check ownership before SetConfigurations replaces it.
    /// </summary>
    void Awake()
    {
        photonView = GetComponent<PhotonView>();
        player = transform.parent.parent.gameObject;
        playerController = player.GetComponent<PlayerController>();
        tuturialMode = FindObjectOfType<TuturialMode>();
    }

    void Start()
    {
        photonView = GetComponent<PhotonView>();
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");


        // Classifies the hit once. Example: "LowHit2" gives airHit, particle1 and hitSound1;
        // "SuperConfirmHit" gives all three particles and hitSound3; anything else, such as
        // "SuperHit" or "", gives particle2 and hitSound2.
        if (hitAnimation == "Hit1" || hitAnimation == "Hit2" || hitAnimation == "Hit3" || hitAnimation == "Hit4" || hitAnimation == "Hit5" || hitAnimation == "Hit6" || hitAnimation == "LowHit1" || hitAnimation == "LowHit2" || hitAnimation == "LowHit3" || hitAnimation == "ThrowReaction" || hitAnimation == "AirHit" || hitAnimation == "AirHit1" || hitAnimation == "AirHit2")
        {
            airHit = true;
            particle1 = true;
            particle2 = false;
            particle3 = false;
            hitSound1 = true;
            hitSound2 = false;
            hitSound3 = false;
        }
        else if (hitAnimation == "SuperConfirmHit")
        {
            airHit = false;
            particle1 = true;
            particle2 = true;
            particle3 = true;
            hitSound1 = false;
            hitSound2 = false;
            hitSound3 = true;
        }

        else
        {
            airHit = false;
            particle1 = false;
            particle2 = true;
            particle3 = false;
            hitSound1 = false;
            hitSound2 = true;
            hitSound3 = false;
        }


        // If both fighters already exist at Start, configure now. Online, only the owner sends the
        // RPC, and it runs on this box's copy on every client, so each client caches its own
        // references.
        if (player1 != null && player2 != null && playersActivated == false)
        {
            playersActivated = true;

            if (Menu.isOffline)
                SetConfigurations();
            else
            {
                if (playerController.photonView.IsMine)
                    photonView.RPC("SetConfigurations", RpcTarget.All);
            }
        }
    }

    /// <summary>
    /// Polls for both fighter tags each frame so configuration still happens when the opponent
    /// spawns after this box. Once playersActivated is set, the lookups still run but the block is
    /// skipped.
    /// </summary>
    void Update()
    {
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        if (player1 != null && player2 != null && playersActivated == false)
        {
            playersActivated = true;

            if (Menu.isOffline)
                SetConfigurations();
            else
            {
                if (playerController.photonView.IsMine)
                    photonView.RPC("SetConfigurations", RpcTarget.All);
            }
        }
    }

    [PunRPC]
    void SetConfigurations()
    {
        // Sides are chosen from the root's tag. The Player1 side treats P2Health as enemy health
        // and uses P1Health and P1SuperBar as its own; the Player2 side mirrors this.
        roundManager = FindObjectOfType<RoundManager>();
        healthUpdate = transform.parent.parent.GetComponent<HealthUpdate>();
        if (transform.parent.parent.tag == "Player1")
        {
            player = GameObject.FindGameObjectWithTag("Player1");
            enemy = GameObject.FindGameObjectWithTag("Player2");

            enemyTag = "Player2";
            enemyAnimator = enemy.GetComponent<Animator>();
            animator = player.GetComponent<Animator>();
            enemyPlayerController = enemy.GetComponent<PlayerController>();
            playerController = player.GetComponent<PlayerController>();
            playerParticleManager = player.GetComponent<PlayerParticleManager>();
            playerSoundManager = player.GetComponent<PlayerSoundManager>();
            enemySoundManager = enemy.GetComponent<PlayerSoundManager>();

            enemyHealth = GameObject.FindGameObjectWithTag("P2Health");
            playerHealth = GameObject.FindGameObjectWithTag("P1Health");

            superBar = GameObject.FindGameObjectWithTag("P1SuperBar");
        }
        else
        {
            player = GameObject.FindGameObjectWithTag("Player2");
            enemy = GameObject.FindGameObjectWithTag("Player1");

            enemyTag = "Player1";
            enemyAnimator = enemy.GetComponent<Animator>();
            animator = player.GetComponent<Animator>();
            enemyPlayerController = enemy.GetComponent<PlayerController>();
            playerController = player.GetComponent<PlayerController>();
            playerParticleManager = player.GetComponent<PlayerParticleManager>();
            playerSoundManager = player.GetComponent<PlayerSoundManager>();
            enemySoundManager = enemy.GetComponent<PlayerSoundManager>();

            enemyHealth = GameObject.FindGameObjectWithTag("P1Health");
            playerHealth = GameObject.FindGameObjectWithTag("P2Health");

            superBar = GameObject.FindGameObjectWithTag("P2SuperBar");
        }
    }

    /// <summary>
    /// Counts only colliders whose direct parent carries the opponent's tag. Online, only the owner
    /// reports the hit, so one RPC is sent instead of one per client.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.parent != null)
        {
            if (other.transform.parent.tag == enemyTag)
            {
                if (Menu.isOffline)
                    HitBoxHitTheOpponent();
                else
                {
                    if (playerController.photonView.IsMine)
                    {
                        photonView.RPC("HitBoxHitTheOpponent", RpcTarget.All);
                    }
                }
            }
        }
    }

    [PunRPC]
    void HitBoxHitTheOpponent()
    {
        // The super bar fills only while the attacker's own health is above zero and the round
        // timer is running. It does not fill while the attacker is in any super state, so a super
        // cannot recharge its own bar.
        if (playerHealth.transform.localScale.x > 0 && roundManager.time > 0)
        {
            //Canlı bar dolumu
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("SuperAttack") && !animator.GetCurrentAnimatorStateInfo(0).IsName("SuperConfirm") && !animator.GetCurrentAnimatorStateInfo(0).IsName("Super"))
            {
                // This handler already runs on every client through RPC. The IsMine checks here
                // and below let only the owner send follow-up RPCs, so each effect runs once per
                // client.
                if (Menu.isOffline)
                    UpdateSuperBar();
                else if (playerController.photonView.IsMine)
                    photonView.RPC("UpdateSuperBar", RpcTarget.All);
            }
        }

        // setCurrentAttackID is cleared after reporting, so a combo that lands the same box
        // repeatedly reports tutorial success only once.
        if (Menu.training && Menu.tuturial && hitBoxID == TuturialMode.currentAttackID)
        {
            if (TuturialMode.setCurrentAttackID)
            {
                tuturialMode.CallTuturialSuccess();
                TuturialMode.setCurrentAttackID = false;
            }
        }

        // && binds tighter than ||, so this reads: not a throw, and either (standing block and not
        // a LowAttackBox) or (crouch block and not an UpAttackBox), and the opponent still has
        // health. Throws are never blocked, lows beat standing blocks and overheads beat crouch
        // blocks.
        if (hitAnimation != "ThrowReaction" && ((enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Block") || enemyPlayerController.block == true || enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("BlockReact") || enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("BlockReact2") || enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("BlockBreak")) && transform.tag != "LowAttackBox" || (enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("CrouchBlock") || enemyPlayerController.crouchBlock == true) && transform.tag != "UpAttackBox") && enemyHealth.transform.localScale.x > 0)
        {
            if (Menu.isOffline)
            {
                PlayBlockReact();
                PlaySound();
                InstatieteBlockParticle();
            }
            else
            {
                if (playerController.photonView.IsMine)
                {
                    photonView.RPC("PlayBlockReact", RpcTarget.All);
                    photonView.RPC("PlaySound", RpcTarget.All);
                    try
                    {
                        photonView.RPC("InstatieteBlockParticle", RpcTarget.All);
                    }
                    catch (NullReferenceException)
                    {
                        return;
                    }
                }
            }
        }
        else if (enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Super"))
        {
            if (Menu.isOffline)
            {
                TakeDamage();
            }
            else
            {
                if (playerController.photonView.IsMine)
                {
                    try
                    {
                        photonView.RPC("TakeDamage", RpcTarget.All);
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
            }

            if (enemyHealth.transform.localScale.x == 0)
            {
                if (Menu.isOffline)
                {
                    PlayOpponentHitAnimation();
                }
                else
                {
                    if (playerController.photonView.IsMine)
                    {
                        photonView.RPC("PlayOpponentHitAnimation", RpcTarget.All);
                    }
                }
            }

            if (Menu.isOffline)
            {
                CallHitSound();
            }
            else
            {
                if (playerController.photonView.IsMine)
                {
                    try
                    {
                        photonView.RPC("CallHitSound", RpcTarget.All);
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
            }

            // Called directly on every client because InstatieteHitParticle does its own
            // offline/owner split.
            InstatieteHitParticle();
        }
        else
        {
            // Wake-ups, LowHit4 and WallBounce are recovery states. A hit here still deals damage
            // but starts no new reaction unless it is a knockout, which is handled at the end of
            // the else branch.
            if (!enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("WakeUp1") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("WakeUp2") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("LowHit4") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("WallBounce") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("WakeUp3"))
            {
                if (Menu.isOffline)
                {
                    TakeDamage();
                }
                else
                {

                    if (playerController.photonView.IsMine)
                    {
                        try
                        {
                            photonView.RPC("TakeDamage", RpcTarget.All);

                        }
                        catch (NullReferenceException)
                        {
                        }
                    }
                }

                if (Menu.isOffline)
                {
                    PlayOpponentHitAnimation();
                }
                else
                {
                    if (playerController.photonView.IsMine)
                    {
                        try
                        {
                            photonView.RPC("PlayOpponentHitAnimation", RpcTarget.All);
                        }
                        catch (NullReferenceException)
                        {
                        }
                    }
                }

                if (Menu.isOffline)
                {
                    CallHitSound();
                }
                else
                {
                    if (playerController.photonView.IsMine)
                    {
                        try
                        {
                            photonView.RPC("CallHitSound", RpcTarget.All);
                        }
                        catch (NullReferenceException)
                        {
                        }
                    }
                }

                InstatieteHitParticle();
            }
            else
            {
                if (Menu.isOffline)
                {
                    TakeDamage();
                }
                else
                {
                    if (playerController.photonView.IsMine)
                    {
                        try
                        {
                            photonView.RPC("TakeDamage", RpcTarget.All);

                        }
                        catch (NullReferenceException)
                        {
                        }
                    }
                }

                if (Menu.isOffline)
                {
                    CallHitSound();
                }
                else
                {
                    if (playerController.photonView.IsMine)
                    {
                        try
                        {
                            photonView.RPC("CallHitSound", RpcTarget.All);
                        }
                        catch (NullReferenceException)
                        {
                        }
                    }
                }

                InstatieteHitParticle();

                // On a knockout, an air-capable hit other than AirHit plays Die; any other
                // knockout goes through the normal reaction choice. PlayAnimation does its own
                // routing, so no owner check is needed here.
                if (enemyHealth.transform.localScale.x == 0 && airHit == true && hitAnimation != "AirHit")
                {
                    PlayAnimation("Die"); //Eğer enemy die ise 
                }
                else if (enemyHealth.transform.localScale.x == 0)
                {
                    if (Menu.isOffline)
                    {
                        PlayOpponentHitAnimation();
                    }
                    else
                    {
                        if (playerController.photonView.IsMine)
                        {
                            photonView.RPC("PlayOpponentHitAnimation", RpcTarget.All);
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// The subtraction is clamped at 0. Example: health 0.25 and damage 0.3 give 0, not -0.05. This
    /// matters because the knockout checks here and in HitBoxHitTheOpponent compare with exactly 0.
    /// After time runs out no health is removed, but the update call and vibration still run.
    /// </summary>
    [PunRPC]
    void TakeDamage()
    {
        if (roundManager.time > 0)
            enemyHealth.transform.localScale = new Vector3(Mathf.Clamp01(enemyHealth.transform.localScale.x - damage), enemyHealth.transform.localScale.y, enemyHealth.transform.localScale.z);

        healthUpdate.CallEnableHealthUpdate(); //Canlının kırmızı olan barını aktif ediyoruz

        // A knockout ends the round except in training. The RoundManager die-sound flags limit the
        // opponent's death cry to one play, and it is held back while the attacker is in Super or
        // SuperAttack.
        if (enemyHealth.transform.localScale.x == 0 && !Menu.training) //Round Bitimi
        {

            if (transform.parent.parent.tag == "Player1")
            {
                if (RoundManager.playP2DieSound == true)
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Super") && !animator.GetCurrentAnimatorStateInfo(0).IsName("SuperAttack"))
                    {
                        RoundManager.playP2DieSound = false;
                        enemy.GetComponent<PlayerSoundManager>().PlaySoundOneShot(enemy.GetComponent<PlayerSoundManager>().dieSound);
                    }
                }
            }

            else if (transform.parent.parent.tag == "Player2")
            {
                if (RoundManager.playP1DieSound == true && !animator.GetCurrentAnimatorStateInfo(0).IsName("Super") && !animator.GetCurrentAnimatorStateInfo(0).IsName("SuperAttack"))
                {
                    RoundManager.playP1DieSound = false;
                    enemy.GetComponent<PlayerSoundManager>().PlaySoundOneShot(enemy.GetComponent<PlayerSoundManager>().dieSound);
                }
            }

            else
            {
                // Reached only when the root is tagged neither Player1 nor Player2.
                CallHitSound();
            }

            // Online, the owner broadcasts RoundCheckInformations, which runs RoundCheck only on
            // the client flagged as server, so the round result is decided in one place.
            if (Menu.isOffline)
            {
                roundManager.RoundCheck();
            }
            else if (Menu.isOnline && playerController.photonView.IsMine)
            {
                try
                {
                    photonView.RPC("RoundCheckInformations", RpcTarget.All);
                }
                catch (NullReferenceException)
                {
                }
            }
        }
        playerController.CallVibration(); //Oyuncuyu titretiyorum hasar alınca
    }

    [PunRPC]
    void RoundCheckInformations()
    {
        if (PhotonLobby.IamTheServer)
        {
            roundManager.RoundCheck();
        }
    }

    /// <summary>
    /// SuperHit always plays BlockBreak. Otherwise the two reactions alternate: an opponent in
    /// BlockReact gets BlockReact2, and one in BlockReact2 gets BlockReact. An opponent
    /// crouch-blocking or walking gets no reaction animation.
    /// </summary>
    [PunRPC]
    void PlayBlockReact()
    {
        if (hitAnimation == "SuperHit")
        {
            PlayAnimation("BlockBreak");
        }
        else if (!enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("BlockReact") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("CrouchBlock") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("WalkLeft") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("WalkRight"))
        {
            PlayAnimation("BlockReact");
            return;
        }

        else if (!enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("BlockReact2") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("CrouchBlock") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("WalkLeft") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("WalkRight"))
        {
            PlayAnimation("BlockReact2");
            return;
        }
    }

    /// <summary>
    /// A priority chain in which the first matching case decides the opponent's reaction.
    /// </summary>
    [PunRPC]
    void PlayOpponentHitAnimation()
    {
        // AirHit plays ComboBreakHit when NotPlayingHitAnimations returns false, unless the
        // opponent is being thrown.
        if (hitAnimation == "AirHit" && !enemyPlayerController.NotPlayingHitAnimations() && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("ThrowReaction"))
        {
            PlayAnimation("ComboBreakHit");
        }
        else if (airHit == true && (enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("AirHit") || enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("AirHit1") || enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("AirHit2")))
        {
            if (hitAnimation == "AirHit")
            {

                PlayAnimation("ComboBreakHit");

            }
            else if (enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("AirHit") || enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("AirHit2"))
            {
                PlayAnimation("AirHit1");
            }
            else if (enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("AirHit1"))
            {
                PlayAnimation("AirHit2");
            }
        }
        else if (airHit == true && (enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("PunchFinish") || enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("KickFinish") || enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("FlyingKick") || enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("FlyingPunch") || enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("SpecialMove3")))
        {
            PlayAnimation("AirHit");
        }

        else if (hitAnimation == "ThrowReaction")
        {
            // The opponent is turned toward the thrower and the throw reaction starts only if one
            // is not already running. ConfirmThrow runs only while the attacker still has health.
            if (!enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("ThrowReaction"))
            {
                enemy.transform.LookAt(player.transform.position); //Karşı tarafa doğru bakmasını sağlıyoruz
                PlayAnimation(hitAnimation);
            }

            if (playerHealth.transform.localScale.x > 0)
            {
                playerController.ConfirmThrow();
            }

        }
        else if (hitAnimation == "SuperHit")
        {

            // An airborne opponent gets AirSuperHit instead of the grounded SuperHit. Both trigger
            // slow motion, and the attacker's super is confirmed only while the attacker is alive.
            if (!enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("AirHit") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("AirHit1") && !enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("AirHit2"))
                PlayAnimation(hitAnimation);
            else
                PlayAnimation("AirSuperHit");

            roundManager.CallSlowMotion();

            if (playerHealth.transform.localScale.x > 0)
            {
                playerController.ConfirmSuper();
            }
        }
        else if (hitAnimation == "SuperConfirmHit")
        {
            PlayAnimation(hitAnimation);
            roundManager.CallSlowMotion();
        }
        else if (hitAnimation != "")
        {
            // A knockout by an air-capable hit other than AirHit plays Die instead of the normal
            // reaction.
            if (enemyHealth.transform.localScale.x == 0 && airHit == true && hitAnimation != "AirHit")
            {
                PlayAnimation("Die"); //Eğer enemy die ise 
            }
            else if (hitAnimation == "Hit1" || hitAnimation == "Hit2")
            {
                // Repeated Hit1 or Hit2 on an opponent already in that state plays the other one,
                // so the reaction visibly restarts. Example: Hit1 on an opponent in Hit1 plays
                // Hit2.
                if (hitAnimation == "Hit1" && enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hit1"))
                {
                    PlayAnimation("Hit2");
                }
                else if (hitAnimation == "Hit2" && enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hit2"))
                {
                    PlayAnimation("Hit1");
                }
                else
                    PlayAnimation(hitAnimation);
            }
            else
            {
                PlayAnimation(hitAnimation);
            }
        }
    }

    [PunRPC]
    void UpdateSuperBar()
    {
        // Records whether the bar was full before this hit, so the full-bar sound plays only on
        // the transition to 1.
        bool fullBar;
        if (superBar.transform.localScale.x < 1)
        {
            fullBar = false;
        }
        else
        {
            fullBar = true;
        }

        float newSuperBar = damage * 0.6f; //Canlı bar her vuruşta nekadar dolsun

        // Example: bar 0.95 and damage 0.1 add 0.06, which clamps to 1 and plays the sound. A
        // later hit at 1 finds fullBar true and stays silent.
        superBar.transform.localScale = new Vector3(Mathf.Clamp01(superBar.transform.localScale.x + newSuperBar), superBar.transform.localScale.y, superBar.transform.localScale.z);

        if (superBar.transform.localScale.x == 1f && fullBar == false)
        {
            playerSoundManager.PlaySoundOneShot(playerSoundManager.fullSpecialBarSound);
        }

        // The bar image is faint (alpha 30) while filling and opaque once full.
        if (superBar.transform.localScale.x < 1)
        {
            superBar.GetComponent<UnityEngine.UI.Image>().color = new Color32(0, 255, 212, 30);
        }
        else
        {
            superBar.GetComponent<UnityEngine.UI.Image>().color = new Color32(0, 255, 212, 255);
        }

    }

    [PunRPC]
    void SlowMotionInformation()
    {
        roundManager.CallSlowMotion();
    }

    [PunRPC]
    void CallHitSound()
    {
        // The attacker's sound comes from the first true flag, and the opponent's takeHitSound
        // plays every time.
        if (hitSound1)
        {
            playerSoundManager.PlaySoundOneShot(playerSoundManager.hitSound1);
        }

        else if (hitSound2)
        {
            playerSoundManager.PlaySoundOneShot(playerSoundManager.hitSound2);
        }

        else if (hitSound3)
        {
            playerSoundManager.PlaySoundOneShot(playerSoundManager.hitSound3);
        }

        enemySoundManager.PlaySoundOneShot(enemySoundManager.takeHitSound);
    }

    /// <summary>
    /// Not an RPC itself. Each enabled flag sends its own particle RPC, so a SuperConfirmHit spawns
    /// all three particles.
    /// </summary>
    void InstatieteHitParticle()
    {
        if (particle1 == true) //Particle1
        {
            if (Menu.isOffline)
            {
                InstatieteHitParticle1();
            }
            else if (playerController.photonView.IsMine)
            {
                photonView.RPC("InstatieteHitParticle1", RpcTarget.All);
            }
        }
        //particle2
        if (particle2 == true)
        {
            if (Menu.isOffline)
            {
                InstatieteHitParticle2();
            }
            else if (playerController.photonView.IsMine)
            {
                photonView.RPC("InstatieteHitParticle2", RpcTarget.All);
            }
        }
        //particle3
        if (particle3 == true)
        {
            if (Menu.isOffline)
            {
                InstatieteHitParticle3();
            }
            else if (playerController.photonView.IsMine)
            {
                photonView.RPC("InstatieteHitParticle3", RpcTarget.All);
            }
        }
    }

    [PunRPC]
    void InstatieteHitParticle1()
    {
        // Spawned through the attacker's particle manager at this hit box's position and rotation,
        // so the effect appears where the attack landed.
        playerParticleManager.InstatieteParticle(playerParticleManager.hitParticle1, this.transform.position, this.transform.rotation);
    }

    [PunRPC]
    void InstatieteHitParticle2()
    {
        playerParticleManager.InstatieteParticle(playerParticleManager.hitParticle2, this.transform.position, this.transform.rotation);
    }

    [PunRPC]
    void InstatieteHitParticle3()
    {
        playerParticleManager.InstatieteParticle(playerParticleManager.hitParticle3, this.transform.position, this.transform.rotation);
    }

    [PunRPC]
    void InstatieteBlockParticle()
    {
        playerParticleManager.InstatieteParticle(playerParticleManager.blockParticle, this.transform.position, this.transform.rotation);
    }

    [PunRPC]
    void PlaySound()
    {
        playerSoundManager.PlaySoundOneShot(playerSoundManager.blockSound);
    }

    /// <summary>
    /// Plays the named state on the opponent's Animator. A NullReferenceException, such as before
    /// SetConfigurations has cached enemyAnimator, is swallowed.
    /// </summary>
    [PunRPC]
    void PlayOpponentAnimation(string state)
    {
        try
        {
            enemyAnimator.Play(state);
        }
        catch (NullReferenceException)
        {
            return;
        }
    }

    /// <summary>
    /// Central routing for opponent animations. Offline it plays directly; online the owner sends
    /// the state name as the RPC argument to every client.
    /// </summary>
    void PlayAnimation(string stateAnimation)
    {
        if (Menu.isOffline)
        {
            PlayOpponentAnimation(stateAnimation);
        }
        else
        {
            if (playerController.photonView.IsMine)
            {
                try
                {
                    photonView.RPC("PlayOpponentAnimation", RpcTarget.All, stateAnimation);
                }
                catch (NullReferenceException)
                {
                    return;
                }

            }
        }
    }
}
