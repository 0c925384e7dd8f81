/*
 * Runs an aim-down-sights rhythm mechanic. While the local player aims, LateUpdate advances a beat
 * phase, plays bass and drum hits on each beat and keeps a beat indicator in front of the weapon's
 * sight. A local shot is judged against that phase as a good or bad beat and written to the gun's
 * currentBulletEffectType, and the matching bullet object is added to each projectile; later shots
 * in the same burst reuse the first shot's verdict. Remote copies take the verdict from the
 * network wrapper instead, and only the component whose Blessing_Stacking is marked first acts at
 * all.
 */
using UnityEngine;

public class Blessing_Beat : MonoBehaviour
{
    public AudioSource oneShotBass;
    public AudioSource oneShotDrums;
    public AudioSource oneShotFire;
    public AudioClip[] bass;
    public AudioClip[] drums;
    public AudioClip[] misses;
    public AudioClip[] hitsGood;
    public AudioClip[] hitsPerf;
    public UnityEngine.Events.UnityEvent beatEvent;
    public UnityEngine.Events.UnityEvent hitBeatEvent;
    public UnityEngine.Events.UnityEvent failedBeatEvent;
    public float timeBetween = 0.75f;
    /// <summary>
    /// Beat phase in cycles. It grows by timeBetween per second while aiming and wraps past 1 on
    /// each beat, so 0.75 gives a beat about every 1.33 s.
    /// </summary>
    float counter;
    /// <summary>
    /// Seconds since the last fresh local shot; starting at 1 lets the first shot pass the 0.3 s
    /// spacing check.
    /// </summary>
    float sinceShoot1 = 1f;

    Blessing_AddObjectToBullet addObjectToBullet;
    public GameObject goodBullet;
    public GameObject badBullet;

    public Animator anim1;
    public Animator anim2;

    Player player;
    Holding holding;

    float lastCounter;

    Blessing_Stacking stacking;
    BulletEffectType lastEffect;

    /// <summary>
    /// Burst ID of the shot whose verdict lastEffect holds; -1 means no burst has been recorded
    /// yet.
    /// </summary>
    int currentBurstID = -1;
    int burstID = -1;

    void Start()
    {
        player = GetComponentInParent<Player>();
        stacking = GetComponent<Blessing_Stacking>();
        holding = GetComponentInParent<Holding>();
        addObjectToBullet = GetComponent<Blessing_AddObjectToBullet>();


        // Remote copies only listen for network shots and return here, so the local shoot handler
        // and the gun cleanup in OnDestroy never run for them.
        if (player != Player.localPlayer)
        {
            player.networkShootAction += NetWorkShoot;
            return;
        }
        player.ShootProjectilesAction += ShootProjectiles;
    }

    private void OnDestroy()
    {
        if (!player)
        {
            return;
        }
        if (player != Player.localPlayer)
        {
            player.networkShootAction -= NetWorkShoot;
            return;
        }
        player.ShootProjectilesAction -= ShootProjectiles;

        // Leaves the held gun carrying no beat effect once this component is gone.
        if (holding.heldObject)
        {
            Gun gun = holding.heldObject.GetComponent<Gun>();
            if (gun)
            {
                gun.currentBulletEffectType = BulletEffectType.Nothing;
            }
        }
    }

    public void NetWorkShoot(ProjectileHit[] hits, Landfall.Network.ShootDirectionWrapper wrapper, int bId = -1)
    {
        if (!player.input.IsADS)
        {
            return;
        }

        if (!stacking.isFirstObject)
        {
            return;
        }


        // A new burst ID, or -1 for an untagged shot, takes its verdict from the wrapper and falls
        // back to BadBeat when no wrapper was sent; later shots of the same burst reuse
        // lastEffect.
        BulletEffectType effect = BulletEffectType.Nothing;
        if (currentBurstID != bId || bId == -1)
        {
            if (wrapper != null)
            {
                effect = wrapper.BulletEffectType;
            }
            else
            {
                effect = BulletEffectType.BadBeat;
            }

            currentBurstID = bId;
            lastEffect = effect;
        }
        else
        {
            effect = lastEffect;
        }

        if (effect == BulletEffectType.GoodBeat)
        {
            addObjectToBullet.objectToAdd = goodBullet;

            for (int i = 0; i < hits.Length; i++)
            {
                // Only the good-beat path passes the stack count to Shoot; the bad-beat path uses
                // Shoot's default.
                addObjectToBullet.Shoot(hits[i], null, stacking.stack);
            }
        }
        if (effect == BulletEffectType.BadBeat)
        {
            addObjectToBullet.objectToAdd = badBullet;

            for (int i = 0; i < hits.Length; i++)
            {
                addObjectToBullet.Shoot(hits[i], null);
            }
        }
    }

    void ShootProjectiles(ProjectileHit[] hits, Gun gun, int bId = -1)
    {
        if (!stacking.isFirstObject)
        {
            return;
        }

        if (!player.input.IsADS)
        {
            gun.currentBulletEffectType = BulletEffectType.Nothing;
            return;
        }

        // Snapshot taken before sinceShoot1 is reset below. A repeat shot of the same burst in the
        // same frame sees 0 here and plays no sound.
        float canPlaySound = sinceShoot1;

        // Later shots of a known burst reapply the stored verdict and return early. They leave
        // sinceShoot1 untouched, so a burst does not restart the spacing timer.
        if (bId != -1)
        {
            if (currentBurstID == bId)
            {
                if (lastEffect == BulletEffectType.GoodBeat)
                {
                    FixBullets(hits, BulletEffectType.GoodBeat);

                    if (canPlaySound > 0)
                    {
                        oneShotFire.PlayOneShot(hitsGood[Random.Range(0, hitsGood.Length)], OptionsHolder.GetSFXVolume());
                    }
                }
                else if (lastEffect == BulletEffectType.BadBeat)
                {
                    FixBullets(hits, BulletEffectType.BadBeat);

                    if (canPlaySound > 0)
                    {
                        oneShotFire.PlayOneShot(misses[Random.Range(0, misses.Length)], OptionsHolder.GetSFXVolume());
                    }
                }

                return;
            }
            else
            {
                currentBurstID = bId;
            }
        }


        // The good window is a phase within 0.1 before or 0.3 after a beat, plus at least 0.3 s
        // since the last shot. With timeBetween 0.75 that is about 0.13 s before to 0.4 s after
        // each beat. Example: phase 0.95 with 0.5 s since the last shot gives GoodBeat, while
        // phase 0.5 gives BadBeat.
        if ((counter < 0.3f || counter > 0.9f) && canPlaySound > 0.3f)
        {
            gun.currentBulletEffectType = BulletEffectType.GoodBeat;
            lastEffect = BulletEffectType.GoodBeat;
            FixBullets(hits, BulletEffectType.GoodBeat);

            if (canPlaySound > 0)
            {
                oneShotFire.PlayOneShot(hitsGood[Random.Range(0, hitsGood.Length)], OptionsHolder.GetSFXVolume());
            }
        }
        else
        {
            gun.currentBulletEffectType = BulletEffectType.BadBeat;
            lastEffect = BulletEffectType.BadBeat;
            FixBullets(hits, BulletEffectType.BadBeat);

            if (canPlaySound > 0)
            {
                oneShotFire.PlayOneShot(misses[Random.Range(0, misses.Length)], OptionsHolder.GetSFXVolume());
            }
        }

        sinceShoot1 = 0;
    }

    /// <summary>
    /// Points the shared addObjectToBullet at the good or bad bullet object and applies it to each
    /// hit; any other effect value adds nothing.
    /// </summary>
    void FixBullets(ProjectileHit[] hits, BulletEffectType effect)
    {
        if (effect == BulletEffectType.GoodBeat)
        {
            addObjectToBullet.objectToAdd = goodBullet;

            for (int i = 0; i < hits.Length; i++)
            {
                addObjectToBullet.Shoot(hits[i], null);
            }
        }
        if (effect == BulletEffectType.BadBeat)
        {
            addObjectToBullet.objectToAdd = badBullet;

            for (int i = 0; i < hits.Length; i++)
            {
                addObjectToBullet.Shoot(hits[i], null);
            }
        }
    }

    void LateUpdate()
    {
        if (player != Player.localPlayer)
        {
            return;
        }

        if (!stacking.isFirstObject)
        {
            return;
        }

        // Leaving aim hides the indicator and parks the phase at 0.5. After aiming again, the
        // first beat comes half a cycle later, about 0.67 s at timeBetween 0.75.
        if (!player.input.IsADS)
        {
            if (anim1.transform.parent.gameObject.activeSelf)
            {
                anim1.transform.parent.gameObject.SetActive(false);
            }

            counter = 0.5f;
            return;
        }

        counter += Time.deltaTime * timeBetween;

        sinceShoot1 += Time.deltaTime;

        // Subtracting 1 keeps the overshoot, so the rhythm does not drift with frame time.
        if (counter > 1)
        {
            counter -= 1;
            if (holding.heldObject)
            {
                Transform parent = anim1.transform.parent;
                if (!parent.gameObject.activeSelf)
                {
                    parent.gameObject.SetActive(true);
                }
            }

            beatEvent.Invoke();
            if (anim1.gameObject.activeInHierarchy)
            {
                anim1.Play("BeatAnim", 0, 0f);
            }

            oneShotBass.PlayOneShot(bass[Random.Range(0, bass.Length)], OptionsHolder.GetSFXVolume());
            oneShotDrums.PlayOneShot(drums[Random.Range(0, drums.Length)], OptionsHolder.GetSFXVolume());
        }

        lastCounter = counter;

        if (holding.heldObject)
        {
            // The sight transform is looked up once and then reused; a ScopeADS child is preferred
            // over the plain ADS child.
            if (!adsTarget)
            {
                adsTarget = holding.heldObject.GetComponentInChildren<ADS>().transform;

                ScopeADS scope = holding.heldObject.GetComponentInChildren<ScopeADS>();

                if (scope)
                {
                    adsTarget = scope.transform;
                }
            }

            Transform target = anim1.transform.parent;
            // Places the indicator 0.3 units in front of the sight and aligns it with the sight.
            target.position = adsTarget.position + adsTarget.transform.forward * 0.3f;
            target.rotation = adsTarget.rotation;
        }
        else if (anim1.transform.parent.gameObject.activeSelf)
        {
            anim1.transform.parent.gameObject.SetActive(false);
        }
    }
    Transform adsTarget;
}
