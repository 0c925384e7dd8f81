/*
 * Moves this object by how far the ADS object has moved since Start, divided by the parent's x
 * scale so that scale doesn't shrink it: an ADS move of 0.1 under scale 0.5 gives 0.2.
 */
using UnityEngine;

public class ScopeADS : MonoBehaviour
{
    ADS ads;
    public float camMovementMultiplier = 1;
    Vector3 adsStartPos;
    Vector3 startPos;
    public Vector3 adsDelta;
    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.localPosition;
        ads = transform.root.GetComponentInChildren<ADS>();
        if (!ads)
        {
            return;
        }
        adsStartPos = ads.transform.localPosition;

    }

    void LateUpdate()
    {
        if (!ads)
        {
            return;
        }
        adsDelta = ads.transform.localPosition - adsStartPos;
        transform.localPosition = startPos + (adsDelta * (1 / transform.parent.localScale.x)* camMovementMultiplier);

    }
}
