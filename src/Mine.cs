using UnityEngine;

/// <summary>
/// Arms armTime seconds after it is dropped, so it spares its caster; then the first player to
/// enter it sets it off.
/// </summary>
public class Mine : MonoBehaviour {
    public delegate void MineEvents();
    public static event MineEvents onMineExp;

    [SerializeField] private float armTime;
    [SerializeField] private float radius;
    [SerializeField] private float force;
    [SerializeField] private LayerMask affected;

    private float armedAt;

    void Awake() {
        armedAt = Time.time + armTime;
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (Time.time < armedAt || !other.CompareTag("Player"))
            return;

        foreach (Collider2D near in Physics2D.OverlapCircleAll(transform.position, radius, affected)) {
            var dif = (Vector2)(near.transform.position - transform.position);
            near.attachedRigidbody.AddForce(dif.normalized * force, ForceMode2D.Impulse);
        }
        if (onMineExp != null)
            onMineExp();
        Destroy(gameObject);
    }
}
