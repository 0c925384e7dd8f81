/*
 * Turns a loose pickup into a weapon attachment. Awake caches the Pickup and Rigidbody, and
 * Attatch destroys both. It then parents the object at zero local offset with attatchedLocalScale
 * and switches local-only objects and scripts to match active. Finally it asks the root Gun to
 * rescan its attachments.
 */
using UnityEngine;

public class WeaponAttatchment : MonoBehaviour
{
    [SerializeField]
    GameObject[] onlyLocalActive = new GameObject[0];
    [SerializeField]
    MonoBehaviour[] onlyLocalActiveScripts = new MonoBehaviour[0];

    public Vector3 attatchedLocalScale = Vector3.one;

    public TABGWeapon.AttatchSlot m_attatchSlot;

    private Pickup m_pickup;
    private Rigidbody m_rigidbody;

    void Awake()
    {
        m_pickup = GetComponent<Pickup>();
        m_rigidbody = GetComponent<Rigidbody>();
    }

    public void Attatch(Transform parent, bool active = false)
    {
        Destroy(m_pickup);
        Destroy(m_rigidbody);
        Rigidbody playerRB = parent.root.GetComponent<Rigidbody>();
        // The player body's centre of mass is saved before reparenting and set back afterwards, so
        // adding the attachment does not shift it.
        Vector3 com = Vector3.zero;
        if (playerRB)
        {
            com = playerRB.centerOfMass;
        }

        transform.parent = parent;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = attatchedLocalScale;
        for (int i = 0; i < onlyLocalActive.Length; i++)
        {
            onlyLocalActive[i].SetActive(active);
        }
        for (int i = 0; i < onlyLocalActiveScripts.Length; i++)
        {
            onlyLocalActiveScripts[i].enabled = active;
        }
        Gun g = transform.root.GetComponent<Gun>();
        if (g)
        {
            g.LookForAttachments();
        }
        if (playerRB)
        {
            playerRB.centerOfMass = com;
        }
    }
}
