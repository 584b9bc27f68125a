/*
 * When a body with a CircleCollider2D hits the platform, pushes that body up and the platform
 * down, each once per contact.
 */
using UnityEngine;

public class Platform : MonoBehaviour {
    public float upForce;
    public float downForce;

    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.GetComponent<CircleCollider2D>() != null) {
            coll.rigidbody.AddForce(Vector3.up * upForce);
            GetComponent<Rigidbody2D>().AddForce(Vector3.down * downForce);
        }
    }
}
