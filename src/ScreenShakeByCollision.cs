/*
 * Finds the local player's WobbleShake and the parent Car at start. Its update and collision
 * callbacks have empty bodies.
 */
using UnityEngine;

public class ScreenShakeByCollision : MonoBehaviour
{
    public float multiplier = 1f;

    private WobbleShake shake;

    private Car car;

    private void Start()
    {
        if (Player.localPlayer)
        {
            shake = Player.localPlayer.GetComponentInChildren<WobbleShake>();
        }
        car = GetComponentInParent<Car>();
    }

    private void Update()
    {
    }

    private void OnCollisionEnter(Collision collision)
    {
    }

    private void Collide(Collision collision)
    {
    }
}
