/*
 * Check finer rules of play through GameTest's helpers by setting a position, velocity or input by
 * hand, running a few frames and reading velocities, log counts or object state; some loop over
 * two cases so one rule is seen both holding and failing.
 */
using UnityEngine;
using Xunit;

public class Rules : GameTest {
    [Fact]
    public void PadJoinsOnce() {
        Host.Press("J1_Join");
        Host.Run(0.1f);
        Host.Press("J1_Join");
        Host.Run(0.1f);
        Assert.Null(Host.Find("Slot2").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(Host.Find("StartLabel").activeSelf);
    }

    [Fact]
    public void ForceOnlyBrakesAboveMaxSpeed() {
        StartGame();
        var body = Body(Players[0]);
        foreach (float axis in new[] { 1f, -1f }) {
            Host.SetAxis("J1_Horizontal", axis);
            Frame();
            // 12 is above top speed: pushing forward leaves 11 to 12 after one frame, so forward
            // force adds nothing, while pushing back brings it to 10 to 11.
            body.velocity = new Vector2(12, 0);
            Frame();
            Assert.InRange(body.velocity.x, axis > 0 ? 11 : 10, axis > 0 ? 12 : 11);
        }
    }

    [Fact]
    public void JumpPressedJustBeforeLandingJumpsOnLanding() {
        StartGame();
        var player = Players[0];
        foreach (var (height, jumps) in new[] { (0f, true), (2f, false) }) {
            // Falling at 6 from height 0, a jump pressed a frame later fires on landing; from
            // height 2 the press is lost.
            Place(player, -4, height);
            Body(player).velocity = new Vector2(0, -6);
            Frame();
            Host.Press("J1_Jump");
            Host.Run(0.6f);
            Assert.Equal(jumps, Body(player).velocity.y > 0);
        }
    }

    [Fact]
    public void HeadbuttDashesOnceBetweenGroundingsAndPushesOnlyWhileActive() {
        StartGame();
        var players = Players;
        Host.SetAxis("J1_Horizontal", -1);
        Host.Press("J1_Hit");
        // A second press 0.7 s later gives no second dash, and a player then moved half a unit
        // ahead is not pushed.
        Host.Run(0.7f);
        Host.Press("J1_Hit");
        Frame();
        Assert.Equal(1, Count("trigger: Dash"));

        Place(players[1], players[0].transform.position.x + 0.5f);
        Frame();
        Assert.Equal(0, Body(players[1]).velocity.x);

        // Lifting the player for a frame and setting it down gives a new grounding, after which
        // Hit dashes again.
        Place(players[0], -4, 1);
        Frame();
        Place(players[0], -4);
        Host.Run(0.1f);
        Host.Press("J1_Hit");
        Frame();
        Assert.Equal(2, Count("trigger: Dash"));
    }

    [Fact]
    public void ShockwaveFallsToHalfAtItsEdge() {
        StartGame(4);
        var players = Players;
        // From the caster at -4, player 1 is 1 unit away, player 2 3.9 near the edge and player 3
        // 5.5 outside; the far push is 0.5 to 0.6 times the near one.
        Place(players[1], -3);
        Place(players[2], -7.9f);
        Place(players[3], 1.5f);
        Cast(players[0], "Shockwave", 0.3f);
        float ratio = -Body(players[2]).velocity.x / Body(players[1]).velocity.x;
        Assert.InRange(ratio, 0.5f, 0.6f);
        Assert.Equal(0, Body(players[3]).velocity.x);
    }

    [Fact]
    public void MineIgnoresPlayersUntilArmed() {
        StartGame();
        var players = Players;
        Cast(players[0], "LandMine", 0.1f);
        Place(players[1], -3.2f);
        Host.Run(0.5f);
        Assert.True(Host.Find("Mine(Clone)"));
        Assert.Equal(0, Body(players[1]).velocity.x);
    }

    [Fact]
    public void DeathzoneTakesOnlyItsLayers() {
        StartGame();
        var platform = Host.Find("Platform");
        // The platform survives at x = 14, where players die, because the deathzone skips its
        // layer.
        Place(platform.transform, 14, 0);
        Frame();
        Assert.True(platform);
    }
}
