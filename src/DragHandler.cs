/*
 * Sets a rigidbody's drag and angular drag each managed update from the values it had at Start,
 * scaled by dragAmount. A pickup that isn't on the back gets them directly, times ADSMultiplier
 * while its weapon aims. A non-pickup part of an unsimplified player eases toward them instead.
 * Pickups only join managed updates when marked shouldNotBeCulled, and OnDestroy mirrors that
 * check.
 */
using Landfall.Network;
using UnityEngine;
using UnityEngine.UI;

public class DragHandler : ManagedUpdateObject
{
    public float dragAmount = 1f;
    public float ADSMultiplier = 1f;
    private float drag;
    private float angularDrag;
    private Rigidbody rig;
    private Pickup pickup;
    private Weapon weapon;

    private Player player;
    private bool hasPlayer;

    public float Drag { get { return drag; } }

    public float AngularDrag { get { return angularDrag; } }

    public Rigidbody Rig { get { return rig; } }

    public Pickup Pickup { get { return pickup; } }

    public Weapon Weapon { get { return weapon; } }

    // Use this for initialization
    protected override void Start()
    {
        rig = GetComponent<Rigidbody>();
        pickup = GetComponent<Pickup>();
        if (!pickup)
        {
            player = transform.root.GetComponent<Player>();
            if(player)
            {
                hasPlayer = true;
            }
        }
        if (rig)
        {
            // These are the base values; drag 0.5 with dragAmount 2 becomes 1.
            drag = rig.drag;
            angularDrag = rig.angularDrag;
        }
        

        weapon = GetComponent<Weapon>();

        if (pickup && !pickup.shouldNotBeCulled) { return; }
        base.Start();
    }

    protected override void OnDestroy()
    {
        if (pickup && !pickup.shouldNotBeCulled) { return; }
        base.OnDestroy();
    }

    public override void ManagedUpdate()
    {
        if (hasPlayer)
        {
            if (player.isSimplified)
            {
                return;
            }
        }
        if (pickup && !pickup.onBack)
        {
            if(rig == null) { rig = gameObject.GetComponent<Rigidbody>(); }
            var thisADSMultiplier = 1f;
            if (weapon && weapon.isADS)
            {
                thisADSMultiplier = ADSMultiplier;
            }
            rig.drag = drag * dragAmount * thisADSMultiplier;
            rig.angularDrag = angularDrag * dragAmount * thisADSMultiplier;
        }
        else if(!pickup)
        { 
            if(!rig)
            {
                return;
            }
            // A factor of deltaTime × 20 covers about a third of the gap per frame at 60 fps.
            rig.drag = Mathf.Lerp(rig.drag, drag * dragAmount, Time.deltaTime * 20);
            rig.angularDrag = Mathf.Lerp(rig.angularDrag, angularDrag * dragAmount, Time.deltaTime * 20);
        }
    }
}
