/*
 * The tags of the client's raised events (RaiseEvent requests, the tag under ParameterCode.Custom):
 * requests for pick-ups, drops, throws, damage, seats, the plane drop and landing, the talking rock,
 * the bomb, purchases, anti-cheat data and pings. Plain bytes, as the request's values must be.
 */
namespace TABGPhoton.Common
{
    public static class EventTags
    {
        public const byte Client_RequestPickUp = 1;
        public const byte Client_RequestDrop = 2;
        public const byte Client_RequestThrow = 3;
        public const byte Client_RequestDamageEntity = 4;
        public const byte Client_Seat = 5;
        public const byte Client_RequestPlaneDrop = 6;
        public const byte Client_SkydivingLand = 7;
        public const byte Client_RequestTalkingRockThrow = 8;
        public const byte Client_SendAC = 9;
        public const byte Client_ACEvent = 10;
        public const byte Client_Ping = 11;
        public const byte Client_BombPlant = 12;
        public const byte Client_BombDefuse = 13;
        public const byte Client_BombDefuseStop = 14;
        public const byte Client_BuyGun = 15;
    }
}
