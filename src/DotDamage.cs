/*
 * Deals repeated damage to every living Damagable held to this object by a ConfigurableJoint, and
 * kicks this object's own Rigidbody on each hit. FixedUpdate adds up elapsed time. Once the total
 * reaches mInteval, it rebuilds the victim list from the joints and calls DoDmg, which hits each
 * victim and restarts the timer.
 */
using System.Collections.Generic;
using UnityEngine;


public class DotDamage : MonoBehaviour
{
    public ParticleSystem mSparks;

    private ConfigurableJoint[] mJoints;
    private List<Damagable> mDamagables;
    private Material m_mat;
    
    public float mForce = 100;
    public float mRngTime = 1;
    public float mDmg = 1;
    public float mInteval = 1;
    
    void Start()
    {
        mJoints = GetComponents<ConfigurableJoint>();          
    }
    
    public void FetchConnectedDamagable()
    {
        // The list is rebuilt on every tick, so joints added or broken since the last tick are
        // picked up.
        mDamagables = new List<Damagable>();
        mJoints = GetComponents<ConfigurableJoint>();     
        
        foreach (ConfigurableJoint j in mJoints)
        { 
            if (j.connectedBody == null) continue;
            
            Damagable d = j.connectedBody.gameObject.GetComponent<Damagable>();
            
            if (d == null) continue;
            
            if (d.GetComponent<Rigidbody>() == null) continue;
            
            if (d.CurrentHealth <= 0) continue;
            
            mDamagables.Add(d);
        }
    }

    void DoDmg()
    {
        // The timer restarts between -mRngTime and 0, so the next tick comes after mInteval plus
        // up to mRngTime more: mInteval 1 and mRngTime 1 give 1 to 2 seconds.
        mTimeSinceTick = Random.Range(0f, mRngTime*-1);
        
        foreach (Damagable d in mDamagables)
        {
            if (d == null) continue;
            
            d.TakeDamage(Random.insideUnitSphere.normalized*mDmg, transform.position);
            
            Vector3 f = Random.onUnitSphere*mForce;
            
            // The impulse is f times (1 - 0.5r), so its size lies between half and all of mForce,
            // and one impulse is applied per victim.
            GetComponent<Rigidbody>().AddForce(f-f*Random.value*0.5f, ForceMode.Impulse);
                  
            Debug.Log("Dealing DMG");
        }
    }
    
    float mTimeSinceTick;
    private void FixedUpdate()
    {
        mTimeSinceTick += Time.deltaTime;
        if (mTimeSinceTick < mInteval) return;
        
        FetchConnectedDamagable();

        DoDmg();
    }
}
