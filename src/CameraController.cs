/*
 * Shakes the attached camera whenever a shockwave or mine fires its static event, or when the
 * death zone reports a dead player; it subscribes in OnEnable and unsubscribes in OnDisable.
 * ShakeCamera records the start position, speed and duration, and Update moves the camera by
 * smooth noise each frame until the timer runs out.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    private float shakeTimer;
    private bool shake;
    private Vector3 originalPosition;
    private Camera mainCam;

    private float shakeSpeed = 2.5f;
    private Vector3 shakeRange = new Vector3(1f,1f,0);
    private float ShakeTime = 0.2f;

    void OnEnable() {
        Shockwave.OnShockwave += MiniCameraShake;
        Deathzone.onPlayerDead += SmallCameraShake;
        Mine.onMineExp += MiniCameraShake;
    }

    void OnDisable() {
        Shockwave.OnShockwave -= MiniCameraShake;
        Mine.onMineExp -= MiniCameraShake;
        Deathzone.onPlayerDead -= SmallCameraShake;
    }

	void Start () {
        mainCam = GetComponent<Camera>();
    }

	void Update () {
        if (shake) {
            // The duration is multiplied by Time.timeScale, so at scale 1 a 0.2 s shake ends after
            // about 0.2 s of accumulated deltaTime.
            if (shakeTimer > ShakeTime*Time.timeScale) {
                shakeTimer = 0;
                shake = false;
                // The camera ends at the fixed point (0,0,-10), not at originalPosition.
                mainCam.transform.position = new Vector3(0,0,-10);
            }
            else {
                shakeTimer += Time.deltaTime;
                mainCam.transform.position = originalPosition + Vector3.Scale(SmoothRandom.GetVector2(shakeSpeed--), shakeRange);
                shakeSpeed *= -1;
                // Mirrors the x range every frame; z becomes 0, which it already is.
                shakeRange = new Vector3(shakeRange.x * -1, shakeRange.y);
            }
        }
	}

    public void SmallCameraShake() {
        ShakeCamera(5, 0.2f, false);
    }

    public void MiniCameraShake() {
        ShakeCamera(20, 0.1f, false);
    }

    public void LongCameraShake() {
        ShakeCamera(0.6f, 0.5f, true);
    }

    private void ShakeCamera(float speed, float time, bool blurAndGreyEffects) {
        if (!mainCam) return;//No camera, sorry

        // If a shake is already running, the displaced position becomes the new base.
        originalPosition = mainCam.transform.position;
        shakeSpeed = speed;
        ShakeTime = time;
        shake = true;
    }
}
