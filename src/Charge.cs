/*
 * A skill that, once SkillBase's cast delay ends, plays the dash effect if one is assigned and
 * then gives the assigned player body a sudden rightward push.
 */
using UnityEngine;

public class Charge : SkillBase {
    [SerializeField]
    private Rigidbody2D playerRig;
    [SerializeField]
    private float radius;
    [SerializeField]
    private float force;
    [SerializeField]
    private LayerMask affected;
    [SerializeField]
    private ParticleSystem dashEffect;

    protected override void Cast() {
        print("Casted Charge");
        if (dashEffect != null)
        {
            dashEffect.Play();
        }
        // The impulse always points along world +x, whichever way the player faces.
        playerRig.AddForce(new Vector2(force, 0), ForceMode2D.Impulse);
    }
}
