/*
 * While the local player skydives less than 5 units above this object's height, keeps the child
 * particle under them and playing; otherwise stops it.
 */
using UnityEngine;

public class LocalPlayerSkydivingGroundParticle : MonoBehaviour
{
    private ParticleSystem part;
    // Start is called before the first frame update
    void Start()
    {
        part = GetComponentInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Player.localPlayer.skyDiving.enabled && Player.localPlayer.Torso.transform.position.y - transform.position.y < 5f) {
            // Leads the torso by 0.12 seconds of velocity on x and z, keeping its own height; 20
            // units per second sideways puts it 2.4 ahead.
            Vector3 posSmooth = Player.localPlayer.Torso.transform.position + Player.localPlayer.Torso.rig.velocity * 0.12f;
            transform.position = new Vector3(posSmooth.x, transform.position.y, posSmooth.z);
            if (!part.isPlaying) part.Play();
        } else if (part.isPlaying) part.Stop();
    }
}
