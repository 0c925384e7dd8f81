/*
 * How a player fires, as sent to the server and read back for other players. One bit each for the
 * kind of shot (single, burst, start and stop of full auto) and for what the message carries
 * (a direction, a sync index, a bullet effect), so a mode is a kind combined with its payload flags.
 */
using System;

[Flags]
public enum FiringMode : byte
{
    Semi = 1,
    Burst = 2,
    FullAutoStart = 4,
    FullAutoStop = 8,
    ContainsDirection = 16,
    WantsToBeSynced = 32,
    UseBulletEffect = 64
}
