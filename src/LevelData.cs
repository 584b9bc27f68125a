/// <summary>
/// Carries the joined players from the menu to the game scene; the single instance outlives scene
/// loads.
/// </summary>
public class LevelData {
    public static LevelData Instance { get; } = new LevelData();

    public PlayerInfo[] Players { get; set; }
}
