/*
 * Invokes inputEvent on each frame the key goes down, and also whenever Call is used directly.
 */
using UnityEngine;
using UnityEngine.Events;

public class InputEvent : MonoBehaviour
{
    public KeyCode keyCode;

    public UnityEvent inputEvent;

    private void Start()
    {

    }

    public void Call()
    {
        this.inputEvent.Invoke();
    }

    private void Update()
    {
        if (Input.GetKeyDown(this.keyCode))
        {
            this.Call();
        }
    }
}
