/*
 * Each frame, copies lengthScale to every listed particle renderer. When lengthScale changes, it
 * shifts sparks along x by the change multiplied by the serialized factor field.
 */
using UnityEngine;

public class ParticleMod : MonoBehaviour {
    [Range(-0.7f, 3.5f)]
    public float lengthScale;
    public ParticleSystemRenderer[] scaleRenderers;
    public float fuckvalue;

    public Transform sparks;

    private float last_scale;

    // Use this for initialization
    void Start() {

        // Overrides any inspector value at startup.
        lengthScale = 3.5f;
        last_scale = lengthScale;

    }

    // Update is called once per frame
    void Update() {

        foreach ( ParticleSystemRenderer part in scaleRenderers) {
            part.lengthScale = lengthScale;
        }

        if (last_scale != lengthScale) {

            Vector3 newPos = sparks.position;

            // Both branches add (lengthScale - last_scale) times the factor; for example, a change
            // from 3.5 to 2.5 with factor 0.2 moves sparks by -0.2.
            if(last_scale > lengthScale) {
                newPos.x -= Mathf.Abs(last_scale - lengthScale) * fuckvalue;
            }
            else {
                newPos.x += Mathf.Abs(last_scale - lengthScale) * fuckvalue;
            }
            last_scale = lengthScale;
            sparks.position = newPos;
        }

    }
}
