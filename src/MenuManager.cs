/*
 * Handles the lobby. Each frame it checks every gamepad prefix for the join button and adds a new
 * pad as the next player with the next avatar, and it shows the start label once two have joined.
 * When start is pressed with at least two players, it stores them in LevelData, plays the gong,
 * disables itself and loads the game scene after a delay. Credits and tutorial panels toggle on
 * their own buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {
    [SerializeField] private MenuAvatar[] avatars;
    [SerializeField] private string[] prefix;
    [SerializeField] private string joinButton;
    [SerializeField] private string startButton;
    [SerializeField] private CameraController shaker;
    [SerializeField] private GameObject startLabel;
    [SerializeField] private GameObject[] activeOnSelection;
    [SerializeField] private string gameScene;
    [SerializeField] private GameObject tutorial;
    [SerializeField] private GameObject credits;
    [SerializeField] private AudioSource gong;

	[SerializeField]
	private float timeTilLevelLoad = 2f;
    private List<PlayerInfo> joinedPlayers;

    void Awake() {
        joinedPlayers = new List<PlayerInfo>();
    }

    void Update() {
        // Start is checked before joins, so a player joining this frame counts from the next
        // frame.
        if (joinedPlayers.Count >= 2 && Input.GetButtonDown(startButton))
            NextScene();

        TryJoinPlayer();
        ToggleViews();
    }

    public void ShowPlayers() {
        foreach (var a in avatars)
            a.gameObject.SetActive(true);

        foreach (var go in activeOnSelection)
            go.SetActive(true);
    }

    void Shake() {
        shaker.MiniCameraShake();
    }

    void TryJoinPlayer() {
        for (int gamepadId = 0; gamepadId < prefix.Length; gamepadId++) {
            string key = string.Format("{0}_{1}", prefix[gamepadId], joinButton);
            // Joined players store one-based pad ids (gamepadId + 1), so subtracting 1 matches the
            // zero-based loop index; pad prefix 0 joins as id 1.
            bool found = joinedPlayers.Find(playerInfo => playerInfo.gamepadId - 1 == gamepadId) != null;
            if (Input.GetButtonDown(key) && !found)
                AddPlayer(gamepadId + 1);
        }
    }

    void AddPlayer(int gamepadId) {
        // The player number is the join order, so avatars needs an entry for each player that can
        // join.
        int playerNumber = joinedPlayers.Count;
        PlayerInfo playerInfo = new PlayerInfo(playerNumber, gamepadId, avatars[playerNumber].prefab);
        playerInfo.isActive = true;
        avatars[playerNumber].Join(playerInfo);
        joinedPlayers.Add(playerInfo);

        if (joinedPlayers.Count > 1)
            startLabel.SetActive(true);
    }

    void NextScene() {
        LevelData.Instance.Players = joinedPlayers.ToArray();
        gong.Play();
        // Disabling stops Update, so no joins or repeat starts happen during the delay; the
        // coroutine keeps running because the GameObject stays active.
        enabled = false;
        StartCoroutine(LoadGame());
    }

    IEnumerator LoadGame() {
        yield return new WaitForSeconds(timeTilLevelLoad);
        SceneManager.LoadScene(gameScene);
    }

    void ToggleViews() {
        if (Input.GetButtonDown("Credits"))
            credits.SetActive(!credits.activeInHierarchy);
        if (Input.GetButtonDown("Tutorial"))
            tutorial.SetActive(!tutorial.activeInHierarchy);
    }
}
