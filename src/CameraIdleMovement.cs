/*
 * Adds idle sway to a camera around its starting local position. It combines Perlin noise with a
 * damped spring offset that mouse movement kicks, all on unscaled time so it keeps running while
 * time is paused.
 */
using UnityEngine;

public class CameraIdleMovement : MonoBehaviour {

    private Vector3 startPos;
    private Vector3 velocityPos;
    private Vector3 velocity;

	void Start () {
        startPos = transform.localPosition;
	}

	void Update ()
	{
		// Pulls the offset back toward zero; together with the 0.8 damping this acts as a stiff
		// spring.
		velocity += -velocityPos * 10;
		velocity.y += Input.GetAxis("Mouse Y") * 0.1f;
		velocity.x += Input.GetAxis("Mouse X") * 0.1f;
		velocity *= 0.8f;
		velocityPos += velocity * Time.unscaledDeltaTime * 0.1f;

		float up = 0.05f;
		transform.localPosition = startPos + transform.up * Mathf.PerlinNoise(Time.unscaledTime * 0.1f, Time.unscaledTime * 0.1f) * up + transform.right * Mathf.PerlinNoise(Time.unscaledTime * 0.12f, Time.unscaledTime * 0.12f) * up + velocityPos;

        transform.localPosition = Vector3.Lerp(transform.localPosition, startPos, Time.unscaledDeltaTime * 0.05f);

	}

    void FixedUpdate() {
        
    }
}
