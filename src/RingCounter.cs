/*
 * Each frame, shows ring state text from TheRing: a percentage while the ring travels, then a
 * countdown, then a notice that it should be moving, or a final message once all ring sizes are
 * used.
 */
using UnityEngine;

public class RingCounter : MonoBehaviour
{
    public TMPro.TextMeshProUGUI text;
    bool isWaiting;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!TheRing.Instance)
            return;
        // The 50 pads the travel time, so timeToTravel 100 with timeTravelled 75 shows 50 %.
        float progress = (TheRing.Instance.timeTravelled / (TheRing.Instance.timeToTravel + 50));
        float overflow = TheRing.Instance.timeTravelled - TheRing.Instance.timeToTravel;

        if (TheRing.Instance.currentRingID >= TheRing.Instance.ringSizes.Length && progress > 1)
        {
            text.text = "FINAL SHOWDOWN";
            return;

        }

        if (progress < 1.01f)
        {
            text.text = "RING PROGRESS: " + (Mathf.Clamp01(progress) * 100).ToString("F0") + " %";
            return;
        }

        else
        {
            // With timeToTravel 100, timeTravelled 152 and timeBetweenRings 60, 8 seconds are
            // left; down to -5 the text is clamped to 0.
            float waitingTimeLeft = (TheRing.Instance.timeBetweenRings - overflow);
            if (waitingTimeLeft > -5)
            {
                text.text = Mathf.Clamp(waitingTimeLeft, 0, 999).ToString("F0") + " UNTIL NEXT RING";
                return;

            }
            else
            {
                text.text = "THE RING SHOULD BE MOVING NOW";

            }
        }
    }
}
