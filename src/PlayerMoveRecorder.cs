/*
 * Records the world poses of the direct children of recordedRootTransform into a
 * PlayerMoveAnimation asset and replays them. O toggles recording and Shift+O plays the asset
 * back. While recording, Update saves a frame whenever the timer passes frameInterval. Positions
 * are stored relative to the first child's start position, and playback adds them to that child's
 * current position.
 */
using System.Collections;
using UnityEngine;

public class PlayerMoveRecorder : MonoBehaviour
{
	public PlayerMoveAnimation currentTargetAnimation;

	public Transform recordedRootTransform;

	public float frameInterval;

	private bool isRecording;

	private float counter;

	public bool recordWeapon;

	private Transform weaponObj;

	private void Awake()
	{
		if (recordWeapon)
		{
			// The new object becomes a child of the recorded root, so it gets its own track and
			// follows the right weapon while recording.
			weaponObj = new GameObject("WeaponObject").transform;
			weaponObj.SetParent(recordedRootTransform);
		}
	}

	public void StartRecording()
	{
		Debug.Log("Start");
		currentTargetAnimation.animationObjects.Clear();
		currentTargetAnimation.frames = 0;
		for (int i = 0; i < recordedRootTransform.childCount; i++)
		{
			Transform child = recordedRootTransform.GetChild(i);
			PlayerMoveKeyFrame playerMoveKeyFrame = new PlayerMoveKeyFrame();
			playerMoveKeyFrame.transformPath = child.name;
			currentTargetAnimation.animationObjects.Add(playerMoveKeyFrame);
		}
		currentTargetAnimation.frameInterval = frameInterval;
		currentTargetAnimation.relativeStartPos = recordedRootTransform.GetChild(0).position;
		isRecording = true;
	}

	public void StopRecording()
	{
		Debug.Log("Stop");
		isRecording = false;
	}

	private void Update()
	{
		if ((bool)weaponObj && isRecording)
		{
			weaponObj.transform.position = recordedRootTransform.transform.root.GetComponent<WeaponHandler>().rightWeapon.transform.position;
			weaponObj.transform.rotation = recordedRootTransform.transform.root.GetComponent<WeaponHandler>().rightWeapon.transform.rotation;
		}
		if (Input.GetKeyDown(KeyCode.O) && Input.GetKey(KeyCode.LeftShift))
		{
			StartCoroutine(PlayAnimation());
		}
		else if (Input.GetKeyDown(KeyCode.O))
		{
			if (isRecording)
			{
				StopRecording();
			}
			else
			{
				StartRecording();
			}
		}
		counter += Time.deltaTime;
		if (isRecording && counter > frameInterval)
		{
			SaveFrame();
			counter = 0f;
		}
	}

	private IEnumerator PlayAnimation()
	{
		// Needs at least one track. The first track's transform sets the playback origin.
		Vector3 relativePos = recordedRootTransform.Find(currentTargetAnimation.animationObjects[0].transformPath).position;
		int f;
		int animFrames = 0;
		while (animFrames < currentTargetAnimation.frames)
		{
			for (f = 0; f < currentTargetAnimation.animationObjects.Count; f++)
			{
				Transform transform2 = recordedRootTransform.Find(currentTargetAnimation.animationObjects[f].transformPath);
				transform2.position = currentTargetAnimation.animationObjects[f].positions[animFrames] + relativePos;
				transform2.rotation = currentTargetAnimation.animationObjects[f].rotations[animFrames];
			}
			int num = animFrames + 1;
			animFrames = num;
			yield return new WaitForSeconds(currentTargetAnimation.frameInterval);
		}
	}

	private void SaveFrame()
	{
		currentTargetAnimation.frames++;
		for (int i = 0; i < recordedRootTransform.childCount; i++)
		{
			Transform child = recordedRootTransform.GetChild(i);
			// When two children share a name, both sets of frames land in the first matching
			// track.
			PlayerMoveKeyFrame animObject = currentTargetAnimation.GetAnimObject(child.name);
			animObject.positions.Add(child.position - currentTargetAnimation.relativeStartPos);
			animObject.rotations.Add(child.rotation);
		}
		currentTargetAnimation.SetDirty();
	}
}
