/*
 * Slides the chat input between two local positions by setting the target of a
 * PhysicsLerpToLocalPosition on the same object, following the local player's TABGChat state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoveChatInput : MonoBehaviour
{
    public Vector3 m_shownPos;
    public Vector3 m_hiddenPos;

    TABGChat m_chat;
    PhysicsLerpToLocalPosition m_mover;

	void Start ()
	{
	    if (Player.localPlayer != null)
	    {
	        m_chat = Player.localPlayer.GetComponentInParent<TABGChat>();
	    }
	    m_mover = GetComponent<PhysicsLerpToLocalPosition>();
	}

    void Update()
    {
        // The chat is looked up again each frame until it is found, so a player that appears after
        // Start is still picked up. If a player exists without a chat, the box is sent to its
        // hidden position.
        if (m_chat == null)
        {
            if (Player.localPlayer == null)
            {
                return;
            }

            m_chat = Player.localPlayer.GetComponentInParent<TABGChat>();

            if (m_chat == null)
            {
                m_mover.targetPosition = m_hiddenPos;
                return;
            }
        }

        // A state other than Shown or Hidden leaves the current target unchanged.
        if (m_chat.m_state == TABGChat.InputState.Shown)
        {
            m_mover.targetPosition = m_shownPos;
        }

        if (m_chat.m_state == TABGChat.InputState.Hidden)
        {
            m_mover.targetPosition = m_hiddenPos;
        }
    }
}
