/*
 * A particle burst made of copies of one template object, for places a ParticleSystem cannot
 * draw, such as a banner on the screen. Play spawns amount copies of particle at this object, each
 * flying off in a random direction at speed and shrinking away over lifetime seconds of unscaled
 * time before it is removed.
 */
using System.Collections;
using UnityEngine;

public class GeneralParticleSystem : MonoBehaviour
{
    public GameObject particle;

    public int amount = 10;

    public float speed = 100f;

    public float lifetime = 1f;

    public void Play()
    {
        for (int i = 0; i < amount; i++)
        {
            GameObject copy = Instantiate(particle, transform.position, transform.rotation, transform);
            copy.SetActive(true);
            StartCoroutine(Fly(copy.transform, Random.insideUnitSphere.normalized * speed));
        }
    }

    private IEnumerator Fly(Transform copy, Vector3 velocity)
    {
        Vector3 startScale = copy.localScale;
        for (float t = 0f; t < lifetime; t += Time.unscaledDeltaTime)
        {
            copy.position += velocity * Time.unscaledDeltaTime;
            copy.localScale = startScale * (1f - t / lifetime);
            yield return null;
        }
        Destroy(copy.gameObject);
    }
}
