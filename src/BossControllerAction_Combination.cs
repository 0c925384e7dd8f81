/*
 * Drives a boss unit each frame through a list of configured steps while active, then ends itself
 * once a chosen completion condition holds. StartAction resets the per-step call flags and the
 * shared timer. Update then runs DoActions followed by CheckCondition every frame, as long as a
 * local player and a boss unit exist. DoActions writes movement and look input, attacks, equips or
 * fires events on the boss unit, and CheckCondition advances the shared counter and calls
 * EndAction, which clears the boss input. One random horizontal direction, picked in Awake,
 * offsets every move and look target.
 */
using UnityEngine;

public class BossControllerAction_Combination : BossControllerAction
{

	public enum CompletionType
	{
		Instant,
		Time,
		TimeAtPoint,
		DistanceToTarget,
		ObjectPickedUp
	}

    public BossControllerAction_CombinationInstance[] actions;
	public CompletionType completionType;
    public float completionTime = 5;
	public float distanceToTarget = 5;
    public GameObject objectToPickUp;
    public Transform targetPoint;
    [Range(0,1)]
    public float randomOffset;

    /// <summary>
    /// Random direction chosen once in Awake with its y zeroed, so its length is at most 1 and
    /// every target offset stays in the ground plane.
    /// </summary>
    private Vector3 myRand;

    private BossController bossController;

    /// <summary>
    /// Seconds accumulated toward completionTime; the Time, TimeAtPoint, DistanceToTarget and
    /// ObjectPickedUp checks advance it, and it is reset only through StartAction.
    /// </summary>
    float counter = 0;

    public override void StartAction()
    {
        // Resetting before activating gives a restarted action a zero timer and lets one-shot
        // steps fire again.
        ResetValues();
        isActive = true;
    }

    public override void EndAction()
    {
        isActive = false;
        // Clears the boss unit's input, which MoveTo and the movement steps write every frame.
        bossController.bossUnit.input.Clear();
    }

    private void Awake()
    {
        // Caches the parent BossController. When objectToPickUp carries a Pickup, its
        // ignoreNetworking flag is set, as DoActions also does for equipped objects.
        bossController = GetComponentInParent<BossController>();
        myRand = Random.onUnitSphere;
        myRand.y = 0;

        if (objectToPickUp)
        {
            Pickup p = objectToPickUp.GetComponent<Pickup>();

            if (p)
            {
                p.ignoreNetworking = true;
            }
        }
    }

    private void Update()
    {
        // Each guard returns before anything runs, so the completion timer also pauses while there
        // is no local player or boss unit.
        if (!Player.localPlayer)
        {
            return;
        }
        if (!bossController.bossUnit)
        {
            return;
        }
        if (!isActive)
        {
            return;
        }

        // Steps run before the check, so an Instant action still applies its steps for one frame
        // before ending.
        DoActions();

        CheckCondition();
    }

    private void ResetValues()
    {
        counter = 0;

        for (int i = 0; i < actions.Length; i++)
        {
            actions[i].hasCalled = false;
        }
    }

    /// <summary>
    /// Only one branch matches the configured type, so EndAction is called at most once per frame;
    /// after that, isActive stops Update.
    /// </summary>
    private void CheckCondition()
    {
        if (completionType == CompletionType.ObjectPickedUp)
        {
            // The timer runs only while objectToPickUp is destroyed or missing, e.g. with
            // completionTime 5 the action ends about 5 seconds after it is gone.
            if (!objectToPickUp)
            {
                counter += Time.deltaTime;

                if (counter > this.completionTime)
                {
                    EndAction();
                }
            }
        }
        if (completionType == CompletionType.DistanceToTarget)
        {
            // The timer runs only while the local player's torso is within distanceToTarget of the
            // boss torso; stepping away pauses it but does not reset it.
            if (Vector3.Distance(Player.localPlayer.m_torso.transform.position, bossController.bossUnit.m_torso.transform.position) < this.distanceToTarget)
            {
                counter += Time.deltaTime;

                if (counter > this.completionTime)
                {
                    EndAction();
                }
            }
        }
        if (completionType == CompletionType.TimeAtPoint)
        {
            Vector3 targetPos = targetPoint.position;
            Vector3 myPos = bossController.bossUnit.m_torso.transform.position;
            // Distance is measured on the horizontal plane only: with targetPoint at (0,10,0) and
            // the boss at (3,0,4), the distance is 5.
            targetPos.y = 0;
            myPos.y = 0;

            if (Vector3.Distance(targetPos, myPos) < this.distanceToTarget)
            {
                counter += Time.deltaTime;

                if (counter > this.completionTime)
                {
                    EndAction();
                }
            }
        }
        if (completionType == CompletionType.Instant)
        {
            EndAction();
        }
        if (completionType == CompletionType.Time)
        {
            // Ends once total active time exceeds completionTime, regardless of position.
            counter += Time.deltaTime;

            if (counter > this.completionTime)
            {
                EndAction();
            }
        }
    }

    private System.Collections.IEnumerator DelaySetLayer(GameObject objToLayer)
    {
        // WaitForSeconds(0) still resumes on a later frame, so the layer change happens after the
        // pickup made in DoActions.
        yield return new WaitForSeconds(0);
        yield return new WaitForSeconds(0);
        GameObjectExtensions.SetLayerRecursively(objToLayer, 30, -1, true);
    }

    private void DoActions()
    {
        // While the boss unit is dead no step runs, but CheckCondition still advances the timer.
        if (bossController.bossUnit.m_playerDeath.dead)
        {
            return;
        }
        for (int i = 0; i < actions.Length; i++)
        {
            if (actions[i].actionType == BossControllerAction_CombinationInstance.ActionType.Attack)
            {
                if (!bossController.bossUnit.m_playerDeath.dead)
                {
                    // Attack is pressed every frame the boss is within attackRange of the player;
                    // the default range of infinity means it always presses.
                    if (Vector3.Distance(bossController.bossUnit.m_torso.transform.position, Player.localPlayer.m_torso.transform.position) < actions[i].attackRange)
                    {
                        bossController.bossUnit.m_weaponHandler.PressAttack(true, true, null, null);
                    } 
                }
            }

            if (actions[i].actionType == BossControllerAction_CombinationInstance.ActionType.Equip)
            {
                // One-shot unless allowMultipleCalls is set, in which case a new copy is
                // instantiated and picked up every frame.
                if (!actions[i].hasCalled || actions[i].allowMultipleCalls)
                {
                    GameObject g2 = Instantiate(actions[i].eqiupObject);
                    Pickup pickup = g2.GetComponent<Pickup>();
                    pickup.ignoreNetworking = true;
                    bossController.bossUnit.GetComponent<InteractionHandler>().PickUp(pickup);

                    MeleeWeapon mW = bossController.bossUnit.m_weaponHandler.rightWeapon.gameObject.GetComponent<MeleeWeapon>();
                    if (mW)
                    {
                        mW.allowHiLocalPlayer = true;
                        StartCoroutine(DelaySetLayer(bossController.bossUnit.m_weaponHandler.rightWeapon.gameObject));
                    }

                    actions[i].hasCalled = true;
                }
            }

            if (actions[i].actionType == BossControllerAction_CombinationInstance.ActionType.GoToPoint)
            {
                // Both movement steps overwrite the sprint flag and movement direction, so when
                // several are listed the last one in the array wins.
                bossController.bossUnit.input.isSpringting = actions[i].sprint;
                MoveTo(actions[i].targetPoint.position, actions[i]);
            }

            if (actions[i].actionType == BossControllerAction_CombinationInstance.ActionType.LookAtPoint)
            {
                LookAtTarget(actions[i].targetPoint.position, actions[i]);
            }

            if (actions[i].actionType == BossControllerAction_CombinationInstance.ActionType.GoToPlayer)
            {
                bossController.bossUnit.input.isSpringting = actions[i].sprint;
                MoveTo(Player.localPlayer.m_torso.transform.position, actions[i]);
            }

            if (actions[i].actionType == BossControllerAction_CombinationInstance.ActionType.LookAtPlayer)
            {
                // Leads the aim by player velocity scaled with distance: velocity 4 along x,
                // distance 20 and playerLookPrediction 1 add 4*20*0.05 = 4 units along x.
                var fakerPrediction = Player.localPlayer.m_torso.transform.position + Player.localPlayer.m_torso.rig.velocity* Vector3.Distance(bossController.bossUnit.m_torso.transform.position, Player.localPlayer.m_torso.transform.position)*0.05f*actions[i].playerLookPrediction;
				LookAtTarget(fakerPrediction, actions[i]);
            }

            if (actions[i].actionType == BossControllerAction_CombinationInstance.ActionType.UnityEvent)
            {
                if (!actions[i].hasCalled || actions[i].allowMultipleCalls)
                {
                    actions[i].unityEvent.Invoke();
                    actions[i].hasCalled = true;
                }
            }

            // Wait has no branch anywhere in this loop, so it only holds the boss until the
            // completion condition ends the action.
            var ignore = actions[i].actionType;
            switch (ignore)
            {
                case BossControllerAction_CombinationInstance.ActionType.SetFullHP:
                    // Health is pinned at 100 on every frame this step is listed.
                    bossController.bossUnit.m_playerDeath.health = 100f;
                    break;
                case BossControllerAction_CombinationInstance.ActionType.TakeDamagePerSecond:
                    // The per-frame amount is dmgPerSecond times deltaTime, e.g. at 60 fps the
                    // default 5 gives about 0.083 each frame.
                    bossController.bossUnit.m_playerDeath.TakeDamage(Vector3.up * actions[i].dmgPerSecond * Time.deltaTime, Vector3.zero, false, null, false, false, null, null, true, true, false);
                    break;
                default:
                    break;
            }
        }
    }

    public void ChangeStats(float movementSpeedChange = 1f)
    {
        // Scales every step's moveSpeed cumulatively, and ResetValues does not undo it: two calls
        // with 0.5 leave a quarter of the configured speed.
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i].moveSpeed *= movementSpeedChange;
        }
    }

    void LookAtTarget(Vector3 pos, BossControllerAction_CombinationInstance action)
    {
        // Passes deltaTime times lerpSpeed as the last argument, about 0.083 at 60 fps with the
        // default 5.
        bossController.bossUnit.LookAt(pos + action.lookOffset + GetRandomOffset(pos), action.ignoreYLook, Time.deltaTime* action.lerpSpeed);
    }

    void MoveTo(Vector3 pos, BossControllerAction_CombinationInstance action)
    {
        Debug.DrawLine(bossController.bossUnit.m_torso.transform.position, pos + GetRandomOffset(pos));
		// The direction is normalized before scaling and y is cleared afterwards, so a target
		// above or below the boss yields horizontal input shorter than moveSpeed.
		bossController.bossUnit.input.inputMovementDirection = action.moveSpeed * (pos + GetRandomOffset(pos) - bossController.bossUnit.m_torso.transform.position).normalized;
		bossController.bossUnit.input.inputMovementDirection.y = 0;
	}

    Vector3 GetRandomOffset(Vector3 pos)
    {
        // The offset shrinks with distance, so the boss converges on the real point: at distance
        // 10 with randomOffset 0.5 it is at most 5 units, at distance 2 at most 1.
        return Vector3.Distance(bossController.bossUnit.m_torso.transform.position, pos) * myRand * randomOffset;
    }
}
