/*
 * Caps the local player's frame rate: 24 on init, and 24 divided by the stack count when a stack
 * is added, using integer division (2 stacks give 12, 5 give 4).
 */
using UnityEngine;

public class Curse_LowFrameRate : Curse
{
    public override void CurseAddStack()
    {
        if (GetComponentInParent<Player>() == Player.localPlayer)
        {
            Application.targetFrameRate = 24 / numberOfStacks;
        }
    }

    public override void CurseInit()
    {
        if (GetComponentInParent<Player>() == Player.localPlayer)
        {
            Application.targetFrameRate = 24;
        }
    }

    public override void ReleaseCurse()
    {
        if (GetComponentInParent<Player>() == Player.localPlayer || !Player.localPlayer)
        {
            Application.targetFrameRate = 00;
        }
    }
    /// <summary>
    /// Also runs on destroy, even with no local player, so ReleaseCurse runs twice when
    /// CurseHandler releases and then destroys it.
    /// </summary>
    void OnDestroy()
    {
        if (GetComponentInParent<Player>() == Player.localPlayer || !Player.localPlayer)
        {
           ReleaseCurse();
        }
    }

    private void Update()
    {
    }
}
