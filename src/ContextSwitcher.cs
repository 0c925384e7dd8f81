/*
 * Cycles the DS_HazeView on this object through contexts each time C is released, wrapping to the
 * first entry and forcing the view to use the chosen asset.
 */
using System.Collections.Generic;
using DeepSky.Haze;
using UnityEngine;

public class ContextSwitcher : MonoBehaviour
{
	public List<DS_HazeContextAsset> contexts = new List<DS_HazeContextAsset>();

	private DS_HazeView _view;

	private int _contextIndex;

	private void Start()
	{
		_view = GetComponent<DS_HazeView>();
	}

	private void Update()
	{
		if (contexts.Count > 0 && _view != null && Input.GetKeyUp(KeyCode.C))
		{
			// The index starts at 0, so the first release selects the second context.
			_contextIndex++;
			if (_contextIndex == contexts.Count)
			{
				_contextIndex = 0;
			}
			_view.ContextAsset = contexts[_contextIndex];
			_view.OverrideContextAsset = true;
		}
	}
}
