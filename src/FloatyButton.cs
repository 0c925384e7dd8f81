/*
 * Moves button toward a goal point with springy motion. The goal is target's position, or
 * buttonOffset in buttonTarget's space when buttonTarget is set. The goal's height in root space
 * is capped at capY. When buttonTarget exists, a line is drawn from near buttonTarget to the
 * button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FloatyButton : MonoBehaviour
{

    public Transform target;
    public Vector3 buttonOffset = Vector3.zero;
    public Vector3 buttonTargetOffset = Vector3.zero;
    public Transform buttonTarget;
    public Transform button;
    Vector3 velocity;
    LineRenderer line;
    private float counter;
    public float capY = Mathf.Infinity;
    public float padding = 0.2f;
    /// <summary>
    /// Latches true once the goal comes within 0.1 of capY. Nothing in this script resets it.
    /// </summary>
    public bool isTooHighUp = false;

    void Start()
    {
        line = GetComponentInChildren<LineRenderer>();
        if(buttonTarget)
        {
            buttonTarget.position = target.position;
            button.position = buttonTarget.TransformPoint(buttonOffset);
        }
    }

   
   
    void LateUpdate()
    {
        // Frame time is capped at 0.03 seconds so a hitch cannot over-kick the spring. Unscaled
        // time keeps the button moving when the time scale changes.
        float del = Mathf.Clamp(Time.unscaledDeltaTime, 0f, 0.03f);

        if (buttonTarget)
        {
            buttonTarget.position = target.position;
        }
        Vector3 newPos = Vector3.zero;
        if (buttonTarget)
        {
            newPos = buttonTarget.TransformPoint(buttonOffset);
        }
        else
        {
            newPos = target.position;
        }
        var pos = transform.root.InverseTransformPoint(newPos);
        pos.y = Mathf.Clamp(pos.y, -Mathf.Infinity, capY);

        if (pos.y > capY - 0.1f)
            isTooHighUp = true;

        newPos = transform.root.TransformPoint(pos);
        var d = newPos - button.position;

        // Each frame, velocity gains the gap times frame time, position moves by 50 times velocity
        // times frame time, and velocity is then damped to 80%.
        velocity += d * del;
        button.transform.position += velocity * del * 50f;
        velocity *= 0.8f;


        if(buttonTarget)
        {
            // The line starts padding units from buttonTarget toward the button, shifted by
            // buttonTargetOffset, so it does not begin inside the target.
            line.SetPosition(0, buttonTarget.position + (button.position - buttonTarget.position).normalized * padding + buttonTargetOffset);
            line.SetPosition(1, button.position);
        }

        counter += del;
    }
}
