/*
 * Lets a player dash once per grounded period in the stick direction. For activeTime after the
 * dash, touching a collider tagged playerTag pushes that body along this player's current
 * velocity. The motor's OnGrounded event re-enables dashing.
 */
using UnityEngine;

[RequireComponent(typeof(InputManager))]
[RequireComponent(typeof(PlatformerMovement2D))]
public class Headbutt : MonoBehaviour {
    [SerializeField] private float dashSpeed;
    [SerializeField] private float strength;
    [SerializeField] private float activeTime;

    [SerializeField] private string playerTag;
    [SerializeField] private bool isDebug;

    private InputManager inputManager;
    private PlatformerMovement2D motor;
    private float remainingTime;
    private Animator anim;
    private bool canDash = true;

    void Awake() {
        anim = GetComponent<Animator>();
        inputManager = GetComponent<InputManager>();
        motor = GetComponent<PlatformerMovement2D>();
    }

    void Start() {
        // The lambda stays subscribed for the motor's lifetime; it is never removed.
        motor.OnGrounded += () => canDash = true;
    }

    void Update() {
        if (remainingTime > 0)
            remainingTime -= Time.deltaTime;

        if (inputManager.IsHitting && canDash)
            Dash();
    }

    void Dash() {
        canDash = false;
        anim.SetTrigger("Dash");
        // Clearing velocity first makes the dash speed depend only on the impulse, not on prior
        // motion.
        motor.ResetVelocity();
        remainingTime = activeTime;

        Vector2 dir = GetDirection();
        // The raw axis values are not normalized, so a diagonal stick gives a stronger impulse. A
        // centered stick gives none but still uses up the dash.
        motor.AddForce(dir * dashSpeed, ForceMode2D.Impulse);
    }

    Vector2 GetDirection() {
        Vector2 dir;
        dir.x = inputManager.X;
        dir.y = inputManager.Y;
        return dir;
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (!collision.collider.CompareTag(playerTag))
            return;
        if (remainingTime <= 0)
            return;

        Rigidbody2D rb = collision.collider.attachedRigidbody;
        // The push uses this player's velocity at the moment of contact, normalized and scaled by
        // strength.
        rb.AddForce(motor.Velocity.normalized * strength, ForceMode2D.Impulse);
    }

    void OnDrawGizmos() {
        if (!isDebug || !inputManager)
            return;

        Vector2 dir = GetDirection();
        // The ray's length equals the stick magnitude.
        Debug.DrawRay(transform.position, dir);
    }
}
