/*
 * At start, moves this object to a random point radius units away, in any direction, from where it
 * was placed.
 */
using UnityEngine;

public class AddRandomPosition : MonoBehaviour
{
    public float radius = 2;

    public bool disableIfNoPlacer = true;
    // Start is called before the first frame update
    void Start()
    {
        if(PhysicsPlacer.instance == null || !PhysicsPlacer.instance.allowHousePhysicsSpawn)
        {
            if(disableIfNoPlacer)
            {
                // Destroy takes effect at the end of the frame, so the offset below still runs.
                Destroy(this.gameObject);
            }
        }

        transform.position += Random.onUnitSphere * radius;

    }


}
