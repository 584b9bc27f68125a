/*
 * A skill that, when cast, plays its particles and sound and raises the static OnShockwave event.
 * It then pushes every rigidbody whose collider is on the affected layers within radius, away from
 * this object's position. The push is at full force at the centre and drops toward half force at
 * the edge.
 */
using UnityEngine;

public class Shockwave : SkillBase {
    [SerializeField]
    private float radius;
    [SerializeField]
    private float force;
    [SerializeField]
    private LayerMask affected;
    [SerializeField]
    private ParticleSystem vfx;
    [SerializeField]
    private AudioSource shockwaveSound;

    public delegate void ShockwaveEvents();
    public static event ShockwaveEvents OnShockwave;

    protected override void Cast() {
        // play particle system
        vfx.Play();
        // play SFX
        shockwaveSound.Play();
        // The overlap query runs before the event is raised, so OnShockwave subscribers cannot
        // change which bodies get pushed.
        Collider2D[] affecteds = Physics2D.OverlapCircleAll(transform.position, radius, affected);
        CallEvent();
        foreach (Collider2D other in affecteds)
        {
            ApplyForce(other.attachedRigidbody);
        }
    }

    protected override void DrawGizmos() {
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    private void CallEvent()
    {
        if (OnShockwave != null)
        {
            OnShockwave();
        }
    }

    private void ApplyForce(Rigidbody2D affected) {
        // Direction from the shockwave centre toward the body being pushed.
        var dif = (Vector2)(affected.transform.position - transform.position);

        // The blend uses squared distance over squared radius. With force 10 and radius 4,
        // distance 2 gives t = 0.25 and a magnitude of 8.75, while distance 4 gives 5. Lerp clamps
        // t.
        var magnitude = Mathf.Lerp(force, force/2, dif.sqrMagnitude / (radius * radius));
        // A body at the exact centre gets a zero direction and is not pushed.
        affected.AddForce(dif.normalized * magnitude, ForceMode2D.Impulse);
    }
}
