using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu slot. The player who takes it plays its prefab in the game.
/// </summary>
public class MenuAvatar : MonoBehaviour {
    public GameObject prefab;
    [SerializeField] private Text tagText;

    public void Join(PlayerInfo playerInfo) {
        tagText.text = string.Format("P{0}", playerInfo.gamepadId);
    }
}
