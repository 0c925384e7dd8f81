/*
 * Drives one pop-up notice. At Start its first child is moved two levels up in the hierarchy, and
 * each LateUpdate a damped spring pulls that child toward the notice. Destroy removes both
 * objects, and the Add methods hook callbacks onto the Accept and Decline buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class Notification : MonoBehaviour
{
    public GameObject yesNoButtons;
    public GameObject okButtons;

    private Transform myDearChild;
    private Vector3 velocity;

    private int framesAlive;

    RectTransform rectTransform;

    // Use this for initialization
    void Start()
    {
        myDearChild = transform.GetChild(0);
        // After this the child no longer sits under the notice, so Destroy has to remove it
        // separately.
        myDearChild.SetParent(transform.parent.parent);
        myDearChild.transform.position = transform.position;

        rectTransform = transform.GetComponent<RectTransform>();
    }

    private void LateUpdate()
    {
        // For the first 5 frames the child snaps to the notice, so the spring starts from rest.
        if (framesAlive < 5)
            myDearChild.transform.position = transform.position;

        // The pull is divided by the fourth root of local y clamped to 5..1000, so a y of 16
        // halves it. Frame time is capped at 0.02 s.
        velocity += (transform.position - myDearChild.position) * Mathf.Clamp(Time.unscaledDeltaTime, 0f, 0.02f) / Mathf.Pow(Mathf.Clamp(rectTransform.localPosition.y, 5f, 1000f), 0.25f);
        velocity *= 0.8f;
        myDearChild.transform.position += velocity * Mathf.Clamp(Time.unscaledDeltaTime, 0f, 0.02f) * 1000f;
        framesAlive++;
    }


    public void Destroy()
    {
        Destroy(gameObject);
        Destroy(myDearChild.gameObject);
    }

    public void AddYesAction(Action a)
    {
        yesNoButtons.transform.Find("Accept").GetComponent<Button>().onClick.AddListener(() => a());
    }
    public void AddNoAction(Action a)
    {
        yesNoButtons.transform.Find("Decline").GetComponent<Button>().onClick.AddListener(() => a());
    }
}
