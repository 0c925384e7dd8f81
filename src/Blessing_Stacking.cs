/*
 * Counts Blessing_Stacking components that share a key under the same root. Each live one gets
 * stack set to the sum of their default stacks, and the first one in child order is marked
 * isFirstObject. Start and OnDestroy make the caller recompute itself and every match, and the
 * recursive flag stops those from fanning out again. Example: three components with stack 1 give 3
 * each, and destroying one leaves 2.
 */
using UnityEngine;

public class Blessing_Stacking : MonoBehaviour
{
    [HideInInspector]
    public float defaultStack;
    public float stack = 1;
    public string key = "DefaultKey";

    Blessing_Stacking[] blessingStacks;

    public bool isFirstObject;

    bool isDestroyed;

    private void Awake()
    {
        // Keeps the configured stack before CheckStacks zeroes and overwrites it.
        defaultStack = stack;
    }
    void Start()
    {
        CheckStacks(false);
    }

    private void OnDestroy()
    {
        // Set before the recount so the component being destroyed is left out.
        isDestroyed = true;
        CheckStacks(false);
    }

    public void CheckStacks(bool recursive = true)
    {
        stack = 0;

        bool foundFirst = false;

        Blessing_Stacking[] stacks = transform.root.GetComponentsInChildren<Blessing_Stacking>();
        for (int i = 0; i < stacks.Length; i++)
        {
            if (stacks[i].key == key && !stacks[i].isDestroyed)
            {
                if (!foundFirst)
                {
                    stacks[i].isFirstObject = true;
                    foundFirst = true;
                }
                else
                {
                    stacks[i].isFirstObject = false;
                }

                if (!recursive && stacks[i] != this)
                {
                    stacks[i].CheckStacks(true);
                }

                stack += stacks[i].defaultStack;
            }

        }
    }
}
