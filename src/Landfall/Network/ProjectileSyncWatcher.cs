/*
 * Ties an object to a numeric watcher index registered with the shared PhotonServerHandler, so
 * actions on it can be requested over the network. Each Call method packs a type tag and its
 * arguments into a fixed-size byte array with BinaryWriter. RequestAction then forwards that array
 * to ClientRequestProjectileSyncEvent, but only when this instance has control or anyoneCanCall is
 * set. The matching DoStuff methods take already unpacked values and invoke the assigned Action
 * delegates. Registration happens once, from a preset index at Start, from InitWithBlessing when a
 * Curse is present, or from an explicit Init call.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace Landfall.Network
{
public class ProjectileSyncWatcher : MonoBehaviour
{
    /// <summary>
    /// A nonzero value makes the watcher register itself at Start with this index and with control.
    /// Zero leaves registration to Init or InitWithBlessing.
    /// </summary>
    [SerializeField]
    private int m_PresetWatcherIndex;
    /// <summary>
    /// Invoked only by DoStuff when networkForce is true.
    /// </summary>
    [SerializeField]
    private UnityEvent ActionEvent;
    public bool m_HasControl;
    public int PresetWatcherIndex
    {
        get
        {
            return m_PresetWatcherIndex;
        }
    }
    public int WatcherIndex { get; private set; }

    /// <summary>
    /// Static, so every watcher shares one handler reference, filled lazily from
    /// PhotonServerHandler.instance.
    /// </summary>
    private static PhotonServerHandler m_ServerHandler;
    /// <summary>
    /// Set by PresetInit and Init so that a later Init returns early; LocalInit leaves it unset.
    /// </summary>
    private bool m_Inited;
    /// <summary>
    /// Lets RequestAction send even without control. DoStuff and OnDestroy ignore it.
    /// </summary>
    public bool anyoneCanCall;
    public Action DoStuffAction;
    public Action<bool> DoStuffWithBoolAction;
    public Action<int> DoStuffWithIntAction;
    public Action<byte> DoStuffWithByteAction;
    public Action<byte, bool> DoStuffWithByteBoolAction;
    public Action<float> DoStuffWithFloatAction;
    public Action<Vector3> DoStuffWithVector3Action;
    public Action<Vector3, Vector3> DoStuffWithTwoVector3Action;
    public Action<Rigidbody, Vector3> DoStuffWithRigAndVector3Action;
    
    private void Start()
    {
        InitReferences();

        // Only objects carrying a Curse register themselves from Start through InitWithBlessing.
        if (GetComponent<Curse>())
        {
            InitWithBlessing();
        }
    }

    public void InitWithBlessing()
    {
        // The player index is offset by bands of 10000 chosen by publicInt plus one. For example,
        // player 3 with publicInt 0 gives 10003, and with publicInt 2 gives 30003. While player
        // indices stay below 10000, each publicInt value keeps its own band.
        var index = GetComponentInParent<NetworkPlayer>().Index + (GetComponent<PublicInt>().publicInt +1) * 10000;
        var control = transform.root.GetComponent<HasControl>();
        this.Init(index, control.hasControl);
    }

    void InitReferences()
    {
        // When the handler does not exist yet, preset registration is skipped, and Start does not
        // try again.
        if (m_ServerHandler == null)
        {
            m_ServerHandler = PhotonServerHandler.instance;
        }

        if (m_ServerHandler == null)
        {
            return;
        }

        if (m_PresetWatcherIndex != 0)
        {
            PresetInit();
        }
    }

    private void PresetInit()
    {
        this.WatcherIndex = m_PresetWatcherIndex;
        m_HasControl = true;
        m_ServerHandler.AddSyncWatcher(this);
        m_Inited = true;
    }

    /// <summary>
    /// Sets index and control without registering with the handler or setting m_Inited, so a later
    /// Init still registers.
    /// </summary>
    public void LocalInit(int index)
    {
        this.WatcherIndex = index;
        m_HasControl = true;
    }

    public void Init(int index, bool control)
    {
        if (m_Inited)
        {
            Debug.Log("SYncWatcher already inited!");
            return;
        }
        this.WatcherIndex = index;
        m_HasControl = control;
        // Re-reads the handler instance instead of trusting the cached static value.
        m_ServerHandler = PhotonServerHandler.instance;
        m_ServerHandler.AddSyncWatcher(this);
        m_Inited = true;
    }

    /// <summary>
    /// Exercises each sender once. Both rigidbody calls pass null, so they return without sending.
    /// </summary>
    void TestFunctions()
    {
        CallDoActionEvent();
        CallDoStuffWithBool(true);
        CallDoStuffWithFloat(5f);
        CallDoStuffWithVector3(new Vector3(1, 4, 123));
        CallDoStuffWithInt(1337);
        CallDoStuffWithRig(null);
        CallDoStuffWithRigAndVector3(null, new Vector3(1, 2, 3));

    }

    /// <summary>
    /// With networkForce, only the local ActionEvent fires and nothing is sent. Otherwise a
    /// controlling instance sends a request with an empty payload. This path does not honour
    /// anyoneCanCall.
    /// </summary>
    public void DoStuff(bool networkForce = false, bool everyone = false, bool includeSelf = true, bool isStatic = false)
    {
        if (networkForce)
        {
            ActionEvent?.Invoke();
            return;
        }
        if (m_HasControl)
        {
            m_ServerHandler.ClientRequestProjectileSyncEvent(WatcherIndex, false, new byte[] { }, everyone,
                includeSelf, isStatic);
        }
    }

    public void WriteLog()
    {
        Debug.LogError($"Stuff was done on projectile: {WatcherIndex} Control: {m_HasControl.ToString()}");
    }

    void OnDestroy()
    {
        if (m_ServerHandler == null)
        {
            return;
        }
        // A controlling instance sends a final request with the second flag set to true and null
        // data.
        if (m_HasControl)
        {
            m_ServerHandler.ClientRequestProjectileSyncEvent(this.WatcherIndex, true, null, true, true, false);
        }

        // Only negative indices are removed from the handler here.
        if (WatcherIndex < 0)
        {
            m_ServerHandler.RemoveSyncWatcher(this.WatcherIndex);
        }
    }

    void RequestAction(byte[] addData, bool everyone, bool includeSelf, bool isStatic)
    {
        if (m_HasControl || anyoneCanCall)
        {
            m_ServerHandler.ClientRequestProjectileSyncEvent(WatcherIndex, false, addData,
                everyone, includeSelf, isStatic);
        }
    }

    public void CallDoActionEvent(bool everyone = false, bool includeSelf = true, bool isStatic = false)
    {
        // The payload is a single zero byte.
        this.RequestAction(new byte[1], everyone, includeSelf, isStatic);
    }

    public void DoActionEvent()
    {
        DoStuffAction?.Invoke();
    }

    public void CallDoStuffWithBool(bool syncedBool)
    {
        // C# prefers this exact one-parameter overload over the optional-parameter one for
        // single-argument calls, so it forwards with the same default flags.
        CallDoStuffWithBool(syncedBool, false, true, false);
    }

    public void CallDoStuffWithBool(bool syncedBool, bool everyone = false, bool includeSelf = true,
        bool isStatic = false)
    {
        var dataType = SyncProjectileDataType.Bool;

        // The layout is two bytes: the type tag, then 1 for true or 0 for false.
        var data = new byte[2] {(byte) dataType, syncedBool ? (byte) 1 : (byte) 0};
        RequestAction(data, everyone, includeSelf, isStatic);
    }

    public void DoStuffWithBool(bool syncedBool)
    {
        Debug.Log("Doing stuff BOOL..." + syncedBool.ToString());
        DoStuffWithBoolAction?.Invoke(syncedBool);
    }

    public void CallDoStuffWithInt(int syncedInt, bool everyone = false, bool includeSelf = true,
        bool isStatic = false)
    {
        Debug.Log("Calling stuffr weith int: " + syncedInt);
        var dataType = SyncProjectileDataType.Int;
        // Five bytes hold the tag plus a 4-byte int, which BinaryWriter writes little-endian. For
        // example, 1337 becomes tag, 0x39, 0x05, 0, 0.
        byte[] data = new byte[5];
        using (var ms = new MemoryStream(data))
        using (var writer = new BinaryWriter(ms))
        {
            writer.Write((byte) dataType);
            writer.Write(syncedInt);
        }

        RequestAction(data, everyone, includeSelf, isStatic);
    }

    public void DoStuffWithInt(int syncedInt)
    {
        Debug.Log($"Doing stuffr with int: {syncedInt} INDEX: {WatcherIndex} OBJECT NAME: {gameObject.name}");
        if (DoStuffWithIntAction == null)
        {
            Debug.Log("Doing stuff action is null!");
        }
        DoStuffWithIntAction?.Invoke(syncedInt);
    }
    
    public void DoStuffWithByte(byte syncedByte)
    {
        DoStuffWithByteAction?.Invoke(syncedByte);
    }
    
    public void DoStuffWithByteBool(byte syncedByte, bool syncedBool)
    {
        DoStuffWithByteBoolAction?.Invoke(syncedByte, syncedBool);
    }

    public void CallDoStuffWithFloat(float syncedFloat, bool everyone = false, bool includeSelf = true,
        bool isStatic = false)
    {
        var dataType = SyncProjectileDataType.Float;
        // Five bytes hold the tag plus a 4-byte float.
        byte[] data = new byte[5];
        using (var ms = new MemoryStream(data))
        using (var writer = new BinaryWriter(ms))
        {
            writer.Write((byte) dataType);
            writer.Write(syncedFloat);
        }

        RequestAction(data, everyone, includeSelf, isStatic);
    }

    public void DoStuffWithFloat(float syncedFloat)
    {
        Debug.Log("Doing stuff FLOAT..." + syncedFloat);
        if (DoStuffWithFloatAction != null)
        {
            DoStuffWithFloatAction.Invoke(syncedFloat);
        }
    }

    public void CallDoStuffWithVector3(Vector3 syncedVector, bool everyone = false, bool includeSelf = true,
            bool isStatic = false)
    {
        var dataType = SyncProjectileDataType.Vector3;
        // Thirteen bytes hold the tag plus three 4-byte floats in x, y, z order.
        byte[] data = new byte[13];
        using (var ms = new MemoryStream(data))
        using (var writer = new BinaryWriter(ms))
        {
            writer.Write((byte) dataType);
            writer.Write(syncedVector.x);
            writer.Write(syncedVector.y);
            writer.Write(syncedVector.z);
        }

        RequestAction(data, everyone, includeSelf, isStatic);
    }

    public void DoStuffWithVector3(Vector3 syncedVector)
    {
        if (DoStuffWithVector3Action != null)
        {
            DoStuffWithVector3Action.Invoke(syncedVector);
        }
    }

    public void CallDoStuffWithTwoVector3(Vector3 syncedVector, Vector3 syncedVector2, bool everyone = false,
        bool includeSelf = true, bool isStatic = false)
    {
        var dataType = SyncProjectileDataType.Vector3Vector3;
        // Twenty-five bytes hold the tag plus six floats: the first vector's x, y, z, then the
        // second vector's.
        byte[] data = new byte[25];
        using (var ms = new MemoryStream(data))
        using (var writer = new BinaryWriter(ms))
        {
            writer.Write((byte) dataType);
            writer.Write(syncedVector.x);
            writer.Write(syncedVector.y);
            writer.Write(syncedVector.z);
            writer.Write(syncedVector2.x);
            writer.Write(syncedVector2.y);
            writer.Write(syncedVector2.z);
        }

        RequestAction(data, everyone, includeSelf, isStatic);
    }

    public void DoStuffWithTwoVector3(Vector3 syncedVector, Vector3 syncedVector2)
    {
        DoStuffWithTwoVector3Action?.Invoke(syncedVector, syncedVector2);
    }

    public void CallDoStuffWithRig(Rigidbody syncedRigidbody, bool everyone = false, bool includeSelf = true,
            bool isStatic = false)
    {
        var dataType = SyncProjectileDataType.RigidBody;
        // A MemoryStream over a fixed array cannot grow, so these three bytes fit only if
        // index.Player and index.Index are each written as one byte.
        byte[] data = new byte[3];
        // A null rigidbody sends nothing.
        if (syncedRigidbody == null)
        {
            return;
        }

        var index = syncedRigidbody.GetComponent<RigidBodyIndex>();

        // A rigidbody without a RigidBodyIndex cannot be identified remotely, so an error is
        // logged and nothing is sent.
        if (index == null)
        {
            Debug.LogError("Tyvärr Bertil, wigidbody har ingen RIgidBodyIndex");
            return;
        }

        using (var ms = new MemoryStream(data))
        using (var writer = new BinaryWriter(ms))
        {
            writer.Write((byte) dataType);
            writer.Write(index.Player);
            writer.Write(index.Index);
        }

        RequestAction(data, everyone, includeSelf, isStatic);
    }

    public void DoStuffWithRig (Rigidbody syncedRigidbody)
    {

    }

    public void CallDoStuffWithRigAndVector3(Rigidbody syncedRigidbody, Vector3 syncedVector2, bool everyone = false,
        bool includeSelf = true,
        bool isStatic = false)
    {
        var dataType = SyncProjectileDataType.RigidBodyVector3;
        // Fifteen bytes hold the tag, the two rigidbody index values and three 4-byte floats,
        // under the same one-byte-each condition as CallDoStuffWithRig.
        byte[] data = new byte[15];
        if (syncedRigidbody == null)
        {
            return;
        }

        var index = syncedRigidbody.GetComponent<RigidBodyIndex>();

        if (index == null)
        {
            Debug.LogError("Tyvärr Bertil, wigidbody har ingen RIgidBodyIndex");
            return;
        }

        using (var ms = new MemoryStream(data))
        using (var writer = new BinaryWriter(ms))
        {
            writer.Write((byte) dataType);
            writer.Write(index.Player);
            writer.Write(index.Index);
            writer.Write(syncedVector2.x);
            writer.Write(syncedVector2.y);
            writer.Write(syncedVector2.z);
        }

        RequestAction(data, everyone, includeSelf, isStatic);
    }

    public void DoStuffWithRigAndVector3(Rigidbody syncedRigidbody, Vector3 syncedVector2)
    {
        if (DoStuffWithRigAndVector3Action != null)
        {
            DoStuffWithRigAndVector3Action.Invoke(syncedRigidbody, syncedVector2);
        }
    }

}
}
