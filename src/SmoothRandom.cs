/*
 * Samples one lazily created shared FractalNoise at time-based points. Speed scales how fast the
 * sample point advances, and each component uses different constant arguments. GetVector2 returns
 * a Vector3 whose z is 0.
 */
using UnityEngine;

public class SmoothRandom {
    static FractalNoise s_Noise;
    
    public static Vector3 GetVector3(float speed) {
        float t = Time.time * 0.01f * speed;
        return new Vector3(
            Get().HybridMultifractal(t, 15.73f, 0.58f),
            Get().HybridMultifractal(t, 63.94f, 0.58f),
            Get().HybridMultifractal(t, 0.2f, 0.58f));
    }

    public static Vector3 GetVector2(float speed) {
        float t = Time.time * 0.01f * speed;
        return new Vector3(
            Get().HybridMultifractal(t, 15.73f, 0.58f),
            Get().HybridMultifractal(t, 63.94f, 0.58f));
    }

    public static float Get(float speed) {
        float t = Time.time * 0.01f * speed;
        // Scales t by a further 0.01, so this moves a hundred times slower than the vector methods
        // at the same speed.
        return Get().HybridMultifractal(t * 0.01f, 15.7f, 0.65f);
    }

    /// <summary>
    /// Creates the noise on first use, and every later call reuses it.
    /// </summary>
    static FractalNoise Get() {
        if (s_Noise == null) {
            s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
        }
        return s_Noise;
    }
}
