/*
 * Drives the ocean from a WaterSetting asset and answers where its surface lies. Each frame Update
 * uploads the waves, the ocean time, the surface height and a camera-height wave multiplier to the
 * shaders. GetGerstnerPositon sums eight single-wave offsets from GerstnerPosInternal, and
 * GetWaterSurfaceHeight inverts that sum. One time function feeds both the shaders and the CPU
 * sampling, so floating objects stay in step with the drawn waves.
 */
using UnityEngine;

namespace THOcean
{
	public class OceanManager : Singleton<OceanManager>
	{
		[SerializeField] WaterSetting _waterSetting;
		MeshRenderer _oceanRenderer;

		protected override void Awake()
		{
			base.Awake();
			_oceanRenderer = GetComponentInChildren<MeshRenderer>();
		}

		float m_Height;
		[SerializeField] float _maximumWaveAmountHeight = 10.0f;
		[SerializeField] float _waveAmountFalloff = 30;
		void Update()
		{
			if(_oceanRenderer == null || _waterSetting == null)
			{
				return;
			}

			_waterSetting.ApplyShaderVariables(0, _oceanRenderer.sharedMaterial);
			if(Application.isPlaying)
			{
				Shader.SetGlobalFloat("_OceanTime", _timeEvalFunction.Invoke());
			}
			else
			{
				Shader.SetGlobalFloat("_OceanTime", 0);
			}
			// Written after ApplyShaderVariables so that it replaces the 0 that call stores under
			// the same name.
			_oceanRenderer.sharedMaterial.SetFloat("_WaterSurfaceHeight", transform.position.y);
			_oceanRenderer.sharedMaterial.SetFloat("_WaveAmountMultiplier", GetWaveAmountMultiplier());

		}

		/// <summary>
		/// Defaults to game time; OverrideTimeEvaluationFunction swaps it for both the shader time
		/// and every wave evaluation here.
		/// </summary>
		System.Func<float> _timeEvalFunction = () => Time.time;
		public void OverrideTimeEvaluationFunction(System.Func<float> timeEvalFunction)
		{
			_timeEvalFunction = timeEvalFunction;
		}

		///<summary>
		/// The purpose of this method is to find the static deformation position of Gerstner Waves.
		/// </summary>
		public Vector3 GetGerstnerPositon(Vector3 worldPos)
		{
			var worldOffset = worldPos;
			// start with the vertex position.
			for (int i = 0; i < 8; i++)
			{
				// add each gerstner wave.
				worldOffset += GerstnerPosInternal(worldPos, _waterSetting.Waves[i]);
			}
			return worldOffset;
		}

		///<summary>
		/// Calculates where on the ocean surface would the object lie at a given position
		/// by recursively calculating Gerstner Waves with an iteration count of 8.
		/// In other words, this algorithm reverses the GetGerstnerPositon calculations.
		/// The algorithm is not accurate when used in chaotic areas
		/// </summary>
		public float GetWaterSurfaceHeight(Vector3 worldPos)
		{
			worldPos.y = transform.position.y;
			var height = worldPos;
			var val = Vector3.zero;
			int iterationCount = 8;
			for (int iteration = 0; iteration < iterationCount; iteration++)
			{
				height.y = transform.position.y;
				val = GetGerstnerPositon(height);
				var diff = val - worldPos;
				diff.y = 0;
				// Shifts the sample point back by half the horizontal drift, so after eight passes
				// the displaced point lands near worldPos horizontally; the last sampled height is
				// returned.
				height -= diff * 0.5f;
			}
			return val.y;
		}

		private float GetWaveAmountMultiplier()
		{
			if(Player.localPlayer)
			{
			m_Height = Player.localPlayer.m_playerCamera.transform.position.y;
			}
			else if(Player.spectatingPlayer)
			{
			m_Height = Player.spectatingPlayer.m_playerCamera.transform.position.y;
			}
			else
			{
				m_Height = 1f;
			}

			float signedHeight = m_Height - transform.position.y;

			signedHeight -= _maximumWaveAmountHeight;
			// With the ocean at y 0, a camera at 25 gives 1 - (25 - 10) / 30 = 0.5, and anything
			// from 40 up gives 0. Anything below 10 clamps to 1.
			return Mathf.Clamp01(1 - signedHeight / _waveAmountFalloff);
		}

		Vector3 GerstnerPosInternal(Vector3 worldPos, WaterSetting.GerstnerWaveSetting wave)
		{
			// Each wave's angle is Wavelength times the distance along its direction plus Phase
			// times time; the direction has no y, so worldPos.y has no effect.
			Vector3 val;
			// fragment x component
			val.x = wave.Steepness * wave.Amplitude *
					wave.DirectionAsVector3.x *
					Mathf.Cos(wave.Wavelength *
						Vector3.Dot(wave.DirectionAsVector3,
							worldPos) + wave.Phase *
							_timeEvalFunction.Invoke());

			// fragment z component
			val.z = wave.Steepness * wave.Amplitude *
					wave.DirectionAsVector3.z *
					Mathf.Cos(wave.Wavelength *
						Vector3.Dot(wave.DirectionAsVector3,
							worldPos) + wave.Phase *
							_timeEvalFunction.Invoke());

			// fragment y component
			val.y = wave.Amplitude *
					Mathf.Sin(wave.Wavelength *
						Vector3.Dot(wave.DirectionAsVector3,
							worldPos) + wave.Phase *
							_timeEvalFunction.Invoke());

			return val;
		}
	}
}
