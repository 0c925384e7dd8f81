/*
 * Applies the preset at the given index in instances, for use by UI events.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ColorAndTextChanger : MonoBehaviour
{
	public ColorAndTextChangerInstance[] instances;

	public void ChangeTextAndColor(int id)
	{
		this.instances[id].Go();
	}
}
