/*
 * Applies a misc player effect to the player that owns the target, through that player's networked
 * effect call.
 */
using Landfall.Network;
using UnityEngine;


public class AddPlayerEffect : PlayerEffect
{
    public PlayerEffectType effectType;
    public bool callForSelf = true;

    public float amount = 1;

    public float duration;

    public override void DoEffect(Transform target, float multiplier)
    {
        Player p = target.transform.root.GetComponent<Player>();
        if(p == null)
        {
            return;
        }

        // In a network match, only the local player's own client applies the effect; offline, any
        // player can receive it.
        if (p != Player.localPlayer)
        {
            if(PhotonServerConnector.IsNetworkMatch)
            {
                return;
            }
            
        }



        if (p.playerEffects)
        {
            p.playerEffects.CallNetworkedMiscEffect(effectType, amount, duration);
        }
    }


}
