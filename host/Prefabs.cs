// The prefabs the code instantiates, built as assets (outside any scene) with the parts the code looks up.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Prefabs
    {
        public static GameObject Asset(System.Func<GameObject> build) => AssetScope.Of(build);

        /// <summary>One pop-up notice: its first child is the panel with the text; OK closes it, as do Accept and Decline.</summary>
        public static GameObject Notification() => Asset(() =>
        {
            GameObject root = Ui.Object(null, "Notification");
            Transform panel = Ui.Object(root.transform, "Panel").transform;
            Ui.Text(panel, "NotificationText");
            var notification = root.AddComponent<Notification>();
            notification.okButtons = Ui.Object(panel, "OkButtons");
            notification.okButtons.SetActive(false);
            notification.yesNoButtons = Ui.Object(panel, "YesNoButtons");
            notification.yesNoButtons.SetActive(false);
            Scenes.Wire(Ui.Button(notification.okButtons.transform, "NotificationOK"), notification.Destroy);
            Scenes.Wire(Ui.Button(notification.yesNoButtons.transform, "Accept"), notification.Destroy);
            Scenes.Wire(Ui.Button(notification.yesNoButtons.transform, "Decline"), notification.Destroy);
            return root;
        });

        /// <summary>An options row's slider control: the slider is a child of the control's root.</summary>
        public static GameObject OptionsSlider() => Asset(() =>
        {
            GameObject root = Ui.Object(null, "SliderControl");
            Ui.Add<Slider>(root.transform, "Slider");
            return root;
        });

        /// <summary>An options row's arrows control: Left and Right step through the row's value names.</summary>
        public static GameObject OptionsArrows() => Asset(() =>
        {
            GameObject root = Ui.Object(null, "Arrows");
            var arrows = root.AddComponent<ArrowButtons>();
            Scenes.Wire(Ui.Button(root.transform, "Left"), arrows.GoLeft);
            Scenes.Wire(Ui.Button(root.transform, "Right"), arrows.GoRight);
            return root;
        });

        /// <summary>The doors the menu opens with after a death or a win: two halves that spring open
        /// once their size lerps are switched on.</summary>
        public static GameObject LockedOutDoors(string name) => Asset(() =>
        {
            GameObject root = Ui.Object(null, name);
            foreach (string half in new[] { "DoorLeft", "DoorRight" })
            {
                GameObject door = Ui.Object(root.transform, half);
                ((RectTransform)door.transform).sizeDelta = new Vector2(960f, 1080f);
                door.AddComponent<Image>();
                var lerp = door.AddComponent<PhysicsLerpToLocalScale>();
                lerp.targetScale = new Vector2(0f, 1080f);
                lerp.unscaled = true;
                lerp.enabled = false;
            }
            return root;
        });

        /// <summary>A piece of gear: its renderer (with a blank default material in slot 0) and, for
        /// skinned gear, the bones it is stitched onto the rig by (named like the rig's).</summary>
        public static GameObject Gear(string name, Gear.GearType type, Gear.EquipType equip) => Asset(() =>
        {
            var root = new GameObject(name);
            Renderer renderer = equip == global::Gear.EquipType.SKINNED ? root.AddComponent<SkinnedMeshRenderer>() : (Renderer)root.AddComponent<MeshRenderer>();
            renderer.sharedMaterials = new[] { Ui.Material(name) };
            if (equip == global::Gear.EquipType.BONE) root.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
            else Ui.Plain(root.transform, type == global::Gear.GearType.TORSO ? "Spine" : "Hips");
            var gear = root.AddComponent<Gear>();
            Fields.Set(gear, "m_equip", equip);
            Fields.Set(gear, "m_type", type);
            return root;
        });
    }
}
