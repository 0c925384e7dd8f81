/*
 * Shows or hides objectsToRemove; each one stays active while either full control or visual
 * control is held. Awake copies hasControl into hasVisualControl. Gaining control also grants
 * visual control, but losing it leaves visual control unchanged.
 */
using UnityEngine;

public class HasControl : MonoBehaviour
{
    public bool hasControl = true;
    public bool hasVisualControl = true;
    public bool isDummy;
    public GameObject[] objectsToRemove;

    private void Awake()
    {
        hasVisualControl = hasControl;
        UpdateControl();
    }

    void UpdateControl()
    {
        foreach (GameObject go in objectsToRemove)
        {
            go.SetActive(hasControl || hasVisualControl);
        }
    }

    public void ChangeControl(bool control)
    {
        hasControl = control;
        if (control)
        {
            hasVisualControl = control;
        }
        UpdateControl();
    }

    public void ChangeVisualControl(bool control)
    {
        hasVisualControl = control;
        UpdateControl();
    }
}
