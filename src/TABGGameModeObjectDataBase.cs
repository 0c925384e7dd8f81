/*
 * Maps each game mode to the prefab that runs it, next to prefabs for the in-game and menu network
 * clients and a task object. All of them are set in the inspector and reached through a lazily
 * loaded Resources singleton. GetGameModeObject fails loudly instead of returning null: an
 * unassigned prefab for a supported mode throws, and so does a mode with no case. The network and
 * task getters return their fields unchecked, null included.
 */
using Sirenix.OdinInspector;
using TABGPhoton.Common;
using UnityEngine;

[CreateAssetMenu]
public class TABGGameModeObjectDataBase : SerializedScriptableObject
{
    [SerializeField]
    private GameObject m_BattleRoyale;
    [SerializeField]
    private GameObject m_Deception;
    [SerializeField]
    private GameObject m_Test;
    [SerializeField]
    private GameObject m_Bomb;
    [SerializeField]
    private GameObject m_Brawl;
    [SerializeField]
    private GameObject m_NetworkClientGame;
    [SerializeField]
    private GameObject m_NetworkClientMenu;

    [SerializeField]
    private GameObject m_TaskObject;

    static TABGGameModeObjectDataBase instance;

    public GameObject GetNetworkGameObject()
    {
        return m_NetworkClientGame;
    }

    public GameObject GetNetworkMenuObject()
    {
        return m_NetworkClientMenu;
    }

    public GameObject GetTaskObject()
    {
        return m_TaskObject;
    }

    public GameObject GetGameModeObject(GameMode gMOde)
    {
        switch (gMOde)
        {
            case GameMode.BattleRoyale:
                if (m_BattleRoyale == null)
                {
                    throw new System.Exception("Invalid object for gamemode: " + gMOde);
                }

                return m_BattleRoyale;
            case GameMode.Brawl:
                if (m_Brawl == null)
                {
                    throw new System.Exception("Invalid object for gamemode: " + gMOde);
                }

                return m_Brawl;
            case GameMode.Test:
                if (m_Test == null)
                {
                    throw new System.Exception("Invalid object for gamemode: " + gMOde);
                }

                return m_Test;
            case GameMode.Bomb:
                if (m_Bomb == null)
                {
                    throw new System.Exception("Invalid object for gamemode: " + gMOde);
                }

                return m_Bomb;
            case GameMode.Deception:
                if (m_Deception == null)
                {
                    throw new System.Exception("Invalid object for gamemode: " + gMOde);
                }

                return m_Deception;
            // Any GameMode value without its own case lands here, so supporting another mode needs
            // both a field and a matching case.
            default:
                throw new System.Exception("Getting Object for invalid gamemode: " + gMOde);

        }
    }

    public static TABGGameModeObjectDataBase Instance
    {
        get
        {
            // Loads by asset name from a Resources folder on first use and caches the result.
            // Unity's null test reloads it if the cached asset has been destroyed.
            if (!instance)
            {
                instance = (TABGGameModeObjectDataBase)Resources.Load("TABGGameModeObjectDataBase");
            }
            return instance;
        }
    }
}
