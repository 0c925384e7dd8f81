/*
 * Runs the menu intro on unscaled time. While introCounter is under 2 s, the time scale stays at
 * zero; after 1 s the logo animation is shown. Curves drive the background cutoff, logo glow and
 * rumble. After 2 s, the time scale follows slowDownCurve while the rig spins, and from 10 s the
 * player can drag to add spin. SkipIntro, called on Escape or by MainMenuLockedOut, raises the
 * counter to at least 2.
 */
using UnityEngine;

public class MenuCamSequence : MonoBehaviour
{
	private void Start()
	{
		this.colorMenu = base.GetComponentInChildren<ColorMenu>();
		this.logoAnim = base.GetComponentInChildren<CodeAnimationTABG>(true);
	}

	public void SkipIntro()
	{
		this.introCounter = Mathf.Clamp(this.introCounter, 2f, float.PositiveInfinity);
	}

	private void Update()
	{
		if (Time.unscaledDeltaTime > 0.2f)
		{
			return;
		}
		// This is set to zero every frame and overwritten below once the intro passes 2 s, so
		// until then the scene stays frozen.
		Time.timeScale = 0f;
		if (this.introCounter > 1f && this.logoAnim)
		{
			this.logoAnim.gameObject.SetActive(true);
			// Clearing the reference makes the activation happen once.
			this.logoAnim = null;
		}
		this.introCounter += Time.unscaledDeltaTime;
		// The cutoff animates during the second after 3.7 s: t goes from 0 to 1 between 3.7 and
		// 4.7 s.
		float t2 = Mathf.Clamp(this.introCounter - 3.7f, 0f, 1f);
		this.background.material.SetFloat("_Cutoff", this.perlinCurve.Evaluate(t2));
		this.logo.material.SetColor("_EmissionColor", Color.white * this.glowCurve.Evaluate(this.introCounter));
		this.rumble.amount = this.rumbleCurve.Evaluate(this.introCounter);
		if (Input.GetKey(KeyCode.Escape))
		{
			this.SkipIntro();
		}
		if (this.introCounter < 2f)
		{
			return;
		}
		Time.timeScale = Mathf.Clamp(this.slowDownCurve.Evaluate(this.counter), 0f, 100f);
		// The curve input advances by 0.05 per second, or by 0.75 per second while distanceTarget
		// is beyond z 11.3.
		this.counter += Time.unscaledDeltaTime * 0.05f;
		if (this.distanceTarget.position.z > 11.3f)
		{
			this.counter += Time.unscaledDeltaTime * 0.7f;
		}
		// Time.deltaTime follows the curve-driven time scale, so this spin slows with it; the drag
		// spin below uses unscaled time.
		base.transform.Rotate(Vector3.up * 70f * Time.deltaTime, Space.World);
		if (this.introCounter > 10f && Input.GetKey(KeyCode.Mouse0) && MenuState.CurrentMenuState == MenuState.TABGMenuState.Main && this.aaahSource.volume < 0.3f)
		{
			this.rotationSpeed += Input.GetAxis("Mouse X") * 0.2f;
		}
		// The drag spin decays toward zero at a rate of 1 per unscaled second.
		this.rotationSpeed = Mathf.Lerp(this.rotationSpeed, 0f, Time.unscaledDeltaTime * 1f);
		base.transform.Rotate(Vector3.up * 5f * this.rotationSpeed * Time.unscaledDeltaTime, Space.World);
	}

	public AnimationCurve perlinCurve;

	public AnimationCurve rumbleCurve;

	public AnimationCurve glowCurve;

	public AnimationCurve slowDownCurve;

	public static bool firsTime = true;

	public Transform distanceTarget;

	public Renderer logo;

	public Renderer background;

	private float counter;

	public float introCounter;

	public Rumble rumble;

	private ColorMenu colorMenu;

	private float rotationSpeed;

	private CodeAnimationTABG logoAnim;

	public AudioSource aaahSource;
}
