/*
 * Draws a laser by stretching pivot along its local z to the nearest hit ahead. Unless alwaysOn is
 * set, Start keeps the beam only on a weapon held by the local player. Otherwise it hides stuff
 * and removes this component. LateUpdate measures the beam every frame.
 */
using UnityEngine;

public class LaserPointer : MonoBehaviour
{
    public Transform pivot;
    public Transform stuff;
    public Light light;
    public bool alwaysOn;

    private void Start()
    {
        if (alwaysOn)
            return;

        TABGWeapon tzWep = GetComponentInParent<TABGWeapon>();
        if (tzWep)
        {
            HoldableObject hold = tzWep.GetComponent<HoldableObject>();
            if (!hold || !hold.isHeld)
            {
                DisableSelf();
                return;
            }

            if (hold && hold.m_player != Player.localPlayer)
            {
                DisableSelf();
                return;
            }

        } else
        {
            DisableSelf();
            return;
        }

        stuff.gameObject.SetActive(true);
    }

    private void DisableSelf()
    {
        if (alwaysOn)
            return;

        stuff.gameObject.SetActive(false);
        Destroy(this);
    }

    private void LateUpdate()
    {
        RaycastHit[] hits = Physics.RaycastAll(new Ray(transform.position, transform.forward), 500f);
        RaycastHit targetHit = new RaycastHit();

        // The beam has its full 500-unit length when nothing qualifies.
        pivot.localScale = new Vector3(1, 1, 500f);

        float min_distance = 500f;

        foreach (RaycastHit hit in hits)
        {
            // Hits on the laser's own root hierarchy are skipped, so the gun and its holder don't
            // stop the beam. The loop keeps the nearest hit because RaycastAll returns hits in no
            // set order.
            if (hit.transform.root != transform.root && hit.distance < min_distance)
            {
                targetHit = hit;
                min_distance = hit.distance;
            }
        }

        if (targetHit.transform)
        {
            pivot.localScale = new Vector3(1, 1, targetHit.distance);
        }
    }
}
