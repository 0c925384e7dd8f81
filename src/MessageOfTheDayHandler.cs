/*
 * Shows one message in a child text label. The message is static, so a value set earlier is shown
 * again when a later instance runs Start.
 */
using UnityEngine;
using TMPro;

public class MessageOfTheDayHandler : MonoBehaviour
{
	public static MessageOfTheDayHandler Instance { get; private set; }
	private TextMeshProUGUI m_MOTD_Text;
	private static string m_MOTD;
	private void Awake()
	{
		// Only the first live instance is kept; a duplicate destroys its own GameObject.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			Instance = this;
		}

		m_MOTD_Text = GetComponentInChildren<TextMeshProUGUI>();
	}
    void Start()
    {
		MOTDUpdated();
    }


	public void SetMessageOfTheDay(string message)
	{
		m_MOTD = message;
		MOTDUpdated();
	}

	private void MOTDUpdated()
	{
		m_MOTD_Text.text = m_MOTD;
	}
}
