/*
 * Sets up every Rigidbody under this object and changes their physics layers as the character's
 * situation changes. Awake caches the child rigidbodies, caps their angular and depenetration
 * speeds and, for a controlled character, puts them on layer 13. SetInterpolate works on that
 * cached array, so Awake must run first. SetRigidbodyLayers takes bodies and colliders from a
 * fresh search or from the RigidbodyHolder, then picks layers from the Situation and the
 * HasControl flag.
 */
using UnityEngine;

public class SetRigidbodySettings : MonoBehaviour
{
	public float maxAngular;

	private HasControl hasControl;

	private Rigidbody[] rigs;

	public bool setInterpolation = true;

	private RigidbodyHolder rigHolder;

	private void Awake()
	{
		rigs = GetComponentsInChildren<Rigidbody>();
		hasControl = GetComponent<HasControl>();
		Rigidbody[] array = rigs;
		foreach (Rigidbody rigidbody in array)
		{
			rigidbody.maxAngularVelocity = maxAngular;
			rigidbody.maxDepenetrationVelocity = 10000f;
			if (hasControl && hasControl.hasControl)
			{
				rigidbody.gameObject.layer = 13;
				// Only the first collider found on or under each rigidbody is moved here; other
				// colliders keep their layer until SetRigidbodyLayers runs.
				rigidbody.GetComponentInChildren<Collider>().gameObject.layer = 13;
			}
		}
	}

	private void Start()
	{
		GetComponent<Player>();
	}

	public void SetInterpolate(bool shouldInterp)
	{
		for (int i = 0; i < rigs.Length; i++)
		{
			rigs[i].interpolation = (shouldInterp ? RigidbodyInterpolation.Interpolate : RigidbodyInterpolation.None);
		}
	}

	private void Update()
	{
	}

	public void SetRigidbodyLayers(Situation situation, bool findRefs = false)
	{
		// RigidbodyHolder is fetched once and cached; without one the method does nothing, even
		// when findRefs asks for a fresh search.
		if (!rigHolder)
		{
			rigHolder = GetComponent<RigidbodyHolder>();
		}
		if (!rigHolder)
		{
			return;
		}
		Rigidbody[] array = null;
		Collider[] array2 = null;
		if (findRefs)
		{
			array = GetComponentsInChildren<Rigidbody>();
			array2 = GetComponentsInChildren<Collider>();
		}
		else
		{
			array = rigHolder.AllRigs.ToArray();
			array2 = rigHolder.colliders;
		}
		for (int i = 0; i < array.Length; i++)
		{
			if (situation == Situation.Default)
			{
				// A missing HasControl counts as uncontrolled, so Default then uses layer 0.
				if ((bool)hasControl && hasControl.hasControl)
				{
					if ((bool)array[i])
					{
						array[i].gameObject.layer = 13;
					}
				}
				else if ((bool)array[i])
				{
					array[i].gameObject.layer = 0;
				}
			}
			// Sitting puts every part on layer 31, controlled or not.
			if (situation != Situation.Sitting)
			{
				continue;
			}
			if ((bool)hasControl && hasControl.hasControl)
			{
				if ((bool)array[i])
				{
					array[i].gameObject.layer = 31;
				}
			}
			else if ((bool)array[i])
			{
				array[i].gameObject.layer = 31;
			}
		}
		for (int j = 0; j < array2.Length; j++)
		{
			if (situation == Situation.Default)
			{
				if ((bool)hasControl && hasControl.hasControl)
				{
					array2[j].gameObject.layer = 13;
				}
				else
				{
					array2[j].gameObject.layer = 0;
				}
			}
			if (situation != Situation.Sitting)
			{
				continue;
			}
			if ((bool)hasControl && hasControl.hasControl)
			{
				array2[j].gameObject.layer = 31;
			}
			else
			{
				array2[j].gameObject.layer = 31;
			}
		}
	}

	public enum Situation
	{
		Default,
		Sitting
	}
}
