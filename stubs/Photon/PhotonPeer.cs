// Stand-in for the network client library's ExitGames.Client.Photon.PhotonPeer: sends operations to
// the in-process game-server stand-in (LocalGameServer, no sockets) and keeps what the server sends
// back in a queue that Service() hands to the listener, in order.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        private readonly IPhotonPeerListener m_Listener;
        private readonly Queue<Action> m_Incoming = new Queue<Action>();

        internal PhotonPeer(IPhotonPeerListener listener)
        {
            m_Listener = listener;
        }

        internal bool IsConnected { get; private set; }

        public int DisconnectTimeout { get; set; } = 10000;

        public bool TrafficStatsEnabled { get; set; }

        /// <summary>Messages received (responses, events, status changes) while the stats were enabled.</summary>
        public int TrafficStatsIncoming { get; private set; }

        /// <summary>Operations sent while the stats were enabled.</summary>
        public int TrafficStatsOutgoing { get; private set; }

        /// <summary>Connects to the server at the address ("host:port"); false when no server answers there.</summary>
        internal bool Connect(string serverAddress)
        {
            if (IsConnected || !LocalGameServer.Accept(this, serverAddress)) return false;
            IsConnected = true;
            Receive(() => m_Listener.OnStatusChanged(StatusCode.Connect));
            return true;
        }

        public void Disconnect()
        {
            if (!IsConnected) return;
            IsConnected = false;
            LocalGameServer.Drop(this);
            Receive(() => m_Listener.OnStatusChanged(StatusCode.Disconnect));
        }

        /// <summary>The client library's worker thread: this stand-in runs none.</summary>
        public void StopThread()
        {
        }

        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            if (!IsConnected) return false;
            if (TrafficStatsEnabled) TrafficStatsOutgoing++;
            LocalGameServer.Handle(this, customOpCode, customOpParameters ?? new Dictionary<byte, object>());
            return true;
        }

        /// <summary>Hands everything received so far (and what that causes to arrive) to the listener.</summary>
        internal void Service()
        {
            while (m_Incoming.Count > 0)
            {
                m_Incoming.Dequeue()();
            }
        }

        internal void Receive(OperationResponse response) => Receive(() => m_Listener.OnOperationResponse(response));

        internal void Receive(EventData eventData) => Receive(() => m_Listener.OnEvent(eventData));

        private void Receive(Action message)
        {
            if (TrafficStatsEnabled) TrafficStatsIncoming++;
            m_Incoming.Enqueue(message);
        }
    }
}
