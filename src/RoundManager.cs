/*
 * Runs the round and match flow of a two-player fight scene, offline or over Photon. Once both
 * tagged player objects exist, SetConfigurations caches the scene objects and PlayAgain resets the
 * point markers before starting BeginRound. BeginRound resets positions and health bars, plays the
 * intros on a match's first round, shows the Ready and Fight banners, then enables movement and
 * the clock. ExecuteRoundCheck, or TimeOver when the clock reaches zero, picks a round winner by
 * comparing the x scale of the two health bars. Each round win lights the next victory point, and
 * lighting the last one runs a match-victory coroutine followed by the play-again panels, the next
 * arcade stage or the online first-to-three check. Online, only the peer where
 * PhotonLobby.IamTheServer is true sends the RPCs to all, so both peers run the same steps, and
 * the public static flags expose the round state to other classes.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using XInputDotNetPure;

/// <summary>
/// Expects a PhotonView and an AudioSource on its own GameObject, both fetched with GetComponent.
/// </summary>
public class RoundManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start and used for every RPC this class sends; it stays unset until Start runs.
    /// </summary>
    PhotonView photonView;
    InGamePhotonLobby inGamePhotonLobby;
    ArcadeModeManager arcadeModeManager;

    //diz se os playeres ja querem jogar novamente
    bool player1WantToPlayAgain = false;
    /// <summary>
    /// Both flags are cleared in PlayAgain and read in CallPlayAgain to see whether the other peer
    /// has already agreed to a rematch.
    /// </summary>
    bool player2WantToPlayAgain = false;


    /// <summary>
    /// Latches that let the victory-point loop light exactly one point per round win; each
    /// WinTheRound method sets its latch true on entry and clears it after lighting a point.
    /// </summary>
    bool player1CheckVictories = true;
    bool player2CheckVictories = true;
    /// <summary>
    /// False during delays, intros and banners and after a round is decided; BeginRound sets it
    /// true only right after the Fight banner starts.
    /// </summary>
    public static bool playersMove = false;
    /// <summary>
    /// Update clears it while the black panel is visible, and BeginRound clears it for the
    /// first-round intro.
    /// </summary>
    public static bool cameraFallowPosition = true;
    /// <summary>
    /// Set back to true by BeginRound at the start of each playable round.
    /// </summary>
    public static bool playP1DieSound = true;
    public static bool playP2DieSound = true;
    /// <summary>
    /// Set by the matching WinTheRound method and cleared when the next round starts moving; while
    /// set, ExecuteRoundCheck and DecrimentTime will not decide that round again.
    /// </summary>
    public static bool player1Win = false;
    public static bool player2Win = false;
    /// <summary>
    /// True from a match-victory coroutine until PlayAgain starts the next match.
    /// </summary>
    public static bool matchFinished = false;
    /// <summary>
    /// Set true once the intro has finished (or is skipped) and cleared right after the Fight
    /// banner starts.
    /// </summary>
    public static bool forceCameratoBeInStartPosition = false;

    /// <summary>
    /// Set true when a new round starts; Player2WinTheRound, DoubleKO and both match-victory
    /// coroutines set it false.
    /// </summary>
    public static bool playStageMusicOnResume = true;
    /// <summary>
    /// BeginRound sets it true when a round begins; it is not cleared anywhere in this class.
    /// </summary>
    public static bool jumpTuturial = false;

    //diz se os playeres ja foram ativados
    bool playersActivated = false;

    /// <summary>
    /// Enables DecrimentTime from Update; it turns on after Fight and turns off in
    /// SetPlayersMoveFalse and TimeOver.
    /// </summary>
    bool timer = false;
    /// <summary>
    /// One-shot latch for the time-out decision: BeginRound arms it, and TimeOver disarms it before
    /// picking a winner, so a round is decided by time at most once.
    /// </summary>
    bool callTimeOverController = false;

    //diz o tempo de intro da cena
    public float introTime;

    //variaveis para deixar as barras ciclicas
    float p1SuperController;
    /// <summary>
    /// Hold the current Mathf.PingPong value, between 0 and 1, that drives the low-health blink.
    /// </summary>
    float p2SuperController;


    //texto que recebe os segundos de cada round
    public TextMeshProUGUI timeText;
    //texto que recebe os milesimos de cada round
    public TextMeshProUGUI milisecondsText;

    //tempo maximo do player em cada round
    public float maxRoundTaime;

    //recebe o tempo que o player demorou para fazer um round
    public float time;
    /// <summary>
    /// Holds hundredths of a second, not milliseconds. DecrimentTime derives it as the fractional
    /// part of time times 100, clamped to 0..99.
    /// </summary>
    public float miliseconds;

    //numero de rounds
    public static int roundNumbers;

    //guarda o valor de roundsNumber para caso tenha queda de conecção online o Script InGamPhoton Lobby conecte novamente
    public static int auxRoundNumber;

    //som padrão da cena
    AudioSource audioSource;

    //musica de fundo da cena
    AudioSource stageMusic;

    //script onde estão os sons do player
    PlayerSoundManager player1SoundManager;
    /// <summary>
    /// Taken from the player objects in SetConfigurations and used for the intro and victory voice
    /// lines.
    /// </summary>
    PlayerSoundManager player2SoundManager;

    //pega a posição da camera
    GameObject mainCamera;
    //pega a posição de inicio do player1 e do player2
    GameObject p1StartPoint;
    /// <summary>
    /// Found by tag in SetConfigurations; each round, intro and victory pose moves the players back
    /// to these positions.
    /// </summary>
    GameObject p2StartPoint;

    //pegam o animator de cada player
    Animator p1Animator;
    /// <summary>
    /// BeginRound uses them to play Idle and Intro and to clear StayDown, the round-win methods set
    /// StayDown on the loser, and the match-victory coroutines play Victory.
    /// </summary>
    Animator p2Animator;

    //pega os players, o script do player e a vida dos players
    GameObject player1;
    /// <summary>
    /// Update looks these up by tag on every frame, so they become null if a tagged player object
    /// disappears.
    /// </summary>
    GameObject player2;
    /// <summary>
    /// Cached once in SetConfigurations.
    /// </summary>
    PlayerController player1Controller;
    PlayerController player2Controller;
    /// <summary>
    /// Health bar objects whose local x scale is the health fraction, from 1 (full) to 0 (empty).
    /// Every win, perfect, time-out and low-health decision compares these scales.
    /// </summary>
    GameObject p1Health;
    GameObject p2Health;

    //arrays de pontos na tela para serem colocados conforme a pessoa vença
    public GameObject[] p1Points = new GameObject[5];
    /// <summary>
    /// Slots are lit in order from index 0 up to roundNumbers - 1, and lighting index roundNumbers
    /// - 1 ends the match. The size of five matches the 1..5 clamp on roundNumbers.
    /// </summary>
    public GameObject[] p1VictoryPoints = new GameObject[5];

    /// <summary>
    /// PlayAgain hides all five slots, then shows only the first roundNumbers of them.
    /// </summary>
    public GameObject[] p2Points = new GameObject[5];
    public GameObject[] p2VictoryPoints = new GameObject[5];

    //objeto que contem a barra de super dos players
    public GameObject p1SuperBar;
    /// <summary>
    /// PlayAgain resets their x scale to 0 at the start of every match.
    /// </summary>
    public GameObject p2SuperBar;

    //diz se o player tem os dois pontos que precisa e pode chamar o super
    public bool p1Super = true;
    /// <summary>
    /// Reset to true at each round start; the SuperSignal methods blink only while these are true.
    /// </summary>
    public bool p2Super = true;

    //objeto que fica ciclando para indicar que o player pode chamar o super
    GameObject p1SuperHealth;
    /// <summary>
    /// BeginRound hides them at round start, and the SuperSignal methods toggle them to make them
    /// blink.
    /// </summary>
    GameObject p2SuperHealth;

    //painel da confirmação de uso de super
    public GameObject superConfirmPanel;

    //painel preto qeu oculta o que não pode ser visto
    public GameObject blackPanel;

    //painel que aparece para o player escolher se quer jogar novamente offline
    public GameObject offlinePlayAgainPanel;
    //painel que aparece para os players escolherem se querem jogar novamente online
    public GameObject onlinePlayAgainPanel;
    //painel de espera do modo online
    public GameObject onlineWaitingPanel;

    //texto banners da cena
    public TextMeshProUGUI KOBanner;
    public AudioClip KOSound;

    public TextMeshProUGUI readyBanner;
    public AudioClip readySound;

    public TextMeshProUGUI timeUpBanner;
    public AudioClip timeUpSound;

    public TextMeshProUGUI doubleKOBanner;
    public AudioClip doubleKOSound;

    public TextMeshProUGUI fightBanner;
    public AudioClip fightSound;

    public TextMeshProUGUI perfectBanner;
    public AudioClip perfectSound;

    public TextMeshProUGUI p1WinBanner;
    public TextMeshProUGUI p2WinBanner;
    public AudioClip winnerSound;

    //nome dos players no jogo
    public TextMeshProUGUI player1Name;
    public TextMeshProUGUI player2Name;

    //quando o player escolhe se quer jogar novamente online esse texto aparece na tela
    public TextMeshProUGUI player1WantToPlayAgainText;
    public TextMeshProUGUI player2WantToPlayAgainText;

    //texto de ft3 online
    public TextMeshProUGUI onlineFT3Text;

    //ping dos jogadores em online
    public TextMeshProUGUI player1PingText;
    public TextMeshProUGUI player2PingText;

    //player wis e loses que são atualizados online
    public TextMeshProUGUI player1WinText;
    public TextMeshProUGUI player2WinText;
    public TextMeshProUGUI player1LoseText;
    public TextMeshProUGUI player2LoseText;

    //player victory number versos entre os players
    public TextMeshProUGUI player1VictoryNumberText;
    public TextMeshProUGUI player2VictoryNumberText;

    /// <summary>
    /// Count of matches won, shown only in pvp or online play. CheckOnlineFT3 compares these
    /// against 3, and ResetPlayersVictoryNumber zeroes them.
    /// </summary>
    int player1VictoryNumber = 0;
    int player2VictoryNumber = 0;

    //diz se a camera está na posição de intro do jogador 1 e 2
    public static bool p1CameraFirstIntroPosition = false;
    /// <summary>
    /// Set true one at a time during the first-round intro, each for as long as that player's intro
    /// lasts.
    /// </summary>
    public static bool p2CameraFirstIntroPosition = false;

    //diz se a camera está na posição de vitoria do jogador 1 e 2
    public static bool p1CameraFirstVictoryPosition = false;
    /// <summary>
    /// Set true during a match-victory pose and cleared in PlayAgain.
    /// </summary>
    public static bool p2CameraFirstVictoryPosition = false;

    //posição inicial da camera onde ela retorna após o intro
    Transform cameraStartPosition;

    //texto em cima do player que está sendo controlado no modo online
    public TextMeshProUGUI player1YouText;
    public TextMeshProUGUI player2YouText;

    //musica de vitoria
    public AudioClip victoryMusic;

    //array de imagens dos personagens conforme a ordem de acesso dos personagens pelo menu de personagens (Character Start e Charcter Select)
    public GameObject[] player1Images;
    /// <summary>
    /// Indexed by the characterImagePosition of each player's PlayerCharacteristics. PlayAgain
    /// shows the matching image and never hides the others.
    /// </summary>
    public GameObject[] player2Images;

    //painel de loading
    MenuPause menuPause;

    //bool que apenas garante que não haverá o redundamento do ComandRPC reset player victory number
    bool onlinePlayAgainAlreadySelected = false;

    /// <summary>
    /// Fixes the round count and the "You" markers before any Start runs. The host is shown as
    /// player 1 and the other peer as player 2.
    /// </summary>
    private void Awake()
    {
        // Copied before the online override below, so it keeps the value chosen before the scene
        // loaded.
        auxRoundNumber = roundNumbers;

        if (Menu.isOnline)
        {
            // Online matches always use three rounds, whatever was chosen before.
            roundNumbers = 3;

            onlineWaitingPanel.SetActive(true);
        }

        // Keeps the count within the five point slots. For example, 0 becomes 1 and 7 becomes 5,
        // so the roundNumbers - 1 indexing used elsewhere stays inside the arrays.
        roundNumbers = Mathf.Clamp(roundNumbers, 1, 5);

        playersMove = false;

        // FindGameObjectWithTag returns null when no object has this tag, so the scene must
        // contain an object tagged CameraStartPosition or .transform throws here.
        cameraStartPosition = GameObject.FindGameObjectWithTag("CameraStartPosition").transform;

        if (Menu.isOnline)
        {
            if (PhotonLobby.IamTheServer)
            {
                player1YouText.gameObject.SetActive(true);
                player2YouText.gameObject.SetActive(false);
            }
            else if (!PhotonLobby.IamTheServer)
            {
                player1YouText.gameObject.SetActive(false);
                player2YouText.gameObject.SetActive(true);
            }
        }
        else
        {
            player1YouText.gameObject.SetActive(false);
            player2YouText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Caches the components and sets up the wins counters. If both players already exist, it
    /// activates the match here; otherwise Update repeats the same check every frame until the
    /// players appear.
    /// </summary>
    private void Start()
    {
        photonView = GetComponent<PhotonView>();
        inGamePhotonLobby = FindObjectOfType<InGamePhotonLobby>();
        arcadeModeManager = FindObjectOfType<ArcadeModeManager>();

        playersMove = false;

        player1WantToPlayAgainText.gameObject.SetActive(false);
        player2WantToPlayAgainText.gameObject.SetActive(false);

        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");
        p1Health = GameObject.FindGameObjectWithTag("P1Health");
        p2Health = GameObject.FindGameObjectWithTag("P2Health");
        audioSource = GetComponent<AudioSource>();
        stageMusic = GameObject.FindGameObjectWithTag("StageMusic").GetComponent<AudioSource>();
        menuPause = FindObjectOfType<MenuPause>();

        // The matches-won counters are shown only in pvp and online play.
        if (Menu.pvp || Menu.isOnline)
        {
            player1VictoryNumberText.gameObject.SetActive(true);
            player2VictoryNumberText.gameObject.SetActive(true);

            player1VictoryNumberText.text = "Wins: " + player1VictoryNumber.ToString();
            player2VictoryNumberText.text = "Wins: " + player2VictoryNumber.ToString();
        }
        else 
        {
            player1VictoryNumberText.gameObject.SetActive(false);
            player2VictoryNumberText.gameObject.SetActive(false);
        }

        // playersActivated makes this activation run once, whether Start or Update reaches it
        // first.
        if (player1 != null && player2 != null && !playersActivated)
        {
            playersActivated = true;
            SetConfigurations();

            // Offline, the match starts locally. Online, only the host broadcasts PlayAgain to
            // everyone, so a non-host peer waits here until that RPC arrives.
            if (Menu.isOffline)
                PlayAgain();
            else if (PhotonLobby.IamTheServer)
                photonView.RPC("PlayAgain", RpcTarget.All);
        }
    }

    /// <summary>
    /// Runs the clock, keeps the camera pinned while the black panel hides the scene, and drives
    /// the low-health blinks.
    /// </summary>
    private void Update()
    {
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");


        if (player1 != null && player2 != null && !playersActivated)
        {
            playersActivated = true;
            SetConfigurations();

            if (Menu.isOffline)
                PlayAgain();
            else if (PhotonLobby.IamTheServer)
                photonView.RPC("PlayAgain", RpcTarget.All);
        }

        if (playersActivated && player1 != null && player2 != null)
        {
            // In training the clock never counts down and shows infinity instead.
            if (timer && !Menu.training)
                DecrimentTime();
            else if (Menu.training)
                timeText.text = "∞";

            // While the black panel is visible, camera following is turned off and the camera is
            // held at local position (0, 1, -2), the same position BeginRound uses.
            if (blackPanel.activeInHierarchy)
            {
                cameraFallowPosition = false;
                mainCamera.transform.localPosition = new Vector3(0f, 1f, -2f);
            }
            else
                cameraFallowPosition = true;
        }

        // The blink checks run every frame, even before the players are activated.
        P1SuperSignal();
        P2SuperSignal();
    }

    //configurações iniciais da cena
    void SetConfigurations()
    {
        audioSource = GetComponent<AudioSource>();
        stageMusic = GameObject.FindGameObjectWithTag("StageMusic").GetComponent<AudioSource>();
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        player1Controller = player1.GetComponent<PlayerController>();
        player2Controller = player2.GetComponent<PlayerController>();

        player1SoundManager = player1.GetComponent<PlayerSoundManager>();
        player2SoundManager = player2.GetComponent<PlayerSoundManager>();

        p1Animator = player1.GetComponent<Animator>();
        p2Animator = player2.GetComponent<Animator>();

        p1StartPoint = GameObject.FindGameObjectWithTag("P1StartPoint");
        p2StartPoint = GameObject.FindGameObjectWithTag("P2StartPoint");

        p1Health = GameObject.FindGameObjectWithTag("P1Health");
        p2Health = GameObject.FindGameObjectWithTag("P2Health");

        p1SuperHealth = GameObject.FindGameObjectWithTag("P1SuperHealth");
        p2SuperHealth = GameObject.FindGameObjectWithTag("P2SuperHealth");

        SetPlayersName();

        // The ping labels are hidden offline, and the online first-to-three label is shown only
        // online.
        if (Menu.isOffline)
        {
            player1PingText.gameObject.SetActive(false);
            player2PingText.gameObject.SetActive(false);

            onlineFT3Text.gameObject.SetActive(false);
        }
        else
            onlineFT3Text.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows each player's characterName from its PlayerCharacteristics.
    /// </summary>
    void SetPlayersName()
    {
        player1Name.text = player1.GetComponent<PlayerCharacteristics>().characterName;
        player2Name.text = player2.GetComponent<PlayerCharacteristics>().characterName;
    }

    [PunRPC]
    public void CallSlowMotion()
    {
        // Also callable as an RPC, so every peer can run the pause in the same way.
        StartCoroutine("SlowMotion");
    }

    /// <summary>
    /// Nearly freezes the game. WaitForSeconds uses scaled time, so at a timeScale of 0.002 the
    /// 0.0015 s wait lasts about 0.0015 / 0.002 = 0.75 s of real time. After that the normal speed
    /// returns and the super confirmation panel closes.
    /// </summary>
    IEnumerator SlowMotion()
    {
        yield return null;

        Time.timeScale = 0.002f;
        yield return new WaitForSeconds(0.0015f);
        Time.timeScale = 1f;
        superConfirmPanel.SetActive(false);
    }

    [PunRPC]
    public void RoundCheck()
    {
        // Entry point, also callable as an RPC, that starts the delayed KO check below.
        StartCoroutine("ExecuteRoundCheck");
    }

    /// <summary>
    /// Waits 0.2 s, then reads the health bars. If only player 2's bar is at 0, player 1 wins the
    /// round; if only player 1's is at 0, player 2 wins; if both are at 0, it is a double KO. The
    /// win flags stop a round that has already been won from being counted again. The checks use
    /// exact equality with 0.
    /// </summary>
    IEnumerator ExecuteRoundCheck()
    {
        yield return new WaitForSeconds(0.2f);

        if (p1Health.transform.localScale.x > 0 && p2Health.transform.localScale.x == 0 && !player1Win)
        {
            if (Menu.isOffline)
                Player1WinTheRound();
            else if (PhotonLobby.IamTheServer)
                photonView.RPC("Player1WinTheRound", RpcTarget.All);
        }
            
        else if (p2Health.transform.localScale.x > 0 && p1Health.transform.localScale.x == 0 && !player2Win)
        {
            if (Menu.isOffline)
                Player2WinTheRound();
            else if (PhotonLobby.IamTheServer)
                photonView.RPC("Player2WinTheRound", RpcTarget.All);
        }

        else if (p1Health.transform.localScale.x == 0 && p2Health.transform.localScale.x == 0 && !player1Win && !player2Win)
        {
            if (Menu.isOffline)
                DoubleKO();
            else if (PhotonLobby.IamTheServer)
                photonView.RPC("DoubleKO", RpcTarget.All);
        }
            
    }

    /// <summary>
    /// Stops the clock at once and removes control one second later.
    /// </summary>
    [PunRPC]
    IEnumerator SetPlayersMoveFalse()
    {
        timer = false;

        yield return new WaitForSeconds(1f);
        playersMove = false;
    }

    /// <summary>
    /// Starts a round unless either player has already lit their last victory point. It waits (0.4
    /// s on a match's first round, 3 s after that), resets the players, health bars, clock and
    /// camera behind the black panel, plays both intros on the first round outside training, then
    /// shows Ready and Fight 2 s apart before giving control and arming the clock.
    /// </summary>
    [PunRPC]
    IEnumerator BeginRound()
    {
        yield return new WaitForSeconds(0.1f);

        if (!p1VictoryPoints[roundNumbers - 1].activeInHierarchy && !p2VictoryPoints[roundNumbers - 1].activeInHierarchy)
        {
            playStageMusicOnResume = true;

            if(Menu.training)
                playersMove = false;

            // A round counts as a match's first round when neither player has lit victory slot 0.
            if (!p1VictoryPoints[0].activeInHierarchy && !p2VictoryPoints[0].activeInHierarchy)
                yield return new WaitForSeconds(0.4f);
            else
                yield return new WaitForSeconds(3f);

            blackPanel.SetActive(true);

            p1Animator.SetBool("StayDown", false);
            p2Animator.SetBool("StayDown", false);

            player1.transform.position = p1StartPoint.transform.position;
            player2.transform.position = p2StartPoint.transform.position;

            time = maxRoundTaime;
            timeText.text = time.ToString();

            miliseconds = 0;
            milisecondsText.text = "00";

            p1Health.transform.localScale = new Vector3(1, p1Health.transform.localScale.y, p1Health.transform.localScale.z);
            p2Health.transform.localScale = new Vector3(1, p2Health.transform.localScale.y, p2Health.transform.localScale.z);

            // In tutorial step 29, player 1 starts at 0.25 health, inside the 0 to 0.25 range
            // where P1SuperSignal starts blinking.
            if (Menu.training && Menu.tuturial && TuturialMode.currentAttackID == 29)
                p1Health.transform.localScale = new Vector3(0.25f, p1Health.transform.localScale.y, p1Health.transform.localScale.z);

            p1Animator.Play("Idle");
            p2Animator.Play("Idle");

            player1.transform.position = p1StartPoint.transform.position;
            player2.transform.position = p2StartPoint.transform.position;

            // Makes the two fighters face each other after they are placed at their start points.
            player1.transform.LookAt(player2.transform.position);
            player2.transform.LookAt(player1.transform.position);

            mainCamera.transform.localPosition = new Vector3(0f, 1f, -2f);

            p1Super = true;
            p2Super = true;

            p1SuperHealth.SetActive(false);
            p2SuperHealth.SetActive(false);

            EnablePlayer1MeshRender();
            EnablePlayer2MeshRender();

            yield return new WaitForSeconds(0.5f);

            blackPanel.SetActive(false);


            // The stage music restarts only on a match's first round; later rounds leave it as it
            // is.
            if (!p1VictoryPoints[0].activeInHierarchy && !p2VictoryPoints[0].activeInHierarchy)
                stageMusic.Play();

            player1WinText.gameObject.SetActive(false);
            player2WinText.gameObject.SetActive(false);
            player1LoseText.gameObject.SetActive(false);
            player2LoseText.gameObject.SetActive(false);

            // First-round intro: only player 1's meshes are shown while its Intro plays for 0.1 s
            // plus introTime1, then the same for player 2. The black panel then covers the
            // camera's jump back to its start position while both players reappear at their start
            // points.
            if (!p1VictoryPoints[0].activeInHierarchy && !p2VictoryPoints[0].activeInHierarchy && !Menu.training)
            {
                cameraFallowPosition = false;
                p1CameraFirstIntroPosition = true;
                EnablePlayer1MeshRender();
                player1.transform.position = p1StartPoint.transform.position;
                DisablePlayer2MeshRender();
                p2Animator.Play("Idle");
                p1Animator.Play("Intro");
                yield return new WaitForSeconds(0.1f);
                player1SoundManager.PlaySoundOneShot(player1SoundManager.introSound1);
                yield return new WaitForSeconds(player1.GetComponent<PlayerCharacteristics>().introTime1);
                p1CameraFirstIntroPosition = false;
                p2CameraFirstIntroPosition = true;
                EnablePlayer2MeshRender();
                player2.transform.position = p2StartPoint.transform.position;
                DisablePlayer1MeshRender();
                p1Animator.Play("Idle");
                p2Animator.Play("Intro");
                yield return new WaitForSeconds(0.1f);
                player2SoundManager.PlaySoundOneShot(player2SoundManager.introSound1);
                yield return new WaitForSeconds(player2.GetComponent<PlayerCharacteristics>().introTime1);
                p2CameraFirstIntroPosition = false;
                blackPanel.SetActive(true);
                yield return new WaitForSeconds(0.1f);
                mainCamera.transform.position = cameraStartPosition.position;
                forceCameratoBeInStartPosition = true;
                EnablePlayer1MeshRender();
                EnablePlayer2MeshRender();
                player1.transform.position = p1StartPoint.transform.position;
                player2.transform.position = p2StartPoint.transform.position;
                blackPanel.SetActive(false);
            }
            else
                forceCameratoBeInStartPosition = true;

            // About 2 s after setup the Ready banner starts, and 2 s later the Fight banner
            // starts. Each banner appears one frame after its coroutine starts.
            yield return new WaitForSeconds(2f);
            StartCoroutine(BannerAndSound(readyBanner, readySound));

            yield return new WaitForSeconds(2f);
            StartCoroutine(BannerAndSound(fightBanner, fightSound));

            forceCameratoBeInStartPosition = false;

            jumpTuturial = true;

            if (Menu.training && Menu.tuturial)
                TuturialMode.setCurrentAttackID = true;

            playersMove = true;

            // Clearing the win flags lets ExecuteRoundCheck and DecrimentTime decide this new
            // round.
            player1Win = false;
            player2Win = false;

            timer = true;
            callTimeOverController = true;

            callTimeOverController = true;
            playP1DieSound = true;
            playP2DieSound = true;
        }
    }

    /// <summary>
    /// Plays player 1's intro on its own, with the same steps as the first half of the intro block
    /// in BeginRound.
    /// </summary>
    IEnumerator Player1Intro()
    {
        cameraFallowPosition = false;
        p1CameraFirstIntroPosition = true;
        EnablePlayer1MeshRender();
        player1.transform.position = p1StartPoint.transform.position;
        DisablePlayer2MeshRender();
        p2Animator.Play("Idle");
        p1Animator.Play("Intro");
        yield return new WaitForSeconds(0.1f);
        player1SoundManager.PlaySoundOneShot(player1SoundManager.introSound1);
        yield return new WaitForSeconds(player1.GetComponent<PlayerCharacteristics>().introTime1);
        p1CameraFirstIntroPosition = false;
    }

    /// <summary>
    /// Plays player 2's intro on its own. Unlike Player1Intro, it does not clear
    /// cameraFallowPosition.
    /// </summary>
    IEnumerator Player2Intro()
    {
        p2CameraFirstIntroPosition = true;
        EnablePlayer2MeshRender();
        player2.transform.position = p2StartPoint.transform.position;
        DisablePlayer1MeshRender();
        p1Animator.Play("Idle");
        p2Animator.Play("Intro");
        yield return new WaitForSeconds(0.1f);
        player2SoundManager.PlaySoundOneShot(player2SoundManager.introSound1);
        yield return new WaitForSeconds(player2.GetComponent<PlayerCharacteristics>().introTime1);
        p2CameraFirstIntroPosition = false;
    }

    /// <summary>
    /// Starts BeginRound on this peer only, without an RPC.
    /// </summary>
    public void CallBeginRound()
    {
        StartCoroutine("BeginRound");
    }

    /// <summary>
    /// Scores a round for player 1. The banner is Perfect when player 1's bar is full and player
    /// 2's is not, KO when time remains and player 1 is alive, and otherwise "Player1 Win" when
    /// player 1 has more health. For example, a time-out at 0.6 against 0.3 skips KO because time
    /// is 0 and shows "Player1 Win". After the banner it lights a point, then ends the match or
    /// starts the next round.
    /// </summary>
    [PunRPC]
    void Player1WinTheRound()
    {
        player1Win = true;
        player1CheckVictories = true;
        StartCoroutine("SetPlayersMoveFalse");

        if (p1Health.transform.localScale.x == 1 && p2Health.transform.localScale.x < 1)
            StartCoroutine(BannerAndSound(perfectBanner, perfectSound));
        else if (time > 0 && p1Health.transform.localScale.x > 0)
            StartCoroutine(BannerAndSound(KOBanner, KOSound));
        else if (p1Health.transform.localScale.x > p2Health.transform.localScale.x)
        {
            p1WinBanner.text = "Player1 Win";
            StartCoroutine(BannerAndSound(p1WinBanner, winnerSound));

        }

        // Lights the first unlit slot whose previous slot is lit. For example, with 3 rounds and
        // slot 0 lit: i = 0 is skipped, i = 1 is unlit with slot 0 lit, so it lights and the latch
        // stops the loop from lighting slot 2. The loser is also held down with StayDown.
        for (int i = 0; i < roundNumbers; i++)
        {
            if (!p1VictoryPoints[i].activeInHierarchy && player1CheckVictories)
            {
                if (i == 0 || (i > 0 && p1VictoryPoints[i - 1].activeInHierarchy))
                {
                    p1VictoryPoints[i].SetActive(true);
                    p2Animator.SetBool("StayDown", true);
                    player1CheckVictories = false;
                }
            }
        }

        // Lighting the last slot ends the match. Otherwise, if neither player has their last slot,
        // the next round begins, started by the host when online.
        if (p1VictoryPoints[roundNumbers - 1].activeInHierarchy)
        {
            if (Menu.isOffline)
                StartCoroutine("Player1WinTheMatch");
            else if (PhotonLobby.IamTheServer)
                photonView.RPC("Player1WinTheMatch", RpcTarget.All);
        }
        else if (!p1VictoryPoints[roundNumbers - 1].activeInHierarchy && !p2VictoryPoints[roundNumbers - 1].activeInHierarchy)
        {
            if (Menu.isOffline)
                StartCoroutine("BeginRound");
            else if (PhotonLobby.IamTheServer)
                photonView.RPC("BeginRound", RpcTarget.All);
        }
    }

    /// <summary>
    /// Mirror of Player1WinTheRound for player 2, which also turns off the stage music on resume.
    /// </summary>
    [PunRPC]
    void Player2WinTheRound()
    {
        playStageMusicOnResume = false;

        player2Win = true;
        player2CheckVictories = true;
        StartCoroutine("SetPlayersMoveFalse");

        if (p2Health.transform.localScale.x == 1 && p1Health.transform.localScale.x < 1)
            StartCoroutine(BannerAndSound(perfectBanner, perfectSound));
        else if (time > 0 && p2Health.transform.localScale.x > 0)
            StartCoroutine(BannerAndSound(KOBanner, KOSound));
        else if (p2Health.transform.localScale.x > p1Health.transform.localScale.x)
        {
            p2WinBanner.text = "Player2 Win";
            StartCoroutine(BannerAndSound(p2WinBanner, winnerSound));
        }

        for (int i = 0; i < roundNumbers; i++)
        {
            if (!p2VictoryPoints[i].activeInHierarchy && player2CheckVictories)
            {
                if (i == 0 || (i > 0 && p2VictoryPoints[i - 1].activeInHierarchy))
                {
                    p2VictoryPoints[i].SetActive(true);
                    p1Animator.SetBool("StayDown", true);
                    player2CheckVictories = false;
                }
            }
        }

        if (p2VictoryPoints[roundNumbers -1].activeInHierarchy)
        {
            if (Menu.isOffline)
                StartCoroutine("Player2WinTheMatch");
            else if (PhotonLobby.IamTheServer)
                photonView.RPC("Player2WinTheMatch", RpcTarget.All);
        }
        else if (!player1Win && !p1VictoryPoints[roundNumbers -1].activeInHierarchy && !p2VictoryPoints[roundNumbers - 1].activeInHierarchy)
        {
            if (Menu.isOffline)
                StartCoroutine("BeginRound");
            else if (PhotonLobby.IamTheServer)
                photonView.RPC("BeginRound", RpcTarget.All);
        }
    }

    /// <summary>
    /// Handles the clock reaching zero: it stops the clock, shows Time Up and freezes the players.
    /// After 3 s the fuller health bar wins the round, and equal bars count as a double KO. The
    /// callTimeOverController latch lets this decision happen once per round.
    /// </summary>
    [PunRPC]
    IEnumerator TimeOver()
    {
        timer = false;
        time = 0;
        miliseconds = 0;

        StartCoroutine(BannerAndSound(timeUpBanner, timeUpSound));
        playersMove = false;

        yield return new WaitForSeconds(3f);

        if (callTimeOverController)
        {
            callTimeOverController = false;

            if (p1Health.transform.localScale.x > p2Health.transform.localScale.x)
            {
                if (Menu.isOffline)
                    Player1WinTheRound();
                else if (PhotonLobby.IamTheServer)
                    photonView.RPC("Player1WinTheRound", RpcTarget.All);
            }

            else if (p2Health.transform.localScale.x > p1Health.transform.localScale.x)
            {
                if (Menu.isOffline)
                    Player2WinTheRound();
                else if (PhotonLobby.IamTheServer)
                    photonView.RPC("Player2WinTheRound", RpcTarget.All);
            }

            else if (p1Health.transform.localScale.x == p2Health.transform.localScale.x)
            {
                if (Menu.isOffline)
                    DoubleKO();
                else if (PhotonLobby.IamTheServer)
                    photonView.RPC("DoubleKO", RpcTarget.All);
            }
        }
    }

    /// <summary>
    /// Gives both players a round by running both WinTheRound methods in turn, host-driven when
    /// online, after showing the Double KO banner.
    /// </summary>
    [PunRPC]
    void DoubleKO()
    {
        playStageMusicOnResume = false;

        StartCoroutine(BannerAndSound(doubleKOBanner, doubleKOSound));

        if (Menu.isOffline)
            StartCoroutine("SetPlayersMoveFalse");
        else if (PhotonLobby.IamTheServer)
            photonView.RPC("SetPlayersMoveFalse", RpcTarget.All);

        if (Menu.isOffline)
        {
            Player1WinTheRound();
            Player2WinTheRound();
        }
        else if (PhotonLobby.IamTheServer)
        {
            photonView.RPC("Player1WinTheRound", RpcTarget.All);
            photonView.RPC("Player2WinTheRound", RpcTarget.All);
        }
    }

    /// <summary>
    /// Counts a match won by player 1 toward the pvp or online total. After 3 s, unless player 2
    /// also reached the last slot in the same double KO, it stages player 1's victory pose with the
    /// music, voice line and name banner. After 3 s more it opens the next step and, online,
    /// records the result in PlayerPrefs.
    /// </summary>
    [PunRPC]
    IEnumerator Player1WinTheMatch()
    {
        matchFinished = true;
        playStageMusicOnResume = false;

        if (Menu.isOnline || Menu.pvp)
        {
            player1VictoryNumber++;
            player1VictoryNumberText.text = "Wins: " + player1VictoryNumber.ToString();
        }

        yield return new WaitForSeconds(3f);

        // When both players light their last slot together, both match coroutines run, and this
        // check skips the pose for each of them.
        if (!p2VictoryPoints[roundNumbers - 1].activeInHierarchy)
        {
            blackPanel.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            player1.transform.position = p1StartPoint.transform.position;
            blackPanel.SetActive(false);

            p1CameraFirstVictoryPosition = true;

            EnablePlayer1MeshRender();
            DisablePlayer2MeshRender();

            p1Animator.Play("Victory");

            stageMusic.Stop();
            audioSource.PlayOneShot(victoryMusic);

            yield return new WaitForSeconds(player1.GetComponent<PlayerCharacteristics>().victoryTime);

            player1SoundManager.PlaySoundOneShot(player1SoundManager.victorySound);

            yield return new WaitForSeconds(2f);

            p1WinBanner.text = player1.GetComponent<PlayerCharacteristics>().characterName + " Win";
            StartCoroutine(BannerAndSound(p1WinBanner, winnerSound));
        }

        yield return new WaitForSeconds(3f);


        // Offline outside arcade the play-again panel opens; in arcade the next stage loads;
        // online the first-to-three check decides.
        if (Menu.isOffline && !Menu.arcade)
        {
           
            offlinePlayAgainPanel.SetActive(true);
            Cursor.visible = true;
        }
        else if (Menu.isOffline && Menu.arcade)
        {
           
            arcadeModeManager.NextArcadeStage();
        }
        else if (Menu.isOnline)
            CheckOnlineFT3();

        if (!p2VictoryPoints[roundNumbers - 1].activeInHierarchy)
        {
            player1WinText.gameObject.SetActive(true);
            player2LoseText.gameObject.SetActive(true);
        }

        // Player 1 is the host, so the host records a win and the other peer records a loss.
        if (Menu.isOnline)
        {
            if(PhotonLobby.IamTheServer)
                PlayerWinOnlineMatchUpdate();
            if (!PhotonLobby.IamTheServer)
                PlayerLoseOnlineMatchUpdate();
        }
    }

    /// <summary>
    /// Online matches are first to three match wins. When either count reaches 3 (for example, 2-1
    /// becomes 3-1), the play-again panel opens; below that, the host starts the next match for
    /// everyone.
    /// </summary>
    void CheckOnlineFT3()
    {
        if (player1VictoryNumber >= 3 || player2VictoryNumber >= 3)
        {
            onlinePlayAgainPanel.SetActive(true);
            Cursor.visible = true;
        }
        else if (PhotonLobby.IamTheServer)
            photonView.RPC("PlayAgain", RpcTarget.All);
    }

    //depois de selecionar a stage certa, select a nova stage
    [PunRPC]
    void SelectNextOnlineRandomStage()
    {
        try
        {
            int selectRandomStageNumbers = Random.Range(0, 12);

            if (StageSelect.onlineStageNumber != selectRandomStageNumbers && PhotonLobby.IamTheServer && !onlinePlayAgainAlreadySelected)
            {
                onlinePlayAgainAlreadySelected = true;
                menuPause.loadingPanel.SetActive(true);
                SceneManager.LoadScene(StageSelect.stageNames2[selectRandomStageNumbers]);
            }
            else if (StageSelect.onlineStageNumber == selectRandomStageNumbers && PhotonLobby.IamTheServer && !onlinePlayAgainAlreadySelected)
                photonView.RPC("SelectNextOnlineRandomStage", RpcTarget.All);
        }
        catch
        {
        }
             
    }

    /// <summary>
    /// Zeroes both match-win counters and labels on every peer; then the host restarts through
    /// PlayAgain.
    /// </summary>
    [PunRPC]
    void ResetPlayersVictoryNumber()
    {
        player1VictoryNumber = 0;
        player2VictoryNumber = 0;

        player1VictoryNumberText.text = "Wins: " + player1VictoryNumber.ToString();
        player2VictoryNumberText.text = "Wins: " + player2VictoryNumber.ToString();

        if (PhotonLobby.IamTheServer)
            photonView.RPC("PlayAgain", RpcTarget.All);
    }

    /// <summary>
    /// Stages player 1's victory pose behind a 0.1 s black flash, the same steps as in
    /// Player1WinTheMatch but without the closing banner.
    /// </summary>
    IEnumerator Player1Victory()
    {
        blackPanel.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        player1.transform.position = p1StartPoint.transform.position;
        blackPanel.SetActive(false);

        p1CameraFirstVictoryPosition = true;

        EnablePlayer1MeshRender();
        DisablePlayer2MeshRender();

        p1Animator.Play("Victory");

        stageMusic.Stop();
        audioSource.PlayOneShot(victoryMusic);

        yield return new WaitForSeconds(player1.GetComponent<PlayerCharacteristics>().victoryTime);

        player1SoundManager.PlaySoundOneShot(player1SoundManager.victorySound);
    }

    /// <summary>
    /// Mirror of Player1WinTheMatch for player 2. Online, the host records a loss and the other
    /// peer records a win.
    /// </summary>
    [PunRPC]
    IEnumerator Player2WinTheMatch()
    {
        matchFinished = true;
        playStageMusicOnResume = false;

        if (Menu.isOnline || Menu.pvp)
        {
            player2VictoryNumber++;
            player2VictoryNumberText.text = "Wins: " + player2VictoryNumber.ToString();
        }

        yield return new WaitForSeconds(3f);

        if (!p1VictoryPoints[roundNumbers - 1].activeInHierarchy)
        {
            blackPanel.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            player2.transform.position = p1StartPoint.transform.position;
            blackPanel.SetActive(false);

            p2CameraFirstVictoryPosition = true;

            EnablePlayer2MeshRender();
            DisablePlayer1MeshRender();

            p2Animator.Play("Victory");

            stageMusic.Stop();
            audioSource.PlayOneShot(victoryMusic);

            yield return new WaitForSeconds(player2.GetComponent<PlayerCharacteristics>().victoryTime);

            player2SoundManager.PlaySoundOneShot(player2SoundManager.victorySound);

            yield return new WaitForSeconds(2f);

            p2WinBanner.text = player2.GetComponent<PlayerCharacteristics>().characterName + " Win";
            StartCoroutine(BannerAndSound(p2WinBanner, winnerSound));
        }


        yield return new WaitForSeconds(3f);

        if (Menu.isOffline)
        {
          
            offlinePlayAgainPanel.SetActive(true);
            Cursor.visible = true;
        }
        else if (Menu.isOnline)
        {

            CheckOnlineFT3();
        }

        if (!p1VictoryPoints[roundNumbers - 1].activeInHierarchy)
        {
            player2WinText.gameObject.SetActive(true);
            player1LoseText.gameObject.SetActive(true);
        }
        
        if (Menu.isOnline)
        {
            if (PhotonLobby.IamTheServer)
                PlayerLoseOnlineMatchUpdate();
            if (!PhotonLobby.IamTheServer)
                PlayerWinOnlineMatchUpdate();
        }
    }

    /// <summary>
    /// Shows a banner one frame after starting, plays its clip through the manager's AudioSource,
    /// and hides the banner 2 s later. A null banner or a null clip is skipped on its own.
    /// </summary>
    IEnumerator BannerAndSound(TextMeshProUGUI banner, AudioClip bannerSound)
    {
        yield return null;

        if(banner != null)
            banner.gameObject.SetActive(true);

        if (bannerSound != null)
            audioSource.PlayOneShot(bannerSound);

        yield return new WaitForSeconds(2f);
        if (banner != null)
            banner.gameObject.SetActive(false);
    }

   /// <summary>
   /// Resets everything for a new match: character images, empty super bars, cleared rematch flags,
   /// hidden result labels and panels, and the victory-camera flags. It then rebuilds the point
   /// slots and starts BeginRound, which removes the black panel set here.
   /// </summary>
   [PunRPC]
    void PlayAgain()
    {
        matchFinished = false;

        player1Images[player1.GetComponent<PlayerCharacteristics>().characterImagePosition].SetActive(true);
        player2Images[player2.GetComponent<PlayerCharacteristics>().characterImagePosition].SetActive(true);

        p1SuperBar.transform.localScale = new Vector3(0, p1SuperBar.transform.localScale.y, p1SuperBar.transform.localScale.z);
        p2SuperBar.transform.localScale = new Vector3(0, p2SuperBar.transform.localScale.y, p2SuperBar.transform.localScale.z);

        playersMove = false;

        player1WantToPlayAgain = false;
        player2WantToPlayAgain = false;

        if (Menu.isOnline)
            onlineWaitingPanel.SetActive(false);

        player1WinText.gameObject.SetActive(false);
        player2WinText.gameObject.SetActive(false);
        player1LoseText.gameObject.SetActive(false);
        player2LoseText.gameObject.SetActive(false);

        if (Menu.isOnline)
        {
            inGamePhotonLobby.opponentStatusText.gameObject.SetActive(false);
            player1WantToPlayAgainText.gameObject.SetActive(false);
            player2WantToPlayAgainText.gameObject.SetActive(false);
        }

        blackPanel.SetActive(true);

        p1CameraFirstVictoryPosition = false;
        p2CameraFirstVictoryPosition = false;

        // Clears all five slots first so that a smaller roundNumbers leaves no stale markers. For
        // example, with 3 rounds, slots 0..2 are shown again and slots 3 and 4 stay hidden.
        for (int i = 0; i < 5; i++)
        {
            p1Points[i].SetActive(false);
            p2Points[i].SetActive(false);

            p1VictoryPoints[i].SetActive(false);
            p2VictoryPoints[i].SetActive(false);
        }
            

        for (int i = 0; i < roundNumbers; i++)
        {
            p1Points[i].SetActive(true);
            p2Points[i].SetActive(true);
        }

        if (Menu.isOffline)
        {
           
            offlinePlayAgainPanel.SetActive(false);
            Cursor.visible = false;
        }
        else if (Menu.isOnline)
        {
            onlinePlayAgainPanel.SetActive(false);
            Cursor.visible = false;
        }

        StartCoroutine("BeginRound");
    }

    //diz que quer jogar novamente
    public void CallPlayAgain()
    {
        if (Menu.isOffline)
            PlayAgain();
        else if (Menu.isOnline)
        {
            if (PhotonLobby.IamTheServer)
                photonView.RPC("Player1WantToPlayAgain", RpcTarget.All);
            else
                photonView.RPC("Player2WantToPlayAgain", RpcTarget.All);


            if(player1WantToPlayAgain && !PhotonLobby.IamTheServer)
                photonView.RPC("ResetPlayersVictoryNumber", RpcTarget.All);
            else if (player2WantToPlayAgain && PhotonLobby.IamTheServer)
                photonView.RPC("ResetPlayersVictoryNumber", RpcTarget.All);
            else
            {
                inGamePhotonLobby.opponentStatusText.text = "Waiting For Opponent Decision";
                inGamePhotonLobby.opponentStatusText.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Records player 1's rematch request. The text shown depends on whether this PhotonView
    /// belongs to the local peer, so each side sees its own wording.
    /// </summary>
    [PunRPC]
    public void Player1WantToPlayAgain()
    {
        player1WantToPlayAgain = true;
    
        if (photonView.IsMine)
            player1WantToPlayAgainText.text = "Play Again Selected";
        else
            player1WantToPlayAgainText.text = "Your Opponents Wants to Fight Egain";

        player1WantToPlayAgainText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Records player 2's rematch request, with the IsMine wording reversed from
    /// Player1WantToPlayAgain.
    /// </summary>
    [PunRPC]
    public void Player2WantToPlayAgain()
    {
        player2WantToPlayAgain = true;

        if (photonView.IsMine)
            player2WantToPlayAgainText.text = "You Opponent Wants to Fight Egain";
        else
            player2WantToPlayAgainText.text = "Play Again Selected";

        player2WantToPlayAgainText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Counts the clock down by the frame time and shows whole seconds and hundredths, each as two
    /// digits. For example, 42.376 s shows "42" and "37". When it reaches zero with no round winner
    /// and the latch still armed, TimeOver starts, run by the host when online.
    /// </summary>
    void DecrimentTime()
    {
        time -= Time.deltaTime;
        // The clamp lands exactly on 0, which the equality check below relies on.
        time = Mathf.Clamp(time, 0, maxRoundTaime);

        int seconds = (int)time;
        miliseconds = (time - seconds) * 100;
        miliseconds = Mathf.Clamp(miliseconds, 0, 99);

        int mili = (int)miliseconds;

        timeText.text = seconds.ToString("D2");
        milisecondsText.text = mili.ToString("D2");

        if (time == 0 && !player1Win && !player2Win && callTimeOverController)
        {
            if (Menu.isOffline)
                StartCoroutine("TimeOver");
            else if (PhotonLobby.IamTheServer)
                photonView.RPC("TimeOver", RpcTarget.All);
        }
    }

    /// <summary>
    /// While player 1's health is above 0 and at most 0.25, the marker blinks. PingPong(Time.time *
    /// 10, 1) goes 0 to 1 and back every 0.2 s, so the marker shows above 0.5 and hides below it.
    /// Outside that health range the marker is left in its current state.
    /// </summary>
    void P1SuperSignal()
    {
        if (p1Super && p1Health.transform.localScale.x <= 0.25f && p1Health.transform.localScale.x > 0f)
        {
            p1SuperController = Mathf.PingPong(Time.time * 10, 1);

            if (p1SuperController > 0.5f)
                p1SuperHealth.SetActive(true);
            else if (p1SuperController < 0.5f)
                p1SuperHealth.SetActive(false);
        }
    }

    /// <summary>
    /// Same blink as P1SuperSignal, for player 2's health and marker.
    /// </summary>
    void P2SuperSignal()
    {
        if (p2Super && p2Health.transform.localScale.x <= 0.25f && p2Health.transform.localScale.x > 0f)
        {
            p2SuperController = Mathf.PingPong(Time.time * 10, 1);

            if (p2SuperController > 0.5f)
                p2SuperHealth.SetActive(true);
            else if (p2SuperController < 0.5f)
                p2SuperHealth.SetActive(false);
        }
    }

    /// <summary>
    /// Each entry in playerMeshObjects needs a SkinnedMeshRenderer, or GetComponent returns null
    /// and the assignment throws.
    /// </summary>
    void DisablePlayer1MeshRender()
    {
        for (int i = 0; i < player1.GetComponent<PlayerCharacteristics>().playerMeshObjects.Length; i++)
            player1.GetComponent<PlayerCharacteristics>().playerMeshObjects[i].GetComponent<SkinnedMeshRenderer>().enabled = false;
    }
    /// <summary>
    /// Shows player 1 again by turning on every SkinnedMeshRenderer in its playerMeshObjects.
    /// </summary>
    void EnablePlayer1MeshRender()
    {
        for (int i = 0; i < player1.GetComponent<PlayerCharacteristics>().playerMeshObjects.Length; i++)
            player1.GetComponent<PlayerCharacteristics>().playerMeshObjects[i].GetComponent<SkinnedMeshRenderer>().enabled = true;
    }

    /// <summary>
    /// Hides player 2 the same way DisablePlayer1MeshRender hides player 1.
    /// </summary>
    void DisablePlayer2MeshRender()
    {
        for (int i = 0; i < player2.GetComponent<PlayerCharacteristics>().playerMeshObjects.Length; i++)
            player2.GetComponent<PlayerCharacteristics>().playerMeshObjects[i].GetComponent<SkinnedMeshRenderer>().enabled = false;
    }
    /// <summary>
    /// Shows player 2 the same way EnablePlayer1MeshRender shows player 1.
    /// </summary>
    void EnablePlayer2MeshRender()
    {
        for (int i = 0; i < player2.GetComponent<PlayerCharacteristics>().playerMeshObjects.Length; i++)
            player2.GetComponent<PlayerCharacteristics>().playerMeshObjects[i].GetComponent<SkinnedMeshRenderer>().enabled = true;
    }

    /// <summary>
    /// Adds one match and one win to the local PlayerPrefs totals (GetInt returns 0 for a missing
    /// key) and saves them. The match coroutines call this directly rather than as an RPC.
    /// </summary>
    [PunRPC]
    void PlayerWinOnlineMatchUpdate()
    {
        PlayerPrefs.SetInt("matches", PlayerPrefs.GetInt("matches") + 1);
        PlayerPrefs.SetInt("wins", PlayerPrefs.GetInt("wins") + 1);
        PlayerPrefs.SetInt("loses", PlayerPrefs.GetInt("loses"));
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Adds one match and one loss to the local PlayerPrefs totals and saves them.
    /// </summary>
    [PunRPC]
    void PlayerLoseOnlineMatchUpdate()
    {
        PlayerPrefs.SetInt("matches", PlayerPrefs.GetInt("matches") + 1);
        PlayerPrefs.SetInt("wins", PlayerPrefs.GetInt("wins"));
        PlayerPrefs.SetInt("loses", PlayerPrefs.GetInt("loses") + 1);
        PlayerPrefs.Save();
    }

}
