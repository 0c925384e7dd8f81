/*
 * Each frame puts the name of the first collider within one unit into colliderName, or leaves it
 * empty when there is none.
 */
using UnityEngine;

public class OverlapsSphereTest : MonoBehaviour
{
	public string colliderName;
	// Update is called once per frame
	void Update ()
    {
        colliderName = "";
        Collider[] cols = Physics.OverlapSphere(transform.position, 1);
        if (cols != null && cols.Length > 0)
        {
            if (cols[0] != null)
            {
                colliderName = cols[0].gameObject.name;
            }
        }
	}
}
