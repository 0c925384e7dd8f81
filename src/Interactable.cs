/*
 * Serves as a base for objects that can be looked at and used. It registers with
 * InteractionHandler in Awake and unregisters in OnDestroy, so overrides of those methods must
 * call base to keep registration paired. Each virtual hook fires its matching UnityEvent, and
 * subclasses set PromptText through its protected setter.
 */
using UnityEngine;
using UnityEngine.Events;
using static GameEventHandler;
using static InputHandler;

public class Interactable : MonoBehaviour
{
    public string PromptText { get; protected set; }

    public UnityEvent onInteract;
    public UnityEvent onLookUpdate;
    public UnityEvent onLookEnter;
    public UnityEvent onLookExit;
    public float extraPrioritize;
    public bool canInteract = true;

    public virtual void Interact()
    {
        onInteract.Invoke();
    }
    public virtual void Awake()
    {
        InteractionHandler.RegisterInteractable(this);
    }
    public virtual void OnDestroy()
    {
        InteractionHandler.UnregisterInteractable(this);
    }
    public virtual string GetPrompt()
    {
        return PromptText;
    }
    public virtual void LookAt()
    {
        onLookUpdate.Invoke();
    }
    public virtual void LookAtEnter()
    {
        onLookEnter.Invoke();
    }
    public virtual void LookAtExit()
    {
        onLookExit.Invoke();
    }
}
