/*
 * Keeps one tab object active at a time, switched by the toggle with the same index, and resets to
 * m_indexOnEnable when disabled; a negative index turns the reset off. Toggles are wired only when
 * both arrays have the same length.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITabsEnabler : MonoBehaviour {
    [SerializeField] private Toggle[] m_toggles;
    [SerializeField] private GameObject[] m_tabObjects;
    [SerializeField] private int m_indexOnEnable = -1;

    private bool m_usingToggles = false;

    private void Awake() {
        if (m_toggles.Length == m_tabObjects.Length) {
            m_usingToggles = true;
        }
        else {
            // With mismatched lengths nothing is wired and no default tab is shown here, though
            // OnDisable still applies m_indexOnEnable to the tab objects.
            return;
        }

        for (int i = 0; i < m_toggles.Length; i++) {
            // A per-iteration copy for the closure; capturing i would give every listener the
            // final loop value.
            int tabIndex = i;

            m_toggles[i].onValueChanged.AddListener(delegate (bool isOn) {
                // Toggles turning off are ignored, because the toggle turning on does the
                // switching.
                if (isOn == false) {
                    return;
                }
                EnableTab(tabIndex);
            });
        }

        if (m_indexOnEnable >= 0) {
            EnableTab(m_indexOnEnable);
        }
    }

    private void OnDisable() {
        if (m_indexOnEnable >= 0) {
            if (m_usingToggles) {
                // Setting isOn fires the toggle's listener when the value changes, and that
                // listener calls EnableTab.
                EnableToggle(m_indexOnEnable);
            }
            else {
                EnableTab(m_indexOnEnable);
            }
        }
    }

    public void EnableToggle(int index) {
        for (int i = 0; i < m_toggles.Length; i++) {
            if (m_toggles[i] == null) { continue; }
            m_toggles[i].isOn = i == index;
        }
    }

    public void EnableTab(int index) {
        for (int i = 0; i < m_tabObjects.Length; i++) {
            if (m_tabObjects[i] == null) { continue; }
            m_tabObjects[i].SetActive(i == index);
        }
    }
}
