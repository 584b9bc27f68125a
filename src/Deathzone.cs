/*
 * Acts as a trigger that destroys every object on the affected layers that enters it. Before that,
 * players are reported to GameManager, get a death effect and are announced through onPlayerDead,
 * and orbs notify PowerSpawner.
 */
using UnityEngine;

public class Deathzone : MonoBehaviour {
    public delegate void DeathzoneEvents();
    public static event DeathzoneEvents onPlayerDead;

    [SerializeField] private LayerMask affected;
    [SerializeField] private GameObject deathEffect;

    void OnTriggerEnter2D(Collider2D other) {
        if (!Utils.IsInLayer(other.gameObject, affected))
            return;

        if (other.CompareTag("Player")) {
            GameManager.Instance.OnPlayerDeath(other.gameObject);
            Instantiate(deathEffect, other.transform.position, Quaternion.identity);
            onPlayerDead();
        }
        else if (other.CompareTag("Orb")) {
            PowerSpawner.Instance.OnPickup();
        }

        // Any other object on an affected layer is destroyed with no notification.
        Destroy(other.gameObject);
    }
}
