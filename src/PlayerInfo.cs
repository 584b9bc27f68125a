using UnityEngine;

[System.Serializable]
public class PlayerInfo {
    public bool isActive; 
    public int playerId; // the id for player 
    public int gamepadId; // the id for gamepad  
    public GameObject avatar; // this player avatar

    /// <summary>
    /// isActive is not set here and starts false.
    /// </summary>
    public PlayerInfo(int playerId, int gamepadId, GameObject avatar) {
        this.playerId   = playerId;
        this.gamepadId  = gamepadId;
        this.avatar     = avatar;
    }
}
