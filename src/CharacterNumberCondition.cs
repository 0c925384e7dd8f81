/*
 * Keeps a moreThan/lessThan range and caches the CharacterNumber on the same object at start.
 */
using UnityEngine;

public class CharacterNumberCondition : MonoBehaviour
{
	private CharacterNumber characterNumber;

	public float moreThan;

	public float lessThan = 100f;

	private void Start()
	{
		this.characterNumber = base.GetComponent<CharacterNumber>();
	}

	private void Update()
	{
	}
}
