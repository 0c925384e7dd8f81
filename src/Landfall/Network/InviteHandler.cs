/*
 * Lists the user's friends as clickable cells under a grid each time this object is enabled, and
 * sends an invite for the friend whose cell is clicked. On enable it asks the scene's
 * PhotonServerConnector for friends, passing OnFriendsRecieved as the callback. That callback
 * rebuilds the grid, and each cell's button passes its Steam ID through InviteFriend back to the
 * same connector.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using TMPro;
using System.Collections.Generic;

namespace Landfall.Network
{
    public class InviteHandler : MonoBehaviour
    {
        [SerializeField] private Transform m_Grid;
        [SerializeField] private GameObject m_CellPrefab;

        private void OnEnable()
        {
            FindObjectOfType<PhotonServerConnector>().SearchForFriends(OnFriendsRecieved);
        }

        private void OnFriendsRecieved(List<CSteamID> friendNames)
        {
            // Old cells are cleared first, so enabling the object again does not stack duplicate
            // rows.
            ClearGrid();

            int friendCount = friendNames.Count;
            GameObject friendCell;

            for (int i = 0; i < friendCount; i++)
            {
                Debug.Log(i + " : " + friendNames[i]);

                friendCell = Instantiate(m_CellPrefab);

                // Declared inside the loop, so each button's lambda captures its own ID and not
                // one variable shared by every cell.
                CSteamID id = friendNames[i];

                string name = SteamFriends.GetFriendPersonaName(id);
                // The persona name is looked up per friend and shown upper-cased.
                friendCell.GetComponentInChildren<TextMeshProUGUI>(true).text = name.ToUpper();
                friendCell.GetComponentInChildren<Button>(true).onClick.AddListener(() => InviteFriend(id));

                friendCell.transform.SetParent(m_Grid, false);
                friendCell.SetActive(true);
            }
        }

        private void ClearGrid()
        {
            int childCount = m_Grid.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Destroy(m_Grid.GetChild(i).gameObject);
            }
        }

        private void InviteFriend(CSteamID friendID)
        {
            FindObjectOfType<PhotonServerConnector>().InviteFriendToGame(friendID);
        }
    }
}
