/*
 * Go waits each frame until the player holding this object is grounded, then invokes landEvent. If
 * there is no player, or the player is destroyed while waiting, the event fires at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class WaitForLandingEvent : MonoBehaviour
{
    public UnityEvent landEvent;

    public void Go()
    {
        StartCoroutine(IGo());
    }

    IEnumerator IGo()
    {
        Player player = GetComponentInParent<HoldableObject>().m_player;
        while (player && !player.standingData.isGrounded)
        {
            yield return null;
        }
        landEvent.Invoke();
    }
}
