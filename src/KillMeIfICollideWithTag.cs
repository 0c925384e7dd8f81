/*
 * Destroys its own GameObject on the first collision whose collider's transform carries the tag in
 * killTag.
 */
using UnityEngine;

public class KillMeIfICollideWithTag : MonoBehaviour
{
    public string killTag = "";

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.transform.tag == killTag){
            Destroy(gameObject);
        }
    }
}
