/*
 * Keeps the camera's post-processing profile in line with targetProfile on every Update. It also
 * tracks the camera's local position, with the wasMoved flag letting a SetPos call survive one
 * LateUpdate.
 */
using Landfall.Network;
using UnityEngine;
using UnityEngine.PostProcessing;

public class PlayerCamera : MonoBehaviour
{
	public enum PostProfiles
	{
		Default,
		UI
	}

	public PostProfiles targetProfile;

	[SerializeField]
	private PostProcessingProfile defaultPost;

	[SerializeField]
	private PostProcessingProfile uiPost;

	[SerializeField]
	private PostProcessingProfile waterPost;

	private PostProcessingBehaviour m_postProcessingBehaviour;

	private Transform mainCam;

	public bool wasMoved;

	internal Vector3 currentPos;

	internal Camera cam;

	private void Awake()
	{
		cam = GetComponent<Camera>();
		m_postProcessingBehaviour = GetComponent<PostProcessingBehaviour>();
		// This edits the profile object itself, so motion blur is off for every behaviour that
		// uses it.
		defaultPost.motionBlur.enabled = false;
	}

	private void Update()
	{
		if (targetProfile == PostProfiles.Default && m_postProcessingBehaviour.profile != defaultPost)
		{
			m_postProcessingBehaviour.profile = defaultPost;
		}
		if (targetProfile == PostProfiles.UI && m_postProcessingBehaviour.profile != uiPost)
		{
			m_postProcessingBehaviour.profile = uiPost;
		}
	}

	/// <summary>
	/// On the frame of a SetPos call, this only consumes the flag. On other frames, any local
	/// offset resets currentPos to zero, though the transform itself is not moved.
	/// </summary>
	public void LateUpdate()
	{
		if (wasMoved)
		{
			wasMoved = false;
		}
		else if (base.transform.localPosition != Vector3.zero)
		{
			currentPos = Vector3.zero;
		}
	}

	public void SetPos(Vector3 setPos)
	{
		base.transform.position = setPos;
		currentPos = base.transform.parent.InverseTransformPoint(setPos);
		wasMoved = true;
	}

	public void SetDefaultPost()
	{
		targetProfile = PostProfiles.Default;
		m_postProcessingBehaviour.profile = defaultPost;
	}

	public void SetUIPost()
	{
		targetProfile = PostProfiles.UI;
		m_postProcessingBehaviour.profile = uiPost;
	}
}
