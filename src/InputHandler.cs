/*
 * Turns the player's input actions into per-frame movement, stance and weapon state that other
 * components read. Awake caches sibling components and the shared action set. While the player is
 * alive and in control, Update rebuilds the movement direction and flags, toggles crouch, prone
 * and the Gangsta hold mode, handles sprint and jump, and passes fire, aim and fire-mode presses
 * to WeaponHandler. For players without control, SetMovementFlags, ChangeMovementVector,
 * NetworkShoot and NetworkJump set the same state from outside, and Update keeps a full-auto
 * stream going from the last network fire mode.
 */
using UnityEngine;
using Landfall.Network;

public class InputHandler : MonoBehaviour
{
    private bool m_DidJump;
    public Vector3 inputMovementDirection;
    /// <summary>
    /// Keeps the last non-zero movement direction. Update copies into it at its end whenever
    /// inputMovementDirection is non-zero, but not on frames that return early for death or chat.
    /// </summary>
    public Vector3 lastInputDirection;
    public bool isStrafing;
    /// <summary>
    /// On keyboard and mouse this latches on a Sprint press and stays set until something clears
    /// it. On other input types Update clears it every frame, so it holds only while Sprint is
    /// held.
    /// </summary>
    public bool isSpringting;
    public bool SprintWastPressed;
    /// <summary>
    /// True only on the frame Sprint is released after being held for under 0.2 seconds.
    /// </summary>
    public bool tappedMoveAbility;
    public bool isWalkingForward;
    public bool isWalkingBackward;
    public bool isCrouching;
    public bool isProne;


    private WeaponHandler wepaonHandler;
    private MovementDataHandler movementData;
    private WeaponHandler weaponHandler;
    private CameraMovement cameraMovement;

    private PlayerDeath death;
    private HasControl hasControl;

    private MovementHandler movement;
    private Sitting sitting;
    private Holding holding;
    private Swimming swimming;

    private Rigidbody torso;

    public TABGInput.PlayerActions m_playerActions;

    /// <summary>
    /// Seconds that Sprint has been held without a break; it is reset to zero on any frame Sprint
    /// is not pressed.
    /// </summary>
    private float holdMoveAbilityTime;

    /// <summary>
    /// Last fire mode received through NetworkShoot. Update checks its FullAutoStart bit to keep
    /// holding the trigger for players without control.
    /// </summary>
    private FiringMode m_NetworkFireMode;
    /// <summary>
    /// When set, Update ignores the Jump action; NetworkJump does not check it.
    /// </summary>
    public bool noJump;

    /// <summary>
    /// Read-once: returns true for the first read after a jump and false after that. If two
    /// components poll it in the same frame, only the first sees the jump. NetworkJump does not set
    /// the flag.
    /// </summary>
    public bool DidJump
    {
        get
        {
            bool num = m_DidJump;
            if (num)
            {
                m_DidJump = false;
            }
            return num;
        }
    }

    /// <summary>
    /// Set by Update only in the single-weapon branch: true while Fire is held and the right-hand
    /// gun still has bullets.
    /// </summary>
    public bool IsHoldingFire { get; private set; }
    public bool IsGMode
    {
        get { return holding.isGMode; }
    }

    public bool IsADS
    {
        get { return cameraMovement.ADS; }
    }


    /// <summary>
    /// Caches sibling components and the singleton action set once, so Update and the properties
    /// can use them each frame.
    /// </summary>
    private void Awake()
    {
        swimming = GetComponent<Swimming>();
        death = GetComponent<PlayerDeath>();
        sitting = GetComponent<Sitting>();
        movement = GetComponent<MovementHandler>();
        wepaonHandler = GetComponent<WeaponHandler>();
        hasControl = GetComponent<HasControl>();
        movementData = GetComponent<MovementDataHandler>();
        weaponHandler = GetComponent<WeaponHandler>();
        holding = GetComponent<Holding>();

        cameraMovement = GetComponentInChildren<CameraMovement>();
        torso = GetComponentInChildren<Torso>().GetComponent<Rigidbody>();

        m_playerActions = TABGInput.PlayerActions.Instance;
    }

    /// <summary>
    /// Resets movement and stance state to idle. It leaves tappedMoveAbility, the sprint hold
    /// timer, IsHoldingFire and the Gangsta mode as they are.
    /// </summary>
    public void Clear()
    {
        inputMovementDirection = Vector3.zero;
        lastInputDirection = Vector3.zero;
        isStrafing = false;
        isSpringting = false;
        isWalkingForward = false;
        isWalkingBackward = false;
        isCrouching = false;
        isProne = false;
        SprintWastPressed = false;
    }

    /// <summary>
    /// When false, Update ignores left and right input entirely, so it produces no strafing
    /// direction or flag.
    /// </summary>
    public bool allowStrafe = true;
    private void Update()
    {
        // A dead player gets no input processing at all, not even the lastInputDirection update at
        // the end.
        if (death && death.dead)
        {
            return;
        }

        if (hasControl && hasControl.hasControl)
        {
            // Per-frame flags are cleared first and rebuilt below from the buttons currently held.
            isWalkingForward = false;
            isWalkingBackward = false;
            isStrafing = false;

            if (m_playerActions.InputType != PlayerInputType.KeyboardMouse)
            {
                isSpringting = false;
            }

            inputMovementDirection = Vector3.zero;

            SprintWastPressed = false;
            // In chat the method returns right after the reset above. The player stops moving, no
            // sprint, jump or weapon input is read, and lastInputDirection keeps its old value.
            if (TABGChat.inChat)
            {
                return;
            }
            if (m_playerActions.Sprint.WasPressed)
            {
                SprintWastPressed = true;
            }
            // The release check runs before the timer update below, so on the release frame
            // holdMoveAbilityTime still holds the full hold time. For example, a 0.15 s hold sets
            // tappedMoveAbility and a 0.3 s hold does not; the timer is then zeroed on the same
            // frame.
            if (m_playerActions.Sprint.WasReleased)
            {
                if (holdMoveAbilityTime < 0.2f)
                {
                    tappedMoveAbility = true;
                }
                else
                {
                    tappedMoveAbility = false;
                }
            }
            else
            {
                tappedMoveAbility = false;
            }
            if (m_playerActions.Sprint.IsPressed)
            {
                holdMoveAbilityTime += Time.deltaTime;
            }
            else
            {
                holdMoveAbilityTime = 0f;
            }
            // Crouch and prone each toggle and cancel the other; neither can change while
            // swimming.
            if (m_playerActions.Crouch.WasPressed && (!swimming || !swimming.isSwimming))
            {
                isCrouching = !isCrouching;
                isProne = false;
            }
            if (m_playerActions.Prone.WasPressed && (!swimming || !swimming.isSwimming))
            {
                isProne = !isProne;
                isCrouching = false;
            }
            // Gangsta toggles the hold mode directly on Holding, and IsGMode reads it back from
            // there.
            if (m_playerActions.Gangsta.WasPressed)
            {
                holding.isGMode = !holding.isGMode;
            }
            // Directions are summed here and normalized after all keys are read, so a diagonal
            // move has the same length as a straight one.
            if (m_playerActions.MoveUp.IsPressed)
            {
                inputMovementDirection += movementData.groundedForward;
                isWalkingForward = true;
            }
            if (m_playerActions.MoveDown.IsPressed)
            {
                inputMovementDirection += movementData.groundedBack;
                isWalkingBackward = true;
                if (m_playerActions.InputType == PlayerInputType.KeyboardMouse)
                {
                    isSpringting = false;
                }
            }
            // Analog values must exceed 0.3 to count. Forward is read first, so moving forward
            // while strafing leaves isStrafing false and still allows sprinting.
            if (m_playerActions.MoveRight.Value > 0.3f && allowStrafe)
            {
                if (!isWalkingForward)
                {
                    isStrafing = true;
                }
                inputMovementDirection += movementData.right;
            }
            if (m_playerActions.MoveLeft.Value > 0.3f && allowStrafe)
            {
                if (!isWalkingForward)
                {
                    isStrafing = true;
                }
                inputMovementDirection += movementData.left;
            }
            // Sprint can start only when the player is not aiming, strafing, firing or walking
            // backward. A Sprint press in this state also stands the player up from crouch or
            // prone before the sprint check.
            if (!cameraMovement || !cameraMovement.ADS)
            {
                if (!isStrafing && !m_playerActions.Fire.IsPressed && !isWalkingBackward)
                {
                    if (m_playerActions.Sprint.WasPressed)
                    {
                        isCrouching = false;
                        isProne = false;
                    }
                    if (!isProne && !isCrouching)
                    {
                        if (m_playerActions.InputType == PlayerInputType.KeyboardMouse)
                        {
                            if (m_playerActions.Sprint.WasPressed)
                            {
                                isSpringting = true;
                            }
                        }
                        else if (m_playerActions.Sprint.IsPressed)
                        {
                            isSpringting = true;
                        }
                    }
                }
            }

            // Normalizing a zero vector gives zero, so idle input stays idle.
            inputMovementDirection = inputMovementDirection.normalized;

            // A jump cancels crouch and prone and records the jump for DidJump.
            if (movement && m_playerActions.Jump.WasPressed && !noJump)
            {
                movement.Jump();
                isCrouching = false;
                isProne = false;
                m_DidJump = true;
            }

            // Weapon input is handled only when a local player exists, no interface or minimap is
            // open and this player is not downed; otherwise aiming is switched off.
            if (Player.localPlayer && weaponHandler && !Player.IsInterface() && !Landfall.Network.MapHandler.isMiniMap && !death.isDown)
            {
                // With two weapons, the aim button and the fire button each trigger an attack,
                // passing opposite values as the first argument to PressAttack and HoldAttack.
                // This branch does not set aim-down-sights.
                if (weaponHandler.isDualWeilding)
                {
                    if (m_playerActions.AimDownSight.WasPressed)
                    {
                        weaponHandler.PressAttack(true, false, null, null);
                    }
                    if (m_playerActions.AimDownSight.IsPressed)
                    {
                        weaponHandler.HoldAttack(true, false);
                    }
                    if (m_playerActions.Fire.WasPressed)
                    {
                        weaponHandler.PressAttack(false, false);
                    }
                    if (m_playerActions.Fire.IsPressed)
                    {
                        weaponHandler.HoldAttack(false, false);
                    }
                    if (m_playerActions.NextFiringMode.WasPressed)
                    {
                        weaponHandler.SwitchFireMode();
                    }
                }
                else
                {
                    if (m_playerActions.AimDownSight.WasPressed)
                    {
                        weaponHandler.AltFireClick();
                    }
                    if (m_playerActions.AimDownSight.WasReleased)
                    {
                        weaponHandler.AltFireRelease();
                    }
                    // Aiming needs the button held and the player not swimming, prone or seated.
                    // It cancels sprint, and the ADS state set here is passed to the fire calls
                    // just below.
                    if (m_playerActions.AimDownSight.IsPressed && (!swimming || !swimming.isSwimming) && !isProne && !sitting.isSeated)
                    {
                        isSpringting = false;
                        cameraMovement.SetADS(true);
                    }
                    else
                    {
                        cameraMovement.SetADS(false);
                    }
                    if (m_playerActions.Fire.WasPressed)
                    {
                        isSpringting = false;
                        weaponHandler.PressAttack(true, cameraMovement.ADS);
                    }
                    if (m_playerActions.Fire.IsPressed)
                    {
                        isSpringting = false;
                        weaponHandler.HoldAttack(true, cameraMovement.ADS);
                        // IsHoldingFire is only updated when a right-hand gun exists. With an
                        // empty magazine it stays false even while Fire is held.
                        if (weaponHandler.rightWeapon && weaponHandler.rightWeapon.gun)
                        {
                            if (weaponHandler.rightWeapon.gun.bullets <= 0)
                            {
                                IsHoldingFire = false;
                            }
                            else
                            {
                                IsHoldingFire = true;
                            }
                        }
                    }
                    else
                    {
                        IsHoldingFire = false;
                    }
                    if (m_playerActions.NextFiringMode.WasPressed)
                    {
                        weaponHandler.SwitchFireMode();
                    }
                }
            }
            else
            {
                cameraMovement.SetADS(false);
            }
        }
        // For a player without control in a network match, a stored FullAutoStart mode keeps the
        // right-hand gun in mode 2 and holds the trigger every frame, until NetworkShoot stores a
        // different mode.
        if (!hasControl.hasControl && PhotonServerConnector.IsNetworkMatch)
        {
            if ((m_NetworkFireMode & FiringMode.FullAutoStart) == FiringMode.FullAutoStart)
            {
                if (weaponHandler.rightWeapon != null && weaponHandler.rightWeapon.gun)
                {
                    weaponHandler.rightWeapon.gun.currentFireMode = 2;
                }
                weaponHandler.HoldAttack(true, cameraMovement.ADS);
            }
        }
        if (inputMovementDirection != Vector3.zero)
        {
            lastInputDirection = inputMovementDirection;
        }
    }

    /// <summary>
    /// Overwrites the movement flags from outside. Update only resets these flags while the player
    /// has control, so for players without control the values set here persist.
    /// </summary>
    public void SetMovementFlags(bool forward, bool backward, bool strafing, bool sprinting, bool crouching, bool proneing, bool gangstaMode)
    {
        isWalkingForward = forward;
        isWalkingBackward = backward;
        isStrafing = strafing;
        isSpringting = sprinting;
        isCrouching = crouching;
        isProne = proneing;
        holding.SetGangstaMode(gangstaMode);
    }

    public void ChangeADSState(bool ads)
    {
        cameraMovement.ADS = ads;
    }

    /// <summary>
    /// Sets the movement vector directly. For a player without control, Update leaves it as given
    /// and copies a non-zero vector into lastInputDirection on the next frame.
    /// </summary>
    public void ChangeMovementVector(Vector3 move)
    {
        inputMovementDirection = move;
    }

    public ShootWrapper DidShoot()
    {
        return this.weaponHandler.DidShoot();
    }

    private void StopRemoteNetworkShoot()
    {
    }

    /// <summary>
    /// Stores the mode for Update, then fires once using the first matching bit in the order Semi,
    /// Burst, FullAutoStart. It sets the right-hand gun's fire mode to 0, 1 or 2 to match; a mode
    /// with none of these bits is only stored.
    /// </summary>
    public void NetworkShoot(FiringMode mode, ShootDirectionWrapper wrap = null)
    {
        m_NetworkFireMode = mode;
        if ((m_NetworkFireMode & FiringMode.Semi) == FiringMode.Semi)
        {
            if (weaponHandler.rightWeapon != null && weaponHandler.rightWeapon.gun)
            {
                weaponHandler.rightWeapon.gun.currentFireMode = 0;
            }
            this.weaponHandler.PressAttack(true, this.cameraMovement.ADS, this.StopRemoteNetworkShoot, wrap);
            return;
        }
        if ((m_NetworkFireMode & FiringMode.Burst) == FiringMode.Burst)
        {
            if (weaponHandler.rightWeapon != null && weaponHandler.rightWeapon.gun)
            {
                weaponHandler.rightWeapon.gun.currentFireMode = 1;
            }
            this.weaponHandler.PressAttack(true, cameraMovement.ADS, StopRemoteNetworkShoot, wrap);
            return;
        }
        if ((m_NetworkFireMode & FiringMode.FullAutoStart) == FiringMode.FullAutoStart)
        {
            if (weaponHandler.rightWeapon != null && weaponHandler.rightWeapon.gun)
            {
                weaponHandler.rightWeapon.gun.currentFireMode = 2;
            }
            this.weaponHandler.PressAttack(true, cameraMovement.ADS, StopRemoteNetworkShoot, wrap);
            return;
        }
    }

    /// <summary>
    /// Jumps without the noJump check, without clearing crouch or prone and without setting the
    /// DidJump flag.
    /// </summary>
    public void NetworkJump()
    {
        if (movement)
        {
            movement.Jump();
        }
    }
}
