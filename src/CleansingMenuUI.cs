/*
 * Fills a grid with one button per curse of the player each time the menu is enabled, and empties
 * the grid when it is disabled. Clicking a button passes that curse to the BlessingsMenu given to
 * Init. Init must run before the first enable because Populate reads m_NetworkPlayer.
 */
using System.Collections.Generic;
using Landfall.Network;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CleansingMenuUI : MonoBehaviour
{
    [SerializeField] private Transform m_Grid = null;
    [SerializeField] GameObject m_cell = null;

    BlessingsMenu m_BlessingMenu;
    NetworkPlayer m_NetworkPlayer;

    public void Init(NetworkPlayer player, BlessingsMenu menu)
    {
        m_BlessingMenu = menu;
        m_NetworkPlayer = player;
    }

    void OnEnable()
    {
        Populate();
    }

    void OnDisable()
    {
        Clear();
    }

    void Populate()
    {
        Clear();

        List<Curse> curses = m_NetworkPlayer.GetcurrentCurses();
        int count = curses.Count;

        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(m_cell);
            var text = go.GetComponentInChildren<TextMeshProUGUI>();
            text.text = curses[i].curseName;
            var button = go.GetComponent<Button>();
            // The curse is copied into a local inside the loop so that each listener captures its
            // own curse.
            Curse curse = curses[i];
            button.onClick.AddListener(() => OnCurseClicked(curse));
            // Passing true keeps the cell's world position while it is moved under the grid.
            go.transform.SetParent(m_Grid, true);
            go.SetActive(true);
        }
    }

    void OnCurseClicked(Curse c)
    {
        m_BlessingMenu.ClickedCleanse(c);
    }

    void Clear()
    {
        // The loop goes from the last child to the first so every child of the grid is visited.
        for (int i = m_Grid.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(m_Grid.GetChild(i).gameObject);
        }
    }
}
