/*
 * Rotates this transform from aim input about two configurable axes. xVector is driven by
 * horizontal input and yVector by vertical input, and each axis is expressed in self, world or
 * parent space. LateUpdate checks control and life only when needControl or needAlive is set, and
 * derives sensitivity the way MouseYLook does. It applies the rotations in world space and can
 * zero local Euler angles that the axis vectors do not use. noLeft reports leftward input through
 * triedToMoveLeftAction and damps it.
 */
using UnityEngine;
using System;

namespace TABG
{
    public class RotateByMouseInput : MonoBehaviour
	{

		[Serializable]
		public enum XSpace
		{
			self,
			world,
			Parent
		}

		[Serializable]
		public enum YSpace
		{
			self,
			world,
			Parent
		}

		public bool useX;
		public XSpace xSpace;
		public Vector3 xVector;
		public bool useY;
		public bool capY;

		public YSpace ySpace;
		public Vector3 yVector;

		[Header("Control")]
		public bool needControl;
		public bool needAlive;

		public bool freezeUnusedAngles;

		HasControl hasControl;
		PlayerDeath death;

		[HideInInspector]
		public float multiplier = 1f;
		[HideInInspector]
		public bool noLeft;

		public bool isGodCam;
		/// <summary>
		/// Muscle-based scale from 0 to 1 applied to both axes. It is updated only when needAlive
		/// is set.
		/// </summary>
		float m = 1;
		float velocityRot;
		CameraMovement camMove;
		float sensX = 1;
		float sensY = 1;
		TABGInput.PlayerActions m_PlayerActions;

		public Action<float> triedToMoveLeftAction;

		void Start()
		{
			if (needControl)
			{
				// These references are fetched only under their flags, and LateUpdate reads them
				// only under the same flags.
				this.hasControl = this.transform.root.GetComponent<HasControl>();
			}
			if (needAlive)
			{
				this.death = this.transform.root.GetComponent<PlayerDeath>();
			}
			this.camMove = base.GetComponentInParent<CameraMovement>();
			m_PlayerActions = TABGInput.PlayerActions.Instance;

		}

		public Vector3 rotationVector;

		void LateUpdate()
		{
			if (needControl)
			{
				if (!hasControl.hasControl && !isGodCam)
				{
					return;
				}
				if(Player.IsInterface())
				{
					return;
				}
			}
			if (needAlive)
			{
				// muscleFunction is doubled and clamped. For example, 0.3 gives 0.6, and 0.5 or
				// more gives 1.
				m = Mathf.Clamp(death.muscleFunction * 2, 0, 1);
				if (death.dead)
				{
					return;
				}
			}


			if (!this.camMove)
			{
				this.sensY = 0.7f * multiplier * OptionsHolder.SensitivityY;
				this.sensX = 0.7f * multiplier * OptionsHolder.SensitivityX;
			}
			else
			{
				this.sensX = 0.7f * multiplier * (OptionsHolder.SensitivityX * Mathf.Pow(this.camMove.ADSFOV, 0.8f) / 25);
				this.sensY = 0.7f * multiplier * (OptionsHolder.SensitivityY * Mathf.Pow(this.camMove.ADSFOV, 0.8f) / 25);
			}
			if (useX)
			{
				rotationVector = xVector;

				if (this.xSpace == XSpace.self)
				{
					rotationVector = this.transform.TransformDirection(rotationVector);
				}
				if (this.xSpace == XSpace.Parent)
				{
					if (isGodCam)
					{
						// In god cam, horizontal mouse input builds velocityRot, scaled by sensY,
						// and FixedUpdate decays it.
						velocityRot += Input.GetAxis("Mouse X") * sensY * 5;
					}
					else
					{
						rotationVector = this.transform.parent.TransformDirection(rotationVector);
					}
				}

				if (isGodCam)
				{
					// God cam always yaws around world up and ignores rotationVector.
					this.transform.Rotate(Vector3.up * velocityRot * Time.deltaTime, Space.World);
				}
				else
				{
					if (m_PlayerActions.InputType == default)
					{
						// sensX already includes multiplier, so this adds it a second time.
						sensX *= 3 * multiplier;
					}
					if (noLeft)
					{
						if (m_PlayerActions.Aim.Value.x < 0)
						{
							// The callback gets the undamped amount. m then drops to 5% before the
							// rotation below uses it.
							triedToMoveLeftAction?.Invoke(m_PlayerActions.Aim.Value.x * m * sensX);
							m *= 0.05f;
						}
					}

					this.transform.Rotate(rotationVector * m_PlayerActions.Aim.Value.x * this.m * sensX, Space.World);
				}
			}
			if (useY)
			{
				// This local shadows the public rotationVector field, so the field keeps the X
				// axis.
				Vector3 rotationVector = yVector;

				if (this.ySpace == YSpace.self)
				{
					rotationVector = this.transform.TransformDirection(rotationVector);
				}
				if (this.ySpace == YSpace.Parent)
				{
					rotationVector = this.transform.parent.TransformDirection(rotationVector);
				}
				if (m_PlayerActions.InputType == default)
				{
					sensY *= 1.5f * multiplier;
				}

				transform.Rotate(rotationVector * m_PlayerActions.Aim.Value.y * m * sensY * multiplier, Space.World);

			}


			// Each zero component of an active axis vector zeroes the matching local Euler angle.
			// For example, an xVector of (0,1,0) with useX alone clears local x and z, leaving
			// only yaw.
			if (freezeUnusedAngles)
			{
				if (useY)
				{
					if (yVector.x == 0)
					{
						transform.localRotation = Quaternion.Euler(0, transform.localEulerAngles.y, transform.localEulerAngles.z);
					}
					if (yVector.y == 0)
					{
						transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, 0, transform.localEulerAngles.z);
					}
					if (yVector.z == 0)
					{
						transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
					}
				}
				if (useX)
				{
					if (xVector.x == 0)
					{
						transform.localRotation = Quaternion.Euler(0, transform.localEulerAngles.y, transform.localEulerAngles.z);
					}
					if (xVector.y == 0)
					{
						transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, 0, transform.localEulerAngles.z);
					}
					if (xVector.z == 0)
					{
						transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
					}
				}
			}




		}


		void FixedUpdate()
        {
			// Keeps 90% of the god-cam spin velocity per physics step.
			velocityRot *= 0.9f;
        }
	}
}
