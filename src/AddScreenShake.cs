/*
 * Sends a shake impulse to the local player's WobbleShake, either on Start when auto is set or
 * whenever DoShake is called. The impulse is the shake vector plus per-axis random jitter. In
 * world mode only its size is kept, aimed along this object's forward axis from its position.
 */
using UnityEngine;

public class AddScreenShake : MonoBehaviour {

    public float friction = 0.75f;
    [HideInInspector]
    public WobbleShake wobbleShake;
    public Vector3 shake = Vector2.zero;
    public Vector3 additionalRandom = Vector3.zero;
    private Vector3 worldShake;

    public float rangeMultiplier = 1.0f;
    private float otherPlayerMultiplier = 1.0f;

    public bool world;

    public bool auto;

    HoldableObject holdableObject;

    // Use this for initialization
    void Start () {
        // Without a local player there is no WobbleShake to drive, so the component switches
        // itself off.
        if (!Player.localPlayer)
        {
            this.enabled = false;
            return;
        }

        holdableObject = GetComponent<HoldableObject>();

        wobbleShake = Player.localPlayer.GetComponentInChildren<WobbleShake>();

        if (auto)
            DoShake();  

	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void DoShake()
    {
        DoShake(1);
    }

    public void DoShake(float multiplier = 1)
    {
        

        if (wobbleShake)
        {
            if(holdableObject)
            {
                if(Player.localPlayer && holdableObject.holder.transform.root != Player.localPlayer.transform.root)
                {
                    // A shake from an object held by someone else is cut to a fifth. Objects
                    // without a HoldableObject keep the multiplier at 1.
                    otherPlayerMultiplier = 0.2f;
                }
                else
                {
                    otherPlayerMultiplier = 1.0f;
                }
            }

            worldShake = new Vector3(
                this.shake.x + Random.Range(-additionalRandom.x, additionalRandom.x), 
                this.shake.y + Random.Range(-additionalRandom.y, additionalRandom.y),
                this.shake.z + Random.Range(-additionalRandom.z, additionalRandom.z)) * otherPlayerMultiplier * multiplier;

            if (world)
            {

                wobbleShake.AddShakeWorld(this.transform.forward * worldShake.magnitude, friction, this.transform.position, this.rangeMultiplier);
                return;
            }

            wobbleShake.AddShake(this.worldShake, friction, this.transform.position, this.rangeMultiplier);
        }
    }
}
