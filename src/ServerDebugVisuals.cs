/*
 * Exposes read-only accessors for prefabs assigned in the inspector, used for player, loot and
 * vehicle debug visuals. The class itself creates no instances.
 */
using UnityEngine;

public class ServerDebugVisuals : MonoBehaviour
{
    [SerializeField]
    private GameObject m_playerVisualPrefab;
    [SerializeField]
    private GameObject m_lootVisualPrefab;
    [SerializeField]
    private GameObject m_vehicleVisualPrefab;

    public GameObject PlayerVisualsPrefab
    {
        get { return m_playerVisualPrefab; }
    }
    public GameObject LootVisualsPrefab
    {
        get { return m_lootVisualPrefab; }
    }
    public GameObject VehicleVisualPrefab
    {
        get { return m_vehicleVisualPrefab; }
    }
}
