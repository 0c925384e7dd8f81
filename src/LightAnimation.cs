/*
 * Drives the sibling Light's intensity along curve from Start. Once time passes the curve's last
 * key, it removes the Light and itself; the curve needs at least one key.
 */
using UnityEngine;

public class LightAnimation : MonoBehaviour
{
    public AnimationCurve curve;
    private float t = 0f;

    private Light light;

    // Start is called before the first frame update
    void Start()
    {
        light = GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;

        light.intensity = curve.Evaluate(t);
        if (t > curve.keys[curve.keys.Length - 1].time){
            Destroy(light);
            Destroy(this);
        }
    }
}
