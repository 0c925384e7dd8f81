/*
 * Places a building on the ground and clears overlaps with other buildings. Collide first runs
 * ColCheck, which may destroy this object. If the object survives, it drops onto terrainMask
 * ground and is pushed sideways until clear. Settle is a separate, shorter drop that raycasts
 * against all layers.
 */
using UnityEngine;

public class TerrainCollidable : MonoBehaviour
{
    public Vector3 buildingSize = new Vector3(8, 10, 8);

    public bool destroyOnOtherRoot;
    public bool moveAround;
    public int destructionPower;

    public bool debug;

    public LayerMask terrainMask;

    public void Settle()
    {
        // Starting 5 units up lets the 50-unit ray reach ground that the object sits in or just
        // above. If nothing is hit, the object stays raised.
        transform.position += Vector3.up * 5;
        Ray checkRay = new Ray(transform.position, Vector3.down);
        RaycastHit rayHit = new RaycastHit();
        Physics.Raycast(checkRay, out rayHit, 50);
        // Hits on this building's own colliders are ignored.
        if (rayHit.transform && rayHit.transform.GetComponentInParent<TerrainCollidable>() != this)
        {
            transform.position = rayHit.point;
        }
    }

    private void GoToGround()
    {
        // Starts 100 units up and casts 500 units down against terrainMask only. If nothing is
        // hit, the object stays 100 units higher.
        transform.position += Vector3.up * 100;
        Ray checkRay = new Ray(transform.position, Vector3.down);
        RaycastHit rayHit = new RaycastHit();
        Physics.Raycast(checkRay, out rayHit, 500, terrainMask);
        if (rayHit.transform && rayHit.transform.GetComponentInParent<TerrainCollidable>() != this)
        {
            transform.position = rayHit.point;
        }
    }

    public void Collide()
    {
        // ColCheck returns true only after destroying this object, so nothing further may run on
        // it.
        if (ColCheck())
        {
            return;
        }
        GoToGround();
        MoveAround();
    }

    private bool ColCheck()
    {
        // Uses the unscaled building size; MoveAround scales the size by localScale.x.
        Collider[] cols = Physics.OverlapBox(transform.position, buildingSize * 0.5f, transform.rotation);
        for (int i = 0; i < cols.Length; i++)
        {
            // Terrain colliders and layer 21 never count as overlaps.
            if (cols[i].GetComponent<TerrainCollider>() || cols[i].gameObject.layer == 21)
                continue;
            if (debug)
            {
                Debug.Log("");
            }

            if (destroyOnOtherRoot && cols[i].transform.root != transform.root)
            {
                DestroyImmediate(gameObject);
                return true;
            }

        
            TerrainCollidable tc = cols[i].GetComponentInParent<TerrainCollidable>();
            if (tc && this == tc)
                continue;
            // Below height 108, any counted overlap destroys the object, whatever it overlaps.
            if (transform.position.y < 108f)
            {
                DestroyImmediate(gameObject);
                return true;
            }

            // With equal power, neither piece destroys the other here.
            if (tc && tc.destructionPower > destructionPower)
            {
                DestroyImmediate(gameObject);
                return true;
            }
        }

        return false;
    }

    public void MoveAround()
    {
        // At most 10 steps of 0.5 units, so the building moves no more than 5 units. If it still
        // overlaps after that, it stays where it stopped.
        int maxIterations = 10;
        bool success = false;
        while (maxIterations > 0 && success == false)
        {
            maxIterations--;
            success = true;
            Collider[] cols = Physics.OverlapBox(transform.position, buildingSize * 0.5f * transform.localScale.x, transform.rotation);
            for (int i = 0; i < cols.Length; i++)
            {
                if (cols[i].GetComponent<TerrainCollider>() || cols[i].gameObject.layer == 21)
                    continue;
                TerrainCollidable tc = cols[i].GetComponentInParent<TerrainCollidable>();
                if (tc && this == tc)
                    continue;
                success = false;
                // Pushes away from the first overlapping collider's transform on the horizontal
                // plane. If both share x and z, the direction is zero and that step does not move.
                Vector3 dir = transform.position - cols[i].transform.position;
                dir.y = 0;
                dir = dir.normalized;
                transform.position += dir * 0.5f;
                break;
            }
        }
    }
}
