/*
 * Stop waits three frames, removes any Rigidbody, then lowers the object by the height of the
 * first collider on it or its children, times a random factor between half of rootHeight and
 * rootHeight.
 */
using System.Collections;
using UnityEngine;

public class PDSORoot : PDSO
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public override void Stop()
	{
		base.StartCoroutine(this.DelayStop());
	}

	private IEnumerator DelayStop()
	{
		yield return null;
		yield return null;
		yield return null;
		Rigidbody component = base.GetComponent<Rigidbody>();
		if (component)
		{
			Object.Destroy(component);
		}
		Bounds bounds = base.GetComponentInChildren<Collider>().bounds;
		float num = bounds.max.y - bounds.min.y;
		// Example: a collider 2 units tall with rootHeight 0.4 gives a drop of 0.4 to 0.8 units.
		base.transform.position += num * Random.Range(this.rootHeight * 0.5f, this.rootHeight) * Vector3.down;
		yield break;
	}

	public float rootHeight;
}
