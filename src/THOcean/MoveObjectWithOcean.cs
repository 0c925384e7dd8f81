/*
 * Keeps an object floating on the ocean. Each frame it samples the displaced surface at its
 * starting point and at points 0.1 units along x and z, eases its position toward the sampled
 * point, and tilts its starting rotation toward the normal built from the samples.
 * OceanManager.Instance must exist before the first Update.
 */
using UnityEngine;

namespace THOcean
{
	// Sample script on how to move an object in sync with ocean waves
	public class MoveObjectWithOcean : MonoBehaviour
	{
		[SerializeField] float _waveMovementFactor = 1f;
		[SerializeField] float _smoothingTime = 1f;

		private Vector3 _origin;
		private Quaternion _originalRotation;
		private Vector3 _smoothedNormal;
		private Vector3 _smoothedPosition;
		private Vector3 _normalVelocity;
		private Vector3 _positionVelocity;

		void Start()
		{
			_origin = transform.position;
			_originalRotation = transform.rotation;
			_smoothedNormal = Vector3.up;
			_smoothedPosition = transform.position;
		}

		void Update()
		{
			var position = _origin;
			var newPosition = OceanManager.Instance.GetGerstnerPositon(position);
			var normalX = (OceanManager.Instance.GetGerstnerPositon(position + new Vector3(0.1f, 0, 0)) - newPosition).normalized;
			var normalZ = (OceanManager.Instance.GetGerstnerPositon(position + new Vector3(0, 0, 0.1f)) - newPosition).normalized;


			// Position
			_smoothedPosition = Vector3.SmoothDamp(_smoothedPosition, newPosition, ref _positionVelocity, _smoothingTime);
			transform.position = _smoothedPosition;



			// Rotation
			var normal = Vector3.Cross(normalZ, normalX).normalized;
			// Crossing the z tangent with the x tangent gives up on flat water, since
			// (0,0,1)×(1,0,0) = (0,1,0); a factor of 0 keeps the object upright and 1 applies the
			// full tilt.
			normal = Vector3.Lerp(Vector3.up, normal, _waveMovementFactor);
			_smoothedNormal = Vector3.SmoothDamp(_smoothedNormal, normal, ref _normalVelocity, _smoothingTime);
			var diff = Quaternion.FromToRotation(Vector3.up, _smoothedNormal);
			transform.rotation = diff * _originalRotation;
		}
	}
}
