/*
 * Makes a character chase target by steering its InputHandler from the hip, sprinting, and turning
 * rotationTarget along the move direction. Every 1 to 4 seconds a new random offset is picked and
 * scaled by distance, so the path wanders more when far. Within 0.7 units it deals 15 damage to
 * the target's PlayerDeath, at most every 0.3 seconds.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    InputHandler input;
    public Transform target;
    public Transform rotationTarget;
    Transform hip;

    float counter2 = 1f;

    public Vector3 randomOffset;
    PlayerDeath death;

    // Use this for initialization
    void Start ()
    {
        input = GetComponent<InputHandler>();
        hip = GetComponentInChildren<Hip>().transform;
        death = target.root.GetComponent<PlayerDeath>();
    }

    float counter;
    // Update is called once per frame
    void Update ()
    {
        counter2 -= Time.deltaTime;
        if(counter2 < 0)
        {
            counter2 = UnityEngine.Random.Range(1f, 4);
            randomOffset = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
        }
        var dist = Vector3.Distance(target.position, hip.position);
        // E.g. 10 units away, an offset of length 1 moves the aim point 7 units.
        input.inputMovementDirection = (target.position + randomOffset * dist * 0.7f - hip.position).normalized;

        

        rotationTarget.rotation = Quaternion.LookRotation(input.inputMovementDirection);

        input.isSpringting = true;

        counter += Time.deltaTime;

        if (dist < 0.7f && counter > 0.3f)
        {
            death.TakeDamage(15f * (target.position - hip.position).normalized, Vector3.zero);
            counter = 0;
        }
    }
}
