/*
 * Builds and compares the small payloads the game exchanges over the network. PacketSnapShot holds
 * one player-and-vehicle movement state and, when compared with another snapshot, yields flags for
 * the fields that changed enough to resend. Components derived from NetworkPackageTransmitter send
 * raw bytes tagged with their own index through one shared server handler, and receive bytes
 * through an override. The remaining classes carry purchase, force and shot data, and
 * SyncWatcherDataWrapper groups typed values by kind and serializes them into one byte array with
 * per-kind counts.
 */
using System.Collections.Generic;
using System.IO;
using TABGPhoton.Common;
using UnityEngine;

namespace Landfall.Network
{
    /// <summary>
    /// One movement state for a player and the vehicle they drive. The Change methods update single
    /// fields in place, so the same object can be kept as the last sent state and compared against
    /// each new one.
    /// </summary>
    public class PacketSnapShot
    {
        public Vector3 Position { get; private set; }
        public Vector2 Rotation { get; private set; }
        public Vector3 Direction { get; private set; }
        public Vector3 CarPosition { get; private set; }
        public Quaternion CarRotation { get; private set; }
        public Vector3 CarInput { get; private set; }

        public PacketSnapShot(Vector3 pos, Vector2 rot, Vector3 dir, Vector3 carPos, Quaternion carRot, Vector3 carDir)
        {
            this.Position = pos;
            this.Rotation = rot;
            this.Direction = dir;
            this.CarPosition = carPos;
            this.CarRotation = carRot;
            this.CarInput = carDir;
        }
        public void ChangePosition(Vector3 newPos) { Position = newPos; }
        public void ChangeRotation(Vector2 newRot) { Rotation = newRot; }
        public void ChangeDirection(Vector3 newDir) { Direction = newDir; }
        public void ChangeCarPosition(Vector3 newPos) { CarPosition = newPos; }
        public void ChangeCarRotation(Quaternion newRot) { CarRotation = newRot; }
        public void ChangeCarInput(Vector3 newInput) { CarInput = newInput; }
        /// <summary>
        /// Returns a bit set with one flag per field that differs from the other snapshot, and
        /// Nothing when no field crosses its threshold. Positions and player rotation use distance
        /// thresholds so small jitter is not resent. Direction, car rotation and car input are
        /// compared with ==, so almost any change sets their flags.
        /// </summary>
        public PacketContainerFlags CompareSnapShots(PacketSnapShot otherSnapShot)
        {
            PacketContainerFlags exportFlag = PacketContainerFlags.Nothing;
            // Example: a move from (0,0,0) to (0.05,0,0) has distance 0.05, which is not above
            // 0.1, so no flag is set. A rotation from (10,0) to (10.6,0) has distance 0.6, which
            // is above 0.5, so PlayerRotation is set.
            if (Vector3.Distance(this.Position, otherSnapShot.Position) > 0.1f) { exportFlag |= PacketContainerFlags.PlayerPosition; }
            if (Vector2.Distance(this.Rotation, otherSnapShot.Rotation) > 0.5f) { exportFlag |= PacketContainerFlags.PlayerRotation; }
            if (this.Direction != otherSnapShot.Direction) { exportFlag |= PacketContainerFlags.PlayerDirection; }

            if (Vector3.Distance(this.CarPosition, otherSnapShot.CarPosition) > 0.1f) { exportFlag |= PacketContainerFlags.CarPosition; }
            if (this.CarRotation != otherSnapShot.CarRotation) { exportFlag |= PacketContainerFlags.CarRotation; }
            if (this.CarInput != otherSnapShot.CarInput) { exportFlag |= PacketContainerFlags.CarInput; }
            return exportFlag;
        }
    }

    /// <summary>
    /// Base for components that exchange their own byte payloads. Each instance is told its index
    /// through Init, and that index travels with every send so the receiving side can route the
    /// bytes to the matching OnDataRecieved.
    /// </summary>
    public abstract class NetworkPackageTransmitter: MonoBehaviour
    {
        public byte Index { get; private set; }

        /// <summary>
        /// Static, so every transmitter shares one handler. It is fetched by the first Init call
        /// and kept from then on.
        /// </summary>
        private static PhotonServerHandler m_Serverhandler = null;

        /// <summary>
        /// Must run before SendData. Until some transmitter has been initialised, the shared
        /// handler is still null.
        /// </summary>
        public void Init(byte index)
        {
            Index = index;
            if (m_Serverhandler == null)
            {
                m_Serverhandler = PhotonServerHandler.instance;
            }
        }

        protected void SendData(byte[] data = null)
        {
            // A null payload becomes an empty array, so the handler always gets a non-null array
            // and callers can send a bare signal with no data.
            if (data == null) { data = new byte[0]; }
            m_Serverhandler.SendNetworkPlayerTransmitterPackage(Index, data);
        }
        public abstract void OnDataRecieved(byte[] data);
    }

    /// <summary>
    /// A weapon purchase. The GameObject constructor also packs a byte form that GetData returns.
    /// </summary>
    public class BuyGunWrapper
    {
        public float GunCost { get; private set; }
        public int WeaponIdentifier { get; private set; }
        public int AmmoIdentifier { get; private set; }
        public int AmmoQuantity { get; private set; }
        public int NrOfAttachments { get; private set; }
        public int[] Attachments { get; private set; }
        /// <summary>
        /// True only when the attachment count is above zero.
        /// </summary>
        public bool HasAttachments { get { return NrOfAttachments > 0; } }
        private byte[] m_PackedData;
        public BuyGunWrapper(float cost, int weaponID, int ammoID, int ammoQuantity, int[] attachments)
        {
            GunCost = cost;
            WeaponIdentifier = weaponID;
            AmmoIdentifier = ammoID;
            AmmoQuantity = ammoQuantity;
            NrOfAttachments = attachments.Length;
            Attachments = attachments;
        }
        public BuyGunWrapper(float cost, int weaponID, int ammoID, int ammoQuantity, GameObject[] attachments)
        {
            GunCost = cost;
            WeaponIdentifier = weaponID;
            AmmoIdentifier = ammoID;
            AmmoQuantity = ammoQuantity;
            NrOfAttachments = 0;
            Attachments = new int[NrOfAttachments];
            for (int i = 0; i < NrOfAttachments; i++)
            {
                // Each attachment object must carry a Pickup component, whose item index is stored
                // as the attachment's id.
                Attachments[i] = attachments[i].GetComponent<Pickup>().m_itemIndex;
            }
            MakeDataYo();
        }
        /// <summary>
        /// Packed layout: the cost as a 4-byte float, then four 4-byte ints (the weapon id followed
        /// by the fixed values -1, 0 and 0), then one 4-byte int per attachment. This is why the
        /// buffer is 20 bytes plus 4 per attachment, so two attachments give 28 bytes.
        /// </summary>
        private void MakeDataYo()
        {
            var theData = new byte[20 + (NrOfAttachments * 4)];
            // The stream wraps the fixed-size array, so the writes fill theData directly and the
            // stream cannot grow beyond the computed size.
            using (MemoryStream mem = new MemoryStream(theData))
            {
                using (BinaryWriter writer = new BinaryWriter(mem))
                {
                    writer.Write(GunCost);
                    writer.Write(WeaponIdentifier);
                    writer.Write(-1);
                    writer.Write(0);
                    writer.Write(0);
                    if (NrOfAttachments > 0)
                    {
                        for (int i = 0; i < NrOfAttachments; i++)
                        {
                            writer.Write(Attachments[i]);
                        }
                    }
                }
            }
            m_PackedData = theData;
        }
        public byte[] GetData() { return m_PackedData; }
    }
    public class ForceWrapper
    {
        public Vector3 Force;
        public byte RigIndex, ForceMode;
        public ForceWrapper(Vector3 f, byte r, byte m)
        {
            Force = f;
            RigIndex = r;
            ForceMode = m;
        }
    }
    /// <summary>
    /// A shot request. The first constructor leaves HasDirection false and Position and Direction
    /// at their defaults. The second gives an explicit origin and rotation and always marks the
    /// weapon as a gun.
    /// </summary>
    public class ShootWrapper
    {
        public bool HasDirection { get; private set; }
        public bool RightGun { get; private set; }
        public Quaternion Direction { get; private set; }
        public Vector3 Position { get; private set; }
        public WeaponType WeaponType { get; private set; }
        public ProjectileSyncWatcher SyncWatcher { get; private set; }
        public BulletEffectType BulletEffectType;
        public ShootWrapper(bool rightGun, WeaponType type, ProjectileSyncWatcher watcher, BulletEffectType bulletEffectType = BulletEffectType.Nothing)
        {
            HasDirection = false;
            RightGun = rightGun;
            WeaponType = type;
            SyncWatcher = watcher;
            BulletEffectType = bulletEffectType;
        }
        public ShootWrapper(Vector3 pos, Quaternion dir, ProjectileSyncWatcher watcher, BulletEffectType bulletEffectType = BulletEffectType.Nothing)
        {
            WeaponType = WeaponType.Gun;
            Position = pos;
            Direction = dir;
            HasDirection = true;
            SyncWatcher = watcher;
            BulletEffectType = bulletEffectType;
        }
    }
    /// <summary>
    /// Shot direction data. When the effect-only constructor is used, ContainsPositionData is false
    /// and Position, Direction and SyncIndex keep their default values.
    /// </summary>
    public class ShootDirectionWrapper
    {
        public bool ContainsPositionData { get; private set; }
        public Quaternion Direction;
        public Vector3 Position;

        public BulletEffectType BulletEffectType;
        public int SyncIndex { get; private set; }
        public ShootDirectionWrapper(Vector3 pos, Quaternion dir, int syncIndex, BulletEffectType bulletEffectType = BulletEffectType.Nothing)
        {
            Position = pos;
            Direction = dir;
            SyncIndex = syncIndex;
            BulletEffectType = bulletEffectType;
            ContainsPositionData = true;
        }
        public ShootDirectionWrapper(BulletEffectType bulletEffectType)
        {
            BulletEffectType = bulletEffectType;
            ContainsPositionData = false;
        }
    }
    /// <summary>
    /// Collects typed values and serializes them grouped by kind. Entries of one kind keep the
    /// order in which they were added.
    /// </summary>
    public class SyncWatcherDataWrapper
    {

        List<byte> m_CompletePackedData;
        Dictionary<SyncProjectileDataType, List<SyncWatcherDataTypeBase>> m_DataWrappers;
        public SyncWatcherDataWrapper()
        {
            m_CompletePackedData = new List<byte>();
            m_DataWrappers = new Dictionary<SyncProjectileDataType, List<SyncWatcherDataTypeBase>>();
        }
        public void AddDataType(SyncWatcherDataTypeBase dataType)
        {
            var dataTypeNr = dataType.DataType;
            if (m_DataWrappers.ContainsKey(dataTypeNr))
            {
                m_DataWrappers[dataTypeNr].Add(dataType);
            }
            else
            {
                m_DataWrappers.Add(dataTypeNr, new List<SyncWatcherDataTypeBase>() { dataType });
            }

        }

        /// <summary>
        /// The packed form is rebuilt on every call, so the result reflects all entries added so
        /// far.
        /// </summary>
        public byte[] GetPackedData()
        {
            PackData();
            return m_CompletePackedData.ToArray();
        }
        private void PackData()
        {
            // Starting from a new list keeps repeated calls from appending to earlier output.
            m_CompletePackedData = new List<byte>();
            // With no entries the result is an empty array, not even a count byte.
            if (m_DataWrappers.Count == 0)
            {
                return;
            }


            // Layout: the number of distinct kinds, then for each kind present its kind byte, its
            // entry count, and the bytes of each entry. Example: two ints and one float give 2,
            // then the Int kind, 2 and 8 bytes, then the Float kind, 1 and 4 bytes, if Int has the
            // lower enum value.
            m_CompletePackedData.Add((byte)m_DataWrappers.Count);
            // Enum.GetValues returns the values sorted by value, so the kinds are written in a
            // fixed order whatever order they were added in.
            var tps = (SyncProjectileDataType[])System.Enum.GetValues(typeof(SyncProjectileDataType));
            byte currentInstanceCount;
            List<SyncWatcherDataTypeBase> dataWs;
            for (int i = 0; i < tps.Length; i++)
            {
                if (m_DataWrappers.ContainsKey(tps[i]))
                {
                    dataWs = m_DataWrappers[tps[i]];
                    // The count is stored in one byte, so each kind can hold at most 255 entries
                    // in the packed form.
                    currentInstanceCount = (byte)dataWs.Count;
                    m_CompletePackedData.Add((byte)tps[i]);
                    m_CompletePackedData.Add(currentInstanceCount);
                    for (int e = 0; e < currentInstanceCount; e++)
                    {
                        m_CompletePackedData.AddRange(dataWs[e].GetPackedData());
                    }
                }
            }


        }
    }
    /// <summary>
    /// A single typed value for SyncWatcherDataWrapper. DataType is the key it is grouped under,
    /// and GetPackedData supplies the raw bytes written after the kind's count.
    /// </summary>
    public abstract class SyncWatcherDataTypeBase
    {
        public SyncProjectileDataType DataType { get; private set; }
        public SyncWatcherDataTypeBase(SyncProjectileDataType type)
        {
            DataType = type;
        }
        public abstract int NumberOfTypes();
        public abstract byte[] GetPackedData();
    }
    public class SyncWatcherDataInt : SyncWatcherDataTypeBase
    {
        byte[] m_Data;
        public SyncWatcherDataInt(int val) : base(  SyncProjectileDataType.Int)
        {
            // BitConverter gives 4 bytes in the machine's byte order. That order is what ends up
            // in the packed data.
            m_Data = System.BitConverter.GetBytes(val);
        }
        public override byte[] GetPackedData()
        {
            return m_Data;
        }
        public override int NumberOfTypes()
        {
            throw new System.NotImplementedException();
        }
    }
    public class SyncWatcherDataFloat : SyncWatcherDataTypeBase
    {
        byte[] m_Data;
        public SyncWatcherDataFloat(float val) : base( SyncProjectileDataType.Float)
        {
            // A float likewise packs to 4 bytes in the machine's byte order.
            m_Data = System.BitConverter.GetBytes(val);
        }
        public override byte[] GetPackedData()
        {
            return m_Data;
        }
        public override int NumberOfTypes()
        {
            throw new System.NotImplementedException();
        }
    }
}
