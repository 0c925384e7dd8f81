using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Captures this object's offset from target once and reapplies it every LateUpdate. With
/// useTransformPos, the offset and orientation are stored in target's local space, so they follow
/// its rotation and scale. Otherwise only a world-space position offset is kept and rotation is
/// left alone. Init then fires ev.
/// </summary>
public class KeepRelativePos : MonoBehaviour
{
	public UnityEvent ev;

	public Transform target;

	public bool useTransformPos;

	private Vector3 delta;

	private Vector3 forw;

	private Vector3 up;

	public bool DoOnAwake;

	/// <summary>
	/// DoOnAwake captures the offset in Awake instead of Start, before other Start methods can move
	/// things.
	/// </summary>
	private void Awake()
	{
		if (DoOnAwake)
		{
			Init();
		}
	}

	private void Start()
	{
		if (!DoOnAwake)
		{
			Init();
		}
	}

	private void Init()
	{
		if (useTransformPos)
		{
			forw = target.InverseTransformDirection(base.transform.forward);
			up = target.InverseTransformDirection(base.transform.up);
			delta = target.InverseTransformPoint(base.transform.position);
		}
		else
		{
			delta = base.transform.position - target.position;
		}
		if (ev != null)
		{
			ev.Invoke();
		}
	}

	public void LateUpdate()
	{
		if (useTransformPos)
		{
			base.transform.rotation = Quaternion.LookRotation(target.TransformDirection(forw), target.TransformDirection(up));
			base.transform.position = target.TransformPoint(delta);
		}
		else
		{
			base.transform.position = target.position + delta;
		}
	}
}
