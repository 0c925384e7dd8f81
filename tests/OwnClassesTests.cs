// The project's own classes, through the code that uses them: blessings
// (slots, glorias, banners, cooldowns), chat (talking rocks, the censor), the rejoin notice,
// the drop vehicle's segments, and the presentation helpers of menus, doors
// and lines.
using FMODUnity;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its objects in code, parents them before adding the component under test
    /// where needed, and advances time with Engine.RunFrame or Engine.RunSeconds before asserting.
    /// </summary>
    public class OwnClassesTests : EngineTest
    {
        /// <summary>
        /// The handler goes on its own child of the player, beside the blessings that the Blessing
        /// helper parents there.
        /// </summary>
        private static BlessingCooldownHandler Cooldowns(Transform player)
        {
            var handler = new GameObject("Cooldowns").AddComponent<BlessingCooldownHandler>();
            handler.transform.SetParent(player);
            return handler;
        }

        /// <summary>A component on a new child, added after parenting so its Awake sees the root.</summary>
        private static T Child<T>(Transform parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The blessing is parented to the same player as the handler and given its cooldown in
        /// seconds.
        /// </summary>
        private static Blessing_Object Blessing(Transform player, float cooldown)
        {
            var blessing = new GameObject("Blessing").AddComponent<Blessing_Object>();
            blessing.transform.SetParent(player);
            blessing.cooldown = cooldown;
            return blessing;
        }

        [Fact]
        public void ABlessingFiresThenWaitsOutItsCooldownUnlessTheCurseResetsIt()
        {
            var player = new GameObject("Player").transform;
            BlessingCooldownHandler handler = Cooldowns(player);
            Blessing_Object dash = Blessing(player, 2f);
            handler.AddBlessing(dash);

            // With a 2 s cooldown, the first try fires and an immediate second try is refused.
            // After 2.1 s a try fires again and puts the blessing back on cooldown, until ResetCD
            // clears it.
            Assert.True(handler.TryDoBlessing(dash, "Dash", 0.05f));
            Assert.False(handler.TryDoBlessing(dash, "Dash", 0.05f));
            Engine.RunSeconds(2.1f);
            Assert.True(handler.TryDoBlessing(dash, "Dash", 0.05f));
            Assert.True(handler.IsOnCD(dash));

            dash.ResetCD();

            Assert.False(handler.IsOnCD(dash));
        }

        [Fact]
        public void TwoBlessingsOfOneTypeOnTheSameTriggerTakeTurns()
        {
            var player = new GameObject("Player").transform;
            BlessingCooldownHandler handler = Cooldowns(player);
            Blessing_Object dash = Blessing(player, 2f);
            Blessing_Object flicker = Blessing(player, 2f);

            // Neither blessing is registered with AddBlessing here. Once dash fires for the "Dash"
            // type, flicker is refused without going on cooldown. 0.1 s later dash is refused and
            // flicker fires, so the two take turns.
            Assert.True(handler.TryDoBlessing(dash, "Dash", 0.05f));
            Assert.False(handler.TryDoBlessing(flicker, "Dash", 0.05f));
            Assert.False(handler.IsOnCD(flicker));

            Engine.RunSeconds(0.1f);

            Assert.False(handler.TryDoBlessing(dash, "Dash", 0.05f));
            Assert.True(handler.TryDoBlessing(flicker, "Dash", 0.05f));
        }

        [Fact]
        public void BlessingsKeepTheirRegistrationOrderAndARemovedOneGivesUpItsPlace()
        {
            var player = new GameObject("Player").transform;
            BlessingCooldownHandler handler = Cooldowns(player);
            Blessing_Object first = Blessing(player, 1f);
            Blessing_Object second = Blessing(player, 1f);
            // second is registered after first and holds ID 1, even after first is added again.
            // Once first is destroyed and a frame has run, second moves up to ID 0.
            handler.AddBlessing(first);
            handler.AddBlessing(second);
            handler.AddBlessing(first);
            Assert.Equal(1, handler.GetBlessID(second));

            Object.Destroy(first.gameObject);
            Engine.RunFrame();

            Assert.Equal(0, handler.GetBlessID(second));
        }

        [Fact]
        public void ABlessingsOwnValueShowsInItsSlotInPlaceOfItsCooldown()
        {
            var player = new GameObject("Player").transform;
            BlessingCooldownHandler handler = Cooldowns(player);
            var fill = new GameObject("Fill").AddComponent<Image>();
            var text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
            handler.cooldownFills = new[] { fill };
            handler.valueTexts = new[] { text };
            Blessing_Object shield = Blessing(player, 4f);

            // While a curse value is set, the slot shows value, max and unit as "40/100 HP", and
            // the fill is their ratio, 40 / 100 = 0.4.
            handler.SetCurseValue(shield, 40f, 100f, "HP");
            Engine.RunFrame();
            Assert.Equal("40/100 HP", text.text);
            Assert.Equal(0.4f, fill.fillAmount, 3);

            // After release the slot shows the cooldown again. One second into the 4 s cooldown, 3
            // s remain, so the fill is expected near 3 / 4 = 0.75 and the text starts with "3.".
            handler.ReleaseCurseValue(shield);
            handler.TryDoBlessing(shield, "Defensive");
            Engine.RunSeconds(1f);
            Assert.InRange(fill.fillAmount, 0.7f, 0.8f);
            Assert.StartsWith("3.", text.text);
        }

        [Fact]
        public void AnAppliedBlessingTakesItsSlotWithAGloriaAndItsTriggerFiresOnlyOffCooldown()
        {
            var player = new GameObject("Player").transform;
            player.gameObject.AddComponent<PlayCatchphrase>();
            Cooldowns(player);
            var glorias = Child<GloriaHandler>(player, "Glorias");
            // Three glorias are built inactive, each with one renderer, and stored by slot index
            // so slot 1's visual can be checked.
            for (int i = 0; i < 3; i++)
            {
                var gloria = new GameObject("Gloria" + i);
                gloria.transform.SetParent(glorias.transform);
                gloria.SetActive(false);
                var renderer = gloria.AddComponent<MeshRenderer>();
                renderer.sharedMaterial = new Material((Shader)null);
                glorias.blessings[i] = new BlessingVisualizerInstance { root = gloria, renderers = new Renderer[] { renderer } };
            }
            var curses = Child<CurseHandler>(player, "Curses");
            GameObject prefab = AssetScope.Of(() =>
            {
                var go = new GameObject("Blessing of words2");
                var blessing = go.AddComponent<Blessing_Object>();
                blessing.cooldown = 3f;
                blessing.rarity = Curse.Rarity.Rare;
                go.AddComponent<Blessing_Trigger_CatchPhrase>().eventToCall = new UnityEvent();
                return go;
            });

            // The blessing is applied into slot 1. After a second, the applied copy must carry a
            // PublicInt of 1, the slot's gloria must be shown and its material must take the rare
            // colour.
            curses.ApplyCurse(prefab.GetComponent<Curse>(), false, isCurse: false, blessingIndex: 1);
            Engine.RunSeconds(1f);

            Curse applied = curses.currentBlessings[1];
            Assert.Equal(1, applied.GetComponent<PublicInt>().publicInt);
            Assert.True(glorias.blessings[1].root.activeSelf);
            Assert.Equal(Curse.rareColor, glorias.blessings[1].renderers[0].material.color);
            // Two tries in a row fire the trigger's event once, because the first starts the 3 s
            // cooldown. After 3.1 s a third try fires it again.
            int fired = 0;
            var trigger = applied.GetComponent<Blessing_Trigger_CatchPhrase>();
            trigger.eventToCall.AddListener(() => fired++);
            trigger.TryDoBlessing();
            trigger.TryDoBlessing();
            Assert.Equal(1, fired);
            Engine.RunSeconds(3.1f);
            trigger.TryDoBlessing();
            Assert.Equal(2, fired);

            // Clearing slot 1 hides its gloria and destroys the applied blessing. After the frame,
            // Unity's overloaded bool conversion reports the destroyed object as false.
            curses.ClearBlessing(1);
            Engine.RunFrame();
            Assert.False(glorias.blessings[1].root.activeSelf);
            Assert.False(applied);
        }

        [Fact]
        public void AnAppliedBlessingPlaysItsBannerWithItsNameAndASparkleBurst()
        {
            var player = new GameObject("Player").transform;
            Child<GloriaHandler>(player, "Glorias");
            // The banner holds an inactive "Blessing" child beside a "Curse" child, and
            // CurveAnimation goes on the "Blessing" child. The "Blessing" child also holds a name
            // text and a sparkle system with an inactive template particle and an amount of 4.
            // CurseVisual is given both children.
            var visual = new GameObject("Banner");
            visual.transform.SetParent(player);
            var blessingBanner = new GameObject("Blessing");
            blessingBanner.transform.SetParent(visual.transform);
            blessingBanner.SetActive(false);
            CurveAnimation bannerAnimation = blessingBanner.AddComponent<CurveAnimation>();
            Child<TextMeshProUGUI>(blessingBanner.transform, "Name");
            var sparkles = Child<GeneralParticleSystem>(blessingBanner.transform, "Sparkles");
            sparkles.particle = new GameObject("Sparkle");
            sparkles.particle.transform.SetParent(sparkles.transform);
            sparkles.particle.SetActive(false);
            sparkles.amount = 4;
            var curseBanner = new GameObject("Curse");
            curseBanner.transform.SetParent(visual.transform);
            var curseVisual = visual.AddComponent<CurseVisual>();
            curseVisual.blessingObject = blessingBanner;
            curseVisual.curseObject = curseBanner;
            var curses = Child<CurseHandler>(player, "Curses");
            GameObject prefab = AssetScope.Of(() =>
            {
                var go = new GameObject("Blessing of speed1");
                go.AddComponent<Blessing_Object>().curseName = "Blessing of speed";
                return go;
            });

            curses.ApplyCurse(prefab.GetComponent<Curse>(), true, isCurse: false);
            Engine.RunSeconds(0.5f);

            // Half a second after the blessing is applied, the curse banner is hidden and the
            // blessing banner shows the curseName and is animating in. At that point the sparkle
            // holder has only its template.
            Assert.False(curseBanner.activeSelf);
            Assert.Equal("Blessing of speed", blessingBanner.GetComponentInChildren<TextMeshProUGUI>().text);
            Assert.Equal(CurveAnimationUse.In, bannerAnimation.currentState);
            Assert.Equal(1, sparkles.transform.childCount);
            // At 1.7 s the four sparkles sit beside the template (4 + 1 = 5 children). By 3.2 s
            // they are gone again, leaving the template alone.
            Engine.RunSeconds(1.2f);
            Assert.Equal(5, sparkles.transform.childCount);
            Engine.RunSeconds(1.5f);
            Assert.Equal(1, sparkles.transform.childCount);
        }

        [Fact]
        public void CleansingACurseRemovesOneCurseOfThatNamePerCall()
        {
            var player = new GameObject("Player").transform;
            Child<GloriaHandler>(player, "Glorias");
            var curses = Child<CurseHandler>(player, "Curses");
            GameObject prefab = AssetScope.Of(() =>
            {
                var go = new GameObject("Curse of dust");
                go.AddComponent<Blessing_Object>().curseName = "Curse of dust";
                return go;
            });
            Curse curse = prefab.GetComponent<Curse>();
            // The same curse prefab is applied twice. A single RemoveCurse call must remove just
            // one copy, both from currentCurses and from the Curse components found under the
            // handler after the frame.
            curses.ApplyCurse(curse, false);
            curses.ApplyCurse(curse, false);

            curses.RemoveCurse(curse);
            Engine.RunFrame();

            Assert.Single(curses.currentCurses);
            Assert.Single(curses.GetComponentsInChildren<Curse>());
        }

        [Fact]
        public void ATalkingRockSpeaksItsTextInABubbleLetterByLetter()
        {
            GameObject bubble = AssetScope.Of(() =>
            {
                var go = new GameObject("ChatPopup");
                go.AddComponent<FollowTransform>();
                go.AddComponent<TABGChatPopup>();
                var text = new GameObject("Text").AddComponent<TextMeshPro>();
                text.transform.SetParent(go.transform);
                return go;
            });
            var rock = new GameObject("TalkingRock");
            var particles = new GameObject("Particles").AddComponent<ParticleSystem>();
            particles.transform.SetParent(rock.transform);
            particles.gameObject.SetActive(false);
            var talkingRock = rock.AddComponent<TalkingRock>();
            talkingRock.m_chatPopup = bubble;
            // The count of one-shot sounds is taken before Init, so only the sounds the rock plays
            // are counted.
            int sounds = RuntimeManager.PlayedOneShots.Count;

            talkingRock.Init("hi you");
            // No bubble exists 4.9 s after Init. The loop then runs up to 30 frames until one
            // appears.
            Engine.RunSeconds(4.9f);
            Assert.Null(Object.FindObjectOfType<TABGChatPopup>());

            for (int i = 0; i < 30 && !Object.FindObjectOfType<TABGChatPopup>(); i++)
            {
                Engine.RunFrame();
            }
            TMP_Text shown = Object.FindObjectOfType<TABGChatPopup>().GetComponentInChildren<TMP_Text>();
            // The bubble starts empty and spells out "hi you" within half a second. Five one-shot
            // sounds are played, the last being the parrot talk event, and the rock's inactive
            // particles are switched on.
            Assert.Equal("", shown.text);
            Engine.RunSeconds(0.5f);
            Assert.Equal("hi you", shown.text);
            Assert.True(particles.gameObject.activeSelf);
            Assert.Equal(5, RuntimeManager.PlayedOneShots.Count - sounds);
            Assert.Equal("event:/Player/ParrotTalk", RuntimeManager.PlayedOneShots[RuntimeManager.PlayedOneShots.Count - 1].path);
        }

        [Fact]
        public void TheDropVehicleChainsCopiesOfItsWormSegmentBehindItsBase()
        {
            var dropper = new GameObject("Dropper");
            var dropperBase = Child<DropperBaseTag>(dropper.transform, "Base");
            // The base sits at y = 100 and holds one segment with body, ground raycast, up-follow
            // and seat children. SpawnDropperSegments is added on the dropper's root.
            dropperBase.transform.position = new Vector3(0f, 100f, 0f);
            var segment = Child<WormSegment>(dropperBase.transform, "Segment");
            new GameObject("Body").transform.SetParent(segment.transform);
            Child<Raycast>(segment.transform, "Ground");
            Child<FollowUpNormal>(segment.transform, "Up");
            Child<Seat>(segment.transform, "Seat");

            dropper.AddComponent<SpawnDropperSegments>();
            Engine.RunFrame();

            WormSegment[] chain = dropperBase.GetComponentsInChildren<WormSegment>(true);
            // After one frame the base must hold ten segments spaced 25 apart along z, from 0 down
            // to -225. The original segment is the one at -125, and the whole chain holds a single
            // seat.
            Assert.Equal(10, chain.Length);
            float[] behind = System.Array.ConvertAll(chain, s => s.transform.position.z);
            System.Array.Sort(behind);
            Assert.Equal(new[] { -225f, -200f, -175f, -150f, -125f, -100f, -75f, -50f, -25f, 0f }, behind);
            Assert.Same(segment, System.Array.Find(chain, s => s.transform.position.z == -125f));
            Assert.Single(dropperBase.GetComponentsInChildren<Seat>(true));
        }

        [Fact]
        public void ALineEffectJoinsItsObjectToThePublicObjectUntilThatIsGone()
        {
            var owner = new GameObject("Owner").AddComponent<PublicGameObject>();
            owner.publicGameObject = new GameObject("Target");
            var line = new GameObject("Line");
            line.transform.SetParent(owner.transform);
            LineRenderer renderer = line.AddComponent<LineRenderer>();
            renderer.enabled = false;
            line.AddComponent<LineEffect>();
            line.AddComponent<LineEffectPublicGameObject>();

            // While the target exists, one frame enables the line's renderer. After the target is
            // destroyed, two frames are run before the renderer is expected to be off.
            Engine.RunFrame();
            Assert.True(renderer.enabled);

            Object.Destroy(owner.publicGameObject);
            Engine.RunFrame();
            Engine.RunFrame();
            Assert.False(renderer.enabled);
        }

        [Fact]
        public void TheRejoinNoticeRejoinsOnYesAndDropsTheMatchOnNo()
        {
            var canvas = Host.Ui.Object(null, "Canvas");
            // The holder is built inactive, given its notification prefab, and only then
            // activated. This way whatever the handler does on activation already sees
            // notificationObject set.
            GameObject holder = Host.Ui.Object(canvas.transform, "Notifications", active: false);
            holder.AddComponent<NotificationHandler>().notificationObject = Host.Prefabs.Notification();
            holder.SetActive(true);
            int rejoined = 0, declined = 0;

            // Two notices are queued, and after a frame both have Accept and Decline buttons.
            // Pressing the first Accept found and the second Decline found must call the rejoin
            // action once and the decline action once.
            NotificationHandler.Instance.RejoinLastMatch(() => rejoined++, () => { }, () => declined++);
            NotificationHandler.Instance.RejoinLastMatch(() => rejoined++, () => { }, () => declined++);
            Engine.RunFrame();
            Button[] accept = System.Array.FindAll(Object.FindObjectsOfType<Button>(), b => b.name == "Accept");
            Button[] decline = System.Array.FindAll(Object.FindObjectsOfType<Button>(), b => b.name == "Decline");
            Assert.Equal(2, accept.Length);

            Assert.True(accept[0].Press());
            Assert.True(decline[1].Press());

            Assert.Equal(1, rejoined);
            Assert.Equal(1, declined);
        }

        [Fact]
        public void TheChatCensorStarsWholeRudeWordsEvenWrittenWithLookAlikeDigitsButNotWordsHoldingOne()
        {
            // The censor replaces "SH1TTY" and "n00b" star for star, digits included (6 and 4
            // stars), and keeps the comma. It leaves "Mississippi" untouched, since a word that
            // only contains a rude one is not starred.
            string text = "you SH1TTY n00b, scrap the Mississippi plan";

            new DontBeRude().CensorString(ref text);

            Assert.Equal("you ****** ****, scrap the Mississippi plan", text);
        }

        [Fact]
        public void PlayAllCurveAnimsHidesAndShowsEveryChildFromItsOwnScale()
        {
            // Big starts at scale 2 and small at 1. PlayOut shrinks both to zero within 0.3 s, and
            // PlayIn brings each back to its own starting scale, 2 and 1.
            var panel = new GameObject("Panel").AddComponent<PlayAllCurveAnims>();
            var big = new GameObject("Big");
            big.transform.SetParent(panel.transform);
            big.transform.localScale = Vector3.one * 2f;
            CurveAnimation bigAnimation = big.AddComponent<CurveAnimation>();
            var small = new GameObject("Small");
            small.transform.SetParent(panel.transform);
            CurveAnimation smallAnimation = small.AddComponent<CurveAnimation>();

            panel.PlayOut();
            Assert.True(bigAnimation.IsPlaying());
            Engine.RunSeconds(0.3f);
            Assert.False(bigAnimation.IsPlaying());
            Assert.Equal(CurveAnimationUse.Out, smallAnimation.currentState);
            Assert.Equal(Vector3.zero, big.transform.localScale);
            Assert.Equal(Vector3.zero, small.transform.localScale);

            panel.PlayIn();
            Engine.RunSeconds(0.3f);
            Assert.Equal(CurveAnimationUse.In, bigAnimation.currentState);
            Assert.Equal(Vector3.one * 2f, big.transform.localScale);
            Assert.Equal(Vector3.one, small.transform.localScale);
        }

        [Fact]
        public void AWobbleButtonSpringsToItsHoverSizeAndBackAndJumpsWhenClicked()
        {
            var go = new GameObject("Button");
            Button button = go.AddComponent<Button>();
            var wobble = go.AddComponent<HoverEvent_WobbleButton>();
            HoverEvent hover = go.GetComponent<HoverEvent>();

            // The HoverEvent on the button receives enter and exit calls with null event data.
            hover.OnPointerEnter(null);
            Engine.RunSeconds(2f);
            // Two seconds after enter, the scale must have settled within 0.01 of max. Two seconds
            // after exit it must be within 0.01 of min, and a press must then push it below min.
            Assert.InRange(go.transform.localScale.x, wobble.max - 0.01f, wobble.max + 0.01f);

            hover.OnPointerExit(null);
            Engine.RunSeconds(2f);
            Assert.InRange(go.transform.localScale.x, wobble.min - 0.01f, wobble.min + 0.01f);

            button.Press();
            Engine.RunFrame();
            Assert.True(go.transform.localScale.x < wobble.min - 0.001f);
        }

        [Fact]
        public void AMapDoorOpensByPlayingItsCodeAnimation()
        {
            var door = new GameObject("Door");
            var animation = door.AddComponent<CodeAnimationTABG>();
            // The curve rises linearly from 0 to 1 over 0.5 s. A second after OpenDoor, the door's
            // scale is expected to be 2 on every axis.
            animation.curve = AnimationCurve.Linear(0f, 0f, 0.5f, 1f);
            var mapDoor = door.AddComponent<MapDoorTAG>();

            mapDoor.OpenDoor();
            Engine.RunSeconds(1f);

            Assert.True(Vector3.Distance(Vector3.one * 2f, door.transform.localScale) < 1e-3f);
        }
    }
}
