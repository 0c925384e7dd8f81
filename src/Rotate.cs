/*
 * Spins an object every frame around the rotation vector, scaled by two multipliers, a random
 * per-instance speed factor and frame time. When no syncer holds a state for this position, Start
 * applies a random start angle and speed and registers them with any syncer present. Otherwise it
 * takes the shared rotation and speed, and each frame it reports its rotation back.
 */
using System;
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float Mulitpliuer = 1f;
    public Vector3 rotation;
    public Vector3 randomStartDirection;
    public Vector2 randomStartRange;
    public Vector2 randomSpeedRange = Vector2.one;
    float speedFactor = 1f;
    [HideInInspector]
    public float muyultiplier = 0.7f;
    TurbineSyncer m_syncer;
    void Start()
    {
        if (m_syncer == null || !m_syncer.HasTurbineRotation(transform.position))
        {
            transform.Rotate(randomStartDirection * UnityEngine.Random.Range(randomStartRange.x, randomStartRange.y), Space.Self);
            speedFactor = UnityEngine.Random.Range(randomSpeedRange.x, randomSpeedRange.y);
            if (m_syncer != null)
                m_syncer.InitTurbineState(transform.position, transform.rotation, speedFactor);
        }
        else
        {
            transform.rotation = m_syncer.GetTurbineRotation(transform.position);
            speedFactor = m_syncer.GetTurbineSpeedFactor(transform.position);
        }
    }

    void Update()
    {
        transform.Rotate(rotation * muyultiplier * Time.deltaTime * Mulitpliuer * speedFactor, Space.Self);

        if (m_syncer == null) return;
        m_syncer.SetTurbineState(transform.position, transform.rotation);
        
    }
}
