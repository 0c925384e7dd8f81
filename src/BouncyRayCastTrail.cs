/*
 * Sweeps a projectile's path between frames to detect hits and bounces. Each LateUpdate, a sphere
 * cast from last frame's position finds a rigidbody target, or any collider once bounces are used
 * up, and passes the first one not under the spawner's root to ProjectileHit, stopping there.
 * Otherwise a ray cast reflects the MoveTransform velocity off colliders without rigidbodies,
 * moves the projectile to the contact point and plays the effect and sound.
 */
using UnityEngine;

public class BouncyRayCastTrail : MonoBehaviour
{
    ProjectileHit hit;
    public LayerMask mask;
    Vector3 lastPosition;
    
    SpawnerHolder spawnerHolder;

    MoveTransform moveTrans;
    BulletHitSfx sfx;

    public int bounceEffectID = -1;
    public int bouncesAllowed = 10;
    // Start is called before the first frame update
    void Start()
    {
		hit = GetComponent<ProjectileHit>();
		spawnerHolder = GetComponent<SpawnerHolder>();
        lastPosition = this.transform.position;
        moveTrans = GetComponent<MoveTransform>();
        sfx = GetComponent<BulletHitSfx>();
    }

    private void LateUpdate()
    {
        Vector3 dir = transform.position - lastPosition;
        Ray ray = new Ray(lastPosition, dir); 

        RaycastHit[] hits = Physics.SphereCastAll(ray, 0.4f, Vector3.Distance(this.transform.position, lastPosition), mask);

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider)
            {
                // When bounces run out every collider counts as a hit, so the projectile stops at
                // the next surface instead of bouncing.
                if (hits[i].rigidbody || bouncesAllowed <= 0)
                {
                    if (!spawnerHolder ||!spawnerHolder.spawner || spawnerHolder.spawner != (hits[i].transform.root))
                    {
                        hit.Hit(hits[i]);
                        return;
                    }
                }
            }
        }

        hits = Physics.RaycastAll(ray, Vector3.Distance(this.transform.position, lastPosition), mask);

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider)
            {
                if (!hits[i].rigidbody)
                {
                    if (bouncesAllowed > 0)
                    {
                        moveTrans.velocity = Vector3.Reflect(moveTrans.velocity, hits[i].normal);

                        transform.position = hits[i].point;

                        bouncesAllowed--;
                        ParticlePlayer.PlayEffect(bounceEffectID, hits[i].point, hits[i].normal);
                        if (sfx)
                        {
                            sfx.PlaySound(TagToGroundID.GetGroundID(hits[i].collider.transform.tag), hits[i].point);
                        }
                    }
                } 
            }
        }

        // Stored after any snap to a contact point, so the next sweep starts from the bounce
        // position.
        lastPosition = this.transform.position;
    }
}
