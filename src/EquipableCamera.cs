/*
 * A camera that bobs gently around its starting local position. When On is called, it renders one
 * equip slot into one of three render textures shared by every instance.
 */
using System;
using UnityEngine;

public class EquipableCamera : MonoBehaviour
{
    private Camera cam;
    private Vector3 pos;
    /// <summary>
    /// The array is static, so the three textures are loaded once, by the first instance to wake.
    /// </summary>
    private static RenderTexture[] renderTextures = new RenderTexture[3];

    private void Awake()
    {
        pos = transform.localPosition;
        if (renderTextures[0] == null)
        {
            renderTextures[0] = Resources.Load<RenderTexture>("WeaponTexture01");
            renderTextures[1] = Resources.Load<RenderTexture>("WeaponTexture02");
            renderTextures[2] = Resources.Load<RenderTexture>("WeaponTexture03");
        }
    }

    private void Update()
    {
        // The vertical sway is ±0.01 units with a period of 2π seconds; the sideways sway is four
        // times slower.
        transform.localPosition = pos + transform.up * Mathf.Sin(Time.time) * 0.01f + transform.right * Mathf.Sin(Time.time * 0.25f) * 0.01f;
    }

    public void On(Pickup.EquipSlots equipSlot)
    {
        if (cam == null)
        {
            cam = GetComponent<Camera>();
        }

        cam.enabled = true;

        // Starting at -1 skips the first enum value. The second, third and fourth values then map
        // to texture indices 0, 1 and 2. For any other slot the camera stays enabled with its
        // earlier texture and mask.
        int visibleCount = -1;
        foreach (Pickup.EquipSlots slot in Enum.GetValues(typeof(Pickup.EquipSlots)))
        {
            if (visibleCount == -1)
            {
                visibleCount++;
                continue;
            }

            if (visibleCount > 2)
            {
                return;
            }

            if (equipSlot == slot)
            {
                cam.targetTexture = renderTextures[visibleCount];
                // Addition binds tighter than shifting, so index 0 gives layers 14 and 28, and
                // index 2 gives layers 16 and 30.
                cam.cullingMask = (1 << 14 + visibleCount | 1 << 28 + visibleCount);
                break;
            }

            visibleCount++;
        }
    }
}
