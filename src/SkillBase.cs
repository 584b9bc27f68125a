/*
 * An abstract base for skills. StartCasting raises the static OnCastPower event at once, waits
 * castTime seconds, then runs the subclass's Cast. Gizmos are drawn only when isDebugged is set.
 */
using System.Collections;
using UnityEngine;

public abstract class SkillBase : MonoBehaviour {
    [SerializeField]
    private float castTime;
    [SerializeField]
    private bool isDebugged;

    public delegate void SkillBaseEvents();
    public static event SkillBaseEvents OnCastPower;

    public void StartCasting() {
        // Each call starts its own coroutine, so calling it again before the delay ends queues
        // another cast.
        StartCoroutine(WaitToCast());
    }

    private void OnDrawGizmos() {
        if (isDebugged)
            DrawGizmos();
    }

    protected virtual void DrawGizmos() {}

    private IEnumerator WaitToCast() {
        if (OnCastPower != null) {
            OnCastPower();
        }
        // Cast happens only if the coroutine survives the wait, which means the object must stay
        // active.
        yield return new WaitForSeconds(castTime);
        Cast();
    }
    protected abstract void Cast();

}
