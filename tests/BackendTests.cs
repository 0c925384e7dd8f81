// Jobs that rest on the backend, platform and anti-cheat stand-ins: J04 sign-in and profile, J08 the
// stock page, purchases, J09 the anti-cheat client. Each test reads its own backend settings file.
using System.Collections.Generic;
using System.IO;
using Host;
using Landfall.Network;
using Landfall.StockMarket;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BackendTests : EngineTest
    {
        private const string PlayerId = "00000000000000F1";
        private const string StockId = "00000000000000A1";

        private const string Settings = @"{
  ""Steam"": { ""SteamId"": 76561197960265729, ""PersonaName"": ""Tester"" },
  ""PlayFab"": {
    ""TitleId"": ""TEST"",
    ""PlayFabId"": """ + PlayerId + @""",
    ""TitleData"": { ""SERVER_IP_TEST"": ""Test=127.0.0.1"" },
    ""Catalog"": [ { ""ItemId"": ""pack"", ""DisplayName"": ""Pack"" } ],
    ""Leaderboards"": { ""StockValue"": [ { ""PlayFabId"": """ + StockId + @""", ""StatValue"": 140 } ] },
    ""Stocks"": { """ + StockId + @""": { ""StockName"": ""Example Trader"", ""Owners"": 3 } }
  }
}";

        private readonly List<string> m_Log = new List<string>();

        public BackendTests()
        {
            UseBackendSettings(Settings);
            Debug.LogHandler = (type, message) => m_Log.Add(message);
        }

        private void SeedPlayer(string record)
        {
            Directory.CreateDirectory(Path.Combine(DataFolder, "PlayFab"));
            File.WriteAllText(Path.Combine(DataFolder, "PlayFab", PlayerId + ".json"), record);
        }

        private static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++) Engine.RunFrame();
        }

        /// <summary>The stock page's sign-in: a Steam ticket, then the PlayFab login and its loads.</summary>
        private static void SignIn()
        {
            new GameObject("WakeUpPlayFab").AddComponent<WakeUpPlayFab>();
            RunFrames(4);
        }

        private static TextMeshProUGUI Text(Transform parent, string name) => Ui.Text(parent, name);

        [Fact]
        public void SignInFillsTheProfileCachesAndTheLevelBar()
        {
            SeedPlayer(@"{ ""Statistics"": { ""PlayerXP"": 500, ""PlayerLevel"": 3 }, ""ReadOnlyData"": { ""OwnedStockData"": ""{}"" } }");
            var colours = ScriptableObject.CreateInstance<TABGColourDatabase>();
            Fields.Set(colours, "m_LevelColors", new[] { new LevelColors { level = 0 }, new LevelColors { level = 20 } });
            Resources.Register("TABGColourDatabase", colours);
            GameObject barObject = Ui.Object(null, "LevelProgression");
            barObject.SetActive(false);
            LevelProgressionUI bar = barObject.AddComponent<LevelProgressionUI>();
            bar.nameText = Text(barObject.transform, "Name");
            bar.levelText = Text(barObject.transform, "Level");
            bar.barImage = Ui.Add<Image>(barObject.transform, "Bar");
            bar.shake = Ui.Add<ScaleShake>(barObject.transform, "Shake");
            bar.colorPicker = Ui.Add<CurveAnimation>(barObject.transform, "ColourPicker");
            barObject.SetActive(true);
            LevelProgressionUI.startingGame = true;

            SignIn();

            Assert.Equal(PlayerId, PhotonServerConnector.PlayFabID);
            Assert.Equal(500, PlayFabManager.GetCurrentStat(PlayFabStats.PlayerXP));
            Assert.Equal(3, PlayFabManager.GetCurrentStat(PlayFabStats.PlayerLevel));
            Assert.Equal("Test=127.0.0.1", PlayFabManager.GetTitleDataKey(PlayfabKeys.IP_REFRESH));
            Assert.Equal("{}", PlayFabManager.GetPlayerTitleData(PlayfabKeys.OWNED_STOCK_KEY));
            Assert.Equal("LVL.3", bar.levelText.text);
            Assert.Equal(500f / LevelProgressionUI.XPNeededAtLevel(3), bar.barImage.fillAmount, 4);
        }

        private static TMP_Dropdown Dropdown(Transform parent, string name)
        {
            TMP_Dropdown dropdown = Ui.Add<TMP_Dropdown>(parent, name);
            dropdown.template = Ui.Object(dropdown.transform, "Template").GetComponent<RectTransform>();
            Ui.Object(dropdown.template, "Content");
            return dropdown;
        }

        /// <summary>The main menu's connector with the fields its scene gives it.</summary>
        private static PhotonServerConnector MenuConnector(out TMP_Dropdown regions, out TextMeshProUGUI status)
        {
            GameObject root = Ui.Object(null, "Connector");
            root.SetActive(false);
            PhotonServerConnector connector = root.AddComponent<PhotonServerConnector>();
            foreach (string button in new[] { "m_ConnectButton", "m_ConnectEuropeButton", "m_ConnectLocalButton", "m_StartButton", "m_LeaveGroupButton" })
            {
                Fields.Set(connector, button, Ui.Button(root.transform, button));
            }
            Fields.Set(connector, "m_RegionDropdown", regions = Dropdown(root.transform, "Regions"));
            Fields.Set(connector, "m_MatchModeDropdown", Dropdown(root.transform, "MatchModes"));
            Fields.Set(connector, "m_IPAddressField", Ui.Add<InputField>(root.transform, "IP"));
            Fields.Set(connector, "m_NumberOfPlayersOnRegionText", status = Text(root.transform, "RegionStatus"));
            Fields.Set(connector, "m_PlayersInLobbyText", Text(root.transform, "Lobby"));
            Fields.Set(connector, "m_LocalPlayerGear", Ui.Add<CharacterGearHandler>(root.transform, "Gear"));
            Fields.Set(connector, "m_FillUpSquadToggle", Ui.Add<Toggle>(root.transform, "FillSquad"));
            GameObject modes = Ui.Object(root.transform, "GameModes");
            Transform grid = Ui.Object(modes.transform, "Grid").transform;
            foreach (GameMode mode in new[] { GameMode.BattleRoyale, GameMode.Brawl, GameMode.Bomb, GameMode.Deception }) Ui.Button(grid, mode.ToString());
            Fields.Set(connector, "m_GameModeSelectorObject", modes);
            root.SetActive(true);
            return connector;
        }

        [Fact]
        public void TheRegionListFromTitleDataReachesTheMenuConnector()
        {
            PhotonServerConnector.SetPlayfabID(string.Empty);
            PhotonServerConnector connector = MenuConnector(out TMP_Dropdown regions, out TextMeshProUGUI status);

            RunFrames(6);

            Assert.Equal(new[] { "Test" }, regions.options.ConvertAll(o => o.text));
            Assert.Equal("Test", connector.CurrentRegion);
            Assert.Equal("127.0.0.1", PhotonServerConnector.GetRegionIP("Test"));
            Assert.Equal("CONNECTED TO REGION", status.text);
        }

        [Fact]
        public void StockPageBuysAndSellsSharesThatTheProfileReadsBack()
        {
            SignIn();
            GameObject market = Ui.Object(null, "StockMarket");
            StockMarketHandler handler = market.AddComponent<StockMarketHandler>();
            StockMarketNavigation navigation = market.AddComponent<StockMarketNavigation>();
            navigation.pages = new GameObject[5];
            for (int i = 0; i < 5; i++) navigation.pages[i] = Ui.Object(market.transform, "Page" + i);
            GameObject pageObject = Ui.Object(market.transform, "StockPage");
            pageObject.SetActive(false);
            Stock_Page_UI page = pageObject.AddComponent<Stock_Page_UI>();
            TextMeshProUGUI owners = Text(pageObject.transform, "Owners"), price = Text(pageObject.transform, "Price");
            TextMeshProUGUI name = Text(pageObject.transform, "Name");
            Fields.Set(page, "m_OwnersText", owners);
            Fields.Set(page, "m_StockPriceText", price);
            Fields.Set(page, "m_TotalValueText", Text(pageObject.transform, "Total"));
            Fields.Set(page, "m_StockNameText", name);
            Button buy = Ui.Button(pageObject.transform, "Buy"), sell = Ui.Button(pageObject.transform, "Sell");
            Fields.Set(page, "m_BuyButton", buy);
            Fields.Set(page, "m_SellButton", sell);
            TMP_InputField count = Ui.Add<TMP_InputField>(pageObject.transform, "Count");
            Fields.Set(page, "m_NrOfStocksInput", count);
            pageObject.SetActive(true);
            PlayFabStockMarketManager.SelectCurrentStock(StockId);

            page.Init();
            RunFrames(2);
            Assert.Equal("Example Trader", name.text);
            Assert.Equal("Owners\n3", owners.text);
            Assert.Equal("Stock Price\n140", price.text);
            Assert.Equal(140, handler.currentPrice);

            count.EnterText("2");
            buy.Press();
            RunFrames(2);
            Assert.True(navigation.pages[4].activeSelf);

            navigation.GoToPageWithID(0);
            count.EnterText("3");
            sell.Press();
            RunFrames(2);
            Assert.False(navigation.pages[4].activeSelf);

            count.EnterText("1");
            sell.Press();
            RunFrames(2);
            Assert.True(navigation.pages[4].activeSelf);

            page.Init();
            SignIn();
            Assert.Equal("Owners\n4", owners.text);
            Assert.Equal("{\"" + StockId + "\":\"1\"}", PlayFabManager.GetPlayerTitleData(PlayfabKeys.OWNED_STOCK_KEY));
        }

        [Fact]
        public void APurchaseGetsAnOrderButIsNeverPaid()
        {
            SignIn();

            PlayFabManager.PurchaseItem();
            RunFrames(3);

            Assert.Contains(m_Log, line => line.StartsWith("Started purchasing item: Pack Order ID: "));
            Assert.Contains(m_Log, line => line.StartsWith("Error while paying for item: "));
            Assert.DoesNotContain(m_Log, line => line.StartsWith("Purchased the item"));
        }

        [Fact]
        public void AntiCheatThatCannotStartRefusesTheSessionAndQuitsOnOk()
        {
            GameObject global = Ui.Object(null, "GlobalCanvas");
            global.SetActive(false);
            GameObject box = Ui.Object(global.transform, "MessageBox");
            box.AddComponent<CanvasGroup>();
            UIMessageBox messageBox = box.AddComponent<UIMessageBox>();
            TextMeshProUGUI message = Text(box.transform, "Message");
            Button ok = Ui.Button(box.transform, "OK");
            Fields.Set(messageBox, "m_textBox", message);
            Fields.Set(messageBox, "m_Button", ok);
            global.AddComponent<GlobalCanvasSingleton>();
            global.SetActive(true);

            AntiCheatClient.Initialize();
            AntiCheatClient.EstablishSession(new byte[] { 1, 2, 3 });

            Assert.Equal(ErrorMessages.AC_LAUNCH_FAILURE, message.text);
            Assert.True(ok.Press());
            Assert.True(Engine.QuitRequested);
        }
    }
}
