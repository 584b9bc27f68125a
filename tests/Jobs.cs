/*
 * End-to-end tests that drive the game through Host: they press named buttons and axes, advance
 * simulated time in seconds, then check scene objects, rigidbody velocities, the camera offset and
 * the lines Host logs. GameTest's constructor resets Host's static state, seeds Random and loads
 * the Menu scene before each test, and the assembly attribute stops tests running in parallel,
 * since they all share that state. The helpers build on each other: Join presses the join buttons
 * and Start and waits into the frozen intro, StartGame waits on until play resumes, and Cast goes
 * through GiveOrb. Most checks count log lines by their ending, so they depend on how often a
 * sound, trigger, text or message line was written.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the Menu scene that example/ builds, as the start does.
/// </summary>
public abstract class GameTest {
    /// <summary>
    /// Reset comes first so no object, input or log line carries over from an earlier test; the
    /// fixed seed 7 makes random choices repeat from run to run.
    /// </summary>
    protected GameTest() {
        Host.Reset();
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Host.Load("Menu");
    }

    /// <summary>
    /// Order is whatever Host.FindAll gives; the tests read index 0 as pad 1 at x = -4 and index 1
    /// as pad 2 at x = 4, as MatchAndGame checks.
    /// </summary>
    protected static List<InputManager> Players { get { return Host.FindAll<InputManager>(); } }
    protected static List<CircleCollider2D> Orbs { get { return Host.FindAll<CircleCollider2D>().Where(c => c.CompareTag("Orb")).ToList(); } }
    protected static Rigidbody2D Body(Component c) { return c.GetComponent<Rigidbody2D>(); }
    protected static Vector3 Camera { get { return Host.Find("Main Camera").transform.position; } }
    /// <summary>
    /// The camera rests at x = 0, y = 0 (CameraShake checks it returns to 0, 0, -10), so any x or y
    /// offset counts as shaking.
    /// </summary>
    protected static bool Shaking { get { return Camera.x != 0 || Camera.y != 0; } }
    /// <summary>
    /// Matches only the text after a closing bracket and space, so Count("Jump") finds a line
    /// ending "] Jump" but not one ending "] sound: Jump".
    /// </summary>
    protected static int Count(string line) { return Host.Lines.Count(l => l.EndsWith("] " + line)); }
    protected static void Frame() { Host.Run(1 / 60f); }

    /// <summary>Joins pads 1 and 2 and starts; returns once the intro has frozen time.</summary>
    protected static void Join(int players = 2) {
        for (int pad = 1; pad <= players; pad++)
            Host.Press("J" + pad + "_Join");
        Host.Run(0.1f);
        Host.Press("Start");
        Host.Run(2.5f);
    }

    protected static void StartGame(int players = 2) {
        Join(players);
        // The further 1.5 s brings Time.timeScale back to 1, so play has begun on return.
        Host.Run(1.5f);
    }

    protected static void Place(Component c, float x, float y = -0.5f) { c.transform.position = new Vector3(x, y); }

    protected static void Kill(InputManager player) {
        // x = 14 lies in the deathzone; the 0.1 s run lets physics report the overlap and the
        // round logic react.
        Place(player, 14);
        Host.Run(0.1f);
    }

    protected static void GiveOrb(InputManager player, string skill) {
        // The clone lands on the player so the next physics steps pick it up; its name is set back
        // to the skill's because Instantiate appends "(Clone)".
        GameObject prefab = PowerSpawner.Instance.powers.First(o => o.name == skill);
        Object.Instantiate(prefab, player.transform.position, Quaternion.identity).name = skill;
        Host.Run(0.05f);
    }

    protected static void Cast(InputManager player, string skill, float seconds) {
        GiveOrb(player, skill);
        // Uses the player's own pad button, so the intended player casts; seconds is how long the
        // skill plays out before the asserts.
        Host.Press("J" + player.gamepadNumber + "_Cast");
        Host.Run(seconds);
    }
}

public class Jobs : GameTest {
    [Fact]
    public void MenuJoinAndStart() {
        Host.Press("J2_Join");
        Host.Run(0.1f);
        // With only one player joined, Start does nothing and the start label stays hidden.
        Host.Press("Start");
        Host.Run(0.1f);
        Assert.False(Host.Find("StartLabel").activeSelf);
        Host.Press("J1_Join");
        Host.Run(0.1f);
        Assert.True(Host.Find("StartLabel").activeSelf);
        // Pad 2 joined first and takes Slot1: slots follow join order, not pad number.
        Assert.Equal("P2", Host.Find("Slot1").GetComponent<Text>().text);
        Assert.Equal("P1", Host.Find("Slot2").GetComponent<Text>().text);
        Assert.Equal(0, Count("sound: Gong"));

        Host.Press("Start");
        // 1.9 s after Start the gong has played but Menu is still active; by 2.1 s Game is loaded.
        Host.Run(1.9f);
        Assert.Equal(1, Count("sound: Gong"));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Host.Run(0.2f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { 2, 1 }, LevelData.Instance.Players.Select(p => p.gamepadId));
    }

    [Fact]
    public void MenuViews() {
        Host.Press("Credits");
        Host.Run(0.1f);
        Assert.True(Host.Find("Credits").activeSelf);
        Host.Press("Credits");
        Host.Press("Tutorial");
        Host.Run(0.1f);
        Assert.False(Host.Find("Credits").activeSelf);
        Assert.True(Host.Find("Tutorial").activeSelf);

        Host.Find("Menu").SendMessage("ShowPlayers");
        Assert.All(new[] { "Slot1", "Slot2", "Slot3", "Slot4", "Selection" }, n => Assert.True(Host.Find(n).activeSelf));
        Host.Find("Menu").SendMessage("Shake");
        Host.Run(0.05f);
        Assert.True(Shaking);
    }

    [Fact]
    public void MatchAndGame() {
        Join();
        Assert.Equal(0, Time.timeScale);
        Host.Run(1.5f);
        Assert.Equal(1, Time.timeScale);
        var players = Players;
        Assert.Equal(new[] { -4f, 4f }, players.Select(p => p.transform.position.x));
        Assert.Equal(new[] { 1, 2 }, players.Select(p => p.gamepadNumber));
        // PlayerNumber counts from 0 while gamepadNumber is the pad, so the log's Player 0 is the
        // one labelled P1.
        Assert.Equal(new[] { 0, 1 }, players.Select(p => p.PlayerNumber));
        Assert.Equal(2, Count("text: P2"));

        Kill(players[1]);
        Assert.Equal(1, Count("Player 0 won the round"));
        // After a round is won, 2.6 s covers the wait until the Game scene loads again, giving the
        // second "scene: Game" line.
        Host.Run(2.6f);
        Assert.Equal(2, Count("scene: Game"));
        Kill(Players[0]);
        Assert.Equal(1, Count("Player 1 won the round"));
        Host.Run(2.6f);
        Kill(Players[1]);
        // Player 0 now has two round wins to one, which ends the game; the winner text names pad 1
        // as P1.
        Assert.Equal(1, Count("Player 0 won the game!"));
        Assert.Contains(Host.Lines, l => l.EndsWith("text: Winner\nP1"));
        Host.Run(2.1f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        // A new match starts from zero: one more round win adds a round line but no second game
        // win.
        StartGame();
        Assert.Equal(2, Players.Count);
        Kill(Players[1]);
        Assert.Equal(3, Count("Player 0 won the round"));
        Assert.Equal(1, Count("Player 0 won the game!"));
    }

    [Fact]
    public void InputAndMovement() {
        StartGame();
        var player = Players[0];
        Host.SetAxis("J1_Horizontal", -1);
        Host.Run(1);
        // One second of full left input settles the speed between 3 and 6 units per second
        // leftward, leaving the other player still.
        Assert.InRange(Body(player).velocity.x, -6f, -3f);
        Assert.Equal(0, Body(Players[1]).velocity.x);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.Equal(-1, Host.Find("Tag").transform.localScale.x);

        Host.SetAxis("J1_Horizontal", 0);
        Host.Press("J1_Jump");
        Host.Run(0.1f);
        Assert.True(Body(player).velocity.y > 0);
        Assert.Equal(1, Count("Jump"));

        Host.Press("R");
        Frame();
        Assert.Equal(2, Count("scene: Game"));
    }

    [Fact]
    public void HeadbuttDash() {
        StartGame();
        var players = Players;
        // At x = 2.5 player 0 stands 1.5 units left of player 1 at x = 4, close enough for the
        // dash to throw it right at over 20.
        Place(players[0], 2.5f);
        Host.SetAxis("J1_Horizontal", 1);
        Host.Press("J1_Hit");
        Host.Run(0.1f);
        Assert.Equal(1, Count("trigger: Dash"));
        Assert.True(Body(players[1]).velocity.x > 20);
    }

    [Fact]
    public void OrbsAndSkills() {
        StartGame();
        Host.Run(6);
        var orbs = Orbs;
        Assert.Equal(2, orbs.Count);
        Assert.All(orbs, o => Assert.Contains(o.gameObject.name, new[] { "Shockwave", "LandMine", "Charge" }));
        Assert.All(orbs, o => Assert.Equal(2, Mathf.Abs(o.transform.position.x)));

        Place(Players[0], orbs[0].transform.position.x);
        Host.Run(0.1f);
        Assert.False(orbs[0]);
        Assert.Equal(1, Count("sound: PickupPower"));
        Host.Press("J1_Cast");
        Host.Run(0.5f);
        // A second press 0.5 s later adds no Cast sound.
        Host.Press("J1_Cast");
        Host.Run(0.5f);
        Assert.Equal(1, Count("sound: Cast"));
        Host.Run(3);
        Assert.Equal(2, Orbs.Count);
    }

    [Fact]
    public void ShockwaveSkill() {
        StartGame();
        var players = Players;
        // The enemy at x = -2 is 2 units right of the caster at -4, so the wave throws it right
        // while the caster gets no push.
        Place(players[1], -2);
        Cast(players[0], "Shockwave", 0.25f);
        Assert.True(Body(players[1]).velocity.x > 20);
        Assert.Equal(0, Body(players[0]).velocity.x);
        Assert.Equal(1, Count("particles: ShockwaveVFX"));
        Assert.Equal(1, Count("sound: ShockwaveSound"));
        Assert.True(Shaking);
    }

    [Fact]
    public void LandmineSkill() {
        StartGame();
        var players = Players;
        // 1.2 s after the cast the mine, left at the caster's x of -4, is armed;
        // MineIgnoresPlayersUntilArmed shows it still inert 0.6 s after casting.
        Cast(players[0], "LandMine", 1.2f);
        GameObject mine = Host.Find("Mine(Clone)");
        Assert.Equal(-4, mine.transform.position.x);

        // At x = -3.2, 0.8 units from the mine, the enemy sets it off within one frame.
        Place(players[1], -3.2f);
        Frame();
        Assert.False(mine);
        Assert.True(Body(players[1]).velocity.x > 20);
        Assert.True(Shaking);
    }

    [Fact]
    public void ChargeSkill() {
        StartGame();
        var players = Players;
        Cast(players[0], "Charge", 0.2f);
        Assert.Equal(1, Count("Casted Charge"));
        Assert.Equal(1, Count("particles: DashEffect"));
        Assert.InRange(Body(players[0]).velocity.x, 6, 8);

        Host.Press("P");
        Host.Run(2 / 60f);
        Assert.InRange(Body(players[1]).velocity.x, 23, 25);
        players[1].gameObject.SendMessage("SpawnShockwave");
        Assert.Equal(1, Count("particles: ShockwaveEffect(Clone)"));
    }

    [Fact]
    public void DeathzoneKills() {
        StartGame();
        Kill(Players[1]);
        Assert.Single(Players);
        Assert.Equal(1, Count("Player 0 won the round"));
        Assert.Equal(1, Count("particles: DeathEffect(Clone)"));
        Assert.Equal(1, Count("sound: Death"));
        Assert.True(Shaking);

        Host.Run(8);
        var orb = Orbs[0];
        // An orb moved to x = -14 is destroyed in one frame, and a replacement brings the count
        // back to two within 3.1 s.
        Place(orb, -14);
        Frame();
        Assert.False(orb);
        Assert.Single(Orbs);
        Host.Run(3.1f);
        Assert.Equal(2, Orbs.Count);
    }

    [Fact]
    public void CameraShake() {
        var camera = Host.FindAll<CameraController>()[0];
        Frame();
        var shakes = new (System.Action shake, float seconds)[] {
            (camera.MiniCameraShake, 0.1f), (camera.SmallCameraShake, 0.2f), (camera.LongCameraShake, 0.5f) };
        foreach (var (shake, seconds) in shakes) {
            shake();
            // Each shake lasts its listed time: still shaking 0.05 s before it ends, back at rest
            // 0.05 s after.
            Host.Run(seconds - 0.05f);
            Assert.True(Shaking);
            Host.Run(0.1f);
            Assert.Equal(new[] { 0f, 0f, -10f }, new[] { Camera.x, Camera.y, Camera.z });
        }
    }

    [Fact]
    public void Sound() {
        StartGame();
        var players = Players;
        Assert.Equal(1, Count("sound: Ready"));
        Assert.Equal(1, Count("sound: Battle"));
        GiveOrb(players[0], "Charge");
        Assert.Equal(1, Count("sound: PickupVoice"));
        Assert.Equal(1, Count("sound: PickupPower"));
        Host.Press("J1_Cast");
        Host.Run(0.2f);
        Assert.Equal(1, Count("sound: Cast"));
        Kill(players[1]);
        Assert.Equal(1, Count("sound: Death"));

        Host.Run(2.6f);
        Host.Press("J1_Jump");
        Host.Run(0.1f);
        Assert.Equal(1, Count("sound: Jump"));
        Assert.Equal(2, Count("sound: Ready"));
        Kill(Players[1]);
        Host.Run(0.5f);
        Assert.Equal(1, Count("Player 0 won the game!"));
        Assert.Equal(1, Count("sound: Winner"));
    }

    [Fact]
    public void Effects() {
        StartGame();
        var players = Players;
        players[0].gameObject.SendMessage("SpawnShockwave");
        players[1].gameObject.SendMessage("SpawnShockwave");
        Frame();
        var effects = Host.FindAll<CFX_AutoDestructShuriken>();
        var mod = effects[0].GetComponent<ParticleMod>();
        float sparksX = mod.sparks.position.x;
        // A new lengthScale on ParticleMod reaches the renderer within one frame and moves the
        // sparks 0.4 to the left.
        mod.lengthScale = 2.5f;
        Frame();
        Assert.Equal(2.5f, effects[0].GetComponent<ParticleSystemRenderer>().lengthScale);
        Assert.Equal(sparksX - 0.4f, mod.sparks.position.x, 4);
        // 1.6 s later the first effect is destroyed, while the one set to OnlyDeactivate still
        // exists but is inactive.
        effects[1].OnlyDeactivate = true;
        Host.Run(1.6f);
        Assert.False(effects[0]);
        Assert.True(effects[1]);
        Assert.False(effects[1].gameObject.activeSelf);

        // Placed at (6, 1.4) the player meets the platform; after one frame the player moves up
        // and the platform's body down.
        Place(players[0], 6, 1.4f);
        Frame();
        Assert.True(Body(players[0]).velocity.y > 0);
        Assert.True(Body(Host.Find("Platform").transform).velocity.y < 0);
    }
}
