// What the Battle Royale scene holds besides the match's own objects (MatchScenes), with blank art:
// the underworld boss fight that a death with spectate 254 turns on (BossParent, whose first child,
// inactive, carries the BossFightHandler with the boss-fight player, the fight's timer, its
// challenge: the boss that chases the player, and its floor 200 m above the map) and the day cycle
// the server's time of day sets, with its sun.
using DeepSky.Haze;
using UnityEngine;
using UnityEngine.PostProcessing;

namespace Host
{
    public static class BattleRoyaleScene
    {
        /// <summary>Adds the boss fight and the day cycle; player is the player prefab the match spawns
        /// its players from: a copy of it in the fight, kept inactive under a held object that stays off and
        /// moving with the fight, is what the fight spawns the local player from.</summary>
        public static void Build(GameObject player)
        {
            BuildBossFight(player);
            BuildDayCycle();
        }

        /// <summary>Where the fight is: 200 m above the point of the map the player comes back to
        /// (BossFightHandler.GetCurrentPlayerPosition), on its own floor.</summary>
        private static readonly Vector3 Arena = new Vector3(0f, 200f, 0f);

        private static void BuildBossFight(GameObject player)
        {
            var parent = new GameObject("BossParent").AddComponent<BossParent>();
            parent.transform.position = Arena;
            GameObject fight = Ui.Plain(parent.transform, "BossFight");
            fight.SetActive(false);
            Scenes.Ground().transform.SetParent(fight.transform, false);
            var handler = fight.AddComponent<BossFightHandler>();
            GameObject held = Ui.Plain(fight.transform, "Held");
            held.SetActive(false);
            GameObject fightPlayer = Object.Instantiate(player, held.transform);
            Fields.Set(handler, "m_BossPlayer", fightPlayer);
            handler.timerObj = Timer(fight.transform);
            handler.challengeObject = Challenge(fight.transform);
        }

        /// <summary>The fight's time limit on the screen, 30 s: once it runs out the underworld takes 100
        /// a second from the player.</summary>
        private static GameObject Timer(Transform parent)
        {
            GameObject root = Ui.Object(parent, "BossTimer", false);
            var timer = root.AddComponent<DeathTimer>();
            timer.timer = 30f;
            timer.dmgPerTick = 100f;
            timer.text = Ui.Text(root.transform, "TimeLeft");
            timer.barImage = Ui.Image(root.transform, "TimeBar");
            return root;
        }

        /// <summary>The challenge: the boss, spawned 12 m in front of the player facing it, runs to the
        /// player for as long as the fight lasts.</summary>
        private static GameObject Challenge(Transform parent)
        {
            GameObject root = Ui.Plain(parent, "Challenge");
            root.SetActive(false);
            var boss = root.AddComponent<BossController>();
            boss.playerPrefab = BossUnit().GetComponent<Player>();
            boss.gear = new Gear[0];
            boss.stats = new CharacterStatMods();
            boss.eyeMat = Ui.Material("BossEyes");
            boss.bodyMat = Ui.Material("BossBody");
            boss.healthBar = HealthBar();
            GameObject spawn = Ui.Plain(root.transform, "Spawn", new Vector3(0f, 0f, 12f));
            spawn.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            spawn.AddComponent<BossControllerSpawn>();
            var phase = Ui.Plain(root.transform, "Chase").AddComponent<BossControllerActionPhase>();
            phase.conditions = new[] { new PhaseCondition { conditionType = PhaseCondition.ConditionType.HealthAtOrBelow, healthPercentage = 0f } };
            phase.groupInteraction = BossControllerActionPhase.MultipleConditionInteraction.Or;
            var chase = Ui.Plain(phase.transform, "RunToPlayer").AddComponent<BossControllerAction_Combination>();
            chase.actions = new[] { new BossControllerAction_CombinationInstance { actionType = BossControllerAction_CombinationInstance.ActionType.GoToPlayer } };
            chase.completionType = BossControllerAction_Combination.CompletionType.Time;
            chase.completionTime = 5f;
            return root;
        }

        /// <summary>The boss unit: the training dummy with its skin where the boss controller paints
        /// it, Body/Model/TabsUnit.</summary>
        private static GameObject BossUnit() => AssetScope.Of(() =>
        {
            GameObject unit = PlayerPrefab.BuildDummy();
            unit.name = "Boss";
            Transform model = AssetScope.Child(unit.transform.Find("Body"), "Model").transform;
            Transform skin = unit.transform.Find("TabsUnit");
            skin.SetParent(model, false);
            skin.gameObject.AddComponent<SkinnedMeshRenderer>();
            return unit;
        });

        private static HealthBar HealthBar() => Prefabs.Asset(() =>
        {
            GameObject root = Ui.Object(null, "BossHealthBar");
            var bar = root.AddComponent<HealthBar>();
            bar.fill = Ui.Image(root.transform, "Fill");
            return root;
        }).GetComponent<HealthBar>();

        /// <summary>The day cycle: dark at 0 and 1, brightest at 0.5, with the sun turning on its two
        /// pivots and the haze zone's one context.</summary>
        private static void BuildDayCycle()
        {
            var cycle = new GameObject("DayAndNight").AddComponent<DayAndNightCycle>();
            cycle.timeFrames = new[]
            {
                new DayAndNightCycle.TimeOfDay { time = 0f, lightStr = 0.1f, exposure = -1f, sunColor = new Color(0.3f, 0.3f, 0.6f), keyframeName = "Night" },
                new DayAndNightCycle.TimeOfDay { time = 0.5f, lightStr = 1.5f, exposure = 0.5f, sunColor = Color.white, keyframeName = "Noon" },
                new DayAndNightCycle.TimeOfDay { time = 1f, lightStr = 0.1f, exposure = -1f, sunColor = new Color(0.3f, 0.3f, 0.6f), keyframeName = "Midnight" }
            };
            cycle.defaultUI = ScriptableObject.CreateInstance<PostProcessingProfile>();
            cycle.sunY = Ui.Plain(cycle.transform, "SunY").transform;
            cycle.sunX = Ui.Plain(cycle.sunY, "SunX").transform;
            cycle.light = Ui.Plain(cycle.sunX, "Sun").AddComponent<Light>();
            cycle.sunYCurve = Ui.Curve(0f, 0f, 1f, 360f);
            cycle.sunXCurve = Ui.Curve(0f, -90f, 0.5f, 90f, 1f, -90f);
            cycle.core = cycle.gameObject.AddComponent<DS_HazeCore>();
            cycle.zone = cycle.gameObject.AddComponent<DS_HazeZone>();
            cycle.zone.Context.m_ContextItems.Add(new DS_HazeContextItem());
            cycle.skyMat = Ui.Material("Sky");
            cycle.sunMat = Ui.Material("Sun");
            cycle.oceanMat = Ui.Material("Ocean");
        }
    }
}
