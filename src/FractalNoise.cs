using UnityEngine;

/// <summary>
/// A hybrid multifractal over octaves of 2-D gradient noise. Octave i is weighted by
/// lacunarity^(-i*H); a fractional octave count adds that part of one more octave.
/// </summary>
public class FractalNoise {
    private float[] exponents;
    private float lacunarity;
    private float octaves;

    public FractalNoise(float H, float lacunarity, float octaves) {
        this.lacunarity = lacunarity;
        this.octaves = octaves;
        exponents = new float[(int)octaves + 1];
        for (int i = 0; i < exponents.Length; i++)
            exponents[i] = (float)System.Math.Pow(lacunarity, -i * H);
    }

    /// <summary>
    /// Each octave's signal is weighted by the product of the ones before, so rough detail shows
    /// only where the lower octaves are high.
    /// </summary>
    public float HybridMultifractal(float x, float y, float offset) {
        float result = (Noise(x, y) + offset) * exponents[0];
        float weight = result;
        int i;
        for (i = 1; weight > 0.001f && i < (int)octaves; i++) {
            x *= lacunarity;
            y *= lacunarity;
            if (weight > 1)
                weight = 1;
            float signal = (Noise(x, y) + offset) * exponents[i];
            result += weight * signal;
            weight *= signal;
        }

        float remainder = octaves - (int)octaves;
        if (remainder != 0)
            result += remainder * (Noise(x * lacunarity, y * lacunarity) + offset) * exponents[i];
        return result;
    }

    private float Noise(float x, float y) {
        int ix = (int)System.Math.Floor(x);
        int iy = (int)System.Math.Floor(y);
        float fx = x - ix;
        float fy = y - iy;
        float u = fx * fx * (3 - 2 * fx);
        float v = fy * fy * (3 - 2 * fy);
        return Mathf.Lerp(
            Mathf.Lerp(Gradient(ix, iy, fx, fy), Gradient(ix + 1, iy, fx - 1, fy), u),
            Mathf.Lerp(Gradient(ix, iy + 1, fx, fy - 1), Gradient(ix + 1, iy + 1, fx - 1, fy - 1), u),
            v);
    }

    /// <summary>
    /// Hashes the lattice point to one of four diagonal gradients and returns its dot product with
    /// the offset from that point.
    /// </summary>
    private float Gradient(int ix, int iy, float dx, float dy) {
        int h = ix * 73856093 ^ iy * 19349663;
        h ^= h >> 13;
        h *= 1274126177;
        return ((h & 1) == 0 ? dx : -dx) + ((h & 2) == 0 ? dy : -dy);
    }
}
