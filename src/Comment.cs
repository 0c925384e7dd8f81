/*
 * Holds a free-text note on an object, edited as a multi-line Inspector field.
 */
using UnityEngine;

public class Comment : MonoBehaviour
{
	[TextArea]
	public string comment = "";
}
