/*
 * Stores a player byte and an index byte that only Init sets.
 */
using UnityEngine;

public class RigidBodyIndex : MonoBehaviour
{
    public byte Player { get; private set; }
    public byte Index { get; private set; }

    public void Init(byte p, byte i)
    {
        this.Player = p;
        this.Index =  i;
    }
}
