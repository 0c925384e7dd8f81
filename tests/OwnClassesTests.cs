// The project's own classes that were missing, through the code that uses them: J25 blessing
// cooldowns, J35 chat censor, and the presentation helpers of menus (J01, J02) and doors (J23).
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class OwnClassesTests : EngineTest
    {
        private static BlessingCooldownHandler Cooldowns(Transform player)
        {
            var handler = new GameObject("Cooldowns").AddComponent<BlessingCooldownHandler>();
            handler.transform.SetParent(player);
            return handler;
        }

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

            handler.SetCurseValue(shield, 40f, 100f, "HP");
            Engine.RunFrame();
            Assert.Equal("40/100 HP", text.text);
            Assert.Equal(0.4f, fill.fillAmount, 3);

            handler.ReleaseCurseValue(shield);
            handler.TryDoBlessing(shield, "Defensive");
            Engine.RunSeconds(1f);
            Assert.InRange(fill.fillAmount, 0.7f, 0.8f);
            Assert.StartsWith("3.", text.text);
        }

        [Fact]
        public void TheChatCensorStarsWholeRudeWordsEvenWrittenWithLookAlikeDigits()
        {
            string text = "you SH1TTY n00b, gg";

            new DontBeRude().CensorString(ref text);

            Assert.Equal("you ****** ****, gg", text);
        }

        [Fact]
        public void TheChatCensorLeavesWordsThatOnlyHoldARudeWordInside()
        {
            string text = "scrap the Mississippi plan";

            new DontBeRude().CensorString(ref text);

            Assert.Equal("scrap the Mississippi plan", text);
        }

        [Fact]
        public void PlayAllCurveAnimsHidesAndShowsEveryChildFromItsOwnScale()
        {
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

            hover.OnPointerEnter(null);
            Engine.RunSeconds(2f);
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
            animation.curve = AnimationCurve.Linear(0f, 0f, 0.5f, 1f);
            var mapDoor = door.AddComponent<MapDoorTAG>();

            mapDoor.OpenDoor();
            Engine.RunSeconds(1f);

            Assert.True(Vector3.Distance(Vector3.one * 2f, door.transform.localScale) < 1e-3f);
        }
    }
}
