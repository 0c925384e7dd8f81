/*
 * Plays a car's FMOD audio at the position of its main rig. Three looping events (movement, skid
 * and brake) are created on demand, each tracked by its own playing flag. One-shot events cover
 * start, crash, explosion, horn, enter, exit, eject and pedal. Unless the car is frozen, Update
 * feeds the car's drive pitch into the movement loop's Speed parameter and its drive volume into
 * the skid loop, and moves the loops with the rig. Every sound is skipped when no rig transform
 * was found at Start, and OnDestroy stops the movement and skid loops.
 */
using UnityEngine;
using FMOD.Studio;
using FMODUnity;

public class VehicleSoundHandler : MonoBehaviour
{
    /// <summary>
    /// Each flag stops a second instance of its loop from being created, and tells Update and the
    /// stop methods whether the handle is live.
    /// </summary>
    private bool isPlayingMovementLoop;

    private bool isPlayingSkidLoop;

    private bool isPlayingBrakeLoop;

    private Transform positionTransform;

    private Car car;

    [EventRef]
    public string startSound;

    [EventRef]
    public string brake;

    [EventRef]
    public string crash;

    [EventRef]
    public string explode;

    [EventRef]
    public string honk;

    [EventRef]
    public string enter;

    [EventRef]
    public string exit;

    [EventRef]
    public string eject;

    [EventRef]
    public string pedal;

    /// <summary>
    /// Holds the same FMOD handle as m_movementLoopInstance once Drive has run, so the Speed
    /// parameter reaches the playing loop.
    /// </summary>
    private EventInstance sfx;

    private EventInstance sfxSkid;

    private float brakeSound;

    private EventInstance m_movementLoopInstance;

    [EventRef]
    public string m_movementLoopEvent;

    private EventInstance skidLoopInstance;

    [EventRef]
    public string skidLoopEvent;

    private EventInstance brakeInstance;

    [EventRef]
    public string brakeLoopEvent;

    private void Start()
    {
        // Without a Car, positionTransform stays null and every play method below does nothing.
        car = GetComponent<Car>();
        if ((bool)car)
        {
            positionTransform = car.mainRig.transform;
        }
    }

    public void Update()
    {
        // While the car is frozen, loop parameters and positions keep their last values.
        if ((bool)car && !car.isFrozen)
        {
            if (isPlayingMovementLoop)
            {
                sfx.setParameterValue("Speed", car.drivePitch);
            }
            if (isPlayingSkidLoop)
            {
                sfxSkid.setVolume(car.driveVolume);
            }
            if ((bool)positionTransform)
            {
                if (isPlayingMovementLoop)
                {
                    // Repositions the loop every frame so the 3D sound follows the moving rig.
                    m_movementLoopInstance.set3DAttributes(RuntimeUtils.To3DAttributes(positionTransform));
                }
                if (isPlayingSkidLoop)
                {
                    skidLoopInstance.set3DAttributes(RuntimeUtils.To3DAttributes(positionTransform));
                }
            }
        }
    }

    public string MovementLoopEvent
    {
        get
        {
            return m_movementLoopEvent;
        }
        set
        {
            m_movementLoopEvent = value;
        }
    }
    /// <summary>
    /// Calls made while the loop is already playing return at once. The new instance starts at the
    /// rig's current position, and Update moves it from then on.
    /// </summary>
    public void Drive()
    {
        if ((bool)positionTransform)
        {
            if (!isPlayingMovementLoop)
            {
                isPlayingMovementLoop = true;
                sfx = Create3DSound(m_movementLoopEvent, positionTransform.position);
                sfx.start();
                m_movementLoopInstance = sfx;
            }
        }
    }

    /// <summary>
    /// Stops the loops so their FMOD instances do not keep playing after the component is gone.
    /// </summary>
    private void OnDestroy()
    {
        StopDrive();
        StopSkid();
    }

    public void StopDrive()
    {
        if (isPlayingMovementLoop)
        {
            // ALLOWFADEOUT lets the event's own fade finish, and release frees the instance once
            // it has stopped.
            m_movementLoopInstance.stop(STOP_MODE.ALLOWFADEOUT);
            m_movementLoopInstance.release();
            isPlayingMovementLoop = false;
        }
    }

    public string SkidLoopEvent
    {
        get
        {
            return skidLoopEvent;
        }
        set
        {
            skidLoopEvent = value;
        }
    }
    /// <summary>
    /// Starts the skid loop only once; later calls do nothing until StopSkid clears the flag.
    /// </summary>
    public void Skid()
    {
        if (!positionTransform || isPlayingSkidLoop)
        {
            return;
        }
        isPlayingSkidLoop = true;
        EventInstance eventInstance = Create3DSound(skidLoopEvent, positionTransform.position);
        eventInstance.start();
        skidLoopInstance = eventInstance;
    }
    /// <summary>
    /// Ignored while no skid loop is playing. A newly started loop begins at the event's default
    /// volume.
    /// </summary>
    public void SetSkidVolume(float skidVol)
    {
        if (isPlayingSkidLoop)
        {
            skidLoopInstance.setVolume(skidVol);
        }
    }
    public void StopSkid()
    {
        if (isPlayingSkidLoop)
        {
            skidLoopInstance.stop(STOP_MODE.ALLOWFADEOUT);
            skidLoopInstance.release();
            isPlayingSkidLoop = false;
        }
    }

    public string BrakeLoopEvent
    {
        get
        {
            return brakeLoopEvent;
        }
        set
        {
            brakeLoopEvent = value;
        }
    }
    /// <summary>
    /// The brake loop starts almost silent at volume 0.01, and nothing else in this class changes
    /// that volume.
    /// </summary>
    public void Brake()
    {
        if ((bool)positionTransform && !isPlayingBrakeLoop)
        {
            isPlayingBrakeLoop = true;
            EventInstance eventInstance = Create3DSound(brakeLoopEvent, positionTransform.position);
            eventInstance.start();
            brakeInstance = eventInstance;
            brakeInstance.setVolume(0.01f);
        }
    }

    /// <summary>
    /// Clears isPlayingBrakeLoop so the next Brake call creates a fresh instance.
    /// </summary>
    public void stopBrake()
    {
        brakeInstance.stop(STOP_MODE.ALLOWFADEOUT);
        brakeInstance.release();
        isPlayingBrakeLoop = false;
    }

    /// <summary>
    /// Each one-shot below fires at the rig's current position and keeps no handle, so it cannot be
    /// stopped from here.
    /// </summary>
    public void StartSound()
    {
        if ((bool)positionTransform)
        {
            RuntimeManager.PlayOneShot(startSound, positionTransform.position, 1f, 1f);
        }
    }

    public void Crash()
    {
        if ((bool)positionTransform)
        {
            RuntimeManager.PlayOneShot(crash, positionTransform.position, 1f, 1f);
        }
    }

    public void Explode()
    {
        if ((bool)positionTransform)
        {
            RuntimeManager.PlayOneShot(explode, positionTransform.position, 1f, 1f);
        }
    }

    public void Honk()
    {
        if ((bool)positionTransform)
        {
            RuntimeManager.PlayOneShot(honk, positionTransform.position, 1f, 1f);
        }
    }

    public void Enter()
    {
        if ((bool)positionTransform)
        {
            RuntimeManager.PlayOneShot(enter, positionTransform.position, 1f, 1f);
        }
    }

    public void Exit()
    {
        if ((bool)positionTransform)
        {
            RuntimeManager.PlayOneShot(exit, positionTransform.position, 1f, 1f);
        }
    }

    public void Eject()
    {
        if ((bool)positionTransform)
        {
            RuntimeManager.PlayOneShot(eject, positionTransform.position, 1f, 1f);
        }
    }

    public void Pedal()
    {
        if ((bool)positionTransform)
        {
            RuntimeManager.PlayOneShot(pedal, positionTransform.position, 1f, 1f);
        }
    }

    /// <summary>
    /// When the path is null or empty, it logs an error and returns a default EventInstance that
    /// wraps no event.
    /// </summary>
    public static EventInstance Create3DSound(string fmodEvent, Vector3 position)
    {
        if (string.IsNullOrEmpty(fmodEvent))
        {
            Debug.LogError("Cannot create 3D sound with null string!");
            return default(EventInstance);
        }
        EventInstance result = RuntimeManager.CreateInstance(fmodEvent);
        // Places the instance before it starts, so it is heard at the right spot from the first
        // frame.
        result.set3DAttributes(RuntimeUtils.To3DAttributes(position));
        return result;
    }
}
