/*
 * On Awake, adds a HoverEvent and a ScaleShake to this object and wires them together. Entering
 * the object sets the scale target to max, leaving sets it to min, and clicking the Button adds a
 * force kick. The inspector values are copied only once, so later edits have no effect.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HoverEvent_WobbleButton : MonoBehaviour
{
	public float min = 1f;

	public float max = 1.1f;

	public float spring = 1f;

	public float drag = 1f;

	public float force = -0.1f;

	private void Awake()
	{
		HoverEvent hoverEvent = base.gameObject.AddComponent<HoverEvent>();
		ScaleShake scaleShake = base.gameObject.AddComponent<ScaleShake>();
		// A Button must be on this object; otherwise GetComponent returns null and the click
		// wiring below throws.
		Button button = base.GetComponent<Button>();
		scaleShake.spring = spring;
		scaleShake.drag = drag;
		scaleShake.forceToAdd = force;
		scaleShake.highToSet = max;
		scaleShake.lowToSet = min;
		scaleShake.useTimeScale = false;
		UnityEvent enterEvent = new UnityEvent();
		enterEvent.AddListener(scaleShake.SetHigh);
		hoverEvent.enterEvent = enterEvent;
		UnityEvent exitEvent = new UnityEvent();
		exitEvent.AddListener(scaleShake.SetLow);
		hoverEvent.exitEvent = exitEvent;
		button.onClick.AddListener(scaleShake.AddForce);
	}
}
