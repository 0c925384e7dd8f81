/*
 * Records which player owns an object: a byte ID, a root transform and the player client.
 * InternalNetworkOwner holds the data, and NetworkOwner is the component that exposes it.
 * Ownership is compared with the local player's index only when the owner is constructed, so
 * IsMine keeps that answer until Init builds a new owner.
 */
using UnityEngine;
using Landfall.Network;

public class InternalNetworkOwner
{
    public TABGPlayerClient OwnerPlayer { get; private set; }
    public byte OwnerID { get; private set; }
    public Transform OwnerRoot { get; private set; }

    private bool isMine = default;
    public InternalNetworkOwner()
    {
        // 255 marks no owner. isMine stays false.
        OwnerID = 255;
    }

    public InternalNetworkOwner(InternalNetworkOwner owner)
    {
        OwnerID = owner.OwnerID;
        OwnerRoot = owner.OwnerRoot;
        OwnerPlayer = owner.OwnerPlayer;

        // Recomputed against the local player instead of copied. PhotonServerHandler.instance and
        // its LocalPlayer must exist here.
        isMine = OwnerID == PhotonServerHandler.instance.LocalPlayer.PlayerIndex;
    }

    public InternalNetworkOwner(byte owner, Transform ownerRoot = null)
    {
        OwnerID = owner;
        OwnerRoot = ownerRoot;
        if (ownerRoot != null)
        {
            // A non-null root must carry a NetworkPlayer, or this throws.
            OwnerPlayer = ownerRoot.GetComponent<NetworkPlayer>().m_Player;
        }

        isMine = OwnerID == PhotonServerHandler.instance.LocalPlayer.PlayerIndex;
    }

    public bool IsMine()
    {
        return isMine;
    }
}

/// <summary>
/// Object able to hold info regarding player information such as the controller or view.
/// </summary>
public class NetworkOwner : MonoBehaviour
{
    public InternalNetworkOwner InternalOwner { get; private set; }

    private void Awake()
    {
        // Initialize with default state
        InternalOwner = new InternalNetworkOwner();
    }
    public void Init(NetworkOwner owner)
    {
        // Makes a fresh copy, so later changes to the source owner don't reach this one.
        InternalOwner = new InternalNetworkOwner(owner.InternalOwner);
    }

    public void Init(byte owner, Transform ownerRoot = null)
    {
        InternalOwner = new InternalNetworkOwner(owner, ownerRoot);
    }

    public bool IsMine()
    {
        return InternalOwner.IsMine();
    }

    public Transform OwnerRoot()
    {
        return InternalOwner.OwnerRoot;
    }

    public TABGPlayerClient OwnerPlayer()
    {
        return InternalOwner.OwnerPlayer;
    }

    public byte OwnerID()
    {
        return InternalOwner.OwnerID;
    }
}
