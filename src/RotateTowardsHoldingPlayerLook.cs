/*
 * Turns this object toward the holding player's camera rotation at speed degrees per second, so a
 * held item lags behind the view; Snap jumps straight to the camera rotation.
 */
using UnityEngine;

public class RotateTowardsHoldingPlayerLook : MonoBehaviour
{
    HoldableObject holdable;
    Quaternion current;
    public float speed = 10;
    // Start is called before the first frame update
    void Start()
    {
        holdable = GetComponentInParent<HoldableObject>();

    }

    public void Snap()
    {
        current = holdable.m_player.m_playerCamera.transform.rotation;
    }
    // Update is called once per frame
    void Update()
    {
        if (holdable.m_player)
        {
            current = Quaternion.RotateTowards(current, holdable.m_player.m_playerCamera.transform.rotation, speed * Time.deltaTime);
            transform.rotation = current;
        }

    }
}
