/*
 * Trails the local player's camera with two damped springs, one for position and one for facing
 * direction. Both springs start on the first frame the player exists.
 */
using UnityEngine;

public class FollowLocalPlayerCameraSpring : MonoBehaviour
{
    public float spring=30, drag = 30, help;
    public float angularSpring = 30, angularDrag = 30;
    Vector3 currentPos;
    Vector3 currentVel;
    /// <summary>
    /// Smoothed forward direction that is passed to LookRotation. It is a vector, not an angle, and
    /// is not normalized.
    /// </summary>
    Vector3 currentAngularPos;
    Vector3 currentAngularVel;
    private Player localPlayer;

    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (!localPlayer)
        {
            if (Player.localPlayer)
            {
                localPlayer = Player.localPlayer;
                currentPos = localPlayer.m_playerCamera.transform.position;
            }
            return;
        }

        // help pulls the position straight toward the camera by that fraction each frame before
        // the spring runs. A help of 0 leaves only the spring.
        currentPos = Vector3.Lerp(currentPos, localPlayer.m_playerCamera.transform.position, help);

        // Velocity eases toward spring times the gap at rate drag through FRILerp. drag therefore
        // sets how quickly velocity settles, not a damping force.
        currentVel = FRILerp.Lerp(currentVel, (localPlayer.m_playerCamera.transform.position - currentPos) * spring, drag);

        currentPos += currentVel * Time.deltaTime;

        transform.position = currentPos;

        currentAngularVel = FRILerp.Lerp(currentAngularVel, (localPlayer.m_playerCamera.transform.forward - currentAngularPos) * angularSpring, angularDrag);

        currentAngularPos += currentAngularVel * Time.deltaTime;

        transform.rotation = Quaternion.LookRotation(currentAngularPos, Vector3.up);
    }
}
