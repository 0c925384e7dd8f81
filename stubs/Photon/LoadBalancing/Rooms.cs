// Stand-in for the network client library's rooms (ExitGames.Client.Photon.LoadBalancing): a room
// as listed in the lobby (RoomInfo, read from the properties the server sends), the joined room,
// the options a new room is created with, and the lobby with its statistics.
using System.Collections;
using System.Text;

namespace ExitGames.Client.Photon.LoadBalancing
{
    /// <summary>The byte keys of a room's own properties, beside the string keys of its custom ones.</summary>
    internal static class RoomPropertyKey
    {
        public const byte MaxPlayers = 255;
        public const byte IsVisible = 254;
        public const byte IsOpen = 253;
        public const byte PlayerCount = 252;
        public const byte Removed = 251;
    }

    public class RoomInfo
    {
        public bool removedFromList;

        public RoomInfo(string roomName, Hashtable roomProperties)
        {
            Name = roomName;
            CustomProperties = new Hashtable();
            foreach (DictionaryEntry entry in roomProperties)
            {
                if (entry.Key is string) CustomProperties[entry.Key] = entry.Value;
                else if (entry.Key is byte key) SetOwnProperty(key, entry.Value);
            }
        }

        public string Name { get; }

        public Hashtable CustomProperties { get; }

        public bool IsOpen { get; private set; } = true;

        public bool IsVisible { get; private set; } = true;

        public byte MaxPlayers { get; private set; }

        public int PlayerCount { get; private set; }

        private void SetOwnProperty(byte key, object value)
        {
            switch (key)
            {
                case RoomPropertyKey.MaxPlayers: MaxPlayers = (byte)value; break;
                case RoomPropertyKey.IsVisible: IsVisible = (bool)value; break;
                case RoomPropertyKey.IsOpen: IsOpen = (bool)value; break;
                case RoomPropertyKey.PlayerCount: PlayerCount = (byte)value; break;
                case RoomPropertyKey.Removed: removedFromList = (bool)value; break;
            }
        }

        public string ToStringFull()
        {
            var text = new StringBuilder();
            text.Append($"Room: '{Name}' {(IsVisible ? "visible" : "hidden")},{(IsOpen ? "open" : "closed")} {MaxPlayers} max, {PlayerCount} players. Custom:");
            foreach (DictionaryEntry entry in CustomProperties)
            {
                text.Append($" {entry.Key}={entry.Value}");
            }
            return text.ToString();
        }
    }

    /// <summary>
    /// The joined room adds nothing to RoomInfo in this stub: it has no player list and no way to
    /// change properties, both of which the library's Room has.
    /// </summary>
    public class Room : RoomInfo
    {
        internal Room(string roomName, Hashtable roomProperties) : base(roomName, roomProperties)
        {
        }
    }

    /// <summary>
    /// Only these three options exist in this stub; the library's RoomOptions also sets visibility,
    /// openness and more.
    /// </summary>
    public class RoomOptions
    {
        public byte MaxPlayers;
        public Hashtable CustomRoomProperties;
        public string[] CustomRoomPropertiesForLobby;
    }

    public class TypedLobby
    {
        public static readonly TypedLobby Default = new TypedLobby();

        public string Name = string.Empty;
    }

    public class TypedLobbyInfo : TypedLobby
    {
        public int PlayerCount;
        public int RoomCount;
    }
}
