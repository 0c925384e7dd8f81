// The databases the menu and the match start load from Resources by name, in their plainest working
// form: a few real entries, blank art (empty materials and meshes).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Databases
    {
        /// <summary>The arena scenes of the Brawl mode, by map index (the room's map key).</summary>
        public static readonly string[] BrawlScenes = { "Brawl_Arena", "Brawl_Rooftops" };

        public static void Register()
        {
            Resources.Register("Gear Database", GearDatabase());
            Resources.Register("TABGColourDatabase", ColourDatabase());
            var brawl = ScriptableObject.CreateInstance<BrawlSceneDatabase>();
            brawl.SetScenes(new List<string>(BrawlScenes));
            Resources.Register("BrawlSceneDatabase", brawl);
        }

        /// <summary>Eight pieces of gear, two of each worn type (bone-attached hats and shoes, skinned
        /// shirts and trousers), and four colours; version 1 of the saved loadout.</summary>
        private static GearDatabase GearDatabase()
        {
            var items = new Dictionary<int, GearDataEntry>();
            (string name, Gear.GearType type, Gear.EquipType equip)[] gear =
            {
                ("Cap", Gear.GearType.HEAD, Gear.EquipType.BONE),
                ("Beanie", Gear.GearType.HEAD, Gear.EquipType.BONE),
                ("Shirt", Gear.GearType.TORSO, Gear.EquipType.SKINNED),
                ("Hoodie", Gear.GearType.TORSO, Gear.EquipType.SKINNED),
                ("Jeans", Gear.GearType.LEGS, Gear.EquipType.SKINNED),
                ("Shorts", Gear.GearType.LEGS, Gear.EquipType.SKINNED),
                ("Sneakers", Gear.GearType.FEET, Gear.EquipType.BONE),
                ("Boots", Gear.GearType.FEET, Gear.EquipType.BONE),
            };
            for (int i = 0; i < gear.Length; i++)
            {
                items.Add(i, new GearDataEntry(Prefabs.Gear(gear[i].name, gear[i].type, gear[i].equip), i));
            }
            var database = ScriptableObject.CreateInstance<GearDatabase>();
            database.name = "Gear Database";
            Fields.Set(database, "m_databaseVersion", 1);
            Fields.Set(database, "m_items", items);
            Fields.Set(database, "m_materials", new[] { Ui.Material("Red"), Ui.Material("Blue"), Ui.Material("Green"), Ui.Material("Black") });
            return database;
        }

        /// <summary>The profile colours and the level each unlocks at.</summary>
        private static TABGColourDatabase ColourDatabase()
        {
            var database = ScriptableObject.CreateInstance<TABGColourDatabase>();
            database.name = "TABGColourDatabase";
            Fields.Set(database, "m_LevelColors", new[]
            {
                new LevelColors { color = Color.white, UIColor = Color.white, level = 0 },
                new LevelColors { color = Color.green, UIColor = Color.green, level = 5 },
                new LevelColors { color = Color.blue, UIColor = Color.blue, level = 10 },
                new LevelColors { color = Color.yellow, UIColor = Color.yellow, level = 20 },
            });
            return database;
        }
    }
}
