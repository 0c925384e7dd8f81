using UnityEngine;

public class BossControllerSpawn : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.GetComponentInParent<BossController>().StartBoss(transform.position, transform.forward);
    }
}
