/*
 * Sets up an aiming test scene in Awake. It disables each listed script and the RemoveMouse
 * component on the root object, and caches camera and holding components from the same root.
 */
using UnityEngine;


public class ADSDEBUGGER : MonoBehaviour
{
    public MonoBehaviour[] sctipsToDisable;

    CameraMovement camMove;

    Holding holding;

    private static ADSDEBUGGER instance;
    public static ADSDEBUGGER Instance
    {
        get
        {
            if (instance == null)
            {
                // The first use finds the scene's instance, which is then cached; nothing assigns
                // it in Awake.
                instance = FindObjectOfType<ADSDEBUGGER>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        camMove = transform.root.GetComponentInChildren<CameraMovement>();
        holding = transform.root.GetComponent<Holding>();
        

        foreach (MonoBehaviour b in sctipsToDisable)
        {
            b.enabled = false;
        }

        // The root object must carry a RemoveMouse, or this line fails when it reaches that
        // missing component.
        transform.root.GetComponent<RemoveMouse>().enabled = false;
    }


}
