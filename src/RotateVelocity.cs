/*
 * Gives a sibling Rotate a decaying spin: it starts at rest, AddVelocity adds amount to its
 * multiplier, and Update eases that back toward zero.
 */
using UnityEngine;

public class RotateVelocity : MonoBehaviour
{
    private Rotate rotate;

    public float amount;

    private void Start()
    {
        rotate = GetComponent<Rotate>();
        rotate.muyultiplier = 0f;
    }

    private void Update()
    {
        rotate.muyultiplier = Mathf.Lerp(rotate.muyultiplier, 0f, Time.deltaTime * 1f);
    }

    public void AddVelocity()
    {
        rotate.muyultiplier += amount;
    }
}
