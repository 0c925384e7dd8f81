using UnityEngine;

/// <summary>
/// Empty marker component that TABGChat searches for under InventoryUI to find the chat input root.
/// </summary>
public class TABGInputTag : MonoBehaviour {}
