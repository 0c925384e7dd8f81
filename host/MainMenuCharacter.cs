// The main menu's characters: the squad preview (the local character and three squad places, each a
// rig with the bones gear is attached or stitched onto), the floating cloth buttons that open the
// colour menu for a kind of gear, the colour menu with its style and colour buttons, and the
// gravestone text.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class MainMenuScene
    {
        private static readonly string[] ColourNames = { "Red", "Blue", "Green", "Black" };

        /// <summary>The squad preview; returns the local character's gear handler (place 0).</summary>
        private static CharacterGearHandler BuildSquad(Transform world)
        {
            GameObject squad = Ui.Plain(world, "Squad");
            var visibility = squad.AddComponent<PlayerVisibility>();
            // The three arrays share the place index, so entry i of players, playerNames and
            // playerBalls all belong to the same squad place.
            visibility.players = new Transform[4];
            visibility.playerNames = new TMPro.TextMeshProUGUI[4];
            visibility.playerBalls = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // Place 0 is named Character and places 1 to 3 SquadMember1 to SquadMember3,
                // spaced 1.5 apart along x: place 3 sits at x = 4.5.
                visibility.players[i] = Rig(squad.transform, i == 0 ? "Character" : "SquadMember" + i, new Vector3(1.5f * i, 0f, 0f)).transform;
                visibility.playerNames[i] = Ui.Text(squad.transform, "SquadName" + i);
                visibility.playerBalls[i] = Ui.Object(squad.transform, "SquadReady" + i);
            }
            // Rig's handler sits on the rig root, the same object whose transform is stored, so
            // looking it up on players[0] returns the local character's handler.
            return visibility.players[0].GetComponent<CharacterGearHandler>();
        }

        /// <summary>A character rig: its Armature's bones and a body renderer.</summary>
        private static CharacterGearHandler Rig(Transform parent, string name, Vector3 position)
        {
            GameObject rig = Ui.Plain(parent, name, position);
            // BuildCharacterMenus finds these bones by name ("Armature/Hips", "Spine/Head",
            // "Leg_L/Foot_L"), so renaming or re-parenting them breaks those lookups. Positions
            // are local: the head ends 1 + 0.3 + 0.5 = 1.8 above the rig and each foot 1 - 0.1 -
            // 0.8 = 0.1.
            Transform hips = Ui.Plain(Ui.Plain(rig.transform, "Armature").transform, "Hips", new Vector3(0f, 1f, 0f)).transform;
            Transform spine = Ui.Plain(hips, "Spine", new Vector3(0f, 0.3f, 0f)).transform;
            Transform head = Ui.Plain(spine, "Head", new Vector3(0f, 0.5f, 0f)).transform;
            Transform footLeft = Ui.Plain(Ui.Plain(hips, "Leg_L", new Vector3(-0.15f, -0.1f, 0f)).transform, "Foot_L", new Vector3(0f, -0.8f, 0f)).transform;
            Transform footRight = Ui.Plain(Ui.Plain(hips, "Leg_R", new Vector3(0.15f, -0.1f, 0f)).transform, "Foot_R", new Vector3(0f, -0.8f, 0f)).transform;
            // Body is a sibling of Armature, not a bone, and only carries the renderer with the
            // Body material.
            Ui.Plain(rig.transform, "Body").AddComponent<SkinnedMeshRenderer>().sharedMaterial = Ui.Material("Body");
            var gear = rig.AddComponent<CharacterGearHandler>();
            // These fields are set by name, so each string must match a field of
            // CharacterGearHandler exactly.
            Fields.Set(gear, "m_transformHead", head);
            Fields.Set(gear, "m_transformTorso", spine);
            Fields.Set(gear, "m_transformFootLeft", footLeft);
            Fields.Set(gear, "m_transformFootRight", footRight);
            return gear;
        }

        /// <summary>The colour menu (style, colour, default colour, randomize and clear buttons) and
        /// one floating cloth button per worn kind of gear, and the gravestone text.</summary>
        private static void BuildCharacterMenus(Transform world, CharacterGearHandler character)
        {
            GameObject menuObject = Ui.Object(world, "ColorMenu");
            var colorMenu = menuObject.AddComponent<ColorMenu>();
            colorMenu.idePos = Ui.Plain(world, "ColorMenuIdle", new Vector3(-1.5f, 1f, 0f)).transform;
            Transform menu = menuObject.transform;
            Scenes.Wire(Ui.Button(menu, "PreviousStyle"), colorMenu.PreviousStyle);
            Scenes.Wire(Ui.Button(menu, "NextStyle"), colorMenu.NextStyle);
            Scenes.Wire(Ui.Button(menu, "DefaultColor"), colorMenu.SetDefaultColor);
            Scenes.Wire(Ui.Button(menu, "RandomizeClothes"), colorMenu.RandomizeClothes);
            Scenes.Wire(Ui.Button(menu, "ClearGear"), colorMenu.ClearGear);
            Transform colours = Ui.Object(menu, "Colours").transform;
            foreach (string colour in ColourNames) Ui.Button(colours, colour);
            // Set by name like the gear handler's bones: the menu works on the local character
            // passed in from BuildSquad.
            Fields.Set(colorMenu, "m_gearHandler", character);
            Fields.Set(colorMenu, "m_colorRoots", new[] { colours });

            // Assumes the hierarchy Rig builds; if Hips is not found, the Find calls on bones
            // below fail.
            Transform bones = character.transform.Find("Armature/Hips");
            (string name, Gear.GearType type, Transform bone)[] cloths =
            {
                ("Head", Gear.GearType.HEAD, bones.Find("Spine/Head")),
                ("Torso", Gear.GearType.TORSO, bones.Find("Spine")),
                ("Legs", Gear.GearType.LEGS, bones),
                ("Feet", Gear.GearType.FEET, bones.Find("Leg_L/Foot_L")),
            };
            Transform clothButtons = Ui.Object(world, "ClothButtons").transform;
            // Legs use Hips itself as their bone, and Feet use only the left foot.
            foreach ((string name, Gear.GearType type, Transform bone) in cloths)
            {
                // Each floaty wraps one button and is pointed at the same bone the cloth button
                // sends, so the button and its target stay paired.
                var floaty = Ui.Object(clothButtons, name + "Floaty").AddComponent<FloatyButton>();
                Button button = Ui.Button(floaty.transform, name);
                var cloth = button.gameObject.AddComponent<ClothButton>();
                cloth.m_gearType = type;
                cloth.targetToSend = bone;
                cloth.otherTargetToSend = colorMenu.idePos;
                floaty.target = bone;
                floaty.button = button.transform;
                Scenes.Wire(button, cloth.Go);
            }

            // The gravestone holds a name label and an input field for its text, both handed to
            // its handler.
            GameObject graveStone = Ui.Object(world, "GraveStone");
            var graveStoneHandler = graveStone.AddComponent<MenuGraveStoneHandler>();
            graveStoneHandler.nameText = Ui.Text(graveStone.transform, "GraveStoneName");
            graveStoneHandler.inputField = Ui.InputField(graveStone.transform, "GraveStoneText");
        }
    }
}
