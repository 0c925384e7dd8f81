/*
 * Lists the local player's dead teammates as clickable cells in a grid while the menu is enabled,
 * and forwards a click to the blessings menu. Init must supply the player and menu before
 * enabling, because OnEnable populates at once; disabling destroys the cells.
 */
using System.Collections.Generic;
using Landfall.Network;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RessurcetPlayerMenuUI : MonoBehaviour
{
    [SerializeField]
    private Transform m_Grid;
    [SerializeField]
    private GameObject m_cell;
    private BlessingsMenu m_BlessingMenu;
    private NetworkPlayer m_NetworkPlayer;

    public void Init(NetworkPlayer player, BlessingsMenu menu)
    {
        m_BlessingMenu = menu;
        m_NetworkPlayer = player;

    }

    private void OnEnable()
    {
        Populate();
    }

    private void OnDisable()
    {
        Clear();
    }


    private void Populate()
    {
        Clear();
        List<TABGPlayerClient> deadTeamMates = m_NetworkPlayer.GetDeadTeamMates();

        int amount = deadTeamMates.Count;
        for(int i = 0; i < amount; ++i)
        {
            // Instantiate cell
            var cell = Instantiate(m_cell);
            
            // Setup cell
            cell.GetComponentInChildren<TextMeshProUGUI>().text = deadTeamMates[i].PlayerName;
            // A per-iteration copy, so each listener captures its own teammate rather than the
            // loop's shared counter.
            var deadTeamMate = deadTeamMates[i];
            cell.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnTeamMateClicked(deadTeamMate);
            });

            // Add cell to grid
            cell.transform.SetParent(m_Grid, true);
            cell.SetActive(true);
        }
    }

    private void OnTeamMateClicked(TABGPlayerClient player)
    {
        m_BlessingMenu.ClickedTeamMate(player);

    }

    private void Clear()
    {
        // Runs from the last child down; Destroy takes effect at frame end, so old cells still
        // count as children until then.
        for(int it = m_Grid.childCount - 1; it >= 0; --it)
        {
            Destroy(m_Grid.GetChild(it).gameObject);
        }
    }

}
