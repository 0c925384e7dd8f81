/*
 * Spins this transform around Y while the player drags with the left mouse button in the
 * interface. The spin keeps coasting after release and decays each physics step.
 */
using UnityEngine;

public class CameraRotator : MonoBehaviour {

    public float sensitivity = 1f;
    private float rotSpeed = 0f;
    private float currentRot = -30f;

    void Update() {

        if (!Player.localPlayer)
            return;

        if (Player.IsInterface() && Input.GetKey(KeyCode.Mouse0) && !InventoryUI.IsDragging) {

            rotSpeed += sensitivity * Input.GetAxis("Mouse X");
        
        }

        currentRot += rotSpeed * Time.deltaTime;
        transform.localEulerAngles = new Vector3(0, currentRot, 0);
    }

    void FixedUpdate() {
        // Damps harder while the button is held (0.7 per step) than after release (0.95), so a
        // released drag coasts longer.
        if (Input.GetKey(KeyCode.Mouse0))
        {
            rotSpeed *= 0.7f;
        }
        else
        {
            rotSpeed *= 0.95f;
        }
    }


}
