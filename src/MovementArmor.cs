/*
 * Keeps an optional follow object on the character's torso after each frame's updates, and passes
 * Use calls to a JetPack on the same object when there is one.
 */
using UnityEngine;

public class MovementArmor : MonoBehaviour
{
    JetPack jetPack;

    public GameObject followTorso;
    Transform torso;

    // Use this for initialization
    void Start()
    {
        jetPack = GetComponent<JetPack>();
        torso = transform.root.GetComponentInChildren<Torso>().transform;
        
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the copy sees the torso's latest pose.
    /// </summary>
    private void LateUpdate()
    {
        if (followTorso)
        {
            followTorso.transform.position = torso.transform.position;
            followTorso.transform.rotation = torso.transform.rotation;
        }
    }

    public void Use(Rigidbody rig, Vector3 dir)
    {
        if (jetPack)
        {
            jetPack.Use(rig,dir);
        }
    }


}
