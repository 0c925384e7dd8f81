/*
 * Mirrors a marker: each LateUpdate it follows the marker's local X plus offset at a fixed local Y
 * of 48. When the marker turns on, it copies the marker's text and color into its own child label
 * and shows that child; when the marker turns off, it hides the child.
 */
using TMPro;
using UnityEngine;

public class MarkerCopy : MonoBehaviour
{
	private void Start()
	{
		this.child = base.transform.GetChild(0).gameObject;
	}

	private void LateUpdate()
	{
		base.transform.localPosition = new Vector3(this.marker.localPosition.x + this.offset, 48f, 0f);
		if (this.marker.gameObject.activeSelf)
		{
			if (!this.child.activeSelf)
			{
				// Text and color are copied only when the child is shown, so later changes to the
				// marker's label appear only after it is hidden and shown again.
				base.GetComponentInChildren<TextMeshProUGUI>(true).text = this.marker.GetComponent<TextMeshProUGUI>().text;
				base.GetComponentInChildren<TextMeshProUGUI>(true).color = this.marker.GetComponent<TextMeshProUGUI>().color;
				this.child.SetActive(true);
				return;
			}
		}
		else if (this.child.activeSelf)
		{
			this.child.SetActive(false);
		}
	}

	public Transform marker;

	public float offset;

	private GameObject child;
}
