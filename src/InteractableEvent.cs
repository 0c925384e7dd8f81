/*
 * Interactable whose prompt is filled with the current interact binding in place of {0}. With
 * oneUse set, it ignores every Interact after the first.
 */
using TABGInput;
using UnityEngine;
using UnityEngine.Events;

public class InteractableEvent : Interactable
{
    public string promt;
    private bool hasBeenUsed;

    public bool oneUse=true;

    public void Start()
    {
        PromptText=string.Format(promt, TABGInput.PlayerActions.GetCurrentBinds(TABGInput.PlayerActions.Instance.m_Interact));
    }
    public override void Interact()
    {
        if(hasBeenUsed && oneUse) return;
        // Set even when oneUse is false, so turning oneUse on later blocks further use.
        hasBeenUsed=true;
        base.Interact();
    }

    public override void LookAt()
    {
        base.LookAt();
    }

    public override void LookAtEnter()
    {
        base.LookAtEnter();
    }

    public override void LookAtExit()
    {
        base.LookAtExit();
    }
}
