/*
 * At start, adds this colour to the BulletTrail on the object referenced by the nearest parent
 * PublicGameObject, and does nothing if either is missing.
 */
using UnityEngine;

public class ChangeProjectileTrailColor : MonoBehaviour
{
	public Color color;

	private void Start()
	{
		PublicGameObject componentInParent = base.transform.GetComponentInParent<PublicGameObject>();
		if (!componentInParent)
		{
			return;
		}
		BulletTrail component = componentInParent.publicGameObject.GetComponent<BulletTrail>();
		if (component)
		{
			component.AddColor(this.color);
		}
	}
}
