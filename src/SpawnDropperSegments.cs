/*
 * Builds a chain of segments in Awake from the WormSegment under the DropperBaseTag child. The
 * segments are spaced behind the base, parented to it, and each one's FollowUpNormal targets the
 * segment before it.
 */
using UnityEngine;

public class SpawnDropperSegments : MonoBehaviour
{
	public int m_nrOfSegments = 10;
	public float m_floatDistance = 25;
	private Transform m_base;
	private GameObject m_prefSegment;
	private GameObject[] m_segments;
	void Awake()
	{


		m_base = GetComponentInChildren<DropperBaseTag>().transform;
		m_prefSegment = m_base.GetComponentInChildren<WormSegment>().gameObject;
		SpawnSegments();
	}

	private void RemoveChair()
	{
	}
	private void SpawnSegments()
	{
		m_segments = new GameObject[m_nrOfSegments];



		for (int i = 0; i < m_nrOfSegments; i++)
		{

			GameObject g = null;

			// Index 5 reuses the original segment instead of a clone, so it is the only one that
			// keeps its Seat; each clone has its Seat removed.
			if (i != 5)
			{
				g = Instantiate(m_prefSegment);
				Destroy(g.GetComponentInChildren<Seat>());

			}
			else g = m_prefSegment;

			m_segments[i] = g;
			// Segment i sits i times m_floatDistance behind the base; with the default of 25,
			// segment 3 is 75 units back.
			g.transform.position = m_base.transform.position + m_base.transform.forward * m_floatDistance * -1f * i;
			g.transform.rotation = m_base.transform.rotation;

			g.transform.parent = m_base;

			// Segment 0 has no predecessor to follow; its first child is deactivated instead.
			if (i != 0)
				g.GetComponentInChildren<FollowUpNormal>(true).target = m_segments[i - 1].GetComponentInChildren<FollowUpNormal>(true).transform;

			if (i == 0)
				g.transform.GetChild(0).gameObject.SetActive(false);


		}


	}

	// Update is called once per frame
	void Update()
	{

	}
}
