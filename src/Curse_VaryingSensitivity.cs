/*
 * Swings the local player's horizontal and vertical mouse multipliers along animationCurve, with t
 * wrapping from 1 to 0 every 10 seconds at variationSpeed 0.1.
 */
using UnityEngine;

public class Curse_VaryingSensitivity : Curse
{
	TABG.RotateByMouseInput inputX;

	TABG.MouseYLook inputY;

	public AnimationCurve animationCurve;

	float variationSpeed = 0.1f;

	private float t;

	Player player;

	public override void CurseAddStack()
	{
	}

	public override void CurseInit()
	{
		inputX = transform.root.GetComponentInChildren<TABG.RotateByMouseInput>();
		inputY = transform.root.GetComponentInChildren<TABG.MouseYLook>();
		player = transform.root.GetComponent<Player>();
	}

	public override void ReleaseCurse()
	{
		inputY.multiplier = 1f;
		inputX.multiplier = 1f;
	}

	private void Update()
	{
		if(player != Player.localPlayer) {
			return;
		}

		t += Time.deltaTime * variationSpeed;
		if (t > 1f)
		{
			t = 0f;
		}
		// Computes 1 plus curve times stacks times 2, clamped to -10..10, so curve 0.5 with 2
		// stacks gives 3 and curve -0.8 with 1 stack gives -0.6.
		inputY.multiplier = 1f + Mathf.Clamp(animationCurve.Evaluate(t) * (float)numberOfStacks * 2f, -10f, 10f);
		inputX.multiplier = 1f + Mathf.Clamp(animationCurve.Evaluate(t) * (float)numberOfStacks * 2f, -10f, 10f);
	}
}
