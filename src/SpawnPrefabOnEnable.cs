/*
 * Spawns one prefab as a child when enabled and destroys it when disabled, so the instance exists
 * only while this component is enabled.
 */
using UnityEngine;

public class SpawnPrefabOnEnable : MonoBehaviour
{

	public GameObject m_pref;
	private GameObject m_ref;
	void OnEnable()
	{

		if (m_ref == null)
		{

			m_ref = Instantiate(m_pref, transform.transform.position, transform.rotation, transform);
			Debug.Log("Spawn");
		}

	}

	void OnDisable()
	{

		if (m_ref != null)
		{

			Destroy(m_ref);
			Debug.Log("Remove");
		}
	}



}
