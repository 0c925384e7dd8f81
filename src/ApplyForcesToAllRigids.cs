/*
 * Pushes each Rigidbody found under this object at Start, every physics step, with a relative and
 * a world acceleration, both scaled by mForceMul and by mForceCurve sampled at the elapsed
 * lifetime.
 */
using UnityEngine;

public class ApplyForcesToAllRigids : MonoBehaviour
{	
	public Vector3 mRelativeForce;
	public Vector3 mWorldForce;

	public float mForceMul = 1;
	public AnimationCurve mForceCurve;
	public float mCurveTime = 1;

	Rigidbody[] mBodies;

	float mLifeTime;

	// Use this for initialization
	void Start ()
	{
		mBodies = GetComponentsInChildren<Rigidbody>();
	}
	
	void FixedUpdate ()
	{
		mLifeTime += Time.deltaTime;
		// mCurveTime sets how fast the curve is read: at 0.5, after 2 seconds the curve is sampled
		// at 1.
		float pointInCurve = mLifeTime * mCurveTime;

		float curveMul = mForceCurve.Evaluate(pointInCurve);

		foreach (var rigid in mBodies)
		{
			if(rigid == null)
				continue;
			
			rigid.AddRelativeForce(mRelativeForce * curveMul * mForceMul,ForceMode.Acceleration);
			rigid.AddForce(mWorldForce * curveMul * mForceMul,ForceMode.Acceleration);

		}
	}
}
