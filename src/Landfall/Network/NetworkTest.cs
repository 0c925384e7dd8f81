/*
 * A test MonoBehaviour that acts as a Photon peer listener. Pressing 2 or 3 replaces the client's
 * single interest group and sends a change-groups operation through m_Peer. Once a group has been
 * set, it logs that group every frame. The listener callbacks only log what arrives: they name
 * operation responses and a few known event codes. ChangeGroup calls through m_Peer, so the peer
 * must be assigned before either key is pressed.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Object = UnityEngine.Object;
using OperationCode = TABGPhoton.Common.OperationCode;
using EventCode = TABGPhoton.Common.EventCode;

namespace Landfall.Network
{
    public class NetworkTest : MonoBehaviour, IPhotonPeerListener
    {
        /// <summary>
        /// Parameter key under which ChangeGroup sends the groups being left.
        /// </summary>
        private const byte RemoveGroupsKey = 239;
        /// <summary>
        /// Parameter key under which ChangeGroup sends the groups being joined.
        /// </summary>
        private const byte AddGroupsKey = 238;
        /// <summary>
        /// Operation code passed to OpCustom for the group change.
        /// </summary>
        private const byte ChangeGroupsOperation = 240;

        [SerializeField] private GameObject m_PlayerObject;

        private GameObject m_SpawnedPlayer;

        private PhotonPeer m_Peer;

        /// <summary>
        /// Current interest groups. This is null until the first ChangeGroup and holds exactly one
        /// element after it.
        /// </summary>
        private byte[] m_Groups;

        // Start is called before the first frame update
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                this.ChangeGroup(2);
            }

            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                this.ChangeGroup(3);
            }

            // Before the first group change there is nothing to log, and indexing a null array
            // would throw.
            if (m_Groups == null)
            {
                return;
            }

            Debug.Log("Group: " + m_Groups[0]);
        }

        private void OnJoinedLobby()
        {
        }

        private void OnPhotonRandomJoinFailed()
        {
            Debug.Log("No rooms: ");
        }

        private void OnJoinedRoom()
        {
            Debug.Log("Joined room");
            SpawnPlayer();
        }

        private void ChangeGroup(byte group)
        {
            // Keep the previous group so that leaving and joining go out in one request. For
            // example, moving from 2 to 3 sends remove [2] and add [3]; the very first change
            // sends only add.
            var oldGroup = m_Groups;

            var newGroup = new[] {group};
            this.m_Groups = newGroup;

            Dictionary<byte, object> dict = new Dictionary<byte, object>();

            if (oldGroup != null)
            {
                dict[RemoveGroupsKey] = oldGroup;
            }

            if (newGroup != null)
            {
                dict[AddGroupsKey] = newGroup;
            }

            // The third argument asks Photon to send the operation reliably.
            this.m_Peer.OpCustom(ChangeGroupsOperation, dict, true);
        }

        private void SpawnPlayer()
        {
        }

        public void DebugReturn(DebugLevel level, string message)
        {
            Debug.Log(level.ToString() + " : " + message);
        }

        public void OnOperationResponse(OperationResponse operationResponse)
        {
            // The cast to OperationCode only makes the log readable; no response code gets special
            // handling.
            Debug.Log("Op: " + (OperationCode) operationResponse.OperationCode);
            switch (operationResponse.OperationCode)
            {
                default:
                    return;
            }
        }

        public void OnStatusChanged(StatusCode statusCode)
        {
            Debug.Log("Status: " + statusCode.ToString());
        }

        public void OnEvent(EventData eventData)
        {
            switch ((EventCode) eventData.Code)
            {
                case EventCode.AppStats:
                    Debug.Log("AppStats Event: ");
                    break;

                case EventCode.ErrorInfo:
                    Debug.Log("ErrorInfo Event: ");
                    break;

                case EventCode.GameList:
                    Debug.Log("GameList Event: ");
                    break;

                case EventCode.GameListUpdate:
                    Debug.Log("GameListUpdate Event: ");
                    break;

                case EventCode.Join:
                    Debug.Log("Join Event: ");
                    break;
                // Codes outside the listed cases are logged as their raw number.
                default:
                    Debug.Log("Unhanlded Event: " + eventData.Code);
                    break;
            }
        }
    }
}
