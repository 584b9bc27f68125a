/*
 * An extension that checks whether a GameObject's layer bit is set in a mask; for example, layer 3
 * tests bit value 8.
 */
using UnityEngine;

public static class Utils {
    public static bool IsInLayer(this GameObject gameObject, LayerMask mask) {
        return (mask.value & 1 << gameObject.layer) > 0;
    }
}
