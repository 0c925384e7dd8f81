/*
 * Destroys its object after seconds plus a random 0 to randomExtra. With shrink set, it first
 * scales down by three times the starting X scale per second, about a third of a second. Disabling
 * stops the shrink and clears the flag, so it restarts when re-enabled.
 */
using System;
using System.Collections;
using UnityEngine;

public class RemoveAfterSeconds : MonoBehaviour
{
	private void Start()
	{
		if (this.randomExtra != 0f)
		{
			this.seconds += UnityEngine.Random.Range(0f, this.randomExtra);
		}
		this.defaultSize = base.transform.localScale.x;
	}

	private void Update()
	{
		this.seconds -= Time.deltaTime;
		if (this.seconds < 0f)
		{
			if (this.shrink)
			{
				if (!this.shrinking)
				{
					this.shrinking = true;
					base.StartCoroutine(this.Shrink());
				}
				return;
			}
			this.Remove();
		}
	}

	private IEnumerator Shrink()
	{
		while (base.transform.localScale.x > 0f)
		{
			// Shrinks all three axes by the same amount, based on X alone.
			base.transform.localScale -= Vector3.one * this.defaultSize * Time.deltaTime * 3f;
			yield return null;
		}
		this.Remove();
		yield break;
	}

	public void Remove()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void OnDisable()
	{
		base.StopAllCoroutines();
		this.shrinking = false;
	}

	public float seconds = 2f;

	public float randomExtra;

	public bool shrink;

	private float defaultSize;

	private bool shrinking;
}
