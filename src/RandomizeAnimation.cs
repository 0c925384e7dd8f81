/*
 * Starts the Animator on a random state, at a speed shaped by randomCurve.
 */
using UnityEngine;

public class RandomizeAnimation : MonoBehaviour
{
    public AnimationCurve randomCurve;
    void Start()
    {
        GetComponent<Animator>().Play("Henimation" + Random.Range(0,8));
        GetComponent<Animator>().speed = randomCurve.Evaluate(Random.value);
    }
}
