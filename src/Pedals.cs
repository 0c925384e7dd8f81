/*
 * Turns the pedals with the parent rigidbody's forward speed. It asks the vehicle sound handler
 * for a pedal sound twice per turn, at half and full rotation. Nothing moves while the body is
 * kinematic.
 */
using UnityEngine;

public class Pedals : MonoBehaviour
{
    public float speed = 1f;

    Rigidbody rig;
    float rotation;
    bool doneHalf;

    private VehicleSoundHandler sound;

    // Use this for initialization
    void Start()
    {
        rig = GetComponentInParent<Rigidbody>();
        sound = GetComponentInParent<VehicleSoundHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        if (rig.isKinematic)
            return;

        float velocity = rig.transform.InverseTransformDirection(rig.velocity).z;

        rotation += velocity * Time.deltaTime * speed;
        transform.localEulerAngles = new Vector3(rotation, 0, 0);

        // doneHalf keeps the half-turn sound to once per turn, until the angle passes 360 and
        // resets.
        if (rotation > 180f && !doneHalf)
        {
            doneHalf = true;
            MakeSound();
        }
        if (rotation > 360f)
        {
            rotation = 0f;

            doneHalf = false;

            MakeSound();
        }
    }

    public void MakeSound()
    {
        sound.Pedal();
    }
}
