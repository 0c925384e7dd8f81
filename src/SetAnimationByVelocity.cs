/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class SetAnimationByVelocity : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
