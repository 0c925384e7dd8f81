/*
 * After a 1.3 second warm-up, spawns bullet copies at this transform on a timer and plays the
 * child particle system with each shot.
 */
using UnityEngine;

public class FakeGun : MonoBehaviour
{
    public AnimationCurve shootRandomCurve;
    ParticleSystem part;
    public GameObject bullet;
    private bool go = false;
    public float fireRate = 0.1f;
    int shotsFired = 1;
    float counter = 0f;

    void Start()
    {
        part = GetComponentInChildren<ParticleSystem>();
    }

    void Update()
    {
        counter += Time.deltaTime;
        if (!go)
        {
            if(counter > 1.3f)
                    go = true;
            return;
        }

        if (counter > fireRate)
        {
            // Resetting the counter to a negative value adds a random extra wait drawn from
            // shootRandomCurve. The wait after the first shot grows by another 0.1 seconds, and
            // after the second by 0.05.
            counter = -shootRandomCurve.Evaluate(Random.value);
            
            if (shotsFired < 3)
                counter -= 0.1f/shotsFired;

            Instantiate(bullet, transform.position, transform.rotation);
            part.Play();
            shotsFired++;
        }
    }
}
