// The in-match resources the player's code loads by name, built as data assets with their tables
// filled from the host's prefabs: "Loot Database", "CurseDatabase", "TABGMaterialDatabase",
// "TABGLootPresetDatabase" (no match modifiers: every round is a plain one), and the render targets
// of the weapon-slot cameras ("WeaponTexture01" to "03").
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class GameResources
    {
        /// <summary>Registers the in-match databases under the names the code loads them by.</summary>
        public static void Register()
        {
            List<Curse> blessings = CursePrefabs.Blessings();
            Resources.Register("Loot Database", BuildLootDatabase(blessings));
            Resources.Register("CurseDatabase", BuildCurseDatabase(blessings));
            Resources.Register("TABGMaterialDatabase", BuildMaterialDatabase());
            var presets = ScriptableObject.CreateInstance<TABGLootPresetDatabase>();
            presets.name = "TABGLootPresetDatabase";
            Fields.Set(presets, "m_MatchModifiers", new MatchModifier[0]);
            Resources.Register("TABGLootPresetDatabase", presets);
            for (int i = 1; i <= 3; i++)
            {
                Resources.Register("WeaponTexture0" + i, new RenderTexture(256, 128, 16) { name = "WeaponTexture0" + i });
            }
        }

        private static LootDatabase BuildLootDatabase(List<Curse> blessings)
        {
            var database = ScriptableObject.CreateInstance<LootDatabase>();
            database.name = "Loot Database";
            var items = new Dictionary<int, ItemDataEntry>();
            List<GameObject> loot = LootPrefabs.Build();
            loot.AddRange(CursePrefabs.BlessingLoot(blessings, loot.Count));
            loot.AddRange(LootPrefabs.AfterBlessings());
            for (int i = 0; i < loot.Count; i++)
            {
                items.Add(i, new ItemDataEntry(loot[i], Blank(loot[i].name), Blank(loot[i].name), new ReviewData()));
            }
            Fields.Set(database, "items", items);
            return database;
        }

        private static CurseDatabase BuildCurseDatabase(List<Curse> blessings)
        {
            var database = ScriptableObject.CreateInstance<CurseDatabase>();
            database.name = "CurseDatabase";
            Fields.Set(database, "m_Curses", Numbered(CursePrefabs.Curses()));
            Fields.Set(database, "m_Blessings", Numbered(blessings));
            return database;
        }

        private static Dictionary<int, CurseDataEntry> Numbered(List<Curse> curses)
        {
            var table = new Dictionary<int, CurseDataEntry>();
            for (int i = 0; i < curses.Count; i++)
            {
                table.Add(i, new CurseDataEntry(curses[i], i));
            }
            return table;
        }

        private static TABGMaterialDatabase BuildMaterialDatabase()
        {
            var database = ScriptableObject.CreateInstance<TABGMaterialDatabase>();
            database.name = "TABGMaterialDatabase";
            Fields.Set(database, "m_CommonMaterial", BlankMaterial("Common"));
            Fields.Set(database, "m_RareMaterial", BlankMaterial("Rare"));
            Fields.Set(database, "m_EpicMaterial", BlankMaterial("Epic"));
            Fields.Set(database, "m_LegendaryMaterial", BlankMaterial("Legendary"));
            Fields.Set(database, "m_DeceptionPlayerMaterials", new[] { BlankMaterial("Deception") });
            return database;
        }

        /// <summary>A blank icon.</summary>
        private static Sprite Blank(string name) => new Sprite { name = name };

        /// <summary>A blank material.</summary>
        private static Material BlankMaterial(string name) => new Material(Shader.Find("Standard")) { name = name };
    }
}
