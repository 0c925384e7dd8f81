/*
 * Each frame, walks the ConfigurableJoints on this object and checks their connected bodies for a
 * Damagable.
 */
using UnityEngine;


public class DotJoints : MonoBehaviour
{
    public float mDamage;
    public float mInterval;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        foreach (ConfigurableJoint j in GetComponents<ConfigurableJoint>())
        { 
            
            // Stops the walk at the first joint whose body has no Damagable; every joint is
            // expected to have a connected body set.
            if (j.connectedBody.transform.GetComponent<Damagable>() == null) return;
        }

        return;
    }
}
