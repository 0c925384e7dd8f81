/*
 * Runs one boss phase. DoActions starts each child action in turn, waits while it reports active
 * and counts elapsed time. After a full pass it counts a completion and starts itself again until
 * its conditions hold. Conditions test completions, elapsed time or boss health, combined with And
 * or Or. A met check stops every coroutine on this phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PhaseCondition
{
    public enum ConditionType
    {
        TimesCompleted,
        HealthAtOrBelow,
        Time,
    }
    public ConditionType conditionType;
    public float time;
    [Range(0f, 1f)]
    public float healthPercentage = 0.2f;
    public int numberOfTimes = 1;
}

public class BossControllerActionPhase : MonoBehaviour
{
    public PhaseCondition[] conditions;

    public enum MultipleConditionInteraction { And, Or }
    public MultipleConditionInteraction groupInteraction;

    public enum SequenceType { Sequence, Shuffle, Random}
    public SequenceType sequenceType;

    BossControllerAction[] actions;
    BossController bossController;
    
    private int timesCompleted = 0;
    private float timeCounter = 0;
    void Start()
    {
    }

    

    void StartPhase()
    {
        timeCounter = 0;
        timesCompleted = 0;
    }
    

    public IEnumerator DoActions()
    {
        actions = GetComponentsInChildren<BossControllerAction>();
        bossController = GetComponentInParent<BossController>();
        
        for(int i = 0; i < actions.Length; i++)
        {
            actions[i].StartAction();
            while (actions[i].isActive)
            {
                timeCounter += Time.deltaTime;
                CheckIfPhaseComplete();
                yield return null;
            }
        }
        timesCompleted++;
        // The pass is counted first, so a TimesCompleted condition of 1 ends the phase after the
        // first full pass.
        if (CheckIfPhaseComplete()) yield break;
        StartCoroutine(DoActions());
        yield break;
    }

    bool CheckIfPhaseComplete()
    {
        // resAnd stays true only if every condition holds, and resOr turns true if any does. With
        // no conditions, And passes at once and Or never does.
        bool resAnd = true;
        bool resOr = false;

        for (int i = 0; i < conditions.Length; i++)
        {
            //check each condition (once or all times)
            if(conditions[i].conditionType == PhaseCondition.ConditionType.TimesCompleted)
            {
                if (timesCompleted >= conditions[i].numberOfTimes)
                {
                    resOr = true;
                }
                else
                {
                    resAnd = false;
                }
            }
            if (conditions[i].conditionType == PhaseCondition.ConditionType.Time)
            {
                if (timeCounter >= conditions[i].time)
                {
                    resOr = true;
                }
                else
                {
                    resAnd = false;
                }
            }
            if (conditions[i].conditionType == PhaseCondition.ConditionType.HealthAtOrBelow)
            {
                // Example: health 15 gives 0.15, which is at or below the default 0.2, so the
                // condition holds.
                if (bossController.bossUnit.m_playerDeath.health / 100f <= conditions[i].healthPercentage)
                {
                    resOr = true;
                }
                else
                {
                    resAnd = false;
                }
            }
        }
        if(groupInteraction == MultipleConditionInteraction.And)
        {
            if (resAnd)
            {
                CompletePhase();
                return true;
            }
        }
        if(groupInteraction == MultipleConditionInteraction.Or)
        {
            if (resOr)
            {
                CompletePhase();
                return true;
            }
        }

        return false;
    }
    
    void CompletePhase()
    {
        // Stops every coroutine running on this phase object, including those started from
        // DoActions.
        StopAllCoroutines();
    }
}
