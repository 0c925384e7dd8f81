/*
 * On a countdown scaled by stacks, blocks the main thread with Thread.Sleep, so the local player's
 * game stalls.
 */
using UnityEngine;
using System;
using System.Threading;

public class Curse_FreezeFrames : Curse
{
	float untilNextFreeze = 5f;

	Player player;

	public override void CurseAddStack()
	{
	}

	public override void CurseInit()
	{
		player = transform.root.GetComponent<Player>();
	}

	private void Start()
	{
	}

	private void Update()
	{
		if(player != Player.localPlayer) {
			return;
		}
		
		untilNextFreeze -= Time.deltaTime * (float)numberOfStacks;
		if (untilNextFreeze < 0f)
		{
			_ = DateTime.Now.Millisecond;
			// Usually 100 to 199 ms, but one time in ten 500 to 1999 ms, since the integer
			// Random.Range excludes its maximum.
			int num = UnityEngine.Random.Range(100, 200);
			if (UnityEngine.Random.value < 0.1f)
			{
				num = UnityEngine.Random.Range(500, 2000);
			}
			Thread.Sleep(num);
			// The integer overload gives a whole 0 to 4 seconds before stack scaling.
			untilNextFreeze = UnityEngine.Random.Range(0, 5);
		}
	}

	public override void ReleaseCurse()
	{
	}
}
