/*
 * Lava that first sets itself 100 units below the lowest ground found nearby and then rises at
 * velocity units per second. It hurts the local player once their torso sinks under it. A
 * coroutine samples the ground and sets hasPosition, and Update does nothing until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Landfall.Network;

public class Lava : MonoBehaviour
{
    public float velocity;
    private float counter = 0f;

    private bool hasPosition = false;

    public LayerMask mask;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(FindLowestPosition());
    }

    IEnumerator FindLowestPosition(){
    int raycastsThisFrame = 0;
    float lowestPoint = Mathf.Infinity;

        // Both loops run from 15 down to -16, a 32 by 32 grid of 1024 downward rays spaced 4
        // apart. They cover offsets -64 to 60, start 2000 above and reach 5000.
        for (int collumns = 15; collumns > -17; collumns--){
            for (int rows = 15; rows > -17; rows--){
                raycastsThisFrame++;

                RaycastHit hit;
                Physics.Raycast(new Ray(transform.position + Vector3.up * 2000f + Vector3.right * collumns * 4f +
                Vector3.forward * rows * 4f, Vector3.down), out hit, 5000f, mask);

                if (hit.transform){
                    if (hit.point.y < lowestPoint){
                        lowestPoint = hit.point.y;
                    }

                    Debug.DrawLine(transform.position + Vector3.up * 2000f + Vector3.right * collumns * 4f + Vector3.forward * rows * 4f, 
                    hit.point, Color.red, 5f);
                }

                // Whilst the IEnumerator is helpful and useful and so on, please be careful as it has the
                // possibility of locking the main thread if it loops for enough times.
                // In LLoBE's case, there are a LOT of raycasts and so we need to break earlier than usual.
                if (raycastsThisFrame > 500)
                {
                    raycastsThisFrame = 0;
                    // The coroutine waits a frame after every 501 rays, so the grid spreads over
                    // three frames.
                    yield return null;
                }
            }
        }

        // With no hit at all the ground falls back to y 90, putting the lava at -10.
        if (lowestPoint == Mathf.Infinity){
            lowestPoint = 90f;
        }
        transform.position = new Vector3(transform.position.x, lowestPoint - 100f, transform.position.z );

        hasPosition = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!hasPosition)
            return;

        // Counting starts only after placement, giving 0.3 seconds before the lava can hurt.
        counter += Time.deltaTime;

        transform.position += Vector3.up * velocity * Time.deltaTime;

        if (!Player.localPlayer)
            return;

        if (Player.localPlayer.m_torso.transform.position.y < transform.position.y && counter > 0.3f){
            // kill
            PlayerDeath death = Player.localPlayer.GetComponent<PlayerDeath>();
            if (!death.isDown && !death.dead){
                // Damage the player deals itself, a small upward vector, applied only while the player
                // is neither down nor dead.
                death.TakeDamage(Vector3.up * 10f, Vector3.zero, false, null, shouldDamageTimer: false, dealSelfDamage: true, null, null, giveDMGFeedback: true, lethal: true, dontReturnToSender: false);
            }

            System.Collections.Generic.List<Rigidbody> rigs = Player.localPlayer.GetComponent<RigidbodyHolder>().AllRigs;
            for (int i = 0; i < rigs.Count; i++){
                // Each frame under the surface, every rigidbody of the player gains an upward
                // velocity of 5.
                rigs[i].AddForce(Vector3.up * 5f, ForceMode.VelocityChange);
            }
        }
    }
}
