/*
 * Tags a spawn house with a team ID set in the inspector.
 */
using UnityEngine;

public class BrawlSpawnHouseTag : MonoBehaviour
{
    [SerializeField]
    private int m_TeamID;

    public int TeamID
    {
        get { return m_TeamID; }
    }
}
