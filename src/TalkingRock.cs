/*
 * Makes a rock pop a speech bubble once. Init stores the text and arms the rock, and the bubble
 * then spawns on a Collision call or once the timer passes five seconds. SpawnChat clones the
 * popup so it follows the rock, aims the particles along the hit normal and destroys the rock five
 * seconds later.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class TalkingRock : MonoBehaviour
{
    public GameObject m_chatPopup;

    private float m_counter;

    private float m_preptime = 5.0f;

    private string m_text;

    private bool m_aboutToPop;

    private ParticleSystem m_particle;

    private void Awake()
    {
        m_particle = this.GetComponentInChildren<ParticleSystem>(true);
    }

    public void Init(string text)
    {
        m_text = text;
        m_aboutToPop = true;
    }

    private void Update()
    {
        // The counter runs from the first frame, not from Init, so an Init call made after five
        // seconds spawns the bubble on the next frame.
        m_counter += Time.deltaTime;

        if(m_counter > m_preptime && m_aboutToPop)
        {
            SpawnChat(Vector3.up);
        }
    }

    public void Collision(Vector3 normal)
    {
        if(m_aboutToPop)
        {
            SpawnChat(normal);
        }
    }

    private void SpawnChat(Vector3 collisionNormal)
    {
        m_chatPopup = Instantiate(m_chatPopup, transform.position + new Vector3(0.0f, 1.0f, 0.0f), Quaternion.identity);

        // Disarming here stops Update and Collision from spawning again, since m_chatPopup now
        // holds the spawned instance rather than the prefab.
        m_aboutToPop = false;

        TABGChatPopup chatPopup = m_chatPopup.GetComponent<TABGChatPopup>();
        chatPopup.NewMessage(m_text);

        FollowTransform follow = m_chatPopup.GetComponent<FollowTransform>();
        follow.target = transform;
        follow.offset = Vector3.up * 0.75f;

        Destroy(this.gameObject, 5.0f);

        m_particle.transform.rotation = Quaternion.LookRotation(collisionNormal);
        m_particle.gameObject.SetActive(true);

        chatPopup.talkEvent = "event:/Player/ParrotTalk";
    }
}
