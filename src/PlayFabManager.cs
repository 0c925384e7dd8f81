/*
 * Keeps the client's PlayFab session state in static dictionaries and fills them from the server
 * once a Steam-ticket login succeeds. A successful login registers the Steam purchase callback and
 * hands the PlayFab id to the Photon connector. It then fires separate asynchronous requests for
 * stats, title data, player data and the catalogue. Their callbacks rebuild or update the caches
 * and invoke any action registered under the matching key, so readers such as GetCurrentStat see
 * values only after those callbacks have run. A purchase runs as a chain of StartPurchase,
 * PayForPurchase and ConfirmPurchase, with the order id kept in a static field between steps.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Steamworks;

/// <summary>
/// Every member is static, so the caches and registered actions last for the whole process and are
/// shared by every caller.
/// </summary>
public static class PlayFabManager
{
    /// <summary>
    /// Replaces the map instead of clearing it, which drops the actions for every key; later
    /// updates invoke nothing until AddKeyAction is called again.
    /// </summary>
    public static void ClearKeyActions()
    {
        m_OnKeyUpdatedAction = new Dictionary<string, System.Action>();
    }

    /// <summary>
    /// Removing a key drops every action combined under it, not just one; an unknown key is
    /// ignored.
    /// </summary>
    public static void RemoveKeyAction(string key)
    {
        if (m_OnKeyUpdatedAction.ContainsKey(key))
        {
            m_OnKeyUpdatedAction.Remove(key);
        }
    }

    /// <summary>
    /// Several actions for one key are combined into one multicast delegate, so a single update
    /// runs them all in the order added, and adding the same action twice makes it run twice. Stat
    /// updates look up the PlayFabStats enum name, and data updates look up the PlayfabKeys values.
    /// </summary>
    public static void AddKeyAction(string key, System.Action a)
    {
        if (m_OnKeyUpdatedAction.ContainsKey(key))
        {
            m_OnKeyUpdatedAction[key] += a;
        }
        else
        {
            m_OnKeyUpdatedAction.Add(key, a);
        }
    }


    #region KeyActions



    /// <summary>
    /// Maps a data key or stat name to the action invoked right after that key's value is stored in
    /// a cache.
    /// </summary>
    static Dictionary<string, Action> m_OnKeyUpdatedAction = new Dictionary<string, Action>();
    #endregion

    #region Stats
    /// <summary>
    /// Latest statistics by enum value; rebuilt from nothing on every stats response.
    /// </summary>
    static Dictionary<PlayFabStats, int> m_CurrentStats = new Dictionary<PlayFabStats, int>();
    #endregion

    #region PlayerTitleData
    /// <summary>
    /// Player data by key; rebuilt on each user-data response and also written directly by
    /// SetPlayerTitleData.
    /// </summary>
    static Dictionary<string, string> m_CurrentPlayerTitleData = new Dictionary<string, string>();
    #endregion

    #region TitleData
    /// <summary>
    /// Title data by key, filled by GetTitleData and GetIpData.
    /// </summary>
    static Dictionary<string, string> m_CurrentTitleData = new Dictionary<string, string>();
    #endregion

    #region Shop
    /// <summary>
    /// Catalogue from the last successful GetCatalogItems response; null until one arrives.
    /// </summary>
    static List<CatalogItem> m_ItemsInShop;
    #endregion


    /// <summary>
    /// The check runs before the increment, so calls 1 through 11 send a request and the twelfth
    /// shows the failure message, whose action quits the application. The counter only grows and is
    /// never reset.
    /// </summary>
    static readonly int _MAX_LOGIN_ATTEMPTS = 10;
    static int _LOGIN_ATTEMPTS = 0;
    public static void LoginWithSteam(string ticket)
    {
        if (_LOGIN_ATTEMPTS > _MAX_LOGIN_ATTEMPTS)
        {
            Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(ErrorMessages.FAILED_PLAYFAB_LOGIN, Application.Quit);
            return;
        }
        // Counted before the title id check and before any response, so a call that throws or
        // later fails still uses up one attempt.
        _LOGIN_ATTEMPTS++;

        if (string.IsNullOrEmpty(PlayFabSettings.staticSettings.TitleId))
        {
            throw new Exception("Invalid titleID!");
        }
        // CreateAccount makes PlayFab create an account for a first-time Steam user instead of
        // failing. The method returns before the response arrives, and the failure handler only
        // logs, so any retry has to come from the caller.
        PlayFabClientAPI.LoginWithSteam(new LoginWithSteamRequest()
        {
            SteamTicket = ticket,
            CreateAccount = true
        },
        OnSteamLoginSuccess,
        OnSteamLoginFailure);
    }

    /// <summary>
    /// The loads below run at the same time and may finish in any order, so no code may assume
    /// stats arrive before title or player data.
    /// </summary>
    private static void OnSteamLoginSuccess(LoginResult result)
    {
        Debug.LogError("Login to playfab with Steam! " + result.PlayFabId);

        SetupSteamCallbacks();

        Landfall.Network.PhotonServerConnector.SetPlayfabID(result.PlayFabId);
        GetStats();
        GetTitleData();
        // The user-data and read-only user-data responses share one handler that rebuilds the
        // player cache from nothing, so whichever arrives second replaces what the first stored.
        GetPlayerTitleData();
        GetPlayerTitleReadOnlyData();
        ShowShop();
    }


    #region Steam
    /// <summary>
    /// Held in a static field so the Steamworks callback registration stays referenced; calling
    /// SetupSteamCallbacks again replaces it.
    /// </summary>
    static Callback<MicroTxnAuthorizationResponse_t> m_SteamMicroTxnResponse;
    static void SetupSteamCallbacks()
    {
        // Steam MicroTransaction call back. response returned in OnSteamMicroTransactionResponse
        m_SteamMicroTxnResponse = Callback<MicroTxnAuthorizationResponse_t>.Create(OnSteamMicroTransactionResponse);
    }

    /// <summary>
    /// Confirms the PlayFab order saved in m_OrderID by OnPurchaseItem; the Steam order id from the
    /// response appears only in the log line.
    /// </summary>
    private static void OnSteamMicroTransactionResponse(MicroTxnAuthorizationResponse_t param)
    {
        ulong order_id = param.m_ulOrderID;

        Debug.Log("OnSteamMicroTransactionResponse isOK? " + param.m_bAuthorized + " STEAM Order ID: " + order_id + " PLAYFAB ORDERID: " + m_OrderID);


        PlayFabClientAPI.ConfirmPurchase(new ConfirmPurchaseRequest
        {
            OrderId = m_OrderID
        }, OnConfirmPurchase, OnConfirmPurchaseError);
    }

    /// <summary>
    /// Only the first granted item is read, for the log message.
    /// </summary>
    private static void OnConfirmPurchase(ConfirmPurchaseResult obj)
    {
        Debug.Log("Purchased the item: " + obj.Items[0].DisplayName + " On: " + obj.PurchaseDate.ToShortTimeString());
    }

    private static void OnConfirmPurchaseError(PlayFabError obj)
    {
        Debug.LogError("There was an error confirming trhe purchase: " + obj.ErrorMessage);
    }
    #endregion

    private static void OnSteamLoginFailure(PlayFabError error)
    {
        Debug.LogError(error.GenerateErrorReport());
    }

    /// <summary>
    /// The parameter object is sent as the cloud script function argument, and both callbacks go
    /// straight to PlayFab.
    /// </summary>
    public static void RunCloudScript(string functionName, object parameter, Action<ExecuteCloudScriptResult> onSuccess, Action<PlayFabError> onError)
    {
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
        {
            FunctionName = functionName,
            FunctionParameter = parameter
        }, onSuccess, onError);
    }

    /// <summary>
    /// Asks for the top ten entries of the named statistic; the result goes only to the caller's
    /// callbacks and is not cached here.
    /// </summary>
    public static void GetLeaderboard(string statName, Action<GetLeaderboardResult> onResult, Action<PlayFabError> onError)
    {
        PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest()
        {
            MaxResultsCount = 10,
            StatisticName = statName,
        },
        onResult,
        onError);
    }
    #region Shop
    /// <summary>
    /// Requests the catalogue with no version set and stores the result in m_ItemsInShop; apart
    /// from log lines nothing is shown.
    /// </summary>
    public static void ShowShop()
    {
        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest(),
            OnShopRecieved, OnShopError);
    }

    private static void OnShopError(PlayFabError obj)
    {
        Debug.LogError("There was an error while retrieving shop");
    }

    private static void OnShopRecieved(GetCatalogItemsResult obj)
    {
        Debug.Log("Playfab shop retrieved: " + obj.Catalog.Count + " Items");
        foreach (var item in obj.Catalog)
        {
            Debug.Log("Item_ " + item.DisplayName);
        }
        // Replaces any earlier list as a whole; PurchaseItem reads from it.
        m_ItemsInShop = obj.Catalog;
    }

    /// <summary>
    /// Always buys one unit of the first catalogue entry, so ShowShop must already have completed
    /// with a non-empty catalogue. StartPurchase creates a PlayFab order, and OnPurchaseItem
    /// carries it on.
    /// </summary>
    public static void PurchaseItem()
    {
        var firstItem = m_ItemsInShop[0];
        Debug.Log("Purchasing first item in shop: " + firstItem.DisplayName);
        ItemPurchaseRequest item = new ItemPurchaseRequest()
        {
            Annotation = "Bought From In Game Store",
            ItemId = firstItem.ItemId,
            Quantity = 1
        };

        List<ItemPurchaseRequest> items = new List<ItemPurchaseRequest>
        {
            item
        };

        PlayFab.PlayFabClientAPI.StartPurchase(new StartPurchaseRequest()
        {
            Items = items

        }, OnPurchaseItem, OnPurchaseItemError);

    }

    private static void OnPurchaseItemError(PlayFabError obj)
    {
        Debug.LogError("Error while purchasing item: " + obj.ErrorMessage);
    }

    /// <summary>
    /// The order id goes into the shared m_OrderID before paying because the Steam authorization
    /// handler confirms whatever is stored there; starting a second purchase before the first is
    /// confirmed overwrites it.
    /// </summary>
    private static void OnPurchaseItem(StartPurchaseResult obj)
    {
        Debug.Log("Started purchasing item: " + obj.Contents[0].DisplayName + " Order ID: " + obj.OrderId);

        foreach (var item in obj.PaymentOptions)
        {
            Debug.Log("Payment options: " + item.ProviderName);
        }

        m_OrderID = obj.OrderId;
        // Pays through the Steam provider in the REAL_MONEY_KEY currency, and the result arrives
        // in OnPayForPurchase.
        PlayFab.PlayFabClientAPI.PayForPurchase(new PayForPurchaseRequest()
        {
            OrderId = m_OrderID,
            ProviderName = "Steam",
            Currency = PlayfabKeys.REAL_MONEY_KEY
        }, OnPayForPurchase, OnPayForPurchaseError);

    }

    /// <summary>
    /// Order id of the most recently started purchase, shared by OnPurchaseItem and
    /// OnSteamMicroTransactionResponse; null until a purchase starts.
    /// </summary>
    static string m_OrderID;
    private static void OnPayForPurchaseError(PlayFabError obj)
    {
        Debug.LogError("Error while paying for item: " + obj.ErrorMessage);
    }

    private static void OnPayForPurchase(PayForPurchaseResult obj)
    {
        // For real-money orders the chain stops here, and OnSteamMicroTransactionResponse confirms
        // once Steam reports the player's answer; orders in any other currency are confirmed
        // straight away below.
        if (obj.PurchaseCurrency == PlayfabKeys.REAL_MONEY_KEY)
        {
            //We have to go to the steam overlay now
            Debug.Log("Steam Overlay should be here now? : " + obj.PurchaseConfirmationPageURL);
            return;
        }


        Debug.Log("OnPayForPurchase: " + obj.OrderId + " : " + obj.Status);
        PlayFab.PlayFabClientAPI.ConfirmPurchase(new ConfirmPurchaseRequest()
        {
            OrderId = obj.OrderId
        }, OnConfirmPurchase, OnConfirmPurchaseError);

    }

    #endregion
    #region CosmeticData
    /// <summary>
    /// A missing or empty cached value counts as colour 0, so no stored value gives 0 and "3" gives
    /// 3; int.Parse throws on a stored value that is not a number.
    /// </summary>
    public static int GetCurrentColour()
    {
        string colourText = GetPlayerTitleData(PlayfabKeys.COLOUR_KEY);
        if (string.IsNullOrEmpty(colourText))
        {
            colourText = "0";
        }
        return int.Parse(colourText);
    }

    /// <summary>
    /// Writes only the colour key. The local cache is updated before the request is sent, so
    /// GetCurrentColour returns the new value at once even if the server update later fails. Public
    /// permission lets other players read the value.
    /// </summary>
    public static void SetPlayerTitleData(string colour)
    {
        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
            {
                { PlayfabKeys.COLOUR_KEY, colour }
            },
            Permission = UserDataPermission.Public
        };

        if (!m_CurrentPlayerTitleData.ContainsKey(PlayfabKeys.COLOUR_KEY))
        {
            m_CurrentPlayerTitleData.Add(PlayfabKeys.COLOUR_KEY, colour);
        }
        else
        {
            m_CurrentPlayerTitleData[PlayfabKeys.COLOUR_KEY] = colour;
        }

        Debug.Log("Trying to add Colour, " + colour);
        PlayFabClientAPI.UpdateUserData(request, result =>
        {
            Debug.Log("Updated PlayerData! " + result.ToJson());
        }, error =>
        {
            Debug.Log("There was an error updating PlayerData! " + error.ErrorMessage);
        });
    }
    #endregion

    #region PlayerTitleData
    /// <summary>
    /// Requests only the gear, colour and stock keys; no other user data is loaded.
    /// </summary>
    private static void GetPlayerTitleData()
    {
        PlayFabClientAPI.GetUserData(new GetUserDataRequest()
        {
            Keys = new List<string>()
            {
                PlayfabKeys.GEAR_KEY,
                PlayfabKeys.COLOUR_KEY,
                PlayfabKeys.OWNED_STOCK_KEY
            }
        }, OnPlayerTitleData, OnPlayerTitleDataError);

    }
    private static void GetPlayerTitleReadOnlyData()
    {
        PlayFabClientAPI.GetUserReadOnlyData(new GetUserDataRequest()
        {
            Keys = new List<string>()
            {
                PlayfabKeys.GEAR_KEY,
                PlayfabKeys.COLOUR_KEY,
                PlayfabKeys.OWNED_STOCK_KEY
            }
        }, OnPlayerTitleData, OnPlayerTitleDataError);

    }

    private static void OnPlayerTitleDataError(PlayFabError obj)
    {
        Debug.Log("There was an error loading player title data");
    }

    /// <summary>
    /// Each answer sets only the keys it holds; keys an earlier answer brought stay in the cache.
    /// Each key's action runs right after that key is stored, so the colour action can run before
    /// gear has been loaded.
    /// </summary>
    private static void OnPlayerTitleData(GetUserDataResult obj)
    {
        Debug.Log("Loaded player Title data");

        var data = obj.Data;

        if (data.ContainsKey(PlayfabKeys.COLOUR_KEY))
        {
            m_CurrentPlayerTitleData[PlayfabKeys.COLOUR_KEY] = data[PlayfabKeys.COLOUR_KEY].Value;

            if (m_OnKeyUpdatedAction.ContainsKey(PlayfabKeys.COLOUR_KEY))
            {
                m_OnKeyUpdatedAction[PlayfabKeys.COLOUR_KEY].Invoke();
            }

        }

        if (data.ContainsKey(PlayfabKeys.GEAR_KEY))
        {
            m_CurrentPlayerTitleData[PlayfabKeys.GEAR_KEY] = data[PlayfabKeys.GEAR_KEY].Value;

            if (m_OnKeyUpdatedAction.ContainsKey(PlayfabKeys.GEAR_KEY))
            {
                m_OnKeyUpdatedAction[PlayfabKeys.GEAR_KEY].Invoke();
            }
        }
        if (data.ContainsKey(PlayfabKeys.OWNED_STOCK_KEY))
        {
            m_CurrentPlayerTitleData[PlayfabKeys.OWNED_STOCK_KEY] = data[PlayfabKeys.OWNED_STOCK_KEY].Value;

            if (m_OnKeyUpdatedAction.ContainsKey(PlayfabKeys.OWNED_STOCK_KEY))
            {
                m_OnKeyUpdatedAction[PlayfabKeys.OWNED_STOCK_KEY].Invoke();
            }
        }
    }

    /// <summary>
    /// Returns null for a key that has not loaded yet or is absent on the server, so callers must
    /// handle null.
    /// </summary>
    public static string GetPlayerTitleData(string key)
    {
        if (!m_CurrentPlayerTitleData.ContainsKey(key))
        {
            return null;
        }

        return m_CurrentPlayerTitleData[key];

    }
    #endregion

    #region TitleData

    /// <summary>
    /// Follows the same null-for-missing rule as GetPlayerTitleData, over the title data cache.
    /// </summary>
    public static string GetTitleDataKey(string key)
    {
        if (!m_CurrentTitleData.ContainsKey(key))
        {
            return null;
        }

        return m_CurrentTitleData[key];

    }

    /// <summary>
    /// Refreshes only the server address key. It overwrites an existing entry, so it can be called
    /// repeatedly, and a response without the key leaves the cache unchanged.
    /// </summary>
    public static void GetIpData()
    {
        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest()
        {
            Keys = new List<string>()
                {
                    PlayfabKeys.IP_REFRESH
                }
        }, result =>
        {
            if (result.Data == null || !result.Data.ContainsKey(PlayfabKeys.IP_REFRESH)) { Debug.Log("No IP_REFRESH"); return; }
            string messageOfTheDay = result.Data[PlayfabKeys.IP_REFRESH];
            Debug.Log("IP_REFRESH: " + messageOfTheDay);

            if (m_CurrentTitleData.ContainsKey(PlayfabKeys.IP_REFRESH))
            {
                m_CurrentTitleData[PlayfabKeys.IP_REFRESH] = messageOfTheDay;
            }
            else
            {
                m_CurrentTitleData.Add(PlayfabKeys.IP_REFRESH, messageOfTheDay);
            }

            if (m_OnKeyUpdatedAction.ContainsKey(PlayfabKeys.IP_REFRESH))
            {
                m_OnKeyUpdatedAction[PlayfabKeys.IP_REFRESH].Invoke();
            }

        }, error =>
        {
            Debug.Log("Got error getting titleData:");
            Debug.Log(error.GenerateErrorReport());
        });
    }
    /// <summary>
    /// Listing no keys requests all title data. The two messages are stored by key, so a later
    /// sign-in (WakeUpPlayFab's) replaces them.
    /// </summary>
    static void GetTitleData()
    {
        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest()
        {

        }, result =>
        {
            if (result.Data == null || !result.Data.ContainsKey(PlayfabKeys.MESSAGE_OF_THE_DAY_KEY)) { Debug.Log("No MESSAGE_OF_THE_DAY_KEY"); }
            else
            {
                string messageOfTheDay = result.Data[PlayfabKeys.MESSAGE_OF_THE_DAY_KEY];
                Debug.Log("MESSAGE_OF_THE_DAY_KEY: " + messageOfTheDay);
                MessageOfTheDayHandler.Instance.SetMessageOfTheDay(messageOfTheDay);
                m_CurrentTitleData[PlayfabKeys.MESSAGE_OF_THE_DAY_KEY] = messageOfTheDay;

                if (m_OnKeyUpdatedAction.ContainsKey(PlayfabKeys.MESSAGE_OF_THE_DAY_KEY))
                {
                    m_OnKeyUpdatedAction[PlayfabKeys.MESSAGE_OF_THE_DAY_KEY].Invoke();
                }
            }

            //NOTIFICATION OF THE DAY
            if (result.Data == null || !result.Data.ContainsKey(PlayfabKeys.NOTIFICATION_OF_THE_DAY_KEY))
            {
                Debug.Log("No NOTIFICATION_OF_THE_DAY_KEY");
            }
            else
            {
                string messageOfTheDay = result.Data[PlayfabKeys.NOTIFICATION_OF_THE_DAY_KEY];
                m_CurrentTitleData[PlayfabKeys.NOTIFICATION_OF_THE_DAY_KEY] = messageOfTheDay;
                Debug.Log("NOTIFICATION_OF_THE_DAY_KEY: " + messageOfTheDay);

                if (m_OnKeyUpdatedAction.ContainsKey(PlayfabKeys.NOTIFICATION_OF_THE_DAY_KEY))
                {
                    m_OnKeyUpdatedAction[PlayfabKeys.NOTIFICATION_OF_THE_DAY_KEY].Invoke();
                }
            }

            // This return skips only the server address step, because the two message sections
            // above have already run.
            if (result.Data == null || !result.Data.ContainsKey(PlayfabKeys.IP_REFRESH)) { Debug.Log("No SERVER IP"); return; }
            string serverIp = result.Data[PlayfabKeys.IP_REFRESH];
            Debug.Log("IP_REFRESH_KEY: " + serverIp);

            if (m_CurrentTitleData.ContainsKey(PlayfabKeys.IP_REFRESH))
            {
                m_CurrentTitleData[PlayfabKeys.IP_REFRESH] = serverIp;
            }
            else
            {
                m_CurrentTitleData.Add(PlayfabKeys.IP_REFRESH, serverIp);
            }

            if (m_OnKeyUpdatedAction.ContainsKey(PlayfabKeys.IP_REFRESH))
            {
                m_OnKeyUpdatedAction[PlayfabKeys.IP_REFRESH].Invoke();
            }

        }, error =>
        {
            Debug.Log("Got error getting titleData:");
            Debug.Log(error.GenerateErrorReport());
        });
    }
    #endregion


    #region Stats
    public static void GetStats()
    {
        Debug.Log("Rtetrieving Stats!");
        PlayFabClientAPI.GetPlayerStatistics(new GetPlayerStatisticsRequest()
        {

        }, OnGetStats, OnGetStatsError);

    }

    private static void OnGetStatsError(PlayFabError obj)
    {
        Debug.Log("Therte was a problem recieving Playfab Stats!");
    }

    /// <summary>
    /// Rebuilds the stats cache from nothing. Names that do not parse as a PlayFabStats value are
    /// skipped; Enum.TryParse here is case-sensitive and also accepts numeric strings.
    /// </summary>
    private static void OnGetStats(GetPlayerStatisticsResult obj)
    {
        Debug.Log("Sucessfully recieved Playfab Stats!");
        m_CurrentStats = new Dictionary<PlayFabStats, int>();
        foreach (StatisticValue value in obj.Statistics)
        {
            PlayFabStats stat;
            if (Enum.TryParse(value.StatisticName, out stat))
            {
                m_CurrentStats.Add(stat, value.Value);

                // Actions are found by the enum name, so a PlayerXP statistic invokes the action
                // registered under "PlayerXP".
                if (m_OnKeyUpdatedAction.ContainsKey(stat.ToString()))
                {
                    m_OnKeyUpdatedAction[stat.ToString()].Invoke();
                }

                // Only XP and level are passed to LevelProgressionUI; other stats are only cached.
                switch (stat)
                {

                    case PlayFabStats.PlayerXP:
                        //The experience stat has been updated
                        LevelProgressionUI.SetPlayerXP(value.Value);
                        break;

                    case PlayFabStats.PlayerLevel:
                        //The level stat has been updated
                        LevelProgressionUI.SetPlayerLevel(value.Value);
                        break;

                }
            }

        }

        // Runs after the loop even when no statistics came back, but not when the request fails.
        LevelProgressionUI.ReadStatsDone();
    }

    /// <summary>
    /// A stat that has not loaded returns 0 and logs an error, so that 0 looks the same as a real
    /// zero.
    /// </summary>
    public static int GetCurrentStat(PlayFabStats stat)
    {
        if (!m_CurrentStats.ContainsKey(stat))
        {
            Debug.LogError("Current stats does not include: " + stat.ToString());
            return 0;
        }

        return m_CurrentStats[stat];
    }
    #endregion
}

/// <summary>
/// Keys and currency codes used by PlayFabManager; each value must match the server's key exactly
/// for the lookup to find it.
/// </summary>
public static class PlayfabKeys
{
    public static readonly string IP_REFRESH = "SERVER_IP_TEST";
    public static readonly string MESSAGE_OF_THE_DAY_KEY = "MOTD";
    public static readonly string NOTIFICATION_OF_THE_DAY_KEY = "NOTD";

    public static readonly string GEAR_KEY = "CurrentGear";
    public static readonly string COLOUR_KEY = "CurrentColour";

    public static readonly string REAL_MONEY_KEY = "RM";
    public static readonly string TABG_COINS_KEY = "TC";
    public static readonly string OWNED_STOCK_KEY = "OwnedStockData";
}
