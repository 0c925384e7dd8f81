/*
 * Each frame turns this object a 2 × deltaTime share of the way toward the parent Player's camera
 * rotation.
 */
using UnityEngine;

public class LerpFollowParentPlayerLook : MonoBehaviour
{
    private Player player;
    private void Start(){
        player = GetComponentInParent<Player>();
    }
    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.Lerp(transform.rotation, player.m_playerCamera.transform.rotation, Time.deltaTime * 2f);
    }
}
