/*
 * Ties a curse's effect to the local player's catchphrase. Start registers the curse with the
 * root's cooldown handler. Each catchphrase then asks that handler for the "Word" blessing. On
 * success it fires the inspector event and, in network matches, passes syncID to the sync watcher.
 */
using UnityEngine;
using UnityEngine.Events;
using Landfall.Network;

public class Blessing_Trigger_CatchPhrase : MonoBehaviour
{
    public UnityEvent eventToCall;
	public int syncID;

	private BlessingCooldownHandler cdhandler;
	private Curse curse;
	private Player player;
	private ProjectileSyncWatcher syncWatcher;

    // Start is called before the first frame update
    void Start()
    {
		player = GetComponentInParent<Player>();
		curse = GetComponent<Curse>();
		syncWatcher = GetComponent<ProjectileSyncWatcher>();
		cdhandler = transform.root.GetComponentInChildren<BlessingCooldownHandler>();
		cdhandler.AddBlessing(curse);

		// Every copy registers with the cooldown handler, but only the local player's copy
		// subscribes to the catchphrase.
		if( !player || player != Player.localPlayer )
		{
			return;
		}

		transform.root.GetComponentInChildren<PlayCatchphrase>().CatchPhraseAction += TryDoBlessing;
	}

	private void OnDestroy()
	{
		transform.root.GetComponentInChildren<PlayCatchphrase>().CatchPhraseAction -= TryDoBlessing;
	}

    public void TryDoBlessing()
    {
		if( !curse )
		{
			return;
		}

		if( cdhandler.TryDoBlessing(curse, "Word") )
		{
			DoBlessing();

			if( syncWatcher && PhotonServerConnector.IsNetworkMatch )
			{
				syncWatcher.CallDoStuffWithInt(syncID);
			}
		}
	}

	public void DoBlessing()
	{
        eventToCall.Invoke();
	}
}
