/*
 * Samples the local character's input and pose on a jittered timer and writes them into a locally
 * created TABGPlayerClient, with no server involved. Awake sets the interval, creates the player
 * and caches transforms. Update adds up frame time, and each time the interval passes it resets
 * the counter and calls SendUpdates, which writes direction, movement flags, offset position and
 * rotation into the player.
 */
using UnityEngine;

namespace Landfall.Network
{
    public class SimulateMovementController : MonoBehaviour
    {
        readonly int MSG_PER_SECOND = 10;

        //The counter used for sending
        private float m_SendRate = 0f;
        private float m_Counter = 0f;

        //Offset just to test network vs local values
        private Vector3 m_Offset = new Vector3(5, 0, 5);

        //Cached References
        Transform m_Hip;
        Transform m_Yrot;
        Transform m_Xrot;
        InputHandler m_InputHandler;

        //A local player
        public static TABGPlayerClient LocalPlayer { get; private set; }

        void Awake()
        {
            // Ten messages per second gives a base interval of 0.1 s.
            m_SendRate = 1f / MSG_PER_SECOND;

            LocalPlayer = new TABGPlayerClient("Testing", 0, 0, false, 0);
            LocalPlayer.UpdateObject(FindObjectOfType<NetworkPlayer>().gameObject);

            InitReferences();
        }

        void InitReferences()
        {
            m_Hip = GetComponentInChildren<Hip>().transform;
            m_Yrot = GetComponentInChildren<global::TABG.MouseYLook>().transform;
            m_Xrot = GetComponentInChildren<global::TABG.RotateByMouseInput>().transform;
            m_InputHandler = GetComponent<InputHandler>();
        }

        void Update()
        {
            TickSendCounter();
        }

        void TickSendCounter()
        {
            m_Counter += Time.deltaTime;

            if (m_Counter >= m_SendRate)
            {
                ResetCounter();
                SendUpdates();
            }
        }

        void ResetCounter()
        {
            m_Counter = 0f;
            // Starting the counter at a random 0 to 2 intervals below zero makes the next send
            // come 0.1 to 0.3 s later.
            m_Counter -= (UnityEngine.Random.Range(0f, m_SendRate * 2f));
        }

        void SendUpdates()
        {
            var dir = m_InputHandler.inputMovementDirection;

            // Forward, backward, strafing, sprinting and crouching each set their own bit,
            // positions 0 to 4, through SetBit.
            byte mType = 0;

            if (m_InputHandler.isWalkingForward)
            {
                mType = mType.SetBit(0);
                Debug.Log("isWalkingForward");
            }

            if (m_InputHandler.isWalkingBackward)
            {
                mType = mType.SetBit(1);
                Debug.Log("isWalkingBackward");

            }

            if (m_InputHandler.isStrafing)
            {
                mType = mType.SetBit(2);
                Debug.Log("isStrafing");
            }

            if (m_InputHandler.isSpringting)
            {
                mType = mType.SetBit(3);
                Debug.Log("isSpringting");
            }

            if (m_InputHandler.isCrouching)
            {
                mType = mType.SetBit(4);
                Debug.Log("isCrouching");
            }
            LocalPlayer.UpdateMovementDirection(dir);
            LocalPlayer.UpdateMovementType(mType);
            LocalPlayer.UpdatePosition(m_Hip.position + m_Offset);
            // The x component comes from m_Yrot's local x angle and the y from m_Xrot's local y
            // angle, both 0 to 360 degrees as eulerAngles returns them.
            LocalPlayer.UpdateRotation(new Vector2(m_Yrot.localRotation.eulerAngles.x, m_Xrot.localRotation.eulerAngles.y));
        }
    }
}
