/*
 * Moves a 2D platformer character by applying forces. On each physics step it reads horizontal and
 * jump input from InputManager and applies them through Move. It then updates the grounded state
 * with a circle overlap at groundCheck and turns the character to match its velocity. Because Move
 * runs before that check, it uses the grounded state from the previous step. If jump is pressed in
 * the air, the press is stored and fires on landing if it is recent enough. Jumps raise the static
 * OnJump event, and landings raise this instance's OnGrounded event.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(InputManager))]
public class PlatformerMovement2D : MonoBehaviour {
    [SerializeField]
    private float maxSpeed = 10f;
    [SerializeField]
    private float jumpForce = 400f;
    [SerializeField]
    private float moveForce;
    [SerializeField]
    private float groundedRadius = .2f;
    [SerializeField]
    private Boolean hasAirControl;
    [SerializeField]
    private float anticipatedJumpThreshold = .1f;
    [SerializeField]
    private LayerMask ground; // A mask determining what is ground to the character
    [SerializeField]
    private Transform groundCheck; // A position marking where to check if the player is grounded.
    [SerializeField]
    private Transform[] unFlipped; // transforms that won't get flipped
    [SerializeField]
    private bool isDebug;

    private Rigidbody2D rigidbody; // Rigidbody component
    private Animator animator; // Animator component
    private InputManager inputManager; // Player input component
    private Boolean isGrounded; // Whether or not the player is grounded.
    /// <summary>
    /// Set when jump is pressed while airborne; only Jump clears it.
    /// </summary>
    private Boolean hasPendingJump;
    /// <summary>
    /// Time since level load of the latest airborne press, refreshed on every airborne step the
    /// input reports jumping.
    /// </summary>
    private float pendingJumpTime;
    private Boolean isFacingRight = true; // For determining whether the player is facing left or right
    /// <summary>
    /// Raised only on the step where the grounded state changes from false to true, not on every
    /// grounded step.
    /// </summary>
    public event Action OnGrounded;
    public delegate void PlatformerMovEvents();
    /// <summary>
    /// Static, so it fires for every character using this class, and subscribers cannot tell which
    /// one jumped.
    /// </summary>
    public static event PlatformerMovEvents OnJump;
    public Vector2 Velocity {
        get {
            return rigidbody.velocity;
        }
    }

    private void Awake () {
        // Setting up references.
        rigidbody = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        inputManager = GetComponent<InputManager>();

        // This frame-rate cap applies to the whole application, and every instance sets it again.
        Application.targetFrameRate = 60;
    }

    private void FixedUpdate () {
        // Read the movement from the player's input
        Move(inputManager.X, inputManager.IsJumping);

        bool wasGrounded = isGrounded;
        // Grounded means at least one collider on the ground layers overlaps a circle of
        // groundedRadius at groundCheck.
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, ground) != null;

        // If I was not already grounded but just landed, invoke Grounded event
        if (!wasGrounded && isGrounded && OnGrounded != null) {
            OnGrounded.Invoke();
        }

        // flip if needed
        if ((isFacingRight && rigidbody.velocity.x < 0)
            || (!isFacingRight && rigidbody.velocity.x > 0)) {
            Flip();
        }
    }

    public void AddForce(Vector2 force, ForceMode2D forceMode)
    {
        rigidbody.AddForce(force, forceMode);
    }

    public void ResetVelocity()
    {
        rigidbody.velocity = Vector2.zero;
    }

    private void Move(float horizontal, Boolean isJumping) {
        // Without air control, airborne steps skip movement force, jump handling and the Speed
        // animator update. As a result, airborne jump presses are only buffered when hasAirControl
        // is on.
        if (!isGrounded && !hasAirControl) {
            return;
        }

        #region Horizontal Movement
        if (CanAddForce(horizontal)) {
            // Uses a continuous force scaled by the input; for example, input -0.5 with moveForce
            // 20 pushes left with 10.
            rigidbody.AddForce(Vector2.right * (horizontal * moveForce));
        }
        #endregion

        #region Vertical Movement
        TryJump(isJumping);
        #endregion

        // Controlling animations
        animator.SetFloat("Speed", Mathf.Abs(rigidbody.velocity.x));
    }

    private Boolean CanAddForce(float horizontal) {
        var vel = rigidbody.velocity.x;
        // Braking or turning is always allowed; otherwise force is added only below maxSpeed. For
        // example, with maxSpeed 10 and velocity 12, input 1 gives 12 (not < 10), so no force,
        // while input -1 gives -12 < 0, so force is applied.
        return horizontal * vel < 0 || Mathf.Abs(vel) < maxSpeed;
    }

    private void Flip() {
        isFacingRight = !isFacingRight;

        FlipTransform(transform);
        // Flips each listed transform a second time, so one that inherits the root's scale ends
        // with its net x scale unchanged.
        UnflipExceptions();
    }

    private void FlipTransform(Transform t)
    {
        var scale = t.localScale;
        scale.x *= -1;
        t.localScale = scale;
    }

    private void UnflipExceptions()
    {
        for (int i = 0; i < unFlipped.Length; i++)
        {
            FlipTransform(unFlipped[i]);
        }
    }

    private void TryJump(Boolean isJumping) {
        if (isGrounded)
        {
            // On the ground, either a held jump or a recent buffered press causes a jump.
            if (HasValidPendingJump() || isJumping)
            {
                Jump();
                return;
            }
        }

        // In the air, a press only records or refreshes the buffered jump time.
        if (!isGrounded && isJumping)
        {
            hasPendingJump = true;
            pendingJumpTime = Time.timeSinceLevelLoad;
        }
    }

    private void Jump() {
        Debug.Log("Jump");
        // The impulse adds jumpForce to the momentum at once, on top of whatever vertical velocity
        // the body already has.
        rigidbody.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
        animator.SetTrigger("Dash");
        hasPendingJump = false;
        if(OnJump != null)
        {
            OnJump.Invoke();
        }
    }

    private Boolean HasValidPendingJump() {
        // With a threshold of 0.1, a press at 3.00 s still counts on landing at 3.08 s but not at
        // 3.15 s. A stale flag stays set until the next jump but is ignored.
        return hasPendingJump && Mathf.Abs(Time.timeSinceLevelLoad - pendingJumpTime) <= anticipatedJumpThreshold;
    }

    private void OnDrawGizmos()
    {
        if(!isDebug)
        {
            return;
        }

        // Shows the ground-check circle in the editor.
        Gizmos.DrawWireSphere(groundCheck.position, groundedRadius);
    }
}
