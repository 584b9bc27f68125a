/*
 * Reads one gamepad each frame into read-only properties. Button properties are true only on the
 * frame a button goes down, while X and Y hold the axis values. Setting PlayerNumber refreshes the
 * on-screen tag. Pressing R reloads the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InputManager : MonoBehaviour {
    public int gamepadNumber;
    [SerializeField] private string xAxis;
    [SerializeField] private string yAxis;
    [SerializeField] private string jumpButton;
    [SerializeField] private string castButton;
    [SerializeField] private string hitButton;
    [SerializeField] private Text tag;

    private int playerNumber;
    public int PlayerNumber {
        get { return playerNumber; }
        set { playerNumber = value; UpdatePlayerTag(); }
    }

    public bool IsJumping { get; private set; }
    public bool IsCasting { get; private set; }
    public bool IsHitting { get; private set; }
    public float X { get; private set; }
    public float Y { get; private set; }

    void Update() {
        // Get Inputs
        IsJumping = GetButton(jumpButton);
        IsCasting = GetButton(castButton);
        IsHitting = GetButton(hitButton);
        X = GetAxis(xAxis);
        Y = GetAxis(yAxis);

        // DEBUG
        if (Input.GetKeyDown(KeyCode.R))
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    bool GetButton(string buttonName) {
        // Builds the input name from the pad number and button name; for example, pad 2 and "Jump"
        // give "J2_Jump", which must exist in the input settings.
        return Input.GetButtonDown(string.Format("J{0}_{1}", gamepadNumber, buttonName));
    }

    float GetAxis(string axisName) {
        return Input.GetAxis(string.Format("J{0}_{1}", gamepadNumber, axisName));
    }

    void UpdatePlayerTag() {
        // Shows gamepadNumber rather than playerNumber. GameManager assigns gamepadNumber before
        // PlayerNumber, so the tag reflects the assigned pad.
        tag.text = string.Format("P{0}", gamepadNumber);
    }
}
