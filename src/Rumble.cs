/*
 * Jitters this object's local position around its starting point with Perlin noise on the chosen
 * axes, using unscaled time so it keeps moving while the game is paused.
 */
using UnityEngine;

public class Rumble : MonoBehaviour
{
    public bool x, y, z;
    public float speed = 1;
    private Vector3 startPos;
    Vector3 rumble;
    public float amount;
    float seed1, seed2, seed3;
    void Start()
    {
        startPos = transform.localPosition;
        seed1 = Random.Range(1f, 10000f);
        seed2 = Random.Range(1f, 10000f);
        seed3 = Random.Range(1f, 10000f);

    }

    // Update is called once per frame
    void Update()
    {
        // The noise runs about 0 to 1 and is centred by the -0.5, with random seeds keeping the
        // axes apart; amount 10 gives offsets near ±0.25 units.
        if (x)
            rumble.x = Mathf.PerlinNoise(Time.unscaledTime * speed + seed1, Time.unscaledTime * speed + seed1) - 0.5f;
        if (y)
            rumble.y = Mathf.PerlinNoise(Time.unscaledTime * speed + seed2, Time.unscaledTime * speed + seed2) - 0.5f;
        if (z)
            rumble.z = Mathf.PerlinNoise(Time.unscaledTime * speed + seed3, Time.unscaledTime * speed + seed3) - 0.5f;

        transform.localPosition = startPos + rumble * amount * 0.05f;
    }
}
