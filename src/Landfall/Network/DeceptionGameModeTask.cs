/*
 * An empty class with only a parameterless constructor that does nothing.
 */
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
