/*
 * Watches the CharacterNumber on the same object. It fires correctEvent when the comparison with
 * number becomes true and falseEvent when it becomes false. A flip happens only after more than
 * minStayTime seconds have passed since the previous flip, so a value hovering at the threshold
 * does not fire events every frame.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class CharacterNumberEvent : MonoBehaviour
{
	private CharacterNumber num;

	public CharacterNumberEvent.Condition condition;

	public UnityEvent correctEvent;

	public UnityEvent falseEvent;

	public float number = 5f;

	public float minStayTime = 0.3f;

	private float c;

	public bool wasCorrect;

	public bool correctThisFrame;

	private void Start()
	{
		this.num = base.GetComponent<CharacterNumber>();
	}

	private void Update()
	{
		this.c += Time.deltaTime;
		if (this.condition == CharacterNumberEvent.Condition.Equals)
		{
			// Both sides are truncated to int, so 5.9 and 5.2 both count as equal to 5.
			this.correctThisFrame = (int)this.num.GetNumber() == (int)this.number;
		}
		if (this.condition == CharacterNumberEvent.Condition.LessThan)
		{
			this.correctThisFrame = this.num.GetNumber() < this.number;
		}
		if (this.condition == CharacterNumberEvent.Condition.MoreThan)
		{
			this.correctThisFrame = this.num.GetNumber() > this.number;
		}
		if (this.wasCorrect)
		{
			if (!this.correctThisFrame && this.c > this.minStayTime)
			{
				this.wasCorrect = false;
				this.c = 0f;
				this.falseEvent.Invoke();
				return;
			}
		}
		else if (this.correctThisFrame && this.c > this.minStayTime)
		{
			this.wasCorrect = true;
			this.c = 0f;
			this.correctEvent.Invoke();
		}
	}

	public enum Condition
	{
		Equals,
		LessThan,
		MoreThan
	}
}
