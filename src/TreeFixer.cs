/*
 * Stands each direct child upright, keeping only its yaw, then tilts it by Euler angles along a
 * random axis scaled by m_BellCurve at a uniform random sample.
 */
using UnityEngine;

public class TreeFixer : MonoBehaviour
{
    public AnimationCurve m_BellCurve;

    public float degreeClamp = 5f;

    public void Fix()
    {
        foreach (Transform item in base.transform)
        {
            Transform transform = item;
            Vector3 eulerAngles = transform.transform.rotation.eulerAngles;
            eulerAngles.x = 0f;
            eulerAngles.z = 0f;
            transform.transform.rotation = Quaternion.Euler(eulerAngles);
            transform.transform.Rotate(Random.onUnitSphere * m_BellCurve.Evaluate(Random.value));
        }
    }
}
