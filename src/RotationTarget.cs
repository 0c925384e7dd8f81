/*
 * Empty component; RotationHandler finds it and turns bodies toward its position.
 */
using UnityEngine;

public class RotationTarget : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
