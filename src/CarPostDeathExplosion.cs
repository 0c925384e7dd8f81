/*
 * Fires collisionEvent when this already dead object hits something outside its own hierarchy at a
 * relative speed of at least 5. With onlyOnce it fires once; otherwise it fires at most every 0.1
 * seconds.
 */
using UnityEngine;
using UnityEngine.Events;

public class CarPostDeathExplosion : MonoBehaviour
{
	public UnityEvent collisionEvent;

	Damagable damagable;

	public bool onlyOnce = true;
	private bool done;
    
    private float counter = 1f;

    public Transform transformToMoveToCollisionPoint;

	void Start()
	{
		damagable = GetComponent<Damagable>();
	}

	private void Update() {
		if (!onlyOnce) {
			counter += Time.deltaTime;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.root == transform.root) return;
		if (collision.relativeVelocity.magnitude < 5)
			return;
		if (!damagable.dead)
			return;
		if (done)
			return;
		if (onlyOnce) {
			done = true;
		} else {
			// counter starts at 1 so the first hit passes, and it resets to 0 on each fire.
			if (counter < 0.1f) {
				return;
			}
		}	
        
		counter = 0f;

        if (transformToMoveToCollisionPoint)
        {
            // Moves the marker only vertically, to the height of the first contact point.
            transformToMoveToCollisionPoint.position = new Vector3(transformToMoveToCollisionPoint.position.x, collision.contacts[0].point.y, transformToMoveToCollisionPoint.position.z);
        }

		collisionEvent.Invoke();
	}

	/// <summary>
	/// Blocks any further firing in both modes.
	/// </summary>
	public void Disable() {
		done = true;
	}
}
