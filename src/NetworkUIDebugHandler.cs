/*
 * At Awake, wires two serialized buttons: the client button loads one scene by name and the server
 * button loads another.
 */
using UnityEngine;
using UnityEngine.UI;


public class NetworkUIDebugHandler : MonoBehaviour
{
    [SerializeField]
    Button m_ClientButton;
    [SerializeField]
    Button m_ServerButton;

    void Awake()
    {
        m_ClientButton.onClick.AddListener(ClientClick);
        m_ServerButton.onClick.AddListener(ServerClick);
    }

    void ServerClick()
    {
        Application.LoadLevel("NetworkServer");
    }

    void ClientClick()
    {
        Application.LoadLevel("JordanNetworkTest");
    }


   
}
