/*
 * Represents an openable loot drop. Init fires the event for the drop's rarity, and InitIndex
 * stores its network index and the server handler. ClickToOpen sends an open request through that
 * handler, and RecieveAndDoOpen fires openEvent when the open is carried out. GetSpawnPos returns
 * a spawn point's position for a rarity.
 */
using UnityEngine;
using UnityEngine.Events;

public class WorldDrop : MonoBehaviour
{
    public int NetworkIndex { get; private set; }

    public Transform spawnPos;

    /// <summary>
    /// The field is static, so the first handler given is shared by all drops and later ones are
    /// ignored.
    /// </summary>
    static Landfall.Network.PhotonServerHandler m_ServerHandler;

    public GameObject rareSpawns;
    public GameObject epicSpawns;
    public GameObject legendarySpawns;

    public UnityEvent rareEvent;
    public UnityEvent epicEvent;
    public UnityEvent legendaryEvent;
    public UnityEvent openEvent;

    public void Init(Curse.Rarity rarity)
    {
        switch (rarity)
        {
            case Curse.Rarity.Common:
                break;
            case Curse.Rarity.Rare:
                rareEvent.Invoke();
                break;
            case Curse.Rarity.Epic:
                epicEvent.Invoke();
                break;
            case Curse.Rarity.Legendary:
                legendaryEvent.Invoke();
                break;
            default:
                break;
        }
    }

    public void InitIndex(int networkIndex, Landfall.Network.PhotonServerHandler serverHandler)
    {
        NetworkIndex = networkIndex;
        if (m_ServerHandler == null)
        {
            m_ServerHandler = serverHandler;
        }
    }

    public void ClickToOpen()
    {
        m_ServerHandler.RequestClickInteract(this);
    }

    public void RecieveAndDoOpen()
    {
        openEvent.Invoke();
    }

    internal Vector3 GetSpawnPos(int rarity = 0, int spawnID = 0)
    {
        // A rarity of 0 or any value other than 1 or 2 uses rareSpawns; spawnID is a child index
        // and must be in range.
        GameObject go = rareSpawns;
        if (rarity == 1)
        {
            go = epicSpawns;
        }
        else if (rarity == 2)
        {
            go = legendarySpawns;
        }
        return go.transform.GetChild(spawnID).transform.position;
    }
}
