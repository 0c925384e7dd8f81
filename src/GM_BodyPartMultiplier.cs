/*
 * When a player spawns, makes its head take extra damage and can attach headshot effects. Awake
 * subscribes SetBodyPartMultipliers to GM_SpawnPlayerAction's spawn event, but only if that
 * singleton is already set. For each spawned player, the Damagable on its Head gets
 * headMultiplier. A copy of headshotParts is parented to the head, so every later damage to it
 * shakes the screen and replays all of its particle systems.
 */
using System;
using UnityEngine;

public class GM_BodyPartMultiplier : MonoBehaviour
{
    private void Awake()
    {
        if ((bool)GM_SpawnPlayerAction.instance)
        {
            GM_SpawnPlayerAction.instance.spawnPlayerAction += new Action<GameObject>(SetBodyPartMultipliers);
        }
    }

    private void SetBodyPartMultipliers(GameObject target)
    {
        if (target != null)
        {
            Head componentInChildren = target.GetComponentInChildren<Head>();
            if ((bool)componentInChildren)
            {
                Damagable component = componentInChildren.GetComponent<Damagable>();
                if ((bool)component)
                {
                    component.multiplier = headMultiplier;
                    if ((bool)headshotParts)
                    {
                        GameObject gameObject = UnityEngine.Object.Instantiate(headshotParts, component.transform);
                        gameObject.transform.position = component.transform.position;
                        ParticleSystem[] componentsInChildren = gameObject.GetComponentsInChildren<ParticleSystem>();
                        // headshotParts must carry AddScreenShake on its root object, because its
                        // DoShake is subscribed directly here.
                        component.damageAction += new Action(gameObject.GetComponent<AddScreenShake>().DoShake);
                        for (int i = 0; i < componentsInChildren.Length; i++)
                        {
                            component.damageAction += new Action(componentsInChildren[i].Play);
                        }
                    }
                }
            }
        }
    }

    public float headMultiplier = 2f;

    public GameObject headshotParts;
}
