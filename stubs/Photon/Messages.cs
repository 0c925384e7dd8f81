// Stand-in for the network client library's messages (ExitGames.Client.Photon): an event from the
// server, the answer to an operation, the peer's status codes and log levels, and the listener
// interface that receives them.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

        public object this[byte key]
        {
            get { return Parameters.TryGetValue(key, out object value) ? value : null; }
            set { Parameters[key] = value; }
        }
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        internal Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public enum StatusCode
    {
        Connect = 1024,
        Disconnect = 1025,
        TimeoutDisconnect = 1040,
        DisconnectByServer = 1041,
        DisconnectByServerUserLimit = 1042
    }

    public enum DebugLevel : byte
    {
        ERROR = 1
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }
}
