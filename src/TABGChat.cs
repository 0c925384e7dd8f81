/*
 * Runs the in-game chat for a player character. Only the instance whose HasControl reports control
 * wires up the shared chat input field. Every instance creates a chat popup that follows the
 * character's head. Update opens the field on Return and sends on Return, or sends the text as a
 * thrown talking rock on Fire. Sent text has '<' characters removed and is censored before going
 * to the server or the local popup. Server callbacks feed back through NetworkShowChatMessage and
 * ThrowNetworkMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Landfall.Network;


public class TABGChat : MonoBehaviour {


    /// <summary>
    /// Always reads the current EventSystem, so it follows whichever one is active.
    /// </summary>
    EventSystem m_event { get { return EventSystem.current; } }
    DontBeRude m_DBR = new DontBeRude();
    TMP_InputField m_input;
    GameObject m_rootInput;
    PhysicsScaler m_scaler;
    TABGChatPopup m_chatPopup;

    public GameObject m_preChatPopup;
    public GameObject m_rock;
    public float m_throwingForwardForce = 17f;
    public float m_throwingUpForce = 3f;
    public enum InputState
    {
        Hidden,
        Shown
    }
    /// <summary>
    /// Set by OnSubmit and cleared at the end of the same Update; the Return handling skips while
    /// it is set.
    /// </summary>
    bool m_submittedThisFrame = false;
    public InputState m_state = InputState.Hidden;
    public LayerMask m_throwingMask;

    TABGInput.PlayerActions m_playerActions;

    Action<string> m_OnChatMsg;
    /// <summary>
    /// Static, so it is shared by all chat instances; it is true while the input field is open.
    /// </summary>
    public static bool inChat;

    HasControl m_HasControl;
    PhotonServerHandler m_ServerHandler;
    static bool m_IsNetworkMatch;


    /// <summary>
    /// Non-owned characters skip the input setup and leave m_input, m_rootInput and m_scaler null.
    /// They rely on HideInput and Update returning early for them.
    /// </summary>
    void Start () {
        m_playerActions = TABGInput.PlayerActions.Instance;

        m_HasControl = GetComponent<HasControl>();
        if (m_HasControl.hasControl)
        {
            m_IsNetworkMatch = PhotonServerConnector.IsNetworkMatch;
            if (m_IsNetworkMatch)
            {
                m_ServerHandler = PhotonServerHandler.instance;
            }



            inChat = false;
            InventoryUI inventoryUI = InventoryUI.instance;
            TABGInputTag inputTag = null;
            if (inventoryUI)
            {
                inputTag = inventoryUI.transform.GetComponentInChildren<TABGInputTag>();
            }

            if (inputTag)
            {
                
                    m_rootInput = inputTag.gameObject;
                    if (m_rootInput)
                    {
                        m_input = m_rootInput.GetComponentInChildren<TMP_InputField>();
                        m_input.onValueChanged.AddListener(OnValueChanged);
                        m_scaler = m_rootInput.GetComponentInParent<PhysicsScaler>();
                    }
            }

        }

        // Every instance gets a popup kept one unit above its Head.
        m_chatPopup = Instantiate(m_preChatPopup, transform).GetComponent<TABGChatPopup>();
        m_chatPopup.GetComponent<FollowTransform>().target = GetComponentInChildren<Head>().transform;
        m_chatPopup.GetComponent<FollowTransform>().offset = new Vector3(0, 1, 0);
    }


    void OnDeselect(string s)
    {
        HideInput();
    }


    /// <summary>
    /// If the text is empty after the '&lt;' removal, the field is only cleared and hidden.
    /// </summary>
    void OnSubmit(bool talkingRock)
    {
        submitCounter = 0;
        string text = m_input.text;
        text = RemoveHaxxFromString(text);
        if (text.Length > 0)
        {
            m_DBR.CensorString(ref text);
            // A talking rock is only thrown. It skips the chat listeners and the popup.
            if (talkingRock)
            {
                RequestThrowMessage(text);
            }
            else
            {
                // Online, the message is sent to the server. Offline, it goes straight to this
                // player's popup.
                if (m_ServerHandler)
                {
                    m_ServerHandler.SendChatMessage(text);
                }
                else
                {
                    m_chatPopup.NewMessage(text);
                }
                if (m_OnChatMsg != null)
                {
                    m_OnChatMsg(text);
                }
                
            }
        }
        m_input.text = "";
        HideInput();
        m_submittedThisFrame = true;

    }

    public void ThrowNetworkMessage(Vector3 pos, Vector2 rot, string text)
    {
        StartCoroutine(NetworkThrowMessage(pos, rot, text));
    }



    /// <summary>
    /// Plays the right-hand melee swing, waits 0.2 s so the rock appears mid-swing, then spawns it
    /// 0.3 units above pos, pitched and yawed by rot.x and rot.y. The added TrejectoryCalculator
    /// gets this component's throw forces and mask.
    /// </summary>
    IEnumerator NetworkThrowMessage(Vector3 pos, Vector2 rot, string text)
    {
        GetComponentInChildren<HandRight>().transform.GetComponent<MeleeWeapon>().Attack(null, false, true);
        yield return new WaitForSeconds(0.2f);


        GameObject go = Instantiate(m_rock, pos + Vector3.up * 0.3f, Quaternion.Euler(new Vector3(rot.x, rot.y)));
        go.GetComponent<TalkingRock>().Init(text);

        TrejectoryCalculator tc = go.AddComponent<TrejectoryCalculator>();
        tc.forwardForce = m_throwingForwardForce;
        tc.upForce = m_throwingUpForce;
        tc.mask = m_throwingMask;
    }

    /// <summary>
    /// Plays the swing locally and sends the hand position, camera forward and text to the server.
    /// With no server handler, no rock is spawned.
    /// </summary>
    public void RequestThrowMessage(string text)
    {
        //throw rock anim
        Transform handR = GetComponentInChildren<HandRight>().transform;
        handR.GetComponent<MeleeWeapon>().Attack(null, false, true);
        Transform camera = GetComponentInChildren<PlayerCamera>().transform;

        if (m_ServerHandler)
        {
            m_ServerHandler.ClientRequestTalkingRockThrow(handR.position, camera.forward, text);
        }

    }

    /// <summary>
    /// Each keystroke pushes the input's PhysicsScaler with a force of 1.
    /// </summary>
    void OnValueChanged(string s)
    {
        m_scaler.AddForce(1f);
    }

    /// <summary>
    /// Clears the text, deselects the UI element and clears the shared inChat flag.
    /// </summary>
    void HideInput()
    {
        if (!m_HasControl.hasControl)
        {
            return;
        }

        m_input.text = "";
        m_state = InputState.Hidden;
        m_event.SetSelectedGameObject(null);
        inChat = false;
        
    }
    float submitCounter;
    /// <summary>
    /// Order matters: Escape hides first, Return then opens or sends, Fire sends as a rock, and the
    /// submit flag is cleared last.
    /// </summary>
    void Update()
    {
        if (m_HasControl)
        {
            if (!m_HasControl.hasControl)
            {
                // we don't own this Soltanix
                return;
            }
        }

        if (Player.IsInterface())
        {
            return;
        }

        submitCounter += Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HideInput();
        }
        if (Input.GetKeyDown(KeyCode.Return) && !m_submittedThisFrame)
        {
            if (m_state == InputState.Shown)
            {
                OnSubmit(false);
            }
            else if (m_state == InputState.Hidden && !MapHandler.isMiniMap)
            {

                SelectChat();
            }
        }

        if (m_playerActions.Fire.WasPressed)
        {
            if(m_state == InputState.Shown)
            {
                OnSubmit(true);
            }
            
        }



        if (m_submittedThisFrame)
        {
            m_submittedThisFrame = false;
        }
    }

    /// <summary>
    /// Clearing the selection before selecting the root forces the field to take focus again.
    /// </summary>
    void SelectChat()
    {
        if (m_event.alreadySelecting && m_event.currentSelectedGameObject.Equals(m_input))
        {
            return;
        }
        inChat = true;
        m_state = InputState.Shown;
        m_event.SetSelectedGameObject(null);
        m_event.SetSelectedGameObject(m_rootInput);
    }

    /// <summary>
    /// Drops every '&lt;', so "&lt;b&gt;hi" becomes "b&gt;hi" and no rich-text tag can open.
    /// </summary>
    string RemoveHaxxFromString(string s)
    {
        string m_ReturnString = "";
        foreach (var chr in s.ToCharArray())
        {
            if (chr == '<')
            {
                continue;
            }
            m_ReturnString += chr;
        }
        return m_ReturnString;
    }

    public void NetworkShowChatMessage(string msg)
    {
        m_chatPopup.NewMessage(msg);
    }

    public void AddOnChatListener(System.Action<string> a)
    {
        m_OnChatMsg += a;
    }
    public void RemoveOnChatListener(System.Action<string> a)
    {
        m_OnChatMsg -= a;
    }
}
