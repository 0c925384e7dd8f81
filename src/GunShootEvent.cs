/*
 * Registers with a parent Gun, if there is one, so that every shot invokes the Inspector-set
 * shootEvent; without a Gun the event is never invoked.
 */
using UnityEngine;
using UnityEngine.Events;

public class GunShootEvent : MonoBehaviour
{
    public UnityEvent shootEvent;
    // Start is called before the first frame update
    void Start()
    {
        Gun gun = GetComponentInParent<Gun>();
        if (gun)
        {
            gun.AddShootAction(ShootEvent);
        }
    }

    public void ShootEvent()
    {
        shootEvent.Invoke();
    }
}
