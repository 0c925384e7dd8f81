/*
 * Hides this object when the parent Gun runs out of bullets and shows it again when reloading
 * finishes, using callbacks registered once in Start.
 */
using UnityEngine;

public class EnableWhenCanShoot : MonoBehaviour
{
    void Start()
    {
        var g = GetComponentInParent<Gun>();
        
        g.AddOutOfBulletsAction(DisableMe);
        g.AddDoneReloadingAction(EnableMe);
    }

    void DisableMe()
    {
        gameObject.SetActive(false);
    }

    void EnableMe()
    {
        gameObject.SetActive(true);
    }
}
