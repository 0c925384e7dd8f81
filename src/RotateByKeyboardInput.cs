/*
 * Turns the object from WASD input each LateUpdate: A and D rotate about xVector, W and S about
 * yVector, each taken in the object's own axes or world axes. Optional checks on the root's
 * HasControl and PlayerDeath skip rotation when control is lost or the player is dead.
 */
using UnityEngine;

public class RotateByKeyboardInput : MonoBehaviour
{
    public bool useX;

    public XSpace xSpace;

    public Vector3 xVector;

    public bool useY;

    public YSpace ySpace;

    public Vector3 yVector;

    [Header("Control")]
    public bool needControl;

    public bool needAlive;

    private float m = 1f;

    private HasControl hasControl;

    private PlayerDeath death;

    public enum XSpace
    {
        self,
        world
    }

    public enum YSpace
    {
        self,
        world
    }

    private void Start()
    {
        if (needControl)
        {
            hasControl = base.transform.root.GetComponent<HasControl>();
        }
        if (needAlive)
        {
            death = base.transform.root.GetComponent<PlayerDeath>();
        }
    }

    private void LateUpdate()
    {
        Vector3 a = Vector3.zero;
        if (Input.GetKey(KeyCode.W))
        {
            a += Vector3.forward;
        }
        if (Input.GetKey(KeyCode.S))
        {
            a -= Vector3.forward;
        }
        if (Input.GetKey(KeyCode.D))
        {
            a += Vector3.right;
        }
        if (Input.GetKey(KeyCode.A))
        {
            a += Vector3.left;
        }
        // Normalised, so diagonal input weighs each axis by about 0.707 rather than 1.
        a = a.normalized;
        if (needControl && !hasControl.hasControl)
        {
            return;
        }
        if (needAlive)
        {
            // Muscle function of 0.5 or more gives full speed, and 0.25 gives half. When needAlive
            // is off, m keeps its starting value of 1.
            m = Mathf.Clamp(death.muscleFunction * 2f, 0f, 1f);
            if (death.dead)
            {
                return;
            }
        }
        if (useX)
        {
            Vector3 vector = xVector;
            if (xSpace == XSpace.self)
            {
                vector = base.transform.TransformDirection(vector);
            }
            // Rotate takes degrees, so this turns up to 0.8 degrees per frame times the axis
            // vector, regardless of frame time.
            base.transform.Rotate(vector * a.x * m * 0.8f, Space.World);
        }
        if (useY)
        {
            Vector3 vector2 = yVector;
            if (ySpace == YSpace.self)
            {
                vector2 = base.transform.TransformDirection(vector2);
            }
            base.transform.Rotate(vector2 * a.z * m * 0.8f, Space.World);
        }
    }
}
