/*
 * Turns the attached Highlighter on in white every frame, so the object stays highlighted.
 */
using UnityEngine;

public class DebugHighlighter : MonoBehaviour
{
	private HighlightingSystem.Highlighter ligher;

	private void Start()
	{
		ligher = GetComponent<HighlightingSystem.Highlighter>();
	}

	private void Update()
	{
		ligher.On(Color.white);
	}
}
