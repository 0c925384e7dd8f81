// The prefabs the match's server handler instantiates from its events, with blank art: the ring (its
// white and blue zones and, in the blue one, the gate pillars its wall is cloned from), the drop
// vehicle, the spell drop (a chest to open and its spawn point), the planted bomb (to defuse), the
// bomb's blast and the spectator screen.
using UnityEngine;

namespace Host
{
    public static class MatchPrefabs
    {
        /// <summary>The ring: the server's answer gives its sizes, speeds and base time when it is spawned.
        /// The gates turn about the blue zone's centre and scale with it (its scale is its diameter), so each
        /// wall, facing the centre half a scale out, stands on the ring's edge as it moves and shrinks.</summary>
        public static GameObject Ring() => Prefabs.Asset(() =>
        {
            var root = new GameObject("TheRing");
            Transform white = Ui.Plain(root.transform, "White").transform;
            Transform blue = Ui.Plain(root.transform, "Blue").transform;
            blue.localScale = Vector3.one * 4000f;
            GameObject gates = Ui.Plain(blue, "Gates");
            GameObject template = Ui.Plain(gates.transform, "Pillar");
            GameObject wall = Ui.Plain(template.transform, "Wall");
            wall.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            Ui.Plain(wall.transform, "Cube");
            Ui.Plain(wall.transform, "Probe").AddComponent<Raycast>();
            var follow = wall.AddComponent<FollowTransform>();
            follow.target = template.transform;
            follow.local = true;
            follow.offset = new Vector3(0f, 0f, 0.5f);
            wall.AddComponent<GroundMover>();
            GameObject anims = Ui.Plain(template.transform, "Anims");
            anims.SetActive(false);
            var pillar = template.AddComponent<RingPillar>();
            pillar.pillar = wall.transform;
            pillar.pillarParent = Ui.Plain(root.transform, "Walls").transform;
            pillar.anims = anims;
            var effect = gates.AddComponent<RingEffect>();
            effect.pillarBase = template;
            effect.lava = Ui.Plain(root.transform, "Lava");
            effect.lava.SetActive(false);
            var ring = root.AddComponent<TheRing>();
            ring.white = white;
            ring.blue = blue;
            ring.ringTimes = new float[] { 60f, 50f, 40f, 30f, 20f, 10f };
            ring.ringCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            ring.currentWhiteSize = 4000f;
            return root;
        });

        /// <summary>The drop vehicle: its first child flies the path, carrying the local player's seat
        /// (whose rider moves with the vehicle's body) and the seat's exit below it.</summary>
        public static GameObject Plane() => Prefabs.Asset(() =>
        {
            var root = new GameObject("Dropper");
            root.AddComponent<Dropper>();
            GameObject plane = Ui.Plain(root.transform, "Plane");
            var body = plane.AddComponent<Rigidbody>();
            body.isKinematic = true;
            var seat = Ui.Plain(plane.transform, "Seat", new Vector3(0f, -1f, 0f)).AddComponent<Seat>();
            seat.inheritVelocityFromRig = body;
            Ui.Plain(seat.transform, "Exit", new Vector3(0f, -3f, 0f)).AddComponent<SeatExit>();
            return root;
        });

        /// <summary>A spell drop: looking at its chest and pressing Interact asks the server to open it;
        /// its loot comes out at the first rare spawn point.</summary>
        public static GameObject SpellDrop() => Prefabs.Asset(() =>
        {
            var root = new GameObject("SpellDrop");
            var drop = root.AddComponent<WorldDrop>();
            drop.rareSpawns = Ui.Plain(root.transform, "RareSpawns");
            Ui.Plain(drop.rareSpawns.transform, "Spawn", new Vector3(0f, 1f, 1.5f));
            GameObject chest = Ui.Plain(root.transform, "Chest", new Vector3(0f, 0.5f, 0f));
            chest.AddComponent<BoxCollider>();
            var open = chest.AddComponent<InteractableEvent>();
            open.promt = "PRESS [ {0} ] TO OPEN";
            open.onInteract.AddListener(drop.ClickToOpen);
            return root;
        });

        /// <summary>The planted bomb: looking at it and pressing Interact asks the server to defuse it.</summary>
        public static GameObject PlantedBomb() => Prefabs.Asset(() =>
        {
            var root = new GameObject("PlantedBomb");
            root.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.2f, 0.3f);
            root.AddComponent<BombDefuseInteractable>();
            return root;
        });

        /// <summary>The bomb's blast where it went off (its look and sound are art, left blank).</summary>
        public static GameObject BombExplosion() => Prefabs.Asset(() => new GameObject("BombExplosion"));

        /// <summary>The screen shown while there is no one to spectate: a camera of its own.</summary>
        public static GameObject SpectatorScreen() => Prefabs.Asset(() =>
        {
            var root = new GameObject("SpectatorScreen");
            root.AddComponent<Camera>();
            return root;
        });
    }
}
