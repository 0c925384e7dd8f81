/*
 * Stretches this object between target and target2 each frame, or collapses it to zero scale while
 * target is inactive.
 */
using UnityEngine;

public class UILine : MonoBehaviour
{
    public Transform target;

    public Transform target2;

    public float m = 1f;

    private void Start()
    {
    }

    private void Update()
    {
        if (((Component)target).gameObject.activeSelf)
        {
            base.transform.rotation = Quaternion.LookRotation(Vector3.forward, ((Component)target).transform.position - target2.position);
            base.transform.position = (target.position + target2.position) / 2f;
            // Length is the local-position distance times m: points 200 apart with m 0.5 give a y
            // scale of 100, and the width stays 0.015.
            base.transform.localScale = new Vector3(0.015f, Vector3.Distance(((Component)target).transform.localPosition, ((Component)target2).transform.localPosition) * m, 1f);
        }
        else
        {
            base.transform.localScale = Vector3.zero;
        }
    }
}
