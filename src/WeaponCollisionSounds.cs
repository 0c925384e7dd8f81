/*
 * Plays impact sounds for a weapon. Start adds a CollisionAction to the object of the nearest
 * parent Rigidbody and subscribes to its enter and stay callbacks. Each enter plays a random
 * collision clip with random pitch and a volume scaled by impulse.
 */
using UnityEngine;

public class WeaponCollisionSounds : MonoBehaviour
{
    AudioSource au;

    public AudioClip[] collisionClips;
    public Vector2 enterValues;
    public Vector2 endValues;
    public float pitchMin = 0.9f;
    public float pitchMax = 1.1f;
    float cd = 0.1f;

    public AudioClip[] dragClips;
    public Vector2 enterValuesDrag;
    public Vector2 endValuesDrag;

    void Start ()
    {
        au = GetComponent<AudioSource>();

        CollisionAction ca = GetComponentInParent<Rigidbody>().gameObject.AddComponent<CollisionAction>();
        ca.enterAction += Enter;
        ca.stayAction += Stay;
	}

    void Stay(Collision collsion)
    {
    }

    void Enter(Collision collsion)
    {
        PlayImpact(collsion);
    }

    void Update ()
    {
		
	}

    void PlayImpact(Collision collsion)
    {
        float im = collsion.impulse.magnitude;
        // With enterValues (2, 10) and an impulse of 6, the ratio is 0.5 and volume sits midway
        // between the endValues. Impulses of 2 or less play nothing.
        float impactRatio = Mathf.InverseLerp(enterValues.x, enterValues.y, im);
        if (impactRatio == 0) return;
        float vol = Mathf.Lerp(endValues.x, endValues.y, impactRatio);

        au.pitch = Random.Range(pitchMin, pitchMax);
        au.PlayOneShot(collisionClips[Random.Range(0, collisionClips.Length)], vol);
    }
}
