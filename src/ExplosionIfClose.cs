/*
 * While the local player's torso is within range, calls Explode each time the counter passes 0.2
 * seconds. While out of range, the counter keeps its value.
 */
using UnityEngine;

public class ExplosionIfClose : MonoBehaviour
{
    Transform hip;
    Explosion expl;
    private float counter;
    public float range = 100f;
    void Start()
    {
        hip = Player.localPlayer.m_torso.transform;
        expl = GetComponent<Explosion>();
    }

    void Update()
    {
        if(Vector3.Distance(transform.position, hip.transform.position) < range)
        {
            counter += Time.deltaTime;
            if(counter > 0.2f)
            {
                counter = 0f;
                expl.Explode();
            }
        }
    }
}
