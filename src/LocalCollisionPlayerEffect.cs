/*
 * When the local player's body hits this object, runs the sibling PlayerEffect on them and a
 * particle effect at the first contact point, at most once per cd seconds of Time.time.
 */
using UnityEngine;

public class LocalCollisionPlayerEffect : MonoBehaviour
{
    float cd = 1f;
    float lastTime = 0.0f;

    private void OnCollisionEnter(Collision collision)
    {
        Player player = collision.transform.root.GetComponent<Player>();
        if (player && player == Player.localPlayer && Time.time > lastTime + cd)
        {
            GetComponent<PlayerEffect>().DoEffect(player.transform, 1f);
            ParticlePlayer.PlayEffect(21, collision.contacts[0].point, collision.contacts[0].normal);

            lastTime = Time.time;
        }
    }
}
