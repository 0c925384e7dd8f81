/*
 * Applies a cooldown to an alternate fire. The counter grows while not held. Click only acts once
 * the counter reaches cooldown: it resets the counter, saves the click time on the player under
 * the item name and invokes clickEvent. Release ends the hold. readyPart plays once each time the
 * cooldown completes.
 */
using UnityEngine;

public class WeaponAltFire : MonoBehaviour
{
    public float cooldown = 10;

    public ParticleSystem readyPart;

    public UnityEngine.Events.UnityEvent clickEvent;
    public UnityEngine.Events.UnityEvent releaseEvent;



    TMPro.TextMeshPro text;

    HoldableObject holdable;
    Pickup pickup;
    [HideInInspector] public float counter = 0;
    bool isReady;
    [HideInInspector] public bool isHolding;

	void Start ()
    {
        pickup = GetComponentInParent<Pickup>();
        holdable = GetComponentInParent<HoldableObject>();

        if (!holdable.m_player)
        {
            return;
        }
        // The counter is rebuilt from the saved click time: saved at 100 and now 104 gives 4. The
        // default of -10 makes a never-used item ready at once.
        counter = Time.time - holdable.m_player.LoadFloat(pickup.itemName, -10);
	}

    private void OnDestroy()
    {
    }

    void Update ()
    {
        if (!holdable || !holdable.m_player) return;

        // The counter stays frozen while the alt fire is held.
        if (!isHolding)
        {
            counter += Time.deltaTime;
        }

        if (counter < cooldown)
        {
            isReady = false;
            return;
        }
       
        if (!isReady)
        {
            readyPart?.Play();
        }
        isReady = true;
    }

    public void Release()
    {
        isHolding = false;
        releaseEvent.Invoke();
    }

    public void Click()
    {
        if (counter < cooldown)
        {
            return;
        }

        counter = 0;

        if (holdable.m_player)
        {
            holdable.m_player.SaveFloat(pickup.itemName, Time.time);
        }

        isHolding = true;
        readyPart?.Stop();
        clickEvent.Invoke();
    }
}
