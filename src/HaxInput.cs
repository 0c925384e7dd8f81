/*
 * Turns the raw pressed state of each player action into per-frame edges. Each Update compares the
 * raw m_ action's IsPressed with the exported action's IsPressed, which still holds last frame's
 * value. On a change it raises WasPressed or WasReleased for one frame, then copies the raw state
 * across. The exported actions are shared through TABGInput.PlayerActions.Instance, so every
 * reader sees these flags. Start also publishes this component as the static Instance. The
 * nineteen blocks are independent, and each follows the same order: clear, compare, copy.
 */
using UnityEngine;

public class HaxInput : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance to run Start; it is set only there, so it stays null until one has
    /// started.
    /// </summary>
    public static HaxInput Instance;
    /// <summary>
    /// Cached handle to the shared action set; Update reads the raw m_ fields and writes the
    /// exported fields through it.
    /// </summary>
    TABGInput.PlayerActions m_PlayerActions;

    /// <summary>
    /// Pairs a held state with a pressed-this-frame flag, mirroring the IsPressed and WasPressed
    /// pair kept for each action.
    /// </summary>
    public class Button {
        public bool isHolding;
        public bool wasPressed;
    }
    // Start is called before the first frame update
    void Start()
    {
        // This must be non-null, since every line of Update dereferences it without a check.
        m_PlayerActions = TABGInput.PlayerActions.Instance;
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

        // Clearing first makes each edge flag live for one Update only; without it, a press would
        // read as new on every later frame.
        m_PlayerActions.Fire.WasPressed = false;
        m_PlayerActions.Fire.WasReleased = false;
        // The comparison must read the exported IsPressed before it is overwritten below, because
        // that value is still last frame's state.
        if (m_PlayerActions.m_Fire.IsPressed && !m_PlayerActions.Fire.IsPressed)
        {
            // Trace: last frame false and raw now true gives WasPressed true and IsPressed true;
            // on the next frame, with raw still true, WasPressed is cleared and stays false.
            m_PlayerActions.Fire.WasPressed = true;
        }
        else if (!m_PlayerActions.m_Fire.IsPressed && m_PlayerActions.Fire.IsPressed)
        {
            m_PlayerActions.Fire.WasReleased = true;
        }
        m_PlayerActions.Fire.IsPressed = m_PlayerActions.m_Fire.IsPressed;
        // Release trace: exported true and raw now false sets WasReleased, then IsPressed becomes
        // false.
        m_PlayerActions.AimDownSight.WasPressed = false;
        m_PlayerActions.AimDownSight.WasReleased = false;
        if (m_PlayerActions.m_AimDownSight.IsPressed && !m_PlayerActions.AimDownSight.IsPressed)
        {
            m_PlayerActions.AimDownSight.WasPressed = true;
        }
        else if (!m_PlayerActions.m_AimDownSight.IsPressed && m_PlayerActions.AimDownSight.IsPressed)
        {
            m_PlayerActions.AimDownSight.WasReleased = true;
        }
        m_PlayerActions.AimDownSight.IsPressed = m_PlayerActions.m_AimDownSight.IsPressed;
        // Because of the else-if, WasPressed and WasReleased are never both true for one action in
        // the same frame.
        m_PlayerActions.NextFiringMode.WasPressed = false;
        m_PlayerActions.NextFiringMode.WasReleased = false;
        if (m_PlayerActions.m_NextFiringMode.IsPressed && !m_PlayerActions.NextFiringMode.IsPressed)
        {
            m_PlayerActions.NextFiringMode.WasPressed = true;
        }
        else if (!m_PlayerActions.m_NextFiringMode.IsPressed && m_PlayerActions.NextFiringMode.IsPressed)
        {
            m_PlayerActions.NextFiringMode.WasReleased = true;
        }
        m_PlayerActions.NextFiringMode.IsPressed = m_PlayerActions.m_NextFiringMode.IsPressed;
        // While the key is held steadily, both sides of the comparison are true, so only IsPressed
        // reports it and no edge fires.
        m_PlayerActions.Sprint.WasPressed = false;
        m_PlayerActions.Sprint.WasReleased = false;
        if (m_PlayerActions.m_Sprint.IsPressed && !m_PlayerActions.Sprint.IsPressed)
        {
            m_PlayerActions.Sprint.WasPressed = true;
        }
        else if (!m_PlayerActions.m_Sprint.IsPressed && m_PlayerActions.Sprint.IsPressed)
        {
            m_PlayerActions.Sprint.WasReleased = true;
        }
        m_PlayerActions.Sprint.IsPressed = m_PlayerActions.m_Sprint.IsPressed;
        // A press and release that both happen between two Updates leave the raw state unchanged,
        // so no edge is raised for them.
        m_PlayerActions.Jump.WasPressed = false;
        m_PlayerActions.Jump.WasReleased = false;
        if (m_PlayerActions.m_Jump.IsPressed && !m_PlayerActions.Jump.IsPressed)
        {
            m_PlayerActions.Jump.WasPressed = true;
        }
        else if (!m_PlayerActions.m_Jump.IsPressed && m_PlayerActions.Jump.IsPressed)
        {
            m_PlayerActions.Jump.WasReleased = true;
        }
        m_PlayerActions.Jump.IsPressed = m_PlayerActions.m_Jump.IsPressed;
        // If the exported IsPressed starts false while the raw action is already held, the first
        // Update reports a press.
        m_PlayerActions.Crouch.WasPressed = false;
        m_PlayerActions.Crouch.WasReleased = false;
        if (m_PlayerActions.m_Crouch.IsPressed && !m_PlayerActions.Crouch.IsPressed)
        {
            m_PlayerActions.Crouch.WasPressed = true;
        }
        else if (!m_PlayerActions.m_Crouch.IsPressed && m_PlayerActions.Crouch.IsPressed)
        {
            m_PlayerActions.Crouch.WasReleased = true;
        }
        m_PlayerActions.Crouch.IsPressed = m_PlayerActions.m_Crouch.IsPressed;
        // Readers in other components see these edges in the same frame only if their Update runs
        // after this one in Unity's script order; otherwise they see them one frame later.
        m_PlayerActions.Prone.WasPressed = false;
        m_PlayerActions.Prone.WasReleased = false;
        if (m_PlayerActions.m_Prone.IsPressed && !m_PlayerActions.Prone.IsPressed)
        {
            m_PlayerActions.Prone.WasPressed = true;
        }
        else if (!m_PlayerActions.m_Prone.IsPressed && m_PlayerActions.Prone.IsPressed)
        {
            m_PlayerActions.Prone.WasReleased = true;
        }
        m_PlayerActions.Prone.IsPressed = m_PlayerActions.m_Prone.IsPressed;
        // Same three steps as above with only the action names changed, so a new action needs its
        // own full block in this order.
        m_PlayerActions.Gangsta.WasPressed = false;
        m_PlayerActions.Gangsta.WasReleased = false;
        if (m_PlayerActions.m_Gangsta.IsPressed && !m_PlayerActions.Gangsta.IsPressed)
        {
            m_PlayerActions.Gangsta.WasPressed = true;
        }
        else if (!m_PlayerActions.m_Gangsta.IsPressed && m_PlayerActions.Gangsta.IsPressed)
        {
            m_PlayerActions.Gangsta.WasReleased = true;
        }
        m_PlayerActions.Gangsta.IsPressed = m_PlayerActions.m_Gangsta.IsPressed;
        // Each block touches only its own action, so blocks can be reordered or removed without
        // affecting the others.
        m_PlayerActions.Interact.WasPressed = false;
        m_PlayerActions.Interact.WasReleased = false;
        if (m_PlayerActions.m_Interact.IsPressed && !m_PlayerActions.Interact.IsPressed)
        {
            m_PlayerActions.Interact.WasPressed = true;
        }
        else if (!m_PlayerActions.m_Interact.IsPressed && m_PlayerActions.Interact.IsPressed)
        {
            m_PlayerActions.Interact.WasReleased = true;
        }
        m_PlayerActions.Interact.IsPressed = m_PlayerActions.m_Interact.IsPressed;
        // Edge flags are assigned here, never accumulated, so a reader that skips a frame misses
        // that edge.
        m_PlayerActions.Reload.WasPressed = false;
        m_PlayerActions.Reload.WasReleased = false;
        if (m_PlayerActions.m_Reload.IsPressed && !m_PlayerActions.Reload.IsPressed)
        {
            m_PlayerActions.Reload.WasPressed = true;
        }
        else if (!m_PlayerActions.m_Reload.IsPressed && m_PlayerActions.Reload.IsPressed)
        {
            m_PlayerActions.Reload.WasReleased = true;
        }
        m_PlayerActions.Reload.IsPressed = m_PlayerActions.m_Reload.IsPressed;
        // Copying the raw state last is what arms the next frame's comparison; moved above the if,
        // it would hide every edge.
        m_PlayerActions.Holster.WasPressed = false;
        m_PlayerActions.Holster.WasReleased = false;
        if (m_PlayerActions.m_Holster.IsPressed && !m_PlayerActions.Holster.IsPressed)
        {
            m_PlayerActions.Holster.WasPressed = true;
        }
        else if (!m_PlayerActions.m_Holster.IsPressed && m_PlayerActions.Holster.IsPressed)
        {
            m_PlayerActions.Holster.WasReleased = true;
        }
        m_PlayerActions.Holster.IsPressed = m_PlayerActions.m_Holster.IsPressed;
        // A reader that toggles on WasPressed sees exactly one toggle per press, however long the
        // key is held.
        m_PlayerActions.OpenMap.WasPressed = false;
        m_PlayerActions.OpenMap.WasReleased = false;
        if (m_PlayerActions.m_OpenMap.IsPressed && !m_PlayerActions.OpenMap.IsPressed)
        {
            m_PlayerActions.OpenMap.WasPressed = true;
        }
        else if (!m_PlayerActions.m_OpenMap.IsPressed && m_PlayerActions.OpenMap.IsPressed)
        {
            m_PlayerActions.OpenMap.WasReleased = true;
        }
        m_PlayerActions.OpenMap.IsPressed = m_PlayerActions.m_OpenMap.IsPressed;
        // Example over four frames with raw false, true, true, false: WasPressed fires on frame
        // two, nothing on frame three, and WasReleased on frame four.
        m_PlayerActions.PlaceMarker.WasPressed = false;
        m_PlayerActions.PlaceMarker.WasReleased = false;
        if (m_PlayerActions.m_PlaceMarker.IsPressed && !m_PlayerActions.PlaceMarker.IsPressed)
        {
            m_PlayerActions.PlaceMarker.WasPressed = true;
        }
        else if (!m_PlayerActions.m_PlaceMarker.IsPressed && m_PlayerActions.PlaceMarker.IsPressed)
        {
            m_PlayerActions.PlaceMarker.WasReleased = true;
        }
        m_PlayerActions.PlaceMarker.IsPressed = m_PlayerActions.m_PlaceMarker.IsPressed;
        // The slot actions each get their own edges, so pressing two slot keys in one frame raises
        // WasPressed on both.
        m_PlayerActions.PrimarySlot.WasPressed = false;
        m_PlayerActions.PrimarySlot.WasReleased = false;
        if (m_PlayerActions.m_PrimarySlot.IsPressed && !m_PlayerActions.PrimarySlot.IsPressed)
        {
            m_PlayerActions.PrimarySlot.WasPressed = true;
        }
        else if (!m_PlayerActions.m_PrimarySlot.IsPressed && m_PlayerActions.PrimarySlot.IsPressed)
        {
            m_PlayerActions.PrimarySlot.WasReleased = true;
        }
        m_PlayerActions.PrimarySlot.IsPressed = m_PlayerActions.m_PrimarySlot.IsPressed;
        m_PlayerActions.SecondarySlot.WasPressed = false;
        m_PlayerActions.SecondarySlot.WasReleased = false;
        if (m_PlayerActions.m_SecondarySlot.IsPressed && !m_PlayerActions.SecondarySlot.IsPressed)
        {
            m_PlayerActions.SecondarySlot.WasPressed = true;
        }
        else if (!m_PlayerActions.m_SecondarySlot.IsPressed && m_PlayerActions.SecondarySlot.IsPressed)
        {
            m_PlayerActions.SecondarySlot.WasReleased = true;
        }
        m_PlayerActions.SecondarySlot.IsPressed = m_PlayerActions.m_SecondarySlot.IsPressed;
        m_PlayerActions.ThirdSlot.WasPressed = false;
        m_PlayerActions.ThirdSlot.WasReleased = false;
        if (m_PlayerActions.m_ThirdSlot.IsPressed && !m_PlayerActions.ThirdSlot.IsPressed)
        {
            m_PlayerActions.ThirdSlot.WasPressed = true;
        }
        else if (!m_PlayerActions.m_ThirdSlot.IsPressed && m_PlayerActions.ThirdSlot.IsPressed)
        {
            m_PlayerActions.ThirdSlot.WasReleased = true;
        }
        m_PlayerActions.ThirdSlot.IsPressed = m_PlayerActions.m_ThirdSlot.IsPressed;
        // Nothing here arbitrates between actions; simultaneous presses all raise their own flags.
        m_PlayerActions.GrenadeSlot.WasPressed = false;
        m_PlayerActions.GrenadeSlot.WasReleased = false;
        if (m_PlayerActions.m_GrenadeSlot.IsPressed && !m_PlayerActions.GrenadeSlot.IsPressed)
        {
            m_PlayerActions.GrenadeSlot.WasPressed = true;
        }
        else if (!m_PlayerActions.m_GrenadeSlot.IsPressed && m_PlayerActions.GrenadeSlot.IsPressed)
        {
            m_PlayerActions.GrenadeSlot.WasReleased = true;
        }
        m_PlayerActions.GrenadeSlot.IsPressed = m_PlayerActions.m_GrenadeSlot.IsPressed;
        // The raw m_ state is only read in this component, so whatever sets it is the single
        // source for these flags.
        m_PlayerActions.ToggleDualWield.WasPressed = false;
        m_PlayerActions.ToggleDualWield.WasReleased = false;
        if (m_PlayerActions.m_ToggleDualWield.IsPressed && !m_PlayerActions.ToggleDualWield.IsPressed)
        {
            m_PlayerActions.ToggleDualWield.WasPressed = true;
        }
        else if (!m_PlayerActions.m_ToggleDualWield.IsPressed && m_PlayerActions.ToggleDualWield.IsPressed)
        {
            m_PlayerActions.ToggleDualWield.WasReleased = true;
        }
        m_PlayerActions.ToggleDualWield.IsPressed = m_PlayerActions.m_ToggleDualWield.IsPressed;
        // This is the last block, so after each Update every exported IsPressed matches the raw
        // state for that frame.
        m_PlayerActions.Inventory.WasPressed = false;
        m_PlayerActions.Inventory.WasReleased = false;
        if (m_PlayerActions.m_Inventory.IsPressed && !m_PlayerActions.Inventory.IsPressed)
        {
            m_PlayerActions.Inventory.WasPressed = true;
        }
        else if (!m_PlayerActions.m_Inventory.IsPressed && m_PlayerActions.Inventory.IsPressed)
        {
            m_PlayerActions.Inventory.WasReleased = true;
        }
        m_PlayerActions.Inventory.IsPressed = m_PlayerActions.m_Inventory.IsPressed;
    }
}
