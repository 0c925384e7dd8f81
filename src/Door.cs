/*
 * Door extends Interactable and switches its own component off as soon as it wakes.
 */
using UnityEngine;

public class Door : Interactable
{
    public AnimationCurve openCurve;
    public AnimationCurve closeCurve;
    private bool isOpen;
    private bool isAnimating;
    private Transform hinge;
    private bool goingForward;

    private void Awake()
    {
        this.enabled = false;
    }


}
