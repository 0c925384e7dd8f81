/*
 * Once a second, while the player has control, casts a ray down from 500 units above the torso
 * against the mask layers. If it hits something and no Cave lies straight above the torso on the
 * Map layer, it lifts the whole object to 2 units above the hit point.
 */
using UnityEngine;

public class UnderMapFix : MonoBehaviour
{
    private HasControl hasControl;

    private float counter;

    private Transform torso;

    public LayerMask mask;

    private LayerMask mapMask;

    private void Start()
    {
        torso = GetComponentInChildren<Torso>().transform;
        hasControl = GetComponent<HasControl>();
        mapMask = LayerMask.GetMask("Map");
    }

    private void Update()
    {
        if (!hasControl || !hasControl.hasControl)
        {
            return;
        }
        counter += Time.deltaTime;
        if (!(counter > 1f))
        {
            return;
        }
        counter = 0f;
        if (Physics.Raycast(new Ray(torso.position + Vector3.up * 500f, Vector3.down), out var hitInfo, 500f, mask) && hitInfo.transform != null)
        {
            if (Physics.Raycast(new Ray(torso.position, Vector3.up), out var hitInfo2, 500f, mapMask) && hitInfo2.transform != null && hitInfo2.transform.GetComponent<Cave>() != null)
            {
                return;
            }
            // The ray is vertical, so the distance is the height gap. A torso at y = -10 with the
            // hit at y = 0 lifts the object by 10 + 2 = 12 units.
            base.transform.position += Vector3.up * (Vector3.Distance(torso.position, hitInfo.point) + 2f);
        }
    }
}
