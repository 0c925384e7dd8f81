/*
 * Clones this compound onto random flat, dry ground and tags each placement with a sphere collider
 * so later placements avoid it. For each try, twenty downward rays inside the compound radius
 * sample the ground. Spots below height 13, spots that touch an existing compound collider, and
 * spots that are too steep or uneven are rejected. Each clone drops its spawner and runs
 * CompoundPlacer.Go to seat its children.
 */
using UnityEngine;

public class CompundSpawner : MonoBehaviour {
    /// <summary>
    /// Layer given to the compound collider spheres; a ray hitting it rejects the spot.
    /// </summary>
    const int COMPOUND_COLLIDER_LAYER = 26;
    public int instances = 25;
    public float compoundRadius = 20f;


    void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, compoundRadius);
    }
    void StartFind ()
    {
        for (int i = 0; i < instances; i++)
        {
            FindPlacement();
        }

    }
    /// <summary>
    /// Up to 40 random tries per placement; if all fail, nothing is spawned.
    /// </summary>
    void FindPlacement() {
        // Integer Random.Range excludes the max, so x and z fall in [−824, 823].
        int spawnMax = 1024 - 200;
        int attempts = 40;
        while (attempts > 0)
        {
            attempts -= 1;
            Vector3 pos = new Vector3(Random.Range(-spawnMax, spawnMax), 1000, Random.Range(-spawnMax, spawnMax));

            RaycastHit hit = new RaycastHit();
            float normalAngles = 0;
            Vector3 averagePoint = Vector3.zero;
            int hits = 20;
            // highestHeight keeps the smallest hit y and lowestHeight the largest, so their
            // difference is the height spread.
            float highestHeight = 10000;
            float lowestHeight = -10000;
            bool invalidSpot = false;

            for (int i = 0; i < hits; i++)
            {
                Physics.Raycast(new Ray(pos + Random.onUnitSphere * compoundRadius, Vector3.down), out hit, 1500);
                if (hit.transform)
                {
                    if (hit.point.y < 13 || hit.collider.gameObject.layer == COMPOUND_COLLIDER_LAYER) { //Set this to the layer 'compound'
                        invalidSpot = true;
                        break;
                    }
                    if (hit.point.y < highestHeight) {
                        highestHeight = hit.point.y;
                    }
                    if (hit.point.y > lowestHeight) {
                        lowestHeight = hit.point.y;
                    }
                    Vector3 normalVec = Vector3.zero;
                    normalVec += hit.normal;
                    // The slope and average point always divide by 20, even when some rays miss.
                    // If 15 rays hit, the average point carries only 15/20 of the true mean.
                    normalAngles += Vector3.Angle(Vector3.up, normalVec) / hits;
                    averagePoint += hit.point / hits;
                }
            }
            if (invalidSpot)
            {
                continue;
            }
            // Accepted when the mean slope is under 15° and the heights differ by less than 10.
            // For hits between 20 and 27, the spread is 7 and passes.
            if (normalAngles < 15 && Mathf.Abs(lowestHeight - highestHeight) < 10)
            { //Only spawn when theyre not bumpy mountain spawns
                Vector3 randomDir = Random.insideUnitSphere;
                randomDir.y = 0;
                if (randomDir == Vector3.zero) {
                    randomDir = Vector3.forward;
                }
                // Removing the spawner from the clone stops it from spawning more compounds.
                GameObject newObj = Instantiate(gameObject, pos, Quaternion.LookRotation(randomDir));
                DestroyImmediate(newObj.GetComponent<CompundSpawner>());
                newObj.GetComponent<CompoundPlacer>().Go();

                GameObject col = new GameObject("Compound collider");
                col.transform.SetParent(newObj.transform);
                // The collider sits at the averaged height, directly under the clone.
                col.transform.position = new Vector3(newObj.transform.position.x, averagePoint.y, newObj.transform.position.z);
                col.AddComponent<SphereCollider>().radius = compoundRadius;
                col.layer = COMPOUND_COLLIDER_LAYER;
                break;
            }
            
        }

    }


}
