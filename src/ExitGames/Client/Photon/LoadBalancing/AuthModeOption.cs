/*
 * Three implicitly numbered options, 0 to 2, in declaration order starting with Auth.
 */
namespace ExitGames.Client.Photon.LoadBalancing
{
    public enum AuthModeOption
    {
        Auth,

        AuthOnce,

        AuthOnceWss
    }
}
