/*
 * While playing, sets img's alpha from curve. The curve is sampled with accumulated delta time,
 * capped at 0.03 seconds per frame so a long frame cannot jump ahead.
 */
using UnityEngine;
using UnityEngine.UI;
public class FadeToBlack : MonoBehaviour
{
    public AnimationCurve curve;
    public Image img;
    private float counter;
    private bool isPlaying;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!isPlaying)
            return;

        counter += Mathf.Clamp(Time.deltaTime, 0f, 0.03f);

        img.color = new Color(img.color.r, img.color.g, img.color.b, curve.Evaluate(counter));

        // Playback ends after the last key's time, so curve needs at least one key.
        if(counter > curve.keys[curve.keys.Length-1].time)
        {
            Stop();
        }
    }

    public void Play()
    {
        isPlaying = true;
        counter = 0f;
        img.enabled = true;
        // Applies the first curve value immediately so the image does not show its old alpha for a
        // frame.
        img.color = new Color(img.color.r, img.color.g, img.color.b, curve.Evaluate(0));
    }

    public void Stop()
    {
        isPlaying = false;
        img.enabled = false;
    }
}
