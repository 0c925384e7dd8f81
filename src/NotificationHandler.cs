/*
 * Creates pop-up notices from a prefab under this object and is reached through the static
 * Instance set in Awake. Each notice is placed at local origin as the first sibling and gets its
 * text. Then either the OK buttons or the Yes/No buttons are switched on, and the optional a and b
 * callbacks are attached only for YesNo.
 */
using UnityEngine;
using System;
using TMPro;

public class NotificationHandler : MonoBehaviour
{
    public GameObject notificationObject;

    public static NotificationHandler Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    public enum NotificationType
    {
        YesNo,
        OK,
    }

    /// <summary>
    /// Asks whether to rejoin the last match: Yes runs rejoin, No runs decline. join, the plain
    /// join of the same room, has no button of its own on the notice.
    /// </summary>
    [Obsolete("Use AddNotification with a YesNo notice")]
    public void RejoinLastMatch(Action rejoin, Action join, Action decline)
    {
        AddNotification("Rejoin your last match?", NotificationType.YesNo, rejoin, decline);
    }

    public void AddNotification(string notificationText, NotificationType notificationType, Action a = null, Action b = null)
    {
        GameObject currentNotification = Instantiate(notificationObject, transform.position, transform.rotation);
        currentNotification.transform.SetParent(transform, true);
        currentNotification.transform.localScale = Vector3.one;
        currentNotification.transform.localPosition = Vector3.zero;
        // At index 0 the notice is drawn before its siblings, so it sits behind older UI under
        // this parent.
        currentNotification.transform.SetSiblingIndex(0);

        currentNotification.GetComponentInChildren<TextMeshProUGUI>().text = notificationText;

        Notification notification = currentNotification.GetComponent<Notification>();
        if (notificationType == NotificationType.OK)
            notification.okButtons.SetActive(true);
        if (notificationType == NotificationType.YesNo)
        {
            notification.yesNoButtons.SetActive(true);

            if (a != null)
                notification.AddYesAction(a);

            if (b != null)
                notification.AddNoAction(b);
        }
    }
}
