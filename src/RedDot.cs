/*
 * Drives a red-dot sight on a held weapon. The dot slides across the lens plane to line up with
 * the local player's camera, and it is hidden while not aiming down sights or when it falls
 * outside bounds. Start removes this component, hiding dot and lens, unless it sits on a held
 * TABGWeapon. LateUpdate positions the dot in the local space of the dot's parent.
 */
using UnityEngine;

public class RedDot : MonoBehaviour
{
    public Transform dotTransform;
    public GameObject lens;
    CameraMovement camMove;
    Transform camera;
    public Vector2 maxPos;
    public Vector2 minPos;
    Transform dotOrigin;
    public float FOV;
    // Start is called before the first frame update
    void Start()
    {
        var weapon = GetComponentInParent<TABGWeapon>();
        if (weapon)
        {
            var holdable = weapon.GetComponent<HoldableObject>();
            if (!holdable || !holdable.isHeld)
            {
                DisableSelf();
                return;
            }
        }
        else
        {
            DisableSelf();
            return;
        }

        // Without a dot the component stays, but LateUpdate returns at once.
        if (!dotTransform)
        {
            return;
        }

        if (dotTransform)
        {
            dotOrigin = dotTransform.parent;
        }
        // With no local player, camera stays null and LateUpdate does nothing.
        var player = Player.localPlayer;
        if (player)
        {
            camera = player.m_playerCamera.transform;
            camMove = Player.localPlayer.GetComponentInChildren<CameraMovement>();
        }
    }

    private void DisableSelf()
    {
        if (dotTransform)
        {
            dotTransform.gameObject.SetActive(false);
        }
        if (lens)
        {
            lens.gameObject.SetActive(false);
        }
        // Only this component is destroyed; the weapon and the hidden objects remain.
        Destroy(this);


    }
    void LateUpdate()
    {
        if (camera == null)
        {
            return;
        }
        if (!dotTransform)
        {
            return;
        }
        // Without CameraMovement or a lens, the aiming check is skipped and the dot is always
        // placed.
        if (camMove && lens)
        {
            if (camMove.ADS)
            {
                // Aiming turns the lens on; whether the dot shows is decided by the bounds check
                // below.
                if (lens.gameObject.activeSelf == false)
                {
                    lens.gameObject.SetActive(true);
                }
            }
            else
            {
                if (dotTransform.gameObject.activeSelf == true)
                {
                    dotTransform.gameObject.SetActive(false);
                }
                if (lens.gameObject.activeSelf == true)
                {
                    lens.gameObject.SetActive(false);
                }
                return;
            }
        }

        // Projects the camera position onto the z = 0 plane of dotOrigin. For example, a camera at
        // local (0.01, -0.02, -0.1) puts the dot at (0.01, -0.02, 0).
        var localCam = dotOrigin.InverseTransformPoint(camera.position);
        dotTransform.localPosition = new Vector3(localCam.x, localCam.y, 0);
        // Outside the minPos to maxPos rectangle the dot is hidden, e.g. x 0.05 with maxPos.x
        // 0.03.
        if (dotTransform.localPosition.x > maxPos.x || dotTransform.localPosition.y > maxPos.y || dotTransform.localPosition.x < minPos.x || dotTransform.localPosition.y < minPos.y)
        {
            dotTransform.gameObject.SetActive(false);
        }
        else
        {
            dotTransform.gameObject.SetActive(true);
        }
    }
}
