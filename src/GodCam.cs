/*
 * Flies this object freely while it is enabled. Steering follows the local player's camera forward
 * and right axes, plus world up and down. Enabling turns the root HasControl flag off and
 * disabling turns it back on, so the two calls must stay paired. Held keys add to a shared
 * velocity every rendered frame, Update moves by that velocity, and FixedUpdate bleeds it off.
 */
using UnityEngine;

public class GodCam : MonoBehaviour
{
    private HasControl hasControl;

    public Vector3 velocity = Vector3.zero;

    /// <summary>
    /// The HasControl lookup is cached, so the root is searched only on the first enable.
    /// </summary>
    void OnEnable()
    {
        if (!hasControl)
        {
            hasControl = transform.root.GetComponent<HasControl>();
        }
        hasControl.hasControl = false;
    }

    void OnDisable()
    {
        hasControl.hasControl = true;
    }

    // Update is called once per frame
    void Update()
    {
        float mult =1;
        if (Input.GetKey(KeyCode.LeftShift))
        {
            mult = 2;
        }
        if (Input.GetKey(KeyCode.W))
        {
            velocity += Player.localPlayer.m_playerCamera.transform.forward * mult;
        }
        if (Input.GetKey(KeyCode.S))
        {
            velocity += -Player.localPlayer.m_playerCamera.transform.forward * mult;

        }
        if (Input.GetKey(KeyCode.A))
        {
            velocity += -Player.localPlayer.m_playerCamera.transform.right * mult;

        }
        if (Input.GetKey(KeyCode.D))
        {
            velocity += Player.localPlayer.m_playerCamera.transform.right * mult;

        }
        if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.E))
        {
            velocity += Vector3.up * mult;

        }
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.Q))
        {
            velocity += -Vector3.up * mult;

        }

        // At 60 fps with a velocity of 10, one step moves 10 × 0.0167 × 0.2, about 0.033 units.
        transform.position += velocity * Time.deltaTime *0.2f;
    }
    private void FixedUpdate()
    {
        // Each physics step keeps 95%, so with no keys held a velocity of 10 falls to about 6
        // after ten steps.
        velocity *= 0.95f;
    }
}
