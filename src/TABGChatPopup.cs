/*
 * The speech bubble over a player's head or over a thrown talking rock. NewMessage writes the text
 * out one letter every letterTime seconds, playing talkEvent (an FMOD event path, when set) at each
 * letter that is not a space, then keeps the whole text up for showTime seconds and clears it. A new
 * message replaces the one on show.
 */
using FMODUnity;
using TMPro;
using UnityEngine;

public class TABGChatPopup : MonoBehaviour
{
    public string talkEvent = "";

    public float letterTime = 0.03f;

    public float showTime = 5f;

    private TMP_Text m_Text;

    private string m_Message;

    private int m_ShownLetters;

    private float m_Counter;

    private void Awake()
    {
        m_Text = GetComponentInChildren<TMP_Text>(true);
        m_Text.text = "";
    }

    public void NewMessage(string message)
    {
        m_Message = message;
        m_ShownLetters = 0;
        m_Counter = 0f;
        m_Text.text = "";
    }

    private void Update()
    {
        if (m_Message == null)
        {
            return;
        }
        m_Counter += Time.deltaTime;
        while (m_ShownLetters < m_Message.Length && m_Counter >= letterTime * (m_ShownLetters + 1))
        {
            if (!string.IsNullOrEmpty(talkEvent) && m_Message[m_ShownLetters] != ' ')
            {
                RuntimeManager.PlayOneShot(talkEvent, transform.position);
            }
            m_ShownLetters++;
        }
        m_Text.text = m_Message.Substring(0, m_ShownLetters);
        if (m_Counter >= letterTime * m_Message.Length + showTime)
        {
            m_Text.text = "";
            m_Message = null;
        }
    }
}
