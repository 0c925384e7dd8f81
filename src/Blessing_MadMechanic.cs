/*
 * Makes each grenade the player throws spawn two more copies, turned to either side of the throw.
 * The thrown object's Pickup is destroyed first. The copies are made on later frames, after that
 * removal takes effect, at the position captured when the grenade was thrown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blessing_MadMechanic : MonoBehaviour
{
    Player player;

    private void Start()
    {
        player = GetComponentInParent<Player>();
        player.ThrowGrenadeAction += Throw;
    }

    private void OnDestroy()
    {
        player.ThrowGrenadeAction -= Throw;
    }

    public void Throw(GameObject thrown)
    {
        Destroy(thrown.GetComponent<Pickup>());

        // A sideways horizontal offset of 0.25 on the unit forward vector turns each copy about 14
        // degrees off the throw. A throw straight up or down gives a zero offset.
        Vector3 delta = Vector3.Cross(thrown.transform.forward, Vector3.up).normalized * .25f;

        StartCoroutine(SpawnGoIn(thrown, thrown.transform.position, thrown.transform.forward, delta));
    }


    IEnumerator SpawnGoIn(GameObject toSpawn, Vector3 posToSpawn, Vector3 toLook, Vector3 delta)
    {
        yield return new WaitForSeconds(0f);

        GameObject go = Instantiate(toSpawn, posToSpawn, Quaternion.LookRotation(toLook + delta));
        FixObj(go);

        yield return new WaitForSeconds(0f);

        GameObject go2 = Instantiate(toSpawn, posToSpawn, Quaternion.LookRotation(toLook - delta));
        FixObj(go2);
    }

    GameObject FixObj(GameObject objToFix)
    {
        return objToFix;
    }



    void Update()
    {
    }
}
