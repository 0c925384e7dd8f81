/*
 * Zooms and pans a map while its first child is active. The scroll wheel feeds a spring that
 * chases a target zoom and sets the first child's uniform scale. Holding the left mouse button
 * adds drag velocity to that child's own first child, and the pan is clamped to bounds that widen
 * with zoom. FixedUpdate damps both velocities.
 */
using TABGInput;
using UnityEngine;

public class MapControl : MonoBehaviour
{
	private void Start()
	{
		// Requires a hierarchy of this object, then the map, then the moving layer: the map's
		// scale carries the zoom and the inner child's position carries the pan.
		this.mapObject = base.transform.GetChild(0);
		this.mapObjectMove = this.mapObject.GetChild(0);
	}

	private void Update()
	{
		if (!this.mapObject.gameObject.activeSelf)
		{
			return;
		}
		this.Zoom();
		this.Move();
	}

	private void Move()
	{
		if (Input.GetKey(KeyCode.Mouse0))
		{
			this.moveVelocity.y = this.moveVelocity.y + Input.GetAxis("Mouse Y");
			this.moveVelocity.x = this.moveVelocity.x + Input.GetAxis("Mouse X");
		}
		// Dividing by zoom offsets the parent's scale, so a drag moves the map about the same
		// screen distance at any zoom.
		this.mapObjectMove.transform.localPosition += new Vector3(this.moveVelocity.x, this.moveVelocity.y, 0f) * Time.deltaTime * 300f / this.currentZoomLevel;
		// The pan limit is sqrt(zoom − 1) times the scale: at zoom 1 no pan is allowed, and at
		// zoom 5 the map can move 2 × xScale each way.
		float num = Mathf.Pow(Mathf.Clamp(this.currentZoomLevel - 1f, 0f, 99909f), 0.5f) * this.xScale;
		float num2 = Mathf.Pow(Mathf.Clamp(this.currentZoomLevel - 1f, 0f, 99999f), 0.5f) * this.yScale;
		this.mapObjectMove.transform.localPosition = new Vector3(Mathf.Clamp(this.mapObjectMove.transform.localPosition.x, -num, num), Mathf.Clamp(this.mapObjectMove.transform.localPosition.y, -num2, num2), 0f);
	}

	private void Zoom()
	{
		// The scroll step grows with zoom; for example, scroll 0.1 at zoom 1 gives 0.1 × 2.8 × 1.5
		// = 0.42, and steps that zoom in are multiplied by a further 1.15.
		float num = Input.GetAxis("Mouse ScrollWheel") * (0.8f + this.currentZoomLevel * 2f) * 1.5f;
		if (num > 0f)
		{
			num *= 1.15f;
		}
		this.targetZoomLevel += num * 0.5f;
		this.targetZoomLevel = Mathf.Clamp(this.targetZoomLevel, 1f, 20f);
		this.zoomVelocity += num * 5f;
		float num2 = this.targetZoomLevel - this.currentZoomLevel;
		num2 = Mathf.Clamp(num2, -15f, 15f);
		this.zoomVelocity += num2 * Time.deltaTime * 250f;
		this.currentZoomLevel += this.zoomVelocity * Time.deltaTime;
		// The target stays within 1 to 20, but the current zoom may reach 0.95 to 25, which leaves
		// the spring room to overshoot.
		this.currentZoomLevel = Mathf.Clamp(this.currentZoomLevel, 0.95f, 25f);
		this.mapObject.transform.localScale = this.currentZoomLevel * Vector3.one;
	}

	private void FixedUpdate()
	{
		// Both velocities lose 40% each physics step.
		this.zoomVelocity *= 0.6f;
		this.moveVelocity *= 0.6f;
	}

	private float mapScale;

	private float zoomVelocity = 1f;

	private float targetZoomLevel = 1f;

	private float currentZoomLevel = 1f;

	private Transform mapObject;

	private Transform mapObjectMove;

	private Vector2 moveVelocity;

	public AnimationCurve xCurve;

	public AnimationCurve yCurve;

	public float xScale;

	public float yScale;
}
