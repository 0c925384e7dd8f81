/*
 * Shows queued messages one at a time in a modal box. QueueMessage enqueues a text with an
 * optional OK callback and opens the box if it is closed. Each OK press runs that message's
 * callback and then shows the next message, and the box closes once the queue is empty. Visibility
 * and input blocking are switched through the CanvasGroup on the same object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageBox : MonoBehaviour {
    [SerializeField] private TMP_Text m_textBox;
    [SerializeField] private Button m_Button;

    private CanvasGroup m_canvasGroup;

    private bool m_isShowingWindow;

    /// <summary>
    /// Queues the listed ErrorMessages strings in order, so they are stepped through one OK press
    /// at a time.
    /// </summary>
    public void AddError() {
        QueueMessage(ErrorMessages.AC_LAUNCH_FAILURE);
        QueueMessage(ErrorMessages.DISCONNECTED_BY_SERVER);
        QueueMessage(ErrorMessages.INVALID_VERSION);
        QueueMessage(ErrorMessages.KICK_AGENT_TURNED_OFF);
        QueueMessage(ErrorMessages.KICK_BAN);
        QueueMessage(ErrorMessages.KICK_CACHE_INVALID);
        QueueMessage(ErrorMessages.KICK_CACHE_TIMEOUT);
        QueueMessage(ErrorMessages.KICK_FIRST_TIME_USING_CHEAT);
        QueueMessage(ErrorMessages.KICK_INVALID_AUTH);
        QueueMessage(ErrorMessages.KICK_TIMEOUT_1);
        QueueMessage(ErrorMessages.KICK_TIMEOUT_15);
        QueueMessage(ErrorMessages.MATCHMAKING_FAILED);
        QueueMessage(ErrorMessages.PERMISSION_DENIED);
        QueueMessage(ErrorMessages.SERVERS_BUSY);
        QueueMessage(ErrorMessages.STEAM_UNINITIALIZED);
        QueueMessage(ErrorMessages.STILL_CONNECTING_TO_MASTER);
        QueueMessage(ErrorMessages.TEST_VERSION);
        QueueMessage(ErrorMessages.VAC_BANNED);

        QueueMessage(ErrorMessages.KICK_FIRST_TIME_USING_CHEAT_After);
    }

    private void Awake() {
        // Must run before the first QueueMessage, because ShowNextMessage and CloseWindow write to
        // this CanvasGroup.
        m_canvasGroup = GetComponent<CanvasGroup>();
    }

    private Queue<MessageWrapper> m_messageQueue = new Queue<MessageWrapper>();

    struct MessageWrapper {
        public string Message;
        public Action OkButtonPressed;
    }

    public void QueueMessage(string message, Action okButtonPressed = null) {
        m_messageQueue.Enqueue(new MessageWrapper() {
            Message = message,
            OkButtonPressed = okButtonPressed
        });

        // When a message is already showing, the new one waits in the queue for its turn.
        if (m_isShowingWindow == false) {
            ShowNextMessage();
        }
    }

    private void ShowNextMessage() {
        // Clears the previous message's listener so one press never fires two callbacks.
        m_Button.onClick.RemoveAllListeners();

        if (m_messageQueue.Count == 0) {
            CloseWindow();
            return;
        }

        MessageWrapper m = m_messageQueue.Dequeue();

        m_textBox.text = m.Message;

        // The lambda captures this message's own copy, so its callback stays tied to it after
        // later messages are queued.
        m_Button.onClick.AddListener(() => {
            if (m.OkButtonPressed != null) {
                m.OkButtonPressed();
            }
            ShowNextMessage();
        });

        m_canvasGroup.alpha = 1f;
        m_canvasGroup.interactable = true;
        m_canvasGroup.blocksRaycasts = true;
        m_isShowingWindow = true;
    }

    private void CloseWindow() {
        m_canvasGroup.alpha = 0f;
        m_canvasGroup.interactable = false;
        m_canvasGroup.blocksRaycasts = false;
        m_textBox.text = string.Empty;
        m_isShowingWindow = false;
    }
}
