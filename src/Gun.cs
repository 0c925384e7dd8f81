/*
 * Runs a firearm that a player holds or that fires from its own input handler. Awake and
 * LookForAttachments find the barrel points, the muzzle particles and the attachment stat
 * multipliers. Update advances a fire-rate counter, a burst timer, wind-up and spread recovery
 * each frame. Shoot turns the stored counter into one or more volleys of spawned projectiles and
 * sets their damage, speed, spread, ownership and network data. Reloading is a coroutine that
 * waits and then moves ammo items from the inventory into bullets. Bullets, both counters,
 * burstsLeft, reloading and currentBurstID are shared by Update, Shoot and the reload coroutines,
 * and changes to bullets are written to the inventory's weapon ammo slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Landfall.Network;
using UnityEngine;
using UnityEngine.Events;

public class Gun : TABGWeapon
{
    /// <summary>
    /// Adds one round, capped at MagSize, so a gun at 30 of 30 stays at 30; only the local player's
    /// inventory UI is repainted.
    /// </summary>
    internal void AddBulletToCurrentMag()
    {
        this.bullets++;
        this.bullets = Mathf.Clamp(this.bullets, 0, this.MagSize());
        if (this.player == Player.localPlayer)
        {
            InventoryUI.RepaintInventory();
        }
    }

    /// <summary>
    /// Blocks local firing for the given seconds: Update counts cantShootFor down by deltaTime, and
    /// Shoot refuses non-remote shots while it is above zero.
    /// </summary>
    internal void DontShootFor(float chargeUpTime)
    {
        this.cantShootFor = chargeUpTime;
    }

    /// <summary>
    /// Inventory item index of the ammo this gun uses, or -1 when Awake found no Pickup on the ammo
    /// type.
    /// </summary>
    public int AmmoItemIndex
    {
        get
        {
            if (this.m_ammoPickup == null)
            {
                return -1;
            }
            return this.m_ammoPickup.m_itemIndex;
        }
    }

    private void Awake()
    {
        // The shell particle is the ParticleSystem on the first ShellParticle child; without one,
        // Shoot plays no shell effect.
        ShellParticle shellMarker = base.GetComponentInChildren<ShellParticle>();
        if (shellMarker)
        {
            this.shellParticle = shellMarker.GetComponent<ParticleSystem>();
        }
        this.rig = base.GetComponent<Rigidbody>();
        this.sfx = base.GetComponent<GunSFX>();
        this.recoil = base.GetComponent<Recoil>();
        this.shake = base.GetComponent<AddScreenShake>();
        // With multiple base barrels there is one shoot position and one muzzle slot per
        // ShootPosition child, so a two-barrel gun fires two projectiles per volley and plays both
        // muzzles.
        if (lookForMultipleBaseBarrels)
        {
            var posi = this.GetComponentsInChildren<ShootPosition>();

            shootPositions = new Transform[posi.Length];

            muzzlePart = new ParticleSystem[posi.Length];

            for (int i = 0; i < shootPositions.Length; i++)
            {
                muzzlePart[i] = posi[i].GetComponentInChildren<ParticleSystem>();

                shootPositions[i] = posi[i].transform;
            }
        } else
        {
            // Single-barrel guns fill slot 0 of the default length-one arrays with the first
            // ShootPosition and the first ParticleSystem found anywhere under the gun.
            this.shootPositions[0] = base.GetComponentInChildren<ShootPosition>().transform;
            this.muzzlePart[0] = base.GetComponentInChildren<ParticleSystem>();
        }
        
        if (this.m_ammoType)
        {
            this.m_ammoPickup = this.m_ammoType.GetComponent<Pickup>();
        }
        Pickup pickup = base.GetComponent<Pickup>();
        // The weapon type string is the lowercased prefab name of this gun's own loot entry;
        // WeaponNeedsExtraInfo compares it with fixed names.
        ItemDataEntry dataEntry = LootDatabase.Instance.GetDataEntry(pickup.m_itemIndex);
        this.m_WeaponType = dataEntry.prefab.name.ToLower();
        this.m_holdableObject = base.GetComponent<HoldableObject>();
        this.inputHandler = base.GetComponent<GenericInputHandler>();
        // A GenericInputHandler makes the gun standalone: Update then fires it from the handler's
        // space input, and a reload in progress no longer blocks Shoot.
        if (this.inputHandler)
        {
            this.standalone = true;
        }
    }

    private void Start()
    {
        // Spawn listeners are told about the gun before any of its own start-up logic runs.
        GM_SpawnWeaponAction.instance?.spawnGunAction?.Invoke(gameObject);

        // A gun that a player holds, that starts empty and that uses ammo begins a reload at once.
        if (this.m_holdableObject.m_player && this.bullets == 0 && this.m_ammoType)
        {
            this.ReloadGun();
        }
        // Setting the counters to rateOfFire - 0.2 means a loaded gun needs 0.2 scaled seconds of
        // accumulation before its first shot passes the rate check; with rateOfFire 0.1 the
        // counter starts at -0.1.
        if (this.bullets != 0)
        {
            this.counter = this.rateOfFire - .2f;
            this.counter_Burst = this.rateOfFire - .2f;
        }
        // On a gun held by a player this client does not control, the first muzzle particle is
        // drawn at double scale.
        if (this.m_holdableObject && this.m_holdableObject.m_player && !this.m_holdableObject.m_player.m_hasControl.hasControl && this.muzzlePart != null && this.muzzlePart[0])
        {
            this.muzzlePart[0].transform.localScale *= 2;
        }
    }

    public void LookForAttachments()
    {
        this.attachmentShootPosition = new AttachmentShootPosition[1];
        this.attachmentShootPosition[0] = base.GetComponentInChildren<AttachmentShootPosition>();
        // In multi-barrel mode every AttachmentShootPosition under the gun is used. Otherwise the
        // first one is only used to find its WeaponAttatchment, and that part's own
        // AttachmentShootPosition children become the list.
        if (this.lookForMultipleBaseBarrels)
        {
            this.attachmentShootPosition = base.GetComponentsInChildren<AttachmentShootPosition>();
        }
        if (this.attachmentShootPosition != null && this.attachmentShootPosition.Length > 0 && this.attachmentShootPosition[0] != null)
        {
            if (!this.lookForMultipleBaseBarrels)
            {
                this.attachmentShootPosition = this.attachmentShootPosition[0].GetComponentInParent<WeaponAttatchment>().GetComponentsInChildren<AttachmentShootPosition>();
            }

            // MoveParticleSystems must run before shootPositions is replaced, because it passes
            // the original barrel transforms to the coroutine, which uses them to find the muzzle
            // particles that need moving.
            this.MoveParticleSystems();
            Transform[] positions = new Transform[this.attachmentShootPosition.Length];
            for (int i = 0; i < this.attachmentShootPosition.Length; i++)
            {
                positions[i] = this.attachmentShootPosition[i].transform;
            }
            this.shootPositions = positions;
        }
        // A scope attachment turns on the gun's Railing child, which is found even while inactive.
        if (base.GetComponentInChildren<ScopeADS>())
        {
            Railing railing = base.GetComponentInChildren<Railing>(true);
            if (railing)
            {
                railing.gameObject.SetActive(true);
            }
        }
        this.attachment = base.GetComponentInChildren<AttachmentStats>();
        // Attachment stats overwrite the gun's multipliers. Without an attachment they keep their
        // earlier values, and healingMultiplierr stays at its default of zero.
        if (this.attachment)
        {
            this.damageMultiplier = this.attachment.damageMultiplier;
            this.bulletSizeMultiplier = this.attachment.bulletSizeMultiplier;
            this.spreadMultiplier = this.attachment.spreadMultiplier;
            this.fireRateMultiplier = this.attachment.fireRateMultiplier;
            this.bulletSpeedMultiplier = this.attachment.bulletSpeedMultiplier;
            this.recoil.hiddenMultiplier = this.attachment.recoilMultiplier;
            this.healingMultiplierr = this.attachment.healingMultiplier;
            this.supressed = this.attachment.suppressor;
        }
    }

    /// <summary>
    /// The muzzle move runs only once per gun; any later call returns at the hasMovedParts check.
    /// </summary>
    private void MoveParticleSystems()
    {
        if (this.hasMovedParts)
        {
            return;
        }
        this.hasMovedParts = true;
        StartCoroutine(DelayCheckForParts(shootPositions));
    }

    /// <summary>
    /// After two zero-second yields, each attachment shoot point takes every ParticleSystem within
    /// 0.1 units of the original first barrel. The first point reuses it, and every other point
    /// gets a clone under the same parent. With two points and one matching particle, muzzlePart
    /// ends with two entries, and removeMuzzle on the first point hides all of them.
    /// </summary>
    private IEnumerator DelayCheckForParts(Transform[] defaultShootPositions)
    {
        yield return new WaitForSeconds(0);
        yield return new WaitForSeconds(0);
        List<ParticleSystem> temp = new List<ParticleSystem>();
        ParticleSystem[] ParticleSystens = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < this.attachmentShootPosition.Length; i++)
        {
            foreach (ParticleSystem p in ParticleSystens)
            {
                if (Vector3.Distance(p.transform.position, defaultShootPositions[0].position) < 0.1f)
                {
                    ParticleSystem p2 = p;
                    if (i != 0)
                    {
                        p2 = UnityEngine.Object.Instantiate<ParticleSystem>(p, p.transform.position, p.transform.rotation, p.transform.parent);
                    }
                    temp.Add(p2);
                    if (this.attachmentShootPosition[0].removeMuzzle)
                    {
                        p2.gameObject.SetActive(false);
                    }
                    // The target is stored in gun-local space and turned back into world space
                    // after one more yield, so the particle lands on the attachment point even if
                    // the gun moved in between.
                    StartCoroutine(MovePartAfterOneFrame(p2.transform, base.transform.InverseTransformPoint(this.attachmentShootPosition[i].transform.position)));
                }
            }
        }
        this.muzzlePart = temp.ToArray();
    }

    /// <summary>
    /// Places toMove at localPos relative to the gun, reading the gun's transform after a
    /// zero-second wait.
    /// </summary>
    private IEnumerator MovePartAfterOneFrame(Transform toMove, Vector3 localPos)
    {
        yield return new WaitForSeconds(0);
        toMove.transform.position = base.transform.TransformPoint(localPos);
    }

    private void Update()
    {
        if (this.cantShootFor > 0f)
        {
            this.cantShootFor -= Time.deltaTime;
        }

        // A dual-wielded gun that is not already reloading requests a reload whenever its mag is
        // full or empty; Reload itself exits at once when the mag is full.
        if (this.isDualWeilding && this.reloading == false)
        {
            if (this.bullets == this.MagSize() || this.bullets <= 0)
            {
                this.ReloadGun();
            }
        }

        if (this.m_holdableObject.isHeld && this.m_holdableObject.m_player)
        {
            if (this.m_holdableObject.m_player == Player.localPlayer)
            {
                //Hacky fix to ammo count getting out of sync when donating ammo
                if (this.bullets > this.MagSize() && this.bullets != 1)
                {
                    this.bullets = this.MagSize();
                    this.m_holdableObject.m_player.m_inventory.SetWeaponAmmo(this.weaponSlot, this.bullets);
                    InventoryUI.RepaintInventory();
                }
            }
                // Both counters grow by deltaTime times the attachment fire-rate multiplier, the
                // current wind-up and the player's rate-of-fire stat, which is given the absolute
                // difference between health and 100. Only a held gun with a player accumulates
                // time.
                this.counter += Time.deltaTime * this.fireRateMultiplier * this.windUpMultiplier * this.m_holdableObject.m_player.stats.GetRateOfFire(Mathf.Abs(this.m_holdableObject.m_player.m_playerDeath.health - 100));
                this.counter_Burst += Time.deltaTime * this.fireRateMultiplier * this.windUpMultiplier * this.m_holdableObject.m_player.stats.GetRateOfFire(Mathf.Abs(this.m_holdableObject.m_player.m_playerDeath.health - 100));

            // Wind-up eases back toward minWindUp by a factor of WindUpRemovedPerSec times
            // deltaTime each frame; Shoot pushes it up again.
            if (this.hasWindUp && this.windUpMultiplier > this.minWindUp)
            {
                this.windUpMultiplier = Mathf.Lerp(this.windUpMultiplier, this.minWindUp, Time.deltaTime * this.WindUpRemovedPerSec);
            }
        }
        // Bursts continue from here. While burst rounds remain, each time counter_Burst passes
        // rateOfBurst a burst shot fires with the last ADS state and the current burst ID, and
        // Shoot resets counter_Burst to zero.
        if (this.burstsLeft > 0)
        {
            if (this.counter_Burst > this.rateOfBurst)
            {
                this.Shoot(null, this.LastShotWasADS, null, true, null, false, false, this.currentBurstID);
            }
        }
        // Unless the ignore flag pins it to 1, firstShotMultiplier decays toward zero at five
        // times deltaTime per frame. Shoot adds 0.5 per shot, so a gun that has rested fires with
        // less spread.
        if (this.ignoreFirstShotMultiplier)
        {
            this.firstShotMultiplier = 1f;
        }
        else if (this.firstShotMultiplier > 0f)
        {
            this.firstShotMultiplier = Mathf.Lerp(this.firstShotMultiplier, 0f, Time.deltaTime * 5f);
        }
        if (this.inputHandler)
        {
            // A standalone gun calls Attack on every frame the space input is set; Shoot's rate
            // check limits how often it really fires.
            if (this.inputHandler.space)
            {
                this.Attack();
            }
        }
    }

    /// <summary>
    /// Fires as an unaimed, non-burst shot with no shooter, callback or direction, and with a burst
    /// ID of -1.
    /// </summary>
    public void Attack()
    {
        this.Shoot(null, false, null, false, null, false, false, -1);
    }

    public void Shoot(Transform shooter, bool ADS, Action<ShootWrapper> networkShootAction = null, bool burstShot = false, ShootDirectionWrapper directionWrapper = null, bool forceShoot = false, bool isFirstShot = false, int burstID = -1)
    {
        // A gun held by a player without control counts as remote. The cooldown, reload and ammo
        // checks below are skipped for it, and only the rate check applies.
        bool isRemote = false;
        if (this.m_holdableObject && this.m_holdableObject.m_player)
        {
            isRemote = !this.m_holdableObject.m_player.m_hasControl.hasControl;
        }
        // Burst shots skip the rate check; every other shot needs counter to have reached
        // rateOfFire.
        if (this.counter < this.rateOfFire && !burstShot)
        {
            return;
        }
        if (!isRemote)
        {
            if (this.cantShootFor > 0f)
            {
                return;
            }
            if (this.reloading && !this.standalone)
            {
                return;
            }
            // An empty gun with an ammo type plays the empty click on the frame Fire is pressed
            // and, unless forceShoot is set, fires nothing. Guns without an ammo type never stop
            // for lack of bullets.
            if (this.bullets <= 0 && this.m_ammoType)
            {
                if (TABGInput.PlayerActions.Instance.Fire.WasPressed)
                {
                    this.sfx.PlayEmptySound();
                }
                if (!forceShoot)
                {
                    return;
                }
            }
        }
        // A non-burst shot in fire mode 1 loads burstsLeft with the burst length, and Update fires
        // the rest.
        if (this.burst > 0 && !burstShot && this.currentFireMode == 1)
        {
            this.burstsLeft = this.burst;
        }
        if (this.shellParticle)
        {
            this.shellParticle.Play();
        }
        // bullets still holds the count from before this shot, so 1 means this is the last round.
        if (this.bullets == 1 && this.m_OutOfBulletsAction != null)
        {
            this.m_OutOfBulletsAction();
        }
        // On the last round after a reload, the out-of-bullets event fires, delayed if so set. The
        // shoot event fires too unless OnlyInvokeOutOfBulletEvents is set. The flag stays off
        // until a Reload sets it again.
        if (this.PlayOutOfBulletsEvent && this.bullets == 1)
        {
            if (!this.OnlyInvokeOutOfBulletEvents)
            {
                if (0 < this.ShootEventDelayNumber)
                {
                    StartCoroutine(ShootEventdelay());
                }
                else
                {
                    this.shootEvent.Invoke();
                }
            }
            if (0 < this.OutOfBulletsEventDelayNumber)
            {
                StartCoroutine(OutOfBulletsEventdelay());
            }
            else
            {
                this.outOfBulletsEvent.Invoke();
            }
            this.PlayOutOfBulletsEvent = false;
        }
        else if (0 < this.ShootEventDelayNumber)
        {
            StartCoroutine(ShootEventdelay());
        }
        else
        {
            this.shootEvent.Invoke();
        }
        // burstsLeft equals burst only before the first volley of a burst decrements it, so this
        // event fires once per burst.
        if (this.burst > 0 && this.burstsLeft == this.burst)
        {
            this.FirstShotOfBurstEvent.Invoke();
        }
        // The first shot in burst mode draws a new random burst ID in [0, 1000000000). Every other
        // shot takes the ID passed in, which Update passes as the current ID and Attack passes as
        // -1.
        if (isFirstShot && this.currentFireMode == 1)
        {
            this.currentBurstID = UnityEngine.Random.Range(0, 1000000000);
            burstID = this.currentBurstID;
        }
        else
        {
            this.currentBurstID = burstID;
        }
        if (this.m_OnBurstStartAction != null && !burstShot && this.currentFireMode == 1)
        {
            this.m_OnBurstStartAction();
        }
        this.player?.ShootAction?.Invoke(this.gameObject);
        // Resetting counter_Burst here spaces the next burst shot by rateOfBurst.
        this.counter_Burst = 0f;
        for (int i = 0; i < this.muzzlePart.Length; i++)
        {
            if (this.muzzlePart[i])
            {
                this.muzzlePart[i].Play();
            }
        }
        // Projectiles are owned here when the holding player has control, or when there is no
        // HoldableObject at all; a holdable without a player gives false.
        bool controlsMine = false;
        if (this.m_holdableObject)
        {
            if (this.m_holdableObject.m_player)
            {
                controlsMine = this.m_holdableObject.m_player.m_hasControl.hasControl;
            }
        }
        else
        {
            controlsMine = true;
        }
        GameObject projectileObject = null;
        // Unless the previous shot came on the frame just before, the counter is reset to exactly
        // rateOfFire, so only one volley fires. On back-to-back frames the leftover builds up:
        // with rateOfFire 0.1 and a counter of 0.25, two volleys fire and 0.05 carries over.
        if (isFirstShot || Time.frameCount != this.frameNRofLastShot + 1)
        {
            counter = rateOfFire;
        }

        this.frameNRofLastShot = Time.frameCount;

        int batchID = 0;
        // batchSize is the volley count times the barrel count. Each hit later gets that value
        // times the hits per projectile object, and batchID numbers every hit of this call from
        // zero.
        int batchSize = Mathf.FloorToInt(counter / rateOfFire) * shootPositions.Length;
        List<ProjectileHit> hits = new List<ProjectileHit>();

        // Each volley runs the shoot action, takes rateOfFire from counter and uses one burst
        // round. With wind-up enabled it also raises wind-up by windUpPerShot while below
        // maxWindUp, so it can end one step above the cap: 1.45 + 0.15 = 1.6.
        while (counter >= rateOfFire)
        {
            if (m_OnShootAction != null)
            {
                m_OnShootAction.Invoke();
            }
            counter -= rateOfFire;
            if (burstsLeft > 0)
            {
                burstsLeft--;
            }
            if (this.hasWindUp && this.windUpMultiplier < this.maxWindUp)
            {
                this.windUpMultiplier += this.windUpPerShot;
            }
            
            for (int i = 0; i < shootPositions.Length; i++)
            {
                // One round is spent per barrel per volley, before the projectile check, so a
                // two-barrel volley costs two rounds.
                this.bullets--;
                if (this.projectile)
                {
                    Vector3 loc = shootPositions[i].position;
                    Quaternion rot = shootPositions[i].rotation;

                    // A direction wrapper with position data replaces the barrel transform, so the
                    // shot spawns at the wrapper's origin and rotation.
                    if (directionWrapper != null && directionWrapper.ContainsPositionData)
                    {
                        loc = directionWrapper.Position;
                        rot = directionWrapper.Direction;
                    }

                    // lastBurstProjectile is used whenever burstsLeft is zero after the decrement,
                    // which covers the final shot of a burst and every shot outside one. Each
                    // spawn also sets the recoil projectile multiplier, and the last projectile
                    // spawned decides the value AddRecoil sees.
                    if (burstsLeft == 0 && lastBurstProjectile)
                    {
                        recoil.projectileMultiplier = projectileRecoilMultiplier;
                        projectileObject = UnityEngine.Object.Instantiate<GameObject>(this.lastBurstProjectile, loc, rot);
                    }
                    else
                    {
                        recoil.projectileMultiplier = 1f;
                        projectileObject = UnityEngine.Object.Instantiate<GameObject>(this.projectile, loc, rot);
                    }

                    if (SpawnProjectileAction != null)
                    {
                        SpawnProjectileAction(projectileObject);
                    }

                    // The projectile starts 0.05 units behind its spawn point along its own
                    // forward axis.
                    projectileObject.transform.position += projectileObject.transform.forward * -0.05f;
                    if (this.m_holdableObject.m_player)
                    {
                        // The network owner index is stamped onto the projectile only when the
                        // holding player has a NetworkPlayer.
                        this.m_NetworkOwner = this.m_holdableObject.m_player.GetComponent<NetworkPlayer>();
                        if (this.m_NetworkOwner != null)
                        {
                            byte index = this.m_NetworkOwner.Index;
                            projectileObject.AddComponent<NetworkOwner>().Init(index, this.m_NetworkOwner.transform);
                        }
                    }
                    // These components are switched on only for fired projectiles, and a Pickup on
                    // the projectile is kept from being culled.
                    CountEvent countEvent = projectileObject.GetComponent<CountEvent>();
                    if (countEvent)
                    {
                        countEvent.enabled = true;
                    }
                    TrejectoryCalculator trajectoryCalculator = projectileObject.GetComponent<TrejectoryCalculator>();
                    if (trajectoryCalculator)
                    {
                        trajectoryCalculator.enabled = true;
                    }
                    Pickup pickup = projectileObject.GetComponent<Pickup>();
                    if (pickup)
                    {
                        pickup.shouldNotBeCulled = true;
                    }
                    ProjectileHit[] projectileHits = projectileObject.GetComponentsInChildren<ProjectileHit>();
                    int projectileCount = projectileHits.Length;
                    // Each ProjectileHit under the spawned object counts as one bullet: it is
                    // announced to the player's listeners, collected for the shot report, and
                    // given speed, damage, healing, ownership and batch data.
                    for (int j = 0; j < projectileCount; j++)
                    {
                        this.player?.SpawnProjectileAction?.Invoke(projectileHits[j], this);
                        this.player?.SpawnProjectileFromGunAction?.Invoke(projectileHits[j], this.gameObject);
                        hits.Add(projectileHits[j]);
                        MoveTransform moveTransform = projectileHits[j].GetComponent<MoveTransform>();
                        if (moveTransform && this.m_holdableObject.m_player)
                        {
                            // Launch force is scaled by the player's bullet speed stat times the
                            // attachment multiplier; stats of 1.2 and 1.5 give 1.8 times the
                            // force.
                            moveTransform.startForce *= this.m_holdableObject.m_player.stats.bulletSpeedMultiplier * this.bulletSpeedMultiplier;
                        }
                        projectileHits[j].bulletBatchID = batchID;
                        projectileHits[j].bulletBatchSize = batchSize * projectileCount;
                        batchID++;
                        // Attachment visuals reach the bullet through its PublicGameObject: a
                        // material, a trail gradient and the suppressed trail flag. Any added
                        // effect is spawned and parented to the bullet.
                        if (this.attachment)
                        {
                            PublicGameObject publicGameObject = projectileHits[j].GetComponent<PublicGameObject>();
                            GameObject bulletVisual = null;
                            if (publicGameObject)
                            {
                                bulletVisual = publicGameObject.publicGameObject;
                            }
                            if (bulletVisual)
                            {
                                if (this.attachment.bulletMaterial)
                                {
                                    MeshRenderer meshRenderer = bulletVisual.GetComponentInChildren<MeshRenderer>();
                                    if (meshRenderer)
                                    {
                                        meshRenderer.sharedMaterial = this.attachment.bulletMaterial;
                                    }
                                }
                                if (this.attachment.setColor)
                                {
                                    BulletTrail colorTrail = bulletVisual.GetComponentInChildren<BulletTrail>();
                                    if (colorTrail)
                                    {
                                        colorTrail.SetColor(this.attachment.trailGradient);
                                    }
                                }
                                if (this.attachment.suppressor)
                                {
                                    BulletTrail suppressedTrail = bulletVisual.GetComponentInChildren<BulletTrail>();
                                    if (suppressedTrail)
                                    {
                                        suppressedTrail.supressed = true;
                                    }
                                }
                            }
                            if (this.attachment.addedEffect)
                            {
                                newEffect = Instantiate(this.attachment.addedEffect, projectileHits[j].transform.position, projectileHits[j].transform.rotation);
                                newEffect.transform.parent = projectileHits[j].transform;
                            }
                        }
                        // Damage is multiplied in place, so the prefab's damage is scaled by the
                        // attachment multiplier.
                        projectileHits[j].damage *= this.damageMultiplier;
                        projectileHits[j].healingMultiplier = this.healingMultiplierr;
                        projectileHits[j].gunThatShotMe = base.transform;
                        projectileHits[j].SetOwnership(controlsMine);

                        // A seated shooter's seat root is ignored by the bullet's hits.
                        if (this.player && this.player.m_sitting.isSeated)
                        {
                            projectileHits[j].AddIgnoredRoot(this.player.m_sitting.currentSeat.transform.root);
                        }
                        

                        // All three raycast trail types get the same fixed layer mask value.
                        RaycastTrail raycastTrail = projectileHits[j].GetComponent<RaycastTrail>();
                        if (raycastTrail)
                        {
                            raycastTrail.mask = -2015477761;
                        }
                        BouncyRayCastTrail bouncyTrail = projectileHits[j].GetComponent<BouncyRayCastTrail>();
                        if (bouncyTrail)
                        {
                            bouncyTrail.mask = -2015477761;
                        }
                        RaycastAllTrail raycastAllTrail = projectileHits[j].GetComponent<RaycastAllTrail>();
                        if (raycastAllTrail)
                        {
                            raycastAllTrail.mask = -2015477761;
                        }
                        // The shooter transform, when given, becomes the spawner of projectiles
                        // that carry a SpawnerHolder.
                        SpawnerHolder spawnerHolder = projectileHits[j].GetComponent<SpawnerHolder>();
                        if (spawnerHolder && shooter)
                        {
                            spawnerHolder.spawner = shooter;
                        }
                    }
                    this.LastShotWasADS = ADS;
                    RandomizeRotation[] randomizers = projectileObject.GetComponentsInChildren<RandomizeRotation>();
                    // Each randomizer's spread starts from the hip value when not aiming, plus
                    // dualWeildSpread when dual-wielding, plus extraSpread. It is optionally
                    // scaled by the curve at a random point, then has spreadAdd added and is
                    // multiplied by the player's spread multiplier, firstShotMultiplier and the
                    // attachment multiplier. With hip 2, firstShotMultiplier 0.5 and neutral other
                    // values, each randomizer gains 1; without a player nothing is added.
                    float baseSpread = 0f;
                    if (!ADS)
                    {
                        baseSpread = this.hipSpreadValue;
                    }

                    if (this.isDualWeilding)
                    {
                        baseSpread += this.dualWeildSpread;
                    }

                    for (int k = 0; k < randomizers.Length; k++)
                    {
                        float totalSpread = this.extraSpread + baseSpread;
                        if (this.useSpreadCurve)
                        {
                            totalSpread = this.spreadCurve.Evaluate(UnityEngine.Random.value) * totalSpread;
                        }
                        if (this.m_holdableObject.m_player)
                        {
                            randomizers[k].spread += (totalSpread + this.m_holdableObject.m_player.stats.spreadAdd) * this.m_holdableObject.m_player.stats.spreadMultiplier * this.firstShotMultiplier * this.spreadMultiplier;
                        }
                    }
                }
            }
        }
        // Every shot reports its hits. The player's network shoot action fires only for players
        // other than the local one.
        this.player?.ShootProjectilesAction?.Invoke(hits.ToArray(), this, this.currentBurstID);
        if (player && player != Player.localPlayer)
        {
            this.player?.networkShootAction?.Invoke(hits.ToArray(), directionWrapper, this.currentBurstID);
        }
        if (this.recoil)
        {
            this.recoil.AddRecoil(ADS);
        }
        // Screen shake is half strength when aiming.
        if (this.shake)
        {
            if (ADS)
            {
                this.shake.DoShake(0.5f);
            }
            else
            {
                this.shake.DoShake(1f);
            }
        }
        if (this.sfx)
        {
            if (!this.supressed)
            {
                this.sfx.PlayShootSound(this.shootPositions[0].position);
            }
            else
            {
                this.sfx.PlaySupressedSound(this.shootPositions[0].position);
            }
        }
        // bullets can drop below zero after multi-barrel volleys or forced shots, so it is clamped
        // to zero before being written to the inventory's weapon slot.
        this.bullets = Mathf.Clamp(this.bullets, 0, 100000);
        if (this.m_holdableObject && this.m_holdableObject.m_player)
        {
            this.m_holdableObject.m_player.m_inventory.SetWeaponAmmo(this.weaponSlot, this.bullets);
        }
        if (this.player == Player.localPlayer)
        {
            InventoryUI.RepaintInventory();
        }
        ProjectileSyncWatcher pWatcher = null;
        // Network-synced projectiles attach sync data to the last spawned projectile. A shot with
        // a wrapper reuses its sync index unless that is int.MaxValue. A local shot without a
        // wrapper gets a random negative ID, because Random.Range excludes the upper bound of 0.
        if (networkSyncProjectile)
        {

            int proj_ID = UnityEngine.Random.Range(int.MinValue, 0);
            pWatcher = projectileObject.GetComponent<ProjectileSyncWatcher>();
            if (pWatcher != null)
            {
                if (directionWrapper != null)
                {
                    if (directionWrapper.SyncIndex != int.MaxValue)
                    {
                        pWatcher.Init(directionWrapper.SyncIndex, controlsMine);
                    }
                }
                else
                {
                    if (controlsMine)
                    {
                        pWatcher.LocalInit(proj_ID);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Wants to remote Sync projectile but no directioWrapper?");
                    }
                }
            }
        }

        ShootWrapper shootWrapper;
        // The two named weapon types and synced projectiles send the first barrel's position and
        // rotation in the wrapper; all others send only the gun-type flag.
        if (WeaponNeedsExtraInfo())
        {
            shootWrapper = new ShootWrapper(this.shootPositions[0].position, this.shootPositions[0].rotation, pWatcher, this.currentBulletEffectType);
        }
        else
        {
            shootWrapper = new ShootWrapper(true, WeaponType.Gun, pWatcher, this.currentBulletEffectType);
        }
        if (networkShootAction != null)
        {
            networkShootAction(shootWrapper);
        }
        // Each shot raises firstShotMultiplier by 0.5, up to 1, after this shot's spread has
        // already used the old value.
        this.firstShotMultiplier = Mathf.Clamp(this.firstShotMultiplier + .5f, 0, 1);
    }

    /// <summary>
    /// True for network-synced projectiles, or when the lowercased prefab name is exactly one of
    /// the two listed names.
    /// </summary>
    private bool WeaponNeedsExtraInfo()
    {
        if (this.networkSyncProjectile)
        {
            return true;
        }
        switch (this.m_WeaponType)
        {
            case "rocket launcher":
                return true;
            case "mgl":
                return true;
        }
        return false;
    }

    /// <summary>
    /// Starts a reload limited to b rounds and returns 0 whether or not the reload goes ahead; a
    /// gun without an ammo type does nothing.
    /// </summary>
    public int ReloadGun(int b)
    {
        if (!this.m_ammoType)
        {
            return 0;
        }
        base.StartCoroutine(this.Reload(this.player, b));
        return 0;
    }

    /// <summary>
    /// Starts an inventory reload and returns the inventory's ammo count minus the rounds missing
    /// from the mag. The coroutine runs only up to its first wait before this returns, so nothing
    /// has been removed yet: with 50 rounds stored, a 30-round mag and 12 loaded, the result is 32.
    /// </summary>
    public int ReloadGun()
    {
        if (!this.m_ammoType)
        {
            return 0;
        }
        base.StartCoroutine(this.Reload(this.player));
        return this.player.m_inventory.HowManyExistsInInventoryOfType(this.m_ammoPickup.m_itemIndex) - (MagSize() - bullets);
    }

    /// <summary>
    /// Checks what ammo is available, plays the sound and events, waits, then moves up to the
    /// missing number of rounds from the inventory into the mag and runs the done callbacks.
    /// </summary>
    public IEnumerator Reload(Player player)
    {
        float magMultiplier = 1f;
        if (this.m_holdableObject.m_player)
        {
            magMultiplier = this.m_holdableObject.m_player.stats.magSizeMultiplier;
        }
        int ammoAvailable = player.m_inventory.HowManyExistsInInventoryOfType(this.m_ammoPickup.m_itemIndex);
        // Rounds of this ammo being dragged in the inventory UI are not counted as available.
        if (InventoryUI.IsDragging && InventoryUI.IsDraggingObject() == this.m_ammoPickup.m_itemIndex)
        {
            ammoAvailable -= InventoryUI.DraggingAmount;
        }
        if (ammoAvailable <= 0)
        {
            yield break;
        }
        if (this.reloading)
        {
            yield break;
        }
        // A full mag ends the reload before any sound, event or state change.
        if (this.bullets >= this.MagSize() && this.MagSize() != 0)
        {
            yield break;
        }
        // The ammo item is marked in use from here until StopUsingItem at the end.
        InventoryUI.StartUsingItem(this.m_ammoPickup.m_itemIndex);
        if (this.m_OnReloadAction != null)
        {
            this.m_OnReloadAction();
        }
        int missing = this.MagSize() - this.bullets;
        if (this.sfx)
        {
            this.sfx.PlayReloadSound();
        }
        // Clearing burstsLeft stops Update from going on with a burst during the reload.
        if (this.burstsLeft > 0)
        {
            this.burstsLeft = 0;
        }

        if (0 < this.ReloadEventDelayNumber)
        {
            StartCoroutine(ReloadEventdelay());
        }
        else
        {
            this.reloadEvent.Invoke();
        }
        

        // Re-arms the one-time out-of-bullets event for the next last round.
        this.PlayOutOfBulletsEvent = true;
        // The load is capped at the rounds missing: a mag size of 30, with 12 loaded and 50
        // stored, gives 18.
        if (ammoAvailable > missing)
        {
            ammoAvailable = missing;
        }
        this.reloading = true;
        float reloadSpeed = 1f;
        if (this.m_holdableObject.m_player)
        {
            reloadSpeed = this.m_holdableObject.m_player.stats.reloadSpeedMultiplier;
        }
        // Half of reloadTime, divided by the player's reload speed stat, passes before ammo moves;
        // a reloadTime of 0.5 at speed 1 waits 0.25 s. reloading stays true in the meantime, so
        // Shoot and further reloads are refused.
        yield return new WaitForSeconds(this.reloadTime * 0.5f / reloadSpeed);
        // The weapon handler is told the pre-reload count and the base mag size, and then bullets
        // grows by the count RemoveItem reports.
        int removed = player.m_inventory.RemoveItem(this.m_ammoPickup.m_itemIndex, ammoAvailable, Pickup.EquipSlots.None);
        if (this.m_holdableObject && this.m_holdableObject.m_player && this.m_holdableObject.m_player.m_weaponHandler)
        {
            this.m_holdableObject.m_player.m_weaponHandler.OnReload(this.bullets, this.bulletsInMag);
        }
        if (removed > 0)
        {
            this.bullets += removed;
            player.m_inventory.SetWeaponAmmo(this.weaponSlot, this.bullets);
        }
        this.reloading = false;
        InventoryUI.RepaintInventory();
        if (this.m_DoneReloadIngAction != null)
        {
            this.m_DoneReloadIngAction();
        }
        if (this.m_holdableObject.m_player)
        {
            this.m_holdableObject.m_player.m_player2dSFX.PlayReloadDone(base.transform.position);
        }
        InventoryUI.StopUsingItem();
        yield break;
    }

    /// <summary>
    /// Mag size is bulletsInMag times the player's mag size stat, floored and clamped to 1 through
    /// 1,000,000; 30 at 1.25 gives 37, and 0 gives 1.
    /// </summary>
    private int MagSize()
    {
        float multiplier = 1f;
        if (this.m_holdableObject.m_player)
        {
            multiplier = this.m_holdableObject.m_player.stats.magSizeMultiplier;
        }
        return Mathf.Clamp(Mathf.FloorToInt((float)this.bulletsInMag * multiplier), 1, 1000000);
    }

    /// <summary>
    /// Follows the inventory reload flow, but the load is capped by the ammo argument rather than
    /// an inventory count. It neither clears burstsLeft nor marks the item in use, and bullets
    /// grows by toLoad rather than by RemoveItem's result.
    /// </summary>
    public IEnumerator Reload(Player player, int ammo)
    {
        if (ammo <= 0)
        {
            yield break;
        }
        if (this.reloading)
        {
            yield break;
        }
        if (this.bullets >= this.MagSize() && this.MagSize() != 0)
        {
            yield break;
        }
        int toLoad = MagSize() - this.bullets;
        if (toLoad > ammo)
        {
            toLoad = ammo;
        }
        if (this.sfx)
        {
            this.sfx.PlayReloadSound();
        }

        if (0 < this.ReloadEventDelayNumber)
        {
            StartCoroutine(ReloadEventdelay());
        }
        else
        {
            this.reloadEvent.Invoke();
        }

        this.PlayOutOfBulletsEvent = true;
        if (this.m_OnReloadAction != null)
        {
            this.m_OnReloadAction();
        }
        this.reloading = true;
        float reloadSpeed = 1f;
        if (this.m_holdableObject.m_player)
        {
            reloadSpeed = this.m_holdableObject.m_player.stats.reloadSpeedMultiplier;
        }
        yield return new WaitForSeconds(this.reloadTime * 0.5f / reloadSpeed);
        player.m_inventory.RemoveItem(this.m_ammoPickup.m_itemIndex, toLoad, Pickup.EquipSlots.None);
        this.bullets += toLoad;
        this.reloading = false;
        player.m_inventory.SetWeaponAmmo(this.weaponSlot, this.bullets);
        InventoryUI.RepaintInventory();
        if (this.m_DoneReloadIngAction != null)
        {
            this.m_DoneReloadIngAction();
        }
        if (this.m_holdableObject.m_player)
        {
            this.m_holdableObject.m_player.m_player2dSFX.PlayReloadDone(base.transform.position);
        }
        yield break;
    }

    /// <summary>
    /// Gives the rounds the inventory records for the slot back to the inventory as ammo items,
    /// then zeroes that slot and this gun's bullets. The inventory's count is used, not the gun's
    /// own.
    /// </summary>
    public void ReturnBulletsInMag(Pickup.EquipSlots equipSlot, Inventory invetory)
    {
        if (!this.m_ammoType)
        {
            return;
        }
        invetory.AddItem(this.m_ammoType.GetComponent<Pickup>().m_itemIndex, invetory.GetWeaponAmmo(equipSlot));
        invetory.SetWeaponAmmo(equipSlot, 0);
        this.bullets = 0;
    }

    /// <summary>
    /// Steps fire modes downward (2 full auto, 1 burst, 0 single), wrapping below 0 back to 2 and
    /// skipping modes the gun lacks. The recursive call with false checks again from 2 without
    /// another step. With only single fire at mode 0, one step gives -1, the wrap gives 2, and the
    /// recursion steps from 2 to 1 to 0. With no mode at all it logs an error and returns -1.
    /// </summary>
    public int ChangeFireMode(bool changeByForce = true)
    {
        if (!this.hasSingleFire && !this.hasBurst && !this.hasFullAuto)
        {
            UnityEngine.Debug.LogError("WHAT UP FAM. YOU THOUGH YOU WOULD GIVE YOUR GUN NO FIRE MODES. THINK AGAIN");
            return -1;
        }
        // Each change gives the rigidbody an upward velocity change of 2.
        this.rig.AddForce(Vector3.up * 2f, ForceMode.VelocityChange);
        if (changeByForce)
        {
            this.currentFireMode--;
        }
        if (this.currentFireMode == 2 && !this.hasFullAuto)
        {
            this.currentFireMode--;
        }
        if (this.currentFireMode == 1 && !this.hasBurst)
        {
            this.currentFireMode--;
        }
        if (this.currentFireMode == 0 && !this.hasSingleFire)
        {
            this.currentFireMode = 2;
            this.ChangeFireMode(false);
        }
        if (this.currentFireMode < 0)
        {
            this.currentFireMode = 2;
            this.ChangeFireMode(false);
        }
        return this.currentFireMode;
    }

    /// <summary>
    /// Each delayed event coroutine waits its own delay number in seconds and then invokes its
    /// event.
    /// </summary>
    private IEnumerator ShootEventdelay()
    {
        yield return new WaitForSeconds(ShootEventDelayNumber);
        shootEvent.Invoke();
    }

    private IEnumerator OutOfBulletsEventdelay()
    {
        yield return new WaitForSeconds(OutOfBulletsEventDelayNumber);
        outOfBulletsEvent.Invoke();
    }

    private IEnumerator ReloadEventdelay()
    {
        yield return new WaitForSeconds(ReloadEventDelayNumber);
        reloadEvent.Invoke();
    }

    /// <summary>
    /// The Add methods combine into multicast delegates, so an action added twice runs twice;
    /// OnDestroy drops them all.
    /// </summary>
    public void AddReloadAction(Action action)
    {
        this.m_OnReloadAction = (Action)Delegate.Combine(this.m_OnReloadAction, action);
    }

    public void AddShootAction(Action action)
    {
        this.m_OnShootAction = (Action)Delegate.Combine(this.m_OnShootAction, action);
    }

    public void AddBurstStartAction(Action action)
    {
        this.m_OnBurstStartAction = (Action)Delegate.Combine(this.m_OnBurstStartAction, action);
    }

    public void AddOutOfBulletsAction(Action action)
    {
        this.m_OutOfBulletsAction = (Action)Delegate.Combine(this.m_OutOfBulletsAction, action);
    }

    public void AddDoneReloadingAction(Action action)
    {
        this.m_DoneReloadIngAction = (Action)Delegate.Combine(this.m_DoneReloadIngAction, action);
    }

    private void OnDestroy()
    {
        this.m_DoneReloadIngAction = null;
        this.m_OutOfBulletsAction = null;
        this.m_OnShootAction = null;
        this.m_OnBurstStartAction = null;
        this.m_OnReloadAction = null;
    }

    public bool alwaysAllowHoldToFireGun;

    /// <summary>
    /// Starts above the highest mode, so the first forced ChangeFireMode lands on 2 or on the next
    /// available lower mode.
    /// </summary>
    [HideInInspector]
    public int currentFireMode = 3;

    public bool hasSingleFire = true;

    public bool hasBurst = true;

    public bool hasFullAuto = true;

    private float damageMultiplier = 1f;

    public int bulletsInMag = 30;

    private float spreadMultiplier = 1f;

    private float fireRateMultiplier = 1f;

    private float bulletSpeedMultiplier = 1f;

    private float bulletSizeMultiplier = 1f;

    /// <summary>
    /// Defaults to zero and is only set from an attachment; Shoot copies it onto every bullet.
    /// </summary>
    private float healingMultiplierr;

    public float projectileRecoilMultiplier = 1f;

    public bool networkSyncProjectile;

    public GameObject projectile;

    public GameObject lastBurstProjectile;

    /// <summary>
    /// Rounds per burst; zero turns off burst handling in Shoot.
    /// </summary>
    public int burst;

    /// <summary>
    /// Scaled seconds per volley; counter must reach this value before Shoot fires.
    /// </summary>
    public float rateOfFire = 0.1f;

    /// <summary>
    /// Time that counter_Burst must exceed between shots of one burst.
    /// </summary>
    public float rateOfBurst;

    public float reloadTime = 0.5f;

    private int burstsLeft;

    /// <summary>
    /// One barrel slot by default; Awake or LookForAttachments may replace it with one entry per
    /// barrel.
    /// </summary>
    private Transform[] shootPositions = new Transform[1];

    public AnimationCurve spreadCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    public float hipSpreadValue = 2f;

    /// <summary>
    /// Added to the base spread of every dual-wielded shot.
    /// </summary>
    private float dualWeildSpread = 5f;

    public float windUpPerShot = 0.15f;

    public float maxWindUp = 1.5f;

    public float minWindUp = 1f;

    public float WindUpRemovedPerSec = 0.05f;

    /// <summary>
    /// Multiplies fire-rate accumulation; it rises per shot when wind-up is on and decays toward
    /// minWindUp.
    /// </summary>
    private float windUpMultiplier = 1f;

    /// <summary>
    /// Seconds left of a DontShootFor block; negative means none.
    /// </summary>
    private float cantShootFor = -1f;

    /// <summary>
    /// Rounds in the mag; clamped to non-negative after each shot and written to the inventory's
    /// weapon slot.
    /// </summary>
    [HideInInspector]
    public int bullets;

    [HideInInspector]
    public bool reloading;

    private HoldableObject m_holdableObject;

    private NetworkPlayer m_NetworkOwner;

    [HideInInspector]
    public Rigidbody rig;

    private Recoil recoil;

    private bool supressed;

    private AddScreenShake shake;

    /// <summary>
    /// Fire-rate accumulator, grown in Update and reduced by rateOfFire per volley.
    /// </summary>
    [HideInInspector]
    public float counter;

    /// <summary>
    /// Scaled time since the last shot, reset by Shoot and compared with rateOfBurst.
    /// </summary>
    [HideInInspector]
    public float counter_Burst;

    public bool ignoreFirstShotMultiplier;

    public float extraSpread;

    public bool useSpreadCurve;

    public bool hasWindUp;

    public bool OnlyInvokeOutOfBulletEvents;

    private GunSFX sfx;

    public float ShootEventDelayNumber = 0;
    public UnityEvent shootEvent; // called whenever the gun fires

    public float OutOfBulletsEventDelayNumber = 0;
    public UnityEvent outOfBulletsEvent; // called only on the last shot

    public float ReloadEventDelayNumber = 0;
    public UnityEvent reloadEvent; // called whenever the gun reloads
    public UnityEvent FirstShotOfBurstEvent;

    public UnityEvent startADSEvent;
    public UnityEvent stopADSEvent;

    public GameObject m_ammoType;

    public Action<GameObject> SpawnProjectileAction;

    private Pickup m_ammoPickup;

    private string m_WeaponType;

    private ParticleSystem shellParticle;

    private ParticleSystem[] muzzlePart = new ParticleSystem[1];

    /// <summary>
    /// Spread factor from 0 to 1. It starts at 0, so the first shot adds no randomizer spread
    /// unless the ignore flag holds it at 1.
    /// </summary>
    private float firstShotMultiplier;

    [Header("--PARTICLES--")]
    public float shellDelay;

    private GenericInputHandler inputHandler;

    private bool standalone;

    private AttachmentShootPosition[] attachmentShootPosition;

    private bool LastShotWasADS;

    private Action m_OnReloadAction;

    private Action m_OnShootAction;

    private Action m_OnBurstStartAction;

    private Action m_DoneReloadIngAction;

    private Action m_OutOfBulletsAction;

    /// <summary>
    /// Set by each reload and cleared once the out-of-bullets event has fired.
    /// </summary>
    private bool PlayOutOfBulletsEvent = true;

    public bool lookForMultipleBaseBarrels;

    private AttachmentStats attachment;
    

    private bool hasMovedParts;
    /// <summary>
    /// Frame of the previous Shoot call, used to tell fire held across consecutive frames from a
    /// fresh shot.
    /// </summary>
    private int frameNRofLastShot;

    /// <summary>
    /// ID shared by every shot of one burst and sent with the shot reports.
    /// </summary>
    private int currentBurstID = 0;

    private GameObject newEffect;
    public BulletEffectType currentBulletEffectType;
}
