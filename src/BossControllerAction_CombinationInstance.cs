/*
 * Serializable settings for one step of a combination boss action. actionType picks which fields
 * DoActions reads, and hasCalled, hidden from the inspector, makes Equip and UnityEvent steps fire
 * once until ResetValues clears it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class BossControllerAction_CombinationInstance
{
    public enum ActionType
    {
        Wait,
        Attack,
		Equip,
		UnityEvent,
		GoToPlayer,
		GoToPoint,
		LookAtPlayer,
		LookAtPoint,
		SetFullHP,
		TakeDamagePerSecond
    }

    public ActionType actionType;
	public UnityEvent unityEvent;
	public GameObject eqiupObject;
	public Transform targetPoint;
	public float playerLookPrediction;
	public bool ignoreYLook;
    public Vector3 lookOffset;
	public bool allowMultipleCalls;

    [HideInInspector]
    public bool hasCalled;

	public float attackRange = Mathf.Infinity;

	public float moveSpeed = 1;
	public bool sprint = true;
	public float lerpSpeed = 5;

	public float dmgPerSecond = 5;
}
