/*
 * The panel listing a blessing's stats, shown while the player points at a blessing in the altar
 * menu or looks at a blessing pickup. ShowStats writes one line per stat description of the curse,
 * from a copy of lineTemplate: the description's own text, or else its amount and value, coloured
 * by whether the stat is positive. Lines of the previous blessing are removed first.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class BlessingStatsHover : MonoBehaviour
{
    public TextMeshProUGUI lineTemplate;

    public Color positiveColor = Color.green;

    public Color negativeColor = Color.red;

    private readonly List<GameObject> m_Lines = new List<GameObject>();

    public void ShowStats(Curse blessing)
    {
        for (int i = 0; i < m_Lines.Count; i++)
        {
            Destroy(m_Lines[i]);
        }
        m_Lines.Clear();
        if (blessing.statDescriptions == null)
        {
            return;
        }
        for (int i = 0; i < blessing.statDescriptions.Length; i++)
        {
            CurseStatDescription stat = blessing.statDescriptions[i];
            TextMeshProUGUI line = Instantiate(lineTemplate, lineTemplate.transform.parent);
            line.text = string.IsNullOrEmpty(stat.specificText) ? stat.amount + " " + stat.value : stat.specificText;
            line.color = stat.isPositive ? positiveColor : negativeColor;
            line.gameObject.SetActive(true);
            m_Lines.Add(line.gameObject);
        }
    }
}
