/*
 * Spawns m_pref as a child at m_parent's position and rotation. Win only spawns when nothing is
 * held, while DebugPref toggles between spawning and destroying the single tracked instance.
 */
using UnityEngine;

public class DebugPrefab : MonoBehaviour
{
	public KeyCode m_toggleKey;

	public Transform m_parent;

	public GameObject m_pref;

	private GameObject m_ref;

	private void Start()
	{
		m_ref = null;
	}

	public void Win()
	{
		if (m_ref == null)
		{
			m_ref = Object.Instantiate(m_pref, m_parent.position, m_parent.rotation, m_parent);
			Debug.Log("Spawn");
		}
	}

	public void DebugPref()
	{
		if (m_ref == null)
		{
			m_ref = Object.Instantiate(m_pref, m_parent.transform.position, m_parent.rotation, m_parent);
			Debug.Log("Spawn");
		}
		else if (m_ref != null)
		{
			// Unity's overloaded equality reports the destroyed instance as null, so the following
			// call spawns a new one.
			UnityEngine.Object.Destroy(m_ref);
			Debug.Log("Remove");
		}
	}

	private void Update()
	{
	}
}
