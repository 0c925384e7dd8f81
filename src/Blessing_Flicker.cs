/*
 * Teleports the player by flickerDistance along the movement input when the move ability is used
 * and the cooldown allows it; with no input the offset is zero. In a network match the offset is
 * only sent through the sync watcher, whose vector action every copy, the local one included,
 * binds to DoEffects. Offline, DoEffects runs directly.
 */
using Landfall.Network;
using UnityEngine;

public class Blessing_Flicker : MonoBehaviour
{
    ProjectileSyncWatcher sync;
    public float flickerDistance;

    public UnityEngine.Events.UnityEvent unityEvent;

    InputHandler input;

    Curse curse;
    BlessingCooldownHandler cdhandler;
    Player player;

    void Start()
    {
        sync = GetComponent<ProjectileSyncWatcher>();

        sync.DoStuffWithVector3Action += DoEffects;
        player = GetComponentInParent<Player>();
        input = transform.root.GetComponent<InputHandler>();
        curse = GetComponent<Curse>();
        cdhandler = transform.root.GetComponentInChildren<BlessingCooldownHandler>();
        cdhandler.AddBlessing(curse);
    }

    void Update()
    {
        if (player != Player.localPlayer)
        {
            return;
        }
        if (input.tappedMoveAbility)
        {
            TryDoDash();
        }
    }

    public void TryDoDash()
    {
        if (cdhandler.TryDoBlessing(curse, "Dash", 0.05f))
        {
            Go();
        }
    }

    public void Go()
    {
        Vector3 randomPos = input.inputMovementDirection * flickerDistance;

        if (PhotonServerConnector.IsNetworkMatch)
        {
            sync.CallDoStuffWithVector3(randomPos, false, true, false);
            return;
        }
        DoEffects(randomPos);
    }

    public void DoEffects(Vector3 randomPos)
    {
        unityEvent.Invoke();
        transform.root.GetComponent<Player>().MovePlayer(randomPos, true);
    }
}
