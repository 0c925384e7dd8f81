/*
 * Five serialized slots each hold a text and an animation-state name. Each AnimN method passes its
 * pair to DoSetTextAndPlayAnimation, which plays the state on the first child Animator and writes
 * the text to the first child TextMeshProUGUI.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// The AnimN methods use string1 as the displayed text and string2 as the animator state name.
/// </summary>
[System.Serializable]
public class String2
{

	public string string1;
	public string string2;
}
public class SetTextAndPlayAnimation : MonoBehaviour
{



	public String2 anim1;

	public String2 anim2;
	public String2 anim3;
	public String2 anim4;
	public String2 anim5;
	public void Anim1()
	{
		DoSetTextAndPlayAnimation(anim1.string1, anim1.string2);

	}
	public void Anim2()
	{
		DoSetTextAndPlayAnimation(anim2.string1, anim2.string2);

	}
	public void Anim3()
	{
		DoSetTextAndPlayAnimation(anim3.string1, anim3.string2);

	}
	public void Anim4()
	{
		DoSetTextAndPlayAnimation(anim4.string1, anim4.string2);

	}
	public void Anim5()
	{
		DoSetTextAndPlayAnimation(anim5.string1, anim5.string2);

	}

	public void DoSetTextAndPlayAnimation(string displayText, string animationName)
	{
		GetComponentInChildren<Animator>().Play(animationName);
		GetComponentInChildren<TextMeshProUGUI>().text = displayText;
	}
}
