/*
 * On Awake, sets its own GameObject active or inactive from m_active.
 */
using UnityEngine;

public class SetActiveOnAwake : MonoBehaviour
{
    [SerializeField]
    private bool m_active;

    private void Awake()
    {
        gameObject.SetActive(m_active);
    }
}
