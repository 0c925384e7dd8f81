/*
 * Turns vertical look input into this transform's local pitch. The pitch is kept in the public
 * rotation field so other code, such as CameraRecoil, can add to it. Update stops while the player
 * lacks control (except in god cam), is dead, or is the local player with an interface open. Pitch
 * is clamped to ±85 and written as Euler x, keeping the current y and z.
 */
using UnityEngine;

namespace TABG
{
    public class MouseYLook : MonoBehaviour
	{
		public float rotation;
		public bool isGodCam;
		HasControl hasControl;
		PlayerDeath death;
		[HideInInspector]
		public float multiplier = 1f;
		float sensY = 1;
		float rotationVelocity;
		CameraMovement camMove;
		TABGInput.PlayerActions m_PlayerActions;

		void Start()
		{
			this.hasControl = this.transform.root.GetComponent<HasControl>();
			this.camMove = base.GetComponentInParent<CameraMovement>();
			this.death = base.GetComponentInParent<PlayerDeath>();
			m_PlayerActions = TABGInput.PlayerActions.Instance;
		}

		void Update()
		{
			if (hasControl)
			{
				if (!hasControl.hasControl && !isGodCam)
				{
					
					return;
				}
			}

			if (death)
			{
				if (death.dead)
				{
					
					return;
				}
			}
			if(Player.localPlayer)
			{
				if(Player.IsInterface())
				{

					return;
				}
			}

			if (!this.camMove)
			{
				this.sensY = this.multiplier * 0.7f * OptionsHolder.SensitivityY;
			}
			else
			{
				// With a CameraMovement, sensitivity scales by ADSFOV^0.8/25. At ADSFOV 60 that is
				// about 26.45/25, or 1.06, and a narrower FOV lowers it.
				this.sensY = this.multiplier * 0.7f * (OptionsHolder.SensitivityY * Mathf.Pow(this.camMove.ADSFOV, 0.8f) / 25f);
			}

			if (isGodCam)
			{
				// God cam adds mouse input to a velocity that FixedUpdate decays by 10% per
				// physics step, which gives gliding motion.
				rotationVelocity += -Input.GetAxis("Mouse Y") * multiplier * sensY * 5;
				this.rotation += rotationVelocity * Time.deltaTime;
			}
			else
			{
				// The default input type gets 1.5 times the vertical sensitivity.
				if (m_PlayerActions.InputType == default)
				{
					this.sensY *= 1.5f;
				}
				this.rotation += -m_PlayerActions.Aim.Value.y * multiplier * sensY;

			}
			// The clamp also limits any recoil added to rotation.
			this.rotation = Mathf.Clamp(this.rotation, -85, 85);

			transform.localRotation = Quaternion.Euler(rotation, this.transform.localRotation.eulerAngles.y, this.transform.localRotation.eulerAngles.z);

		}

        void FixedUpdate()
        {
			rotationVelocity *= 0.9f;
        }
    }
}
