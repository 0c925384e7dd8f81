// The InventoryUI prefab the local player instantiates in a match: the inventory and drag canvases
// (children 0 and 1), the in-game HUD ("GameUI") with the progress bar, the slots and the drag image.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class InventoryUiPrefab
    {
        public static GameObject Build() => AssetScope.Of(() =>
        {
            GameObject root = Ui.Object(null, "InventoryUI");
            Transform inventory = Ui.Object(root.transform, "InventoryCanvas").transform;
            Transform drag = Ui.Object(root.transform, "DragCanvas").transform;
            Transform game = Ui.Object(root.transform, "GameUI").transform;
            inventory.gameObject.SetActive(false);
            drag.gameObject.SetActive(false);

            var progress = Ui.Add<ProgressBar>(game, "ProgressBar");
            progress.fill = Ui.Add<Image>(progress.transform, "Fill");
            progress.messageText = Ui.Text(progress.transform, "Message");
            GameObject downed = Ui.Object(game, "Downed");
            downed.AddComponent<Downedtexttag>();
            downed.AddComponent<SendImpulse>();

            root.AddComponent<InterfaceSoundHandler>();
            root.AddComponent<PickupManager>().m_Pickups = new System.Collections.Generic.List<Pickup>();
            var ui = root.AddComponent<InventoryUI>();
            Fields.Set(ui, "m_inventoryContent", Ui.Object(inventory, "InventoryContent").GetComponent<RectTransform>());
            Fields.Set(ui, "m_nearbyContent", Ui.Object(inventory, "NearbyContent").GetComponent<RectTransform>());
            Fields.Set(ui, "m_inventoryRaycast", Ui.Object(drag, "InventoryRaycast").GetComponent<RectTransform>());
            Fields.Set(ui, "m_nearbyRaycast", Ui.Object(drag, "NearbyRaycast").GetComponent<RectTransform>());
            Fields.Set(ui, "m_angleBar", Ui.Object(game, "AngleBar"));
            GameObject dragging = Ui.Object(drag, "Dragging");
            Ui.Add<Image>(dragging.transform, "Icon");
            dragging.SetActive(false);
            ui.m_dragging = dragging;
            ui.m_draggingAmout = Ui.Text(dragging.transform, "Amount");
            ui.m_keyPrompt = Ui.Text(game, "KeyPrompt");
            ui.gameUIReal = game.gameObject;
            return root;
        });
    }
}
