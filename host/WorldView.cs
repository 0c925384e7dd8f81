// What "show" prints of the world, in place of the screen: the players (with the match's players that
// have no body in the scene, and the health bar a blessing shows over one), the items lying about, the
// projectiles that stick, the cars, the ring, the day cycle and the sounds played since the last show;
// then the requests the server stand-in took and did not answer since the last show, by their codes'
// names, for the user to answer with an "event" line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using FMODUnity;
using Landfall.Network;
using TABGPhoton.Common;
using UnityEngine;

namespace Host
{
    public static class WorldView
    {
        public static void Show(TextWriter output)
        {
            PhotonServerHandler server = UnityEngine.Object.FindObjectOfType<PhotonServerHandler>();
            TABGPlayerClient[] match = server != null && server.LocalPlayer != null ? server.AllPlayers : new TABGPlayerClient[0];
            foreach (Player player in UnityEngine.Object.FindObjectsOfType<Player>())
            {
                TABGPlayerClient client = match.FirstOrDefault(c => c.PlayerObject == player.gameObject);
                string name = client == null ? Plain(player.name) : $"{client.PlayerIndex} {client.PlayerName} (group {client.GroupIndex})";
                Transform hip = player.GetComponentInChildren<Hip>()?.transform ?? player.transform;
                PlayerDeath death = player.GetComponent<PlayerDeath>();
                string state = death == null ? "" : $", health {Number(death.health)}, {(death.dead ? "dead" : death.isDown ? "down" : "alive")}";
                HoldableObject held = player.GetComponent<Holding>()?.heldObject;
                string[] attached = held == null ? new string[0] : held.GetComponentsInChildren<WeaponAttatchment>().Select(a => Plain(a.name)).ToArray();
                string holds = held == null ? "nothing" : Plain(held.name) + (attached.Length > 0 ? " with " + string.Join(", ", attached) : "");
                Sitting sitting = player.GetComponent<Sitting>();
                string seat = sitting != null && sitting.isSeated && sitting.currentSeat != null ? $", seated in {Plain(sitting.currentSeat.transform.root.name)} seat {sitting.currentSeat.NetworkIndex}" : "";
                Transform eyes = player == Player.localPlayer && player.m_playerCamera != null ? player.m_playerCamera.transform : null;
                string view = eyes == null ? "" : $", looks from {Position(eyes.position)} along {Position(eyes.forward)}";
                // The field of view only while it differs from the options' by a degree or more (aiming narrows it).
                Camera lens = eyes?.GetComponent<Camera>();
                if (lens != null && Math.Abs(lens.fieldOfView - OptionsHolder.FOV) >= 1f) view += $", field of view {Number(lens.fieldOfView)}";
                HealthBar bar = player.GetComponentInChildren<HealthBar>();
                string shown = bar != null && bar.fill != null ? $", a health bar over it: {Mathf.RoundToInt(bar.fill.fillAmount * 100)} %" : "";
                output.WriteLine($"player {name}: at {Position(hip.position)}{state}, holds {holds}{seat}{view}{shown}");
            }
            foreach (TABGPlayerClient client in match.Where(c => c.PlayerObject == null))
            {
                string state = client.IsDead ? "dead" : client.IsDowned ? "down" : "alive";
                output.WriteLine($"player {client.PlayerIndex} {client.PlayerName} (group {client.GroupIndex}): no body, health {Number(client.Health)}, {state}");
            }
            foreach (Pickup item in UnityEngine.Object.FindObjectsOfType<Pickup>().Where(Lying))
            {
                string network = server != null ? $", network index {item.NetworkIndex}" : "";
                output.WriteLine($"item {Plain(item.name)}: at {Position(item.transform.position)}, loot {item.m_itemIndex}{network}, quantity {item.m_quanitity}");
            }
            foreach (ProjectileHitSticky sticky in UnityEngine.Object.FindObjectsOfType<ProjectileHitSticky>())
            {
                ProjectileSyncWatcher watcher = sticky.GetComponent<ProjectileSyncWatcher>();
                string synced = watcher != null ? $", watcher {watcher.WatcherIndex}" : "";
                string stuck = sticky.stuckTransform != null ? "stuck in " + Plain(sticky.stuckTransform.name) : "flying";
                output.WriteLine($"projectile {Plain(sticky.name)}: at {Position(sticky.transform.position)}{synced}, {stuck}");
            }
            foreach (Car car in UnityEngine.Object.FindObjectsOfType<Car>())
            {
                Rigidbody body = car.mainRig != null ? car.mainRig : car.GetComponent<Rigidbody>();
                Vector3 at = body != null ? body.position : car.transform.position;
                float speed = body != null ? body.velocity.magnitude : 0f;
                string[] riders = car.GetComponentsInChildren<Seat>().Where(s => s.occupant != null).Select(s => Plain(s.occupant.name)).ToArray();
                output.WriteLine($"car {Plain(car.name)}: at {Position(at)}, speed {Number(speed)}, riders: {(riders.Length == 0 ? "none" : string.Join(", ", riders))}");
            }
            TheRing ring = UnityEngine.Object.FindObjectOfType<TheRing>();
            if (ring != null)
            {
                output.WriteLine($"ring: centre {Position(ring.currentBluePosition)}, size {Number(ring.currentBlueSize)}; next: centre {Position(ring.currentWhiteRingPosition)}, size {Number(ring.currentWhiteSize)}");
            }
            DayAndNightCycle day = UnityEngine.Object.FindObjectOfType<DayAndNightCycle>();
            if (day != null)
            {
                string sun = day.sunX != null ? $", sun at {Number(day.sunX.eulerAngles.x)} degrees" : "";
                output.WriteLine($"day: time of day {day.timeOfDay.ToString("0.00", CultureInfo.InvariantCulture)}{sun}");
            }
            // The sounds played since the last show (a one-shot with no event plays none); a run of one sound
            // is one line, with the last one's place.
            List<RuntimeManager.OneShot> played = RuntimeManager.PlayedOneShots.Where(s => !string.IsNullOrEmpty(s.path)).ToList();
            RuntimeManager.PlayedOneShots.Clear();
            for (int first = 0, next; first < played.Count; first = next)
            {
                for (next = first + 1; next < played.Count && played[next].path == played[first].path; next++) { }
                string times = next - first > 1 ? $" ({next - first} times, the last)" : "";
                output.WriteLine($"sound {played[first].path}{times}: at {Position(played[next - 1].position)}");
            }
            // A run of requests of one kind (the player's position updates) is one line, with the last one's bytes.
            List<KeyValuePair<byte, Dictionary<byte, object>>> taken = LocalGameServer.NewlyTaken();
            for (int first = 0, next; first < taken.Count; first = next)
            {
                string kind = Kind(taken[first].Key, taken[first].Value);
                for (next = first + 1; next < taken.Count && Kind(taken[next].Key, taken[next].Value) == kind; next++) { }
                string times = next - first > 1 ? $" ({next - first} times, the last)" : "";
                output.WriteLine($"request {kind}{times}: {Parameters(taken[next - 1].Value)}");
            }
        }

        /// <summary>Whether an item lies in the world: not held, carried on a back or part of a player.</summary>
        private static bool Lying(Pickup item)
        {
            HoldableObject holdable = item.GetComponent<HoldableObject>();
            return !item.onBack && !(holdable != null && holdable.isHeld) && item.GetComponentInParent<Player>() == null;
        }

        /// <summary>A taken request's kind: its operation's name, and the name of its event tag (RaiseEvent)
        /// or sub-operation (RPCCall; the number for other operations).</summary>
        private static string Kind(byte code, Dictionary<byte, object> parameters)
        {
            string kind = Enum.IsDefined(typeof(OperationCode), code) ? ((OperationCode)code).ToString() : code.ToString();
            if (code == (byte)OperationCode.RaiseEvent && parameters.TryGetValue(ParameterCode.Custom, out object tag) && tag is byte t)
            {
                kind += " " + ConstName(t, typeof(EventTags));
            }
            else if (parameters.TryGetValue(ParameterCode.SubOpCode, out object sub) && sub is byte s)
            {
                kind += " " + (code == (byte)OperationCode.RPCCall ? ConstName(s, typeof(SubOpCode), typeof(CustomSubOpCodes)) : s.ToString());
            }
            return kind;
        }

        /// <summary>The bytes of a request's data, then any parameters besides its data, tag and sub-operation.</summary>
        private static string Parameters(Dictionary<byte, object> parameters)
        {
            var text = new List<string>();
            if (parameters.TryGetValue(ParameterCode.Data, out object data)) text.Add(Value(data));
            foreach (KeyValuePair<byte, object> other in parameters.Where(p => p.Key != ParameterCode.Data && p.Key != ParameterCode.Custom && p.Key != ParameterCode.SubOpCode))
            {
                text.Add($"[{other.Key}] {Value(other.Value)}");
            }
            return string.Join(" ", text);
        }

        private static string ConstName(byte value, params Type[] types)
        {
            return types.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(f => f.IsLiteral && f.GetValue(null) is byte b && b == value)?.Name ?? value.ToString();
        }

        private static string Value(object value)
        {
            return value is byte[] bytes ? (bytes.Length == 0 ? "(none)" : BitConverter.ToString(bytes).Replace('-', ' ')) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string Position(Vector3 v) => $"({Number(v.x)}, {Number(v.y)}, {Number(v.z)})";

        private static string Number(float value)
        {
            float rounded = (float)Math.Round(value, 1);
            return (rounded == 0f ? 0f : rounded).ToString("0.#", CultureInfo.InvariantCulture);
        }

        private static string Plain(string name) => name.Replace("(Clone)", "");
    }
}
