using Landfall.TABG.Gear;
using UnityEngine;

namespace Landfall.Network
{
public class DeceptionGameModeTask
{
    public DeceptionGameModeTask()
    {

    }
}
}
