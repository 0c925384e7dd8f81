/*
 * Gives a missile a wobbling drift. A child helper object spins about the missile's forward axis,
 * and each frame force is added along the helper's up direction, scaled by a start curve over
 * elapsed time. At Start, amount, curve speed and spin speed are each scaled by a random factor,
 * and a coin flip picks the spin direction.
 */
using UnityEngine;

public class MoveTransformMagicMissile : MonoBehaviour
{
    public float amount;
    public float randomMin = 0.3f;
    public float randomMax = 1f;
    public float rotationSpeed;
    public float curveSpeed;
    public AnimationCurve animationCurve;
    public AnimationCurve startCurve;
    float c;
    float c2;
    GameObject helpObject;
    MoveTransform move;


    // Use this for initialization
    void Start()
    {
        move = GetComponent<MoveTransform>();


        amount *= Random.Range(randomMin, randomMax);
        curveSpeed *= Random.Range(randomMin, randomMax);
        rotationSpeed *= Random.Range(randomMin, randomMax);

        if (Random.value > 0.5f)
            rotationSpeed *= -1f;

        helpObject = new GameObject("RotationHelper");
        helpObject.transform.SetParent(transform);
        helpObject.transform.rotation = transform.rotation;
        helpObject.transform.position = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        c2 += Time.deltaTime;
        // c climbs at curveSpeed per second and wraps back to 0 after passing 1, so animationCurve
        // repeats; c2 keeps growing, so startCurve is read only once through.
        c += Time.deltaTime * curveSpeed;
        if (c > 1)
            c = 0;


        helpObject.transform.Rotate(Vector3.forward * Time.deltaTime * rotationSpeed * animationCurve.Evaluate(c));
        move.AddForce(helpObject.transform.up * startCurve.Evaluate(c2) * amount * Time.deltaTime);
    }

}
