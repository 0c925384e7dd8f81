/*
 * The sub-operations of an RPCCall request (sent under ParameterCode.SubOpCode) that the protocol
 * itself defines; the game's further sub-operations are in CustomSubOpCodes, numbered apart.
 */
namespace TABGPhoton.Common
{
    public static class SubOpCode
    {
        public const byte PlayerUpdate = 1;
        public const byte PlayerFiringMode = 2;
        public const byte LocalPlayerPassangerUpdate = 3;
        public const byte ClientDoWeaponEffect = 4;
        public const byte PlayerStateUpdate = 5;
        public const byte Chat = 6;
        public const byte SendRemoveSyncEvent = 7;
        public const byte TransmitterPackage = 8;
    }
}
