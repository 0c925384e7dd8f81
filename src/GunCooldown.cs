/*
 * Shows a gun's remaining cooldown on a TextMeshPro label, rounded to whole numbers, or "Ready".
 * Start restores gun.counter from the time the holding player last saved under the pickup's
 * itemName. Fire, registered as a shoot action, saves the current time under that name.
 */
using TMPro;
using UnityEngine;

public class GunCooldown : MonoBehaviour
{
    private TextMeshPro text;
    private Gun gun;
    private HoldableObject holdable;
    private Pickup pickup;
    // Start is called before the first frame update
    void Start()
    {
        pickup = GetComponentInParent<Pickup>();
        holdable = GetComponentInParent<HoldableObject>();
        gun = GetComponentInParent<Gun>();
        gun.AddShootAction(Fire);
        text = GetComponent<TextMeshPro>();
        if (!holdable.m_player)
        {
            return;
        }
        // A saved time of 45 with Time.time at 50 gives a counter of 5; with nothing saved, the
        // default of -10 makes it Time.time + 10.
        gun.counter = Time.time - holdable.m_player.LoadFloat(pickup.itemName, -10f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!holdable || !holdable.m_player)
        {
            return;
        }
        if (gun.counter < gun.rateOfFire)
        {
            // F0 rounds, so a rateOfFire of 3 with a counter of 0.4 shows "3".
            text.text = (gun.rateOfFire - gun.counter).ToString("F0");
        }else
        {
            text.text = "Ready";
        }
    }

    private void Fire()
    {
        if (holdable.m_player)
        {
            holdable.m_player.SaveFloat(pickup.itemName, Time.time);
        }
    }
}
