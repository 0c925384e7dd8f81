/*
 * Tracks the client's view of the match state and reacts when the server announces a new one.
 * GameStateChanged decodes a byte payload whose first byte is the new state and whose remaining
 * fields depend on that state. It drives UI, server-handler and GM_ notifier calls, then stores
 * the state in the static CurrentGameState. Run must be called repeatedly to count down the
 * countdown and voting timers that GameStateChanged seeds. The UI handler is a static assigned
 * separately, so most UI calls check it for null first.
 */
using PhotonHashTable = ExitGames.Client.Photon.Hashtable;
using System.IO;
using UnityEngine;
using System;

namespace Landfall.Network
{
	/// <summary>
	/// Ring timing passed from SetRingSettings to the server handler. The arrays are stored by
	/// reference, so later changes by the caller show through.
	/// </summary>
	public class RingSettings
	{
		public float SpawnWaitTime { get; private set; } // Time before the rings starts spawning, aka time till first ring.
		public float BaseTime { get; private set; }
		public float[] Sizes { get; private set; }
		public float[] Speeds { get; private set; }


		/// <summary>
		/// The array that SetRingSettings passes as ringTimes arrives here as sizes and is stored
		/// in Sizes.
		/// </summary>
		public RingSettings(float waitUntilSpawn, float[] sizes, float[] speeds, float baseTime)
		{
			SpawnWaitTime = waitUntilSpawn;
			Sizes = sizes;
			Speeds = speeds;
			BaseTime = baseTime;
		}
	}
	public class ClientGameHandler
    {
        /// <summary>
        /// Static, so every instance and every reader shares one state; it starts as
        /// WaitingForPlayers when a handler is constructed.
        /// </summary>
        public static GameState CurrentGameState { get; private set; }
        public static GameUIHandler UIHandler { get; private set; }

        private float m_CountDownTick;
        private float m_VotingTick;
        private PhotonServerHandler m_ServerHandler;

        MarkerHandler m_MarkerHandler;
        RingSettings m_RingSettings;

        public static void AssignGameUIHandler(GameUIHandler handler)
        {
            UIHandler = handler;
        }

        /// <summary>
        /// Default length, replaced by the value the server sends for each countdown.
        /// </summary>
        float COUNT_DOWN = 20f;

        public ClientGameHandler(PhotonServerHandler serverHandler)
        {
            m_ServerHandler = serverHandler;
            CurrentGameState = GameState.WaitingForPlayers;

            // Looked up once here, so a MarkerHandler created after construction is not found and
            // the marker methods use whatever this returned.
            m_MarkerHandler = GameObject.FindObjectOfType<MarkerHandler>();
        }

        /// <summary>
        /// Subtracts Time.deltaTime on each call, so the timers only follow real time if this runs
        /// once per frame. Neither timer is clamped at zero. Example: a tick of 20 with a 0.016 s
        /// frame becomes 19.984.
        /// </summary>
        public void Run()
        {
            if (CurrentGameState == GameState.CountDown)
            {
                m_CountDownTick -= Time.deltaTime;
                if (UIHandler != null)
                    UIHandler.OnCountdownTick(m_CountDownTick);
            }

            if (CurrentGameState == GameState.Voting)
            {
                m_VotingTick -= Time.deltaTime;
                if (UIHandler != null)
                    UIHandler.OnCustomTick("VOTING ENDS IN: ", m_VotingTick);
            }
        }

        /// <summary>
        /// Payload layout: one byte for the new state, then state-specific fields read in order.
        /// The state read here only becomes CurrentGameState after the switch, so the cases can
        /// still compare against the previous state.
        /// </summary>
        public void GameStateChanged(byte[] gamestateData)
        {
            GameState oldGameState;
            using (MemoryStream inStream = new MemoryStream(gamestateData))
            {
                using (BinaryReader reader = new BinaryReader(inStream))
                {
                    oldGameState = (GameState)reader.ReadByte();
                    Debug.Log("Game State Changed! Old" + CurrentGameState.ToString() + " NEW: " + oldGameState.ToString());
                    GameMode gameMode = PhotonServerHandler.instance.CurrentGameMode;

                    switch (oldGameState)
                    {
                        case GameState.WaitingForPlayers:

                            // Returning to the lobby from a countdown cancels the countdown UI.
                            if (CurrentGameState == GameState.CountDown)
                            {
                                StopCountDown();
                            }
                            if (UIHandler != null)
                            {
                                if (m_ServerHandler.CurrentGameMode == GameMode.Deception)
                                {
                                    UIHandler.OnShowRoomCode();
                                }
                                else
                                {
                                    UIHandler.OnWaitingForPlayers();
                                }
                            }

                            GM_CustomEvent eventD = GM_CustomEvent.instance;
                            if (eventD != null)
                                eventD.DoCustomEventWithTag("EnterLobby");
                            break;
                        case GameState.CountDown:
                            // CountDown payload: one float with the countdown length in seconds.
                            float cd = reader.ReadSingle();
                            // display countdown
                            StartCountDown(cd);

                            GM_RoundStart notifierStart = GM_RoundStart.instance;
                            if (notifierStart != null)
                            {
                                notifierStart.DoRoundStart(string.Empty);
                            }

                            break;
                        case GameState.Voting:
                            // Voting payload: one float seeding the voting timer that Run
                            // decrements.
                            m_VotingTick = reader.ReadSingle();
                            break;
                        // Flying payload after the state byte: start xyz, end xyz, time of day,
                        // all floats, then one byte modifier index. That is 1 + 12 + 12 + 4 + 1 =
                        // 30 bytes in total.
                        case GameState.Flying:
                            Vector3 start;
                            start.x = reader.ReadSingle();
                            start.y = reader.ReadSingle();
                            start.z = reader.ReadSingle();

                            Vector3 end;
                            end.x = reader.ReadSingle();
                            end.y = reader.ReadSingle();
                            end.z = reader.ReadSingle();

                            m_ServerHandler.UpdateTimeOfDay(reader.ReadSingle());

                            int specialRoundIndex = reader.ReadByte();
                            MatchModifier match = TABGLootPresetDatabase.Instance.GetMatchModifier(specialRoundIndex);

                            // Index 0 is treated as no special round, so no banner plays for it.
                            if (match != null && match.Index != 0 && UIHandler != null)
                            {
                                UIHandler.GetComponentInChildren<SpecialRoundUI>().PlaySpecialRound(match.ModifierTitle, match.ModifierDescription, match.Icon);
                            }

                            StopCountDown();
                            StartFlying(start, end);
                            // Flying is stored as Started, so CurrentGameState never holds Flying
                            // after this method.
                            oldGameState = GameState.Started;
                            break;
                        case GameState.OpenDoors:
                            StopCountDown();
                            OpenDoors();

                            // OpenDoors is likewise stored as Started.
                            oldGameState = GameState.Started;
                            break;
                        case GameState.Started:
                            StopCountDown();
                            if (gameMode == GameMode.Bomb)
                            {
                                // Only happens in bomb mode!
                                if (reader.PeekChar() != -1)
                                {
                                    // Read only when bytes remain after the state byte, because
                                    // PeekChar returns -1 at the end of the stream. The Int32 is
                                    // widened to float for the timer.
                                    float endTime = reader.ReadInt32();
                                    GM_Timer.instance.SetTimer(endTime, "RoundTime"); // Set window of round time
                                }
                            }
                            GM_ActionStart notifierAction = GM_ActionStart.instance;
                            if (notifierAction != null)
                            {
                                notifierAction.DoActionStart();
                            }
                            break;
                        case GameState.RoundOver:
                            // RoundOver payload: winner team byte, then cause byte. Win or lose is
                            // decided by comparing the winner with the local player's GroupIndex.
                            byte roundWinner = reader.ReadByte();
                            RoundOverCause cause = (RoundOverCause)reader.ReadByte();
                            Debug.LogError("Round Over Team: " + roundWinner + " Win!");
                            m_ServerHandler.RoundOver(cause);
                            GM_Timer.instance.SetTimer(0f, "RoundOver");
                            if (m_ServerHandler.LocalPlayer.GroupIndex == roundWinner)
                            {
                                GM_WinRound notifierW = GM_WinRound.instance;
                                if (notifierW != null)
                                {
                                    notifierW.DoWinRound(string.Empty);
                                }
                            }
                            else
                            {
                                GM_LoseRound notifierL = GM_LoseRound.instance;
                                if (notifierL != null)
                                {
                                    notifierL.DoLoseRound(string.Empty);
                                }
                            }
                            break;
                        case GameState.Ended:
                            // Ended payload: a single winner byte, compared with the local
                            // GroupIndex just as in RoundOver.
                            byte winner = reader.ReadByte();
                            m_ServerHandler.EndGame(winner);
                            if (m_ServerHandler.LocalPlayer.GroupIndex == winner)
                            {
                                GM_WinGame notifierW = GM_WinGame.instance;
                                if (notifierW != null)
                                {
                                    notifierW.DoWinGame(string.Empty);
                                }
                            }
                            else
                            {
                                GM_LoseGame notifierL = GM_LoseGame.instance;
                                if (notifierL != null)
                                {
                                    notifierL.DoLoseGame(string.Empty);
                                }
                            }
                            break;
                    }
                }
            }

            // Commits the decoded state, including any rewrite to Started made above.
            CurrentGameState = oldGameState;
        }

        void StartFlying(Vector3 start, Vector3 end)
        {
            m_ServerHandler.StartFlying(start, end);
        }

        void OpenDoors()
        {
            Debug.Log("Opening Doors...");
            m_ServerHandler.OpenDoors();
        }


        /// <summary>
        /// Seeds the tick that Run decrements while the state is CountDown.
        /// </summary>
        void StartCountDown(float cd)
        {
            COUNT_DOWN = cd;
            m_CountDownTick = COUNT_DOWN;
            if (UIHandler != null)
            {
                UIHandler.OnCountdownStart(m_CountDownTick);
            }

        }
        /// <summary>
        /// Only notifies the UI. The tick is left as it is, and Run stops decrementing it once the
        /// state leaves CountDown.
        /// </summary>
        void StopCountDown()
        {
            if (UIHandler != null)
            {
                UIHandler.OnCountdownStop();
            }
        }

        /// <summary>
        /// Overwrites the remaining countdown without changing state, reusing the start callback so
        /// the UI shows the new value.
        /// </summary>
        public void ForceTick(float tick)
        {
            m_CountDownTick = tick;
            if (UIHandler != null)
            {
                UIHandler.OnCountdownStart(m_CountDownTick);
            }
        }

        public void Restart()
        {

            UIHandler.ResetUI();
        }

        /// <summary>
        /// The ring settings are built and handed straight to the server handler to schedule ring
        /// spawning.
        /// </summary>
        public void SetRingSettings(float timeBeforeFirstRing, float[] ringTimes, float[] ringSpeeds, float baseTime)
        {
            m_RingSettings = new RingSettings(timeBeforeFirstRing, ringTimes, ringSpeeds, baseTime);
            m_ServerHandler.SpawnRingIn(m_RingSettings);
        }

        /// <summary>
        /// Sets the state directly with no payload. Only WaitingForPlayers triggers UI work; every
        /// other state just changes CurrentGameState.
        /// </summary>
        public void ForceGameState(GameState currentGameState)
        {
            CurrentGameState = currentGameState;

            switch (CurrentGameState)
            {
                case GameState.WaitingForPlayers:
                    if (UIHandler != null)
                    {
                        if (m_ServerHandler.CurrentGameMode == GameMode.Deception)
                        {
                            UIHandler.OnShowRoomCode();
                        }
                        else
                        {
                            UIHandler.OnWaitingForPlayers();
                        }
                    }
                    break;
                case GameState.CountDown:
                case GameState.Flying:
                case GameState.Started:
                case GameState.Ended:
                    break;
                default:
                    break;
            }
        }

        public void OnMarkerAdded(TABGPlayerClient player, Vector3 pos, Vector3 normal)
        {
            m_MarkerHandler.AddNetworkMarker(player, pos, normal);
        }

        public void OnMarkerRemoved(byte index)
        {
            m_MarkerHandler.RemoveNetworkMarker(index);
        }

        public void ConnectionProblem()
        {
            // Unity's implicit bool check on the handler is also false for a destroyed object, not
            // only for null.
            if (UIHandler)
                UIHandler.OnConnectionProblem();
        }

        public void ConnectionProblemSolved()
        {
            if (UIHandler)
                UIHandler.OnConnectionProblemSolved();
        }
    }
}
