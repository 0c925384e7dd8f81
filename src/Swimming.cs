/*
 * Tells whether the player on this object is swimming. Each physics step it compares the hip with
 * the ocean's surface height above it, and the player swims while the hip is more than swimDepth
 * under it. While swimming the hip is pushed up toward that depth, against its vertical speed, so
 * the body floats instead of sinking. With no ocean in the scene the player never swims.
 */
using THOcean;
using UnityEngine;

public class Swimming : MonoBehaviour
{
    public float swimDepth = 0.5f;

    public float buoyancy = 20f;

    public float waterDrag = 2f;

    [HideInInspector]
    public bool isSwimming;

    private Rigidbody m_Hip;

    private void Start()
    {
        m_Hip = GetComponentInChildren<Hip>().GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        OceanManager ocean = OceanManager.Instance;
        if (!ocean || !m_Hip)
        {
            isSwimming = false;
            return;
        }
        float depth = ocean.GetWaterSurfaceHeight(m_Hip.position) - m_Hip.position.y;
        isSwimming = depth > swimDepth;
        if (isSwimming)
        {
            m_Hip.AddForce(Vector3.up * ((depth - swimDepth) * buoyancy - m_Hip.velocity.y * waterDrag), ForceMode.Acceleration);
        }
    }
}
