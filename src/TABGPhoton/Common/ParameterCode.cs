/*
 * The parameter keys of the game's operations. A request carries its code byte under SubOpCode (19)
 * and its packed bytes under Data (18), as the raw requests in PhotonServerHandler write them; the
 * server's ping answer comes back under 18 too. A raised event carries its EventTags tag under Custom.
 * The lobby's game list arrives under the load-balancing protocol's GameList key.
 */
namespace TABGPhoton.Common
{
    public static class ParameterCode
    {
        public const byte Data = 18;
        public const byte SubOpCode = 19;
        public const byte Custom = 20;
        public const byte GameList = 222;
    }
}
