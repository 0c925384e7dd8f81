/*
 * Animates localScale on the chosen axes by adding each frame's change in the curve value, so the
 * curve acts as an offset on top of the current scale. Play starts a coroutine that runs until the
 * curve's last key time, then invokes endAnimationEvent and restarts if loop is set. OnEnable
 * plays automatically when playOnAwake is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
public class CodeAnimation : MonoBehaviour
{
	private void OnEnable()
	{
		if (this.playOnAwake)
		{
			this.Play();
		}
	}
	private void Update()
	{
	}
	public void Play()
	{
		base.StartCoroutine(this.PlayAnimation());
	}
	private IEnumerator PlayAnimation()
	{
		float t = 0f;
		float lastFrameValue = this.curve.Evaluate(0f);
		// The curve needs at least one key. A curve from 0 to 1 over one second adds a total of 1
		// to each enabled axis.
		while (t < this.curve.keys[this.curve.length - 1].time)
		{
			t += Time.deltaTime;
			float num = this.curve.Evaluate(t) - lastFrameValue;
			lastFrameValue = this.curve.Evaluate(t);
			if (this.x)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x + num, base.transform.localScale.y, base.transform.localScale.z);
			}
			if (this.y)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x, base.transform.localScale.y + num, base.transform.localScale.z);
			}
			if (this.z)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x, base.transform.localScale.y, base.transform.localScale.z + num);
			}
			yield return null;
		}
		this.endAnimationEvent.Invoke();
		if (this.loop)
		{
			this.Play();
		}
		yield break;
	}
	public bool x = true;
	public bool y = true;
	public bool z = true;
	public AnimationCurve curve;
	public bool loop;
	public bool playOnAwake;
	public UnityEvent endAnimationEvent;
}
