/*
 * Plays one short ragdoll stunt on a menu character, picked by eventID, after a delay. Start sets
 * the delay and caches the body's rigidbodies. Update counts the delay down, applies the stunt's
 * impulses once, and then keeps sending movement input to inputHandler every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuSequence : MonoBehaviour {

	public InputHandler inputHandler;

	public int eventID;
	[HideInInspector] public float eventCounter;

	bool done;

	void Start () {
		// Random.Range with ints excludes the upper bound, so -1 becomes a value from -2 to 6. ID
		// 7 is never chosen at random, and -3 only comes from the inspector.
		if (eventID == -1) eventID = Random.Range(-2, 7);

		// The delay is in seconds. IDs without a line keep a counter of 0, so on their first frame
		// done is set and no stunt is applied.
		if (eventID == 1) eventCounter = 3.2f;
		if (eventID == 2) eventCounter = 3.2f;
		if (eventID == 3) eventCounter = 2.8f;
		if (eventID == 4) eventCounter = 3.2f;
		if (eventID == 5) eventCounter = 3f;
		if (eventID == 6) eventCounter = Random.Range(3f, 3.3f);
		if (eventID == 7) eventCounter = 3.4f;

		// Only stunts 1, 2 and 5 use this list; the others push single limbs found by component.
		m_rigidbodies = inputHandler.GetComponent<RigidbodyHolder>().AllRigs;
	}
	
	List<Rigidbody> m_rigidbodies;

	void Update ()
	{
		// A frame longer than 0.2 s, such as a load hitch, skips the whole update, so neither the
		// timer nor the movement input advances.
		if (Time.deltaTime > 0.2f) return;

		eventCounter -= Time.deltaTime;
		if (!done && eventCounter < 0)
		{
			// Setting done before acting keeps the stunt to exactly one frame even though the
			// counter keeps falling.
			done = true;

			if (eventID == 1)
			{
				inputHandler.GetComponent<RagdollHandler>().Fall(3, false);
				for (int i = 0; i < m_rigidbodies.Count; i++)
				{
					m_rigidbodies[i].AddForce(Vector3.forward * 3, ForceMode.Impulse);
					m_rigidbodies[i].AddForce(Vector3.up * 7, ForceMode.Impulse);
					m_rigidbodies[i].AddForce(Random.insideUnitSphere * 2, ForceMode.Impulse);
				}
				inputHandler.GetComponentInChildren<Torso>().GetComponent<Rigidbody>().AddForce(Vector3.forward * 10, ForceMode.Impulse);
			}

			if (eventID == 2)
			{
				inputHandler.GetComponent<RagdollHandler>().Fall(3, false);
				for (int i = 0; i < m_rigidbodies.Count; i++)
				{
					m_rigidbodies[i].AddForce(Random.insideUnitSphere * 2, ForceMode.Impulse);
				}
				inputHandler.GetComponentInChildren<Torso>().GetComponent<Rigidbody>().AddForce(Vector3.forward * 5, ForceMode.Impulse);
			}

			if (eventID == 3)
			{
				inputHandler.GetComponent<MovementHandler>().Jump(false);
			}

			if (eventID == 4)
			{
				inputHandler.GetComponentInChildren<HandRight>().GetComponent<Rigidbody>().AddForce(Vector3.forward * Random.Range(5f, 15f), ForceMode.Impulse);
				inputHandler.GetComponentInChildren<HandLeft>().GetComponent<Rigidbody>().AddForce(Vector3.forward * Random.Range(5f, 15f), ForceMode.Impulse);
				inputHandler.GetComponentInChildren<Torso>().GetComponent<Rigidbody>().AddForce(Vector3.forward * 15, ForceMode.Impulse);
			}

			if (eventID == 5)
			{
				for (int i = 0; i < m_rigidbodies.Count; i++)
				{
					m_rigidbodies[i].AddForce(Vector3.forward * 15, ForceMode.Impulse);
				}
				inputHandler.isCrouching = true;
			}

			if (eventID == 6)
			{
				inputHandler.GetComponentInChildren<KneeLeft>().GetComponent<Rigidbody>().AddForce(Vector3.forward * 100, ForceMode.Impulse);
				inputHandler.GetComponentInChildren<KneeRight>().GetComponent<Rigidbody>().AddForce(Vector3.forward * 100, ForceMode.Impulse);
			}

			if (eventID == 7)
			{
				inputHandler.GetComponentInChildren<HandRight>().GetComponent<Rigidbody>().AddForce(Vector3.up * 22, ForceMode.Impulse);
				inputHandler.GetComponentInChildren<HandLeft>().GetComponent<Rigidbody>().AddForce(Vector3.up * 22, ForceMode.Impulse); ;
			}
		}

		// This runs every frame whether or not the stunt has fired. ID -3 walks backward while
		// holding attack through a WeaponHandler on this object; every other ID sprints forward.
		if (eventID == -3)
		{
			GetComponent<WeaponHandler>().HoldAttack(true, false);
			inputHandler.inputMovementDirection = -Vector3.forward;
			inputHandler.isWalkingForward = true;
		}
		else
		{
			inputHandler.inputMovementDirection = Vector3.forward;
			inputHandler.isSpringting = true;
		}
	}
}
