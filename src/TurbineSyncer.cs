/*
 * Stores the rotation and speed factor of each wind turbine, keyed by its position, so turbines
 * can be set and queried by location. Every lookup scans the list and uses the first entry whose
 * position matches under Unity's Vector3 ==, which tolerates tiny differences.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurbineSyncer : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    private List<TurbineState> m_turbineStates = new List<TurbineState>();

    public void InitTurbineState(Vector3 position, Quaternion rotation, float speedFactor)
    {
        // Adds an entry without checking duplicates; a second entry at the same position is never
        // reached by lookups.
        m_turbineStates.Add(new TurbineState() { Position = position, Rotation = rotation, SpeedFactor = speedFactor });
    }

    public void SetTurbineState(Vector3 position, Quaternion rotation)
    {
        for (int i = 0; i < m_turbineStates.Count; ++i)
        {
            if (m_turbineStates[i].Position == position)
            {
                // The entry is copied out, given the new rotation and stored back into the list.
                // An unknown position is ignored.
                var tmpState = m_turbineStates[i];
                tmpState.Rotation = rotation;
                m_turbineStates[i] = tmpState;
                return;
            }
        }
    }

    public Quaternion GetTurbineRotation(Vector3 position)
    {
        for (int i = 0; i < m_turbineStates.Count; ++i)
        {
            if (m_turbineStates[i].Position == position)
            {
                return m_turbineStates[i].Rotation;
            }
        }
        // An unknown position gives the all-zero quaternion, not identity; check
        // HasTurbineRotation first.
        return default(Quaternion);
    }

    public float GetTurbineSpeedFactor(Vector3 position)
    {
        for (int i = 0; i < m_turbineStates.Count; ++i)
        {
            if (m_turbineStates[i].Position == position)
            {
                return m_turbineStates[i].SpeedFactor;
            }
        }
        // Returns -1 for an unknown position.
        return -1.0f;
    }

    public bool HasTurbineRotation(Vector3 position)
    {
        for (int i = 0; i < m_turbineStates.Count; ++i)
        {
            if (m_turbineStates[i].Position == position)
            {
                return true;
            }
        }
        return false;
    }
}
