/*
 * While the parent Gun reloads, spins the object about world forward at 3000 degrees per second;
 * otherwise it snaps back to its local rest rotation.
 */
using UnityEngine;

public class GunReloadRotation : MonoBehaviour
{
    Gun gun;
    // Start is called before the first frame update
    void Start()
    {
        gun = GetComponentInParent<Gun>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gun.reloading)
        {
            transform.Rotate(Vector3.forward * 3000f * Time.deltaTime, Space.World);
        }
        else
        {
            transform.localRotation = Quaternion.identity;
        }
    }
}
