// Status effects and spells on the offline player of the start: blasts that carry poison or fire
// (ticking damage, only fire lethal), storm charge that zaps once full, the orb of sight that carries
// the view, and the reveal spell's outline copies.
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test spawns the offline player, holds it still and drives an effect through the
    /// engine's clock, checking health, objects and other players afterwards.
    /// </summary>
    public class EffectsTests : PlayerSceneTest
    {
        /// <summary>A grenade's blast that carries a player effect and deals no damage of its own.</summary>
        private static void Blast(Vector3 position, PlayerEffectType effect, float amount, float duration)
        {
            // The prefab is built inside AssetScope and then instantiated. Its explosion fires by
            // itself with zero damage over a 3 m radius, so any harm comes from the effect it
            // carries.
            GameObject prefab = AssetScope.Of(() =>
            {
                var go = new GameObject("Gas");
                var carried = go.AddComponent<AddPlayerEffect>();
                carried.effectType = effect;
                carried.amount = amount;
                carried.duration = duration;
                var explosion = go.AddComponent<Explosion>();
                explosion.radius = 3f;
                explosion.damage = 0f;
                explosion.auto = true;
                return go;
            });
            Object.Instantiate(prefab, position, Quaternion.identity);
        }

        [Fact]
        public void APoisonBlastWearsThePlayerDownToUnderAPointButOnlyAFireBlastDownsIt()
        {
            Player player = Spawn();
            HoldStill(player);
            PlayerDeath death = player.m_playerDeath;
            Player dummy = OtherPlayer(player);
            // The damage is divided by the global multiplier so that exactly 80 is taken once it
            // is applied, leaving 20 health.
            death.TakeDamage(Vector3.up * 80f / PlayerDeath.globalDmgMultiplier, player.m_hip.transform.position);
            Assert.Equal(20f, death.health, 3);

            // Four ticks, half a second apart, of a quarter of the poison each.
            Blast(player.m_torso.transform.position + Vector3.forward, PlayerEffectType.Poison, 40f, 2f);
            // Two frames after the blast no tick has landed yet; the first comes about half a
            // second later.
            Frames(2);
            Assert.Equal(20f, death.health, 3);
            Engine.RunSeconds(0.6f);
            // The first tick is a quarter of 40, which is 10, scaled by the global multiplier.
            Assert.Equal(20f - 10f * PlayerDeath.globalDmgMultiplier, death.health, 3);
            Engine.RunSeconds(2f);
            // After all four ticks health stops at 0.9 instead of falling to zero, so poison alone
            // leaves the player standing.
            Assert.Equal(0.9f, death.health, 3);
            Assert.False(death.isDown);
            // The other player is untouched by the poison blast, and again by the fire blast
            // below.
            Assert.Equal(100f, dummy.m_playerDeath.health);

            // Fire of 100 over one second is expected to down or kill the player within 1.5 s.
            Blast(player.m_torso.transform.position + Vector3.forward, PlayerEffectType.Fire, 100f, 1f);
            Engine.RunSeconds(1.5f);

            Assert.True(death.isDown || death.dead);
            Assert.Equal(100f, dummy.m_playerDeath.health);
            AssertNoExceptions();
        }

        [Fact]
        public void StormChargeDecaysBetweenHitsAndZapsThePlayerOnceItIsFull()
        {
            Player player = Spawn();
            HoldStill(player);
            var effects = player.GetComponentInChildren<PlayerEffects>();
            var charge = player.GetComponentInChildren<PlayerChargedEffectHandler>();
            // The parts a player prefab gives the charge: its sparks, events and the zap's effect.
            var sparks = new GameObject("Sparks");
            sparks.transform.SetParent(charge.transform, false);
            sparks.SetActive(false);
            // A bare component has no sparks, events or zap effect, so each is set here; the
            // sparks start inactive so that switching them on can be checked.
            charge.zapCharge.toggleObjects = new[] { sparks };
            charge.zapCharge.addChargeEvent = new UnityEvent();
            charge.zapCharge.finishCargeEvent = new UnityEvent();
            int zaps = 0;
            charge.zapCharge.finishCargeEvent.AddListener(() => zaps++);
            charge.zapCharge.chargeEffect = AssetScope.Of(() => new GameObject("Zap"));
            float health = player.m_playerDeath.health;

            // Each Storm call adds its amount to the charge; 0.5 turns the sparks on but does not
            // zap.
            effects.CallNetworkedMiscEffect(PlayerEffectType.Storm, 0.5f, 0f);
            Frames(1);
            Assert.True(sparks.activeSelf);
            // A second passes between hits so the charge decays, and the second 0.5 therefore does
            // not fill it: no zap and no damage.
            Engine.RunSeconds(1f);
            effects.CallNetworkedMiscEffect(PlayerEffectType.Storm, 0.5f, 0f);
            Frames(1);
            Assert.Equal(0, zaps);
            Assert.Equal(health, player.m_playerDeath.health);

            // Another 0.2 on top of the decayed charge fills it: one zap, the zap's damage taken,
            // the charge reset to 0 and the sparks off.
            effects.CallNetworkedMiscEffect(PlayerEffectType.Storm, 0.2f, 0f);
            Frames(1);

            Assert.Equal(1, zaps);
            Assert.Equal(health - charge.zapCharge.dmg, player.m_playerDeath.health, 3);
            Assert.Equal(0f, charge.zapCharge.chargeAmount);
            Assert.False(sparks.activeSelf);
            // Exactly one PublicGameObject points at the torso, so the zap effect is tied to this
            // player.
            Assert.Single(Object.FindObjectsOfType<PublicGameObject>(), p => p.publicGameObject == player.m_torso.gameObject);
            AssertNoExceptions();
        }

        /// <summary>The buff of a player prefab: its model's normal body and the muscled one.</summary>
        private static Gains Buff(Player player)
        {
            // The player prefab holds the Unit and BuffUnit bodies under TabsUnit, and Gains
            // switches from the first to the second.
            Transform model = player.transform.Find("TabsUnit");
            var gains = player.gameObject.AddComponent<Gains>();
            gains.defaultBody = model.Find("Unit").gameObject;
            gains.newBody = model.Find("BuffUnit").gameObject;
            return gains;
        }

        [Fact]
        public void TheFiftyFirstLiftBuffsTheControlledPlayerAndItsFistsButLiftsDoNothingForOthers()
        {
            Player player = Spawn();
            HoldStill(player);
            Gains gains = Buff(player);
            Gains dummysGains = Buff(OtherPlayer(player));
            Frames(1);
            MeleeWeapon fist = player.GetComponentInChildren<MeleeWeapon>();
            float punch = fist.damageOnHit;

            // Fifty lifts are not enough: there is no buff yet and the fist's damage is unchanged.
            for (int i = 0; i < 50; i++) gains.AddLift();
            Assert.False(gains.hasGains);
            Assert.Equal(punch, fist.damageOnHit);
            // The fifty-first lift crosses the threshold for the controlled player.
            gains.AddLift();
            // Sixty lifts on the other player leave it unbuffed, because lifts only count for the
            // controlled player.
            for (int i = 0; i < 60; i++) dummysGains.AddLift();

            Assert.True(gains.hasGains);
            Assert.False(gains.defaultBody.activeSelf);
            Assert.True(gains.newBody.activeSelf);
            // The buffed body goes on layer 13, and every melee weapon on the player then deals
            // 150.
            Assert.Equal(13, gains.newBody.layer);
            Assert.All(player.GetComponentsInChildren<MeleeWeapon>(), m => Assert.Equal(150f, m.damageOnHit));
            Assert.False(dummysGains.hasGains);
            Assert.True(dummysGains.defaultBody.activeSelf);
            AssertNoExceptions();
        }

        [Fact]
        public void AnOrbOfSightCarriesTheViewUntilFireIsPressedAfterItsFirstMoment()
        {
            Player player = Spawn();
            HoldStill(player);
            Transform view = player.m_playerCamera.transform;
            var orb = new GameObject("OrbOfSight");
            // The orb starts 3 m up and 8 m ahead of the camera, so a camera found on the orb must
            // have moved there.
            orb.transform.position = view.position + new Vector3(0f, 3f, 8f);
            var eye = new GameObject("Eye");
            eye.transform.SetParent(orb.transform, false);
            orb.AddComponent<Spell_OrbOfSight>();
            // After two frames the eye is hidden and the camera sits on the orb.
            Frames(2);
            Assert.False(eye.activeSelf);
            Assert.True(Vector3.Distance(orb.transform.position, view.position) < 0.05f, view.position.ToString());

            // A fire press straight after the start does not release the view: the camera still
            // follows the orb when it moves.
            Input.Press(KeyCode.Mouse0);
            orb.transform.position += new Vector3(2f, 0f, 1f);
            Frames(1);
            Assert.True(Vector3.Distance(orb.transform.position, view.position) < 0.05f, view.position.ToString());

            // After 0.3 s a fire press ends the orb's hold, and the view returns to its parent
            // even while the orb moves 5 m further.
            Engine.RunSeconds(0.3f);
            Input.Press(KeyCode.Mouse0);
            Frames(1);
            orb.transform.position += new Vector3(0f, 0f, 5f);
            Engine.RunSeconds(0.5f);

            Assert.True(Vector3.Distance(view.parent.position, view.position) < 0.1f, view.localPosition.ToString());
            AssertNoExceptions();
        }

        [Fact]
        public void ARevealBlastShowsAnOutlineCopyOfEveryPlayerItCatchesForItsDisplayTime()
        {
            Player player = Spawn();
            HoldStill(player);
            // The mate stands 2 m away, and the blast is placed halfway between the player and the
            // mate; the far player is meant to stay outside the 4 m radius.
            Player mate = Teammate(player, 2f);
            Player far = OtherPlayer(player);
            var outline = new Material(Shader.Find("Standard")) { name = "FriendOutline" };
            foreach (Player caught in new[] { player, mate, far })
            {
                // The body's model, as the player prefab holds it under Body.
                var model = new GameObject("Model");
                model.transform.SetParent(caught.transform.Find("Body"), false);
                var skin = model.AddComponent<MeshRenderer>();
                // Each model gets two materials so the test shows that every slot of a copy is
                // replaced by the outline.
                skin.sharedMaterials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
                model.AddComponent<Eyes>();
            }
            GameObject prefab = AssetScope.Of(() =>
            {
                var go = new GameObject("RevealBlast");
                var reveal = go.AddComponent<Spell_Reveal>();
                reveal.displayTime = 1f;
                reveal.fm1 = outline;
                // m1 gets a name of its own, so if a copy picked it instead of fm1 the material
                // check below would fail.
                reveal.m1 = new Material(Shader.Find("Standard")) { name = "EnemyOutline" };
                var explosion = go.AddComponent<Explosion>();
                explosion.radius = 4f;
                explosion.damage = 0f;
                explosion.auto = true;
                return go;
            });

            Object.Instantiate(prefab, (player.m_torso.transform.position + mate.m_torso.transform.position) / 2f, Quaternion.identity);
            Frames(2);

            MeshRenderer[] copies = Object.FindObjectsOfType<MeshRenderer>().Where(r => r.name == "Model(Clone)").ToArray();
            // There are two copies, not three, because the far player is outside the radius.
            Assert.Equal(2, copies.Length);
            foreach (MeshRenderer copy in copies)
            {
                Assert.Equal(new[] { outline, outline }, copy.sharedMaterials);
                // The copies keep their Eyes component, but it is disabled.
                Assert.False(copy.GetComponent<Eyes>().enabled);
            }
            // 1.2 s is past the 1 s display time, and by then the copies are gone.
            Engine.RunSeconds(1.2f);
            Assert.DoesNotContain(Object.FindObjectsOfType<MeshRenderer>(), r => r.name == "Model(Clone)");
            AssertNoExceptions();
        }
    }
}
