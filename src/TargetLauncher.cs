/*
 * Runs one launch sequence at a time. StartShooting starts a coroutine and an animation, and the
 * coroutine plays each child particle system half a second apart, then fires three dummies 0.7
 * seconds apart. Each SpawnDummy shakes the screen and launches a copy of the dummy prefab from
 * the shoot position.
 */
using FMODUnity;
using System.Collections;
using UnityEngine;

public class TargetLauncher : MonoBehaviour
{
    private bool isShooting;

    private ParticleSystem[] parts;

    public GameObject dummy;

    private ShootPosition shootPos;

    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        parts = GetComponentsInChildren<ParticleSystem>();
        shootPos = GetComponentInChildren<ShootPosition>();
        anim = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartShooting()
    {
        // isShooting is set inside the coroutine and cleared at its end, so calls made while a
        // sequence is running are ignored.
        if (isShooting)
            return;

        StartCoroutine(ShootSequence());

        anim.Play("CannonBoop1");
    }

    IEnumerator ShootSequence()
    {
        isShooting = true;

        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].Play();

            yield return new WaitForSeconds(0.5f);
        }

        // With three particle systems, the sequence lasts 1.5 seconds plus 2.1 seconds, 3.6
        // seconds in total.
        yield return new WaitForSeconds(0.7f);
        SpawnDummy();
        yield return new WaitForSeconds(0.7f);
        SpawnDummy();

        yield return new WaitForSeconds(0.7f);
        SpawnDummy();

        isShooting = false;
    }

    void SpawnDummy()
    {
        GetComponent<AddScreenShake>().DoShake();

        var dummyGO = Instantiate(dummy, shootPos.transform.position, shootPos.transform.rotation);

        var rb = dummyGO.GetComponentsInChildren<Rigidbody>();

        for (int i = 0; i < rb.Length; i++)
            rb[i].AddForce(shootPos.transform.forward * 25.0f + Vector3.up * 5.0f + Random.insideUnitSphere * 3.0f, ForceMode.VelocityChange);
    }
}
