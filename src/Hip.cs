/*
 * Stores a ground point found by casting a ray straight down, up to 10 units, against
 * m_groundMask; on a miss the previous point is kept. GroundPosition reads or overwrites that
 * point.
 */
using UnityEngine;

public class Hip : MonoBehaviour
{
    [SerializeField]
    private LayerMask m_groundMask;
    private Vector3 m_groundPosition;

    public Vector3 GroundPosition
    {
        get { return m_groundPosition; }
        set { m_groundPosition = value; }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void RaycastGround()
    {
        Ray ray = new Ray(transform.position, -Vector3.up);

        if (Physics.Raycast(ray, out RaycastHit hit, 10, m_groundMask))
        {
            m_groundPosition = hit.point;
        }
    }
}
