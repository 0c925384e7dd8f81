/*
 * Plays FMOD one-shots for a projectile: a fly-by swosh scheduled at start, and impact sounds
 * chosen by ground material ID. PlaySwosh predicts when and where the projectile will pass the
 * local camera from its MoveTransform start force and gravity, then delays the sound by that time.
 */
using UnityEngine;
using FMODUnity;
using System.Collections;

public class BulletHitSfx : MonoBehaviour
{
    [EventRef]
    public string Swosh;
    [EventRef]
    public string Ground;
    [EventRef]
    public string Stone;
    [EventRef]
    public string Wood;
    [EventRef]
    public string Metal;
    [EventRef]
    public string Meat;
    [EventRef]
    public string Water;
    [EventRef]
    public string Asphalt;

    MoveTransform moveTrans;

    // Start is called before the first frame update
    void Start()
    {
        moveTrans = GetComponent<MoveTransform>();

        if (moveTrans && Swosh != "" && Player.localPlayer)
        {
            PlaySwosh();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlaySwosh()
    {
        Vector3 playerPos = Player.localPlayer.m_playerCamera.transform.position;

        // Skips unless the camera lies within 30 degrees of the projectile's forward, is at least
        // 2 units away, and the straight path passes within 10 units of it.
        if (Vector3.Angle(playerPos - transform.position, transform.forward) > 30)
        {
            return;
        }

        float direDist = Vector3.Distance(playerPos, transform.position);

        if (direDist < 2)
        {
            return;
        }

        Vector3 goalPos = transform.position + transform.TransformDirection(moveTrans.startForce).normalized * direDist;

        if (Vector3.Distance(goalPos, playerPos) > 10)
        {
            return;
        }

        // Uses the start force magnitude as the speed: distance 50 at magnitude 100 gives 0.5 s,
        // and gravity 20 then drops the point by 0.5*20*0.25 = 2.5.
        float time = direDist / moveTrans.startForce.magnitude;
        float force = moveTrans.gravity;

        float drop = time * time * force * 0.5f;

        // Times below zero or above 100 seconds schedule no sound.
        if (time == float.NaN || time < 0 || time > 100)
        {
            return;
        }

        StartCoroutine(PlaySwoshAfterDelay(time, goalPos + Vector3.down * drop));
    }

    IEnumerator PlaySwoshAfterDelay(float time, Vector3 playPosition)
    {
        yield return new WaitForSeconds(time);
        RuntimeManager.PlayOneShot(Swosh, playPosition);
    }

    public void PlaySound(int hitMaterialID, Vector3 playPosition)
    {
        // IDs 0 to 6 map to the material events; any other ID plays nothing.
        switch (hitMaterialID)
        {
            default:
                break;
            case 0:
                RuntimeManager.PlayOneShot(Ground, playPosition);
                break;
            case 1:
                RuntimeManager.PlayOneShot(Stone, playPosition);
                break;
            case 2:
                RuntimeManager.PlayOneShot(Wood, playPosition);
                break;
            case 3:
                RuntimeManager.PlayOneShot(Metal, playPosition);
                break;
            case 4:
                RuntimeManager.PlayOneShot(Meat, playPosition);
                break;
            case 5:
                RuntimeManager.PlayOneShot(Water, playPosition);
                break;
            case 6:
                RuntimeManager.PlayOneShot(Asphalt, playPosition);
                break;
        }
    }
}
