/*
 * Moves an orthographic camera over the map with WASD, zooms it with O and L, and speeds it up
 * while Left Shift is held. Movement speed grows with the zoom level, so a wider view also pans
 * faster.
 */
using UnityEngine;

public class ServerCameraMovement : MonoBehaviour
{
    [SerializeField]
    private float m_movementSpeed = 10f;
    [SerializeField]
    private float m_sprintSpeed = 20f;

    private Camera m_camera;
    /// <summary>
    /// Derived as orthographicSize / 10. For example, a size of 100 gives a zoom of 10.
    /// </summary>
    private float m_zoom = 1f;
    public float Zoom
    {
        get { return m_zoom; }
    }

    private void Start()
    {
        m_camera = GetComponent<Camera>();
        m_zoom = m_camera.orthographicSize / 10f;
    }
    private void Update()
    {
        Vector3 dir = new Vector3(0, 0, 0);

        if (Input.GetKey(KeyCode.W))
            dir.z += 1f * m_zoom;

        if (Input.GetKey(KeyCode.S))
            dir.z -= 1f * m_zoom;

        if (Input.GetKey(KeyCode.A))
            dir.x -= 1f * m_zoom;

        if (Input.GetKey(KeyCode.D))
            dir.x += 1f * m_zoom;

        // Zooming applies 10 units every frame the key is held, not once per press.
        if (Input.GetKey(KeyCode.O) && m_camera.orthographicSize > 10f)
        {
            m_camera.orthographicSize -= 10f;
            m_zoom = m_camera.orthographicSize / 10f;
        }

        if (Input.GetKey(KeyCode.L))
        {
            m_camera.orthographicSize += 10f;
            m_zoom = m_camera.orthographicSize / 10f;
        }

        bool isSprinting = false;

        if (Input.GetKey(KeyCode.LeftShift))
            isSprinting = true;

        Vector3 pos = transform.position;
        // Zoom enters twice: once through dir and once through m_zoom / 100. At zoom 10 with speed
        // 10, holding W moves 10 * 10 * 0.1 = 10 units per second.
        pos += dir * Time.deltaTime * (isSprinting ? m_sprintSpeed : m_movementSpeed) * (m_zoom/100f);
        transform.position = pos;
    }
}
