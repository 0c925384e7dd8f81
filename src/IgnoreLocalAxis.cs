/*
 * In LateUpdate, after other Updates, zeroes each selected local Euler axis. Each check reads the
 * angles already changed by the previous one.
 */
using UnityEngine;

public class IgnoreLocalAxis : MonoBehaviour
{
    public bool x;
    public bool y;
    public bool z;

    private void LateUpdate()
    {
        if (this.x)
        {
            base.transform.localEulerAngles = new Vector3(0f, base.transform.localEulerAngles.y, base.transform.localEulerAngles.z);
        }
        if (this.y)
        {
            base.transform.localEulerAngles = new Vector3(base.transform.localEulerAngles.x, 0f, base.transform.localEulerAngles.z);
        }
        if (this.z)
        {
            base.transform.localEulerAngles = new Vector3(base.transform.localEulerAngles.x, base.transform.localEulerAngles.y, 0f);
        }
    }
}
