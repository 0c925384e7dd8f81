/*
 * On touching a layer 12 collider, destroys the whole object with probability chance; otherwise it
 * removes just this component, so it never rolls again.
 */
using UnityEngine;

public class RespawnOnTerrain : MonoBehaviour
{
    public LootArea lootAreaTarget;
    public float chance;
    void Start()
    {
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.gameObject.layer == 12)
        {
            if (Random.value < chance)
            {
                Destroy(gameObject);
            }
            else 
            {
                Destroy(this);
            }
        }
    }
}
