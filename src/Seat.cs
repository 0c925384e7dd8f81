/*
 * Makes a vehicle seat an interactable that takes and releases an occupant. Interact passes this
 * seat to the local player's Sitting when timing allows. Sit stores the occupant and its
 * RigidbodyHolder, hands a mounted input handler control only for a locally controlled occupant,
 * closes the door and fires the enter event. LeaveSeat reverses those steps. Update ejects the
 * occupant once the exit point sinks below water, and AddForceToAllRigs pushes the occupant's
 * high-drag bodies.
 */
using UnityEngine;
using UnityEngine.Events;

public class Seat : Interactable
{
    [HideInInspector]
    public SeatExit exit;

    public FrontExit frontExit;

    public GenericInputHandler inputHandler;

    public int NetworkIndex { get; private set; }

    public Rigidbody hipConnectionRig;

    public Rigidbody inheritVelocityFromRig;

    [HideInInspector]
    public Transform occupant;

    [HideInInspector]
    public RigidbodyHolder rigidbodyHolderOfOccupant;

    public CarDoor door;
    public UnityEngine.Events.UnityEvent leaveSeatEvent;
    public UnityEngine.Events.UnityEvent enterSeatEvent;

    VehicleSoundHandler vehicleSoundHandler;

    public bool freeY;
    Car car;
    Vector3 lastPos;

    public override void Awake()
    {
        vehicleSoundHandler = transform.GetComponentInParent<VehicleSoundHandler>();
        exit = GetComponentInChildren<SeatExit>();
        frontExit = GetComponentInChildren<FrontExit>();
        car = GetComponentInParent<Car>();

        // The prompt is built once in Awake, using the interact binding in effect at that moment.
        PromptText = string.Format("PRESS [ {0} ] TO ENTER VEHICLE", TABGInput.PlayerActions.GetCurrentBinds(TABGInput.PlayerActions.Instance.m_Interact));
    }

    public void SetNetworkIndex(int newIndex)
    {
        NetworkIndex = newIndex;
    }

    void Update()
    {
        // Checked every frame; once the exit point is below water height, the car's colliders are
        // removed before ejecting.
        if (occupant && exit.transform.position.y < MapSettings.currentWaterHeight)
        {
            if (car)
                car.RemoveColliders();
            Eject();

        }
    }

    public void Sit(Transform sitterRoot)
    {
        occupant = sitterRoot;
        rigidbodyHolderOfOccupant = occupant.GetComponent<RigidbodyHolder>();
        if (inputHandler)
        {
            // Local player is porbably sitting. Don't control other players with a mounted machine gunnner
            if (occupant.GetComponent<HasControl>().hasControl)
            {
                inputHandler.hasControl = true;
                if (vehicleSoundHandler)
                    vehicleSoundHandler.StartSound();
            }
        }
        if (door)
        {
            door.CloseDoor();
        }
        enterSeatEvent.Invoke();
        if (vehicleSoundHandler)
        {
            vehicleSoundHandler.Enter();
        }
    }

    public void Eject()
    {
        if (occupant)
        {
            // Exit stays null when there is no front exit, and that null is passed to GetOut.
            Transform Exit = null;
            {
                // Eject itself does not clear occupant or reopen the door; LeaveSeat does that.
                occupant.transform.root.GetComponent<RagdollHandler>().Fall(2, false);
                if (frontExit)
                    Exit = frontExit.transform;
                occupant.GetComponent<Sitting>().GetOut(Exit, 1f, false);
                if (vehicleSoundHandler)
                {
                    vehicleSoundHandler.Eject();
                }
            }
        }
    }
    public void LeaveSeat()
    {
        if (inputHandler)
        {
            inputHandler.hasControl = false;
            inputHandler.ResetInput();
        }

        occupant = null;
        rigidbodyHolderOfOccupant = null;
        if (door)
        {
            door.OpenDoor();
        }
        leaveSeatEvent.Invoke();

        if (vehicleSoundHandler)
        {
            vehicleSoundHandler.Exit();
        }
    }

    private void LateUpdate()
    {
        if (occupant)
        {
        }
    }

    private void FixedUpdate()
    {
        if (occupant)
        {
        }
    }

    private float forceMultiplier = 7f;

    public void AddForceToAllRigs(Vector3 force)
    {
        if (!rigidbodyHolderOfOccupant)
        {
            return;
        }
        var allRigs = rigidbodyHolderOfOccupant.AllRigs;
        for (int i = 0; i < allRigs.Count; i++)
        {
            // Only bodies with drag above 5 are pushed, and more drag means a bigger push: drag 25
            // gives 1 + 125 * 0.02 = 3.5 times the force.
            if (allRigs[i] != null && allRigs[i].drag > 5f)
            {
                allRigs[i].AddForce(force * (1 + Mathf.Pow(allRigs[i].drag, 1.5f) * 0.02f), ForceMode.Acceleration);
            }
        }
    }

    public override void Interact()
    {
        // Ignored unless more than half a second has passed since sitting and more than a quarter
        // second since leaving a seat.
        if (Player.localPlayer.m_sitting.sinceSit > 0.5f && Player.localPlayer.m_sitting.sinceLeftSeat > 0.25f)
        {
            Player.localPlayer.m_sitting.SetNewSeat(this);
        }
    }
}
