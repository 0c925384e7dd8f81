/*
 * Pushes or launches what touches the pad, running Collide on the first contact and on every
 * physics frame of contact after. In push mode any rigidbody gets a forward force on each of those
 * frames. Otherwise only a player who has control and isn't skydiving is launched, over the
 * network in a network match and locally otherwise.
 */
using UnityEngine;

public class LaunchPad : MonoBehaviour
{
    public bool playerCanNeveLand;
    public bool isPush = true;
    /// <summary>
    /// Values of 0 or below leave the player's skydiving drag and gravity unchanged.
    /// </summary>
    public float setPlayerDrag = -1f, setPlayerGravity = -1f;

    public float multiplier = 2f;

    public UnityEngine.Events.UnityEvent launchEvent;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionStay(Collision collision){
        Collide(collision);
    }

    private void OnCollisionEnter(Collision collision){
        Collide(collision);
    }

    private void Collide(Collision collision){
        if (!collision.rigidbody) return;
        if (isPush){
            // At the default multiplier of 2 this is 200000 along the pad's forward, on every
            // contact frame.
            collision.rigidbody.AddForce(transform.forward * multiplier * 100000f);
            return;
        } else {
            AnimationHandler anim = collision.transform.root.GetComponent<AnimationHandler>();
            if (!anim) 
                return;

            if (!anim.GetComponent<HasControl>().hasControl)
                return;
            
            Skydiving skyDive = anim.GetComponent<Skydiving>();
            if (!skyDive.enabled) {
                // A contact through a rigidbody with drag under 6.5 launches nothing.
                if (collision.rigidbody.drag < 6.5f)
                    return;
                if (setPlayerDrag > 0f) skyDive.drag = setPlayerDrag;

                if (setPlayerGravity > 0f) skyDive.gravityMultiplier = setPlayerGravity;
                if (playerCanNeveLand) skyDive.GetComponent<Player>().neverLand = true;

                if (launchEvent != null) {
                    launchEvent.Invoke();
                }

                Vector3 vector = transform.forward * multiplier;
                if (Landfall.Network.PhotonServerConnector.IsNetworkMatch) skyDive.NetworkLaunch(vector);
                else skyDive.Launch(vector);
            }
        }
    }
}
