/*
 * Camera that callers switch on and off through the static instance set in Initialize. Each late
 * update it turns toward a point above its parent, raised by the camera's own local height.
 */
using UnityEngine;

public class UICharacterCamera : MonoBehaviour
{
	public Camera m_camera;
	public static UICharacterCamera Instance;
	public void Initialize()
	{
		m_camera = GetComponent<Camera>();
		Instance = this;
	}

	public void CameraOn()
	{
		m_camera.enabled = true;
	}

	public void CameraOff()
	{
		m_camera.enabled = false;
	}

    private void LateUpdate()
    {
		transform.rotation = Quaternion.LookRotation(transform.parent.position - transform.position + new Vector3(0,transform.localPosition.y,0), Vector3.up);
    }
}
