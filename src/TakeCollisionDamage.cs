/*
 * Reacts to hard hits on a vehicle. OnCollisionEnter ignores hits with its own hierarchy and with
 * rigidbodies under the mass threshold. In a network match it also ignores hits unless the local
 * player occupies the driver seat. It then plays a crash sound and fires collisionEvent when the
 * impulse is large enough. Start caches the sound handler and the driver seat that these checks
 * rely on.
 */
using UnityEngine;
using Landfall.Network;
using UnityEngine.Events;

public class TakeCollisionDamage : MonoBehaviour
{
    private Damagable damagable;

    public UnityEvent collisionEvent;

    public bool ignoreGround;

    private VehicleSoundHandler vehicleSoundHandler;

    private Seat m_DriverSeat;

    void Start()
    {
        damagable = this.GetComponent<Damagable>();
        vehicleSoundHandler = GetComponentInParent<VehicleSoundHandler>();

        //Find seat
        var seats = new System.Collections.Generic.List<Seat>();
        GetComponentsInChildren<Seat>(seats);
        // The driver seat is the first child Seat that has an inputHandler, so in a network match
        // only that seat's occupant's client reports the crash.
        m_DriverSeat = seats.Find(s => s.inputHandler != null);
    }

    void OnCollisionEnter(Collision collision)
    {
        //Do not break on hits with self.
        if (collision.transform.root == transform.root)
            return;

        //Do not break on light hits from players and objects.
        if (collision.rigidbody && collision.rigidbody.mass < 500.0f)
            return;

        if (PhotonServerConnector.IsNetworkMatch)
        {
            if (m_DriverSeat.occupant != Player.localPlayer.transform)
                return;
        }  

        if (vehicleSoundHandler)
        {
            if (collision.impulse.magnitude > 50000.0f)
            {
                vehicleSoundHandler.Crash();
                collisionEvent.Invoke();
            }
        }
    }

    public float multiplier = 1.0f;

    public float eventDamageThreshold = 250.0f;

}
