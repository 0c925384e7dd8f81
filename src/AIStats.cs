/*
 * Serializable holder for two extra-wait cap bounds and a wait-time multiplier that defaults to 1.
 */
using System;

[Serializable]
public class AIStats
{
		public float extraWaitCapMax;

	public float extraWaitCapMin;

	public float waitTimeMultiplier = 1f;
}
