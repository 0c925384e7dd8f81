/*
 * Implements every curse hook as a no-op, adding no behaviour of its own.
 */
using UnityEngine;

public class Blessing_Object : Curse
{
    public override void CurseAddStack()
    {

    }

    public override void CurseInit()
    {

    }

    public override void ReleaseCurse()
    {

    }
}
