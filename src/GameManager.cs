/*
 * Runs as a persistent singleton that plays a series of matches. It spawns one avatar per player
 * at successive spawn points and counts deaths. When one player remains, it scores that round,
 * then either reloads the scene for the next match or shows the overall winner and returns to the
 * menu. A tie after gamesPerRound matches starts sudden death, where the next round decides.
 * CanvasController's Ready and Battle events set Time.timeScale to 0 and then 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    [SerializeField] private Transform[] spawnPositions;
    [SerializeField] private int gamesPerRound;
    [SerializeField] private CanvasController gameCanvas;

    private string originalScene;
    private PlayerInfo[] players;
    private int currentPlayers;
    private int playedMatches;
    private int[] score;
    private bool[] isDead;
    private bool isSuddenDeath;

    public static GameManager Instance { get; private set; }

    void OnEnable() {
        CanvasController.OnReady += TimeScale;
        CanvasController.OnBattle += TimeScale;
    }

    void OnDestroy() {
        CanvasController.OnReady -= TimeScale;
        CanvasController.OnBattle -= TimeScale;
        SceneManager.sceneLoaded -= OnLevelLoaded;
    }

    /// <summary>
    /// Receives 0 from Ready and 1 from Battle.
    /// </summary>
    void TimeScale(float scale) {
        Time.timeScale = scale;
    }

    void Awake() {
        // A second copy, created when the scene reloads, destroys itself, and the surviving
        // instance restarts play through OnLevelLoaded.
        if (Instance == null) {
            Instance = this;
            // Stored so that OnLevelLoaded can tell a reload of this scene apart from loading a
            // different one.
            originalScene = gameObject.scene.name;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }

    void Start() {
        InitializeWithPlayers(LevelData.Instance.Players);
        SceneManager.sceneLoaded += OnLevelLoaded;
    }

    public void InitializeWithPlayers(PlayerInfo[] players) {
        this.players = players;
        score = new int[players.Length];
        StartMatch();
    }

    public void OnPlayerDeath(GameObject player) {
        InputManager dead = player.GetComponent<InputManager>();
        int playerNumber = dead.PlayerNumber;
        currentPlayers--;
        // isDead is indexed by PlayerNumber, which MenuManager assigns in join order as 0..n-1.
        isDead[playerNumber] = true;

        if (currentPlayers == 1)
            FindRoundWinner();
    }

    void StartMatch() {
        if (gameCanvas != null)
            gameCanvas.StartRound();
        currentPlayers = 0;
        isDead = new bool[players.Length];
        foreach (var p in players)
            SpawnAvatar(p.avatar, p.gamepadId, p.playerId);
    }

    void SpawnAvatar(GameObject avatarPrefab, int gamepadNumber, int playerId) {
        // Indexed by the running count, so there must be at least as many spawn points as players.
        Vector3 pos = spawnPositions[currentPlayers].position;
        GameObject go = Instantiate(avatarPrefab, pos, Quaternion.identity);
        var p = go.GetComponent<InputManager>();
        p.gamepadNumber = gamepadNumber;
        p.PlayerNumber = playerId;
        currentPlayers++;
    }

    void FindRoundWinner() {
        int w = -1;
        // Keeps the last index that is not dead, which is the survivor when exactly one remains.
        for (int i = 0; i < isDead.Length; i++) {
            if (!isDead[i])
                w = i;
        }
        Debug.Log(string.Format("Player {0} won the round", w));
        RecordWinner(w);
    }

    void RecordWinner(int roundWinner) {
        score[roundWinner]++;
        playedMatches++;

        if (isSuddenDeath)
            EndGame(roundWinner);
        else if (playedMatches == gamesPerRound) {
            // For example, with gamesPerRound 3 and scores [2,1], player 0 wins; with [1,1,1]
            // after three matches, sudden death starts.
            if (FindWinner(out roundWinner))
                EndGame(roundWinner);
            else {
                isSuddenDeath = true;
                StartCoroutine(PrepareForMatch());
            }
        }
        else
            StartCoroutine(PrepareForMatch());

    }

    bool FindWinner(out int winner) {
        List<int> tie = new List<int>();
        // Starts with player 0 as leader; tie collects indices equal to the current leader and is
        // cleared whenever a new leader appears.
        winner = 0;
        for (int i = 1; i < players.Length; i++) {
            if (score[i] > score[winner]) {
                tie.Clear();
                winner = i;
            }
            else if (score[i] == score[winner])
                tie.Add(i);
        }
        // Traces: [1,2,2] leaves tie [2] and returns false; [1,1,2] clears the tie at index 2 and
        // returns true with winner 2.
        return tie.Count == 0;
    }

    void EndGame(int winner) {
        gameCanvas.ShowWinner(winner);
        StartCoroutine(BackToMenu());
        Debug.Log(string.Format("Player {0} won the game!", winner));
    }

    IEnumerator BackToMenu() {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("Menu");
    }

    IEnumerator PrepareForMatch() {
        yield return new WaitForSeconds(1f);

        // restart
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void OnLevelLoaded(Scene scene, LoadSceneMode loadMode) {
        if (scene.name != originalScene) {
            // Prepare for destroy
            Instance = null;
            Destroy(gameObject);
        }
        else
            StartMatch();
    }
}
