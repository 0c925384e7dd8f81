/*
 * Drives the full-screen map. It opens and closes the map from input, and while it is open it
 * places the ring circles, the local player's arrow and the teammates' arrows in map space. A
 * right-click becomes a world marker. World X/Z become map-local X/Y multiplied by mapScale *
 * mapRescale, and AddMarker applies the inverse. In network matches Init registers callbacks on
 * the PhotonServerHandler so the teammate list and spectating flag stay current, and Update
 * retries Init until that handler exists. Marker state lives in MarkerHandler, whose SyncObjects
 * calls ReDrawMarkers here.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Landfall.Network
{
    public class MapHandler : MonoBehaviour {
    	/// <summary>
    	/// Indexed by team index; outside network matches the local player uses slot 0.
    	/// </summary>
    	public Transform [] playerBalls;
    	public Transform [] markerBalls;
    	MarkerHandler markerHandler;

        /// <summary>
        /// First child of this object; its active state is the open or closed state of the map.
        /// </summary>
        GameObject images;
        public Transform[] debugTeammates;
        private TABGPlayerClient[] m_TeamMates;
        private TABGPlayerClient m_LocalPlayer;

        private PhotonServerHandler m_NetworkManager;

        /// <summary>
        /// Changed only by the spectator-changed callback, so it stays false outside network
        /// matches.
        /// </summary>
        private bool m_IsSpectating = false;
        

    	/// <summary>
    	/// Multiplied with mapRescale to turn world units into map-local units; with mapScale 0.1
    	/// and mapRescale 2, a world X of 500 lands at local X 100.
    	/// </summary>
    	public float mapScale = 1;

    	public float mapRescale = 1;
    	public float whiteSize;
    	public float blueSize;
    	public Transform whiteTrans;
    	public Transform blueTrans;
    	public Image whiteImage;
    	public Image blueImage;
    	float clickTime = 0;
    	/// <summary>
    	/// Assigned the inverse of the map's state just before the toggle, so after the toggle it
    	/// equals the map's new open state.
    	/// </summary>
    	public static bool isMiniMap;
    	public FollowScale followScale;

    	Skydiving skyDiving;

    	void Start ()
        {
            Init();

            if (Player.localPlayer)
                skyDiving = Player.localPlayer.transform.root.GetComponent<Skydiving>();
        }

        /// <summary>
        /// Caches the map root and the marker singleton. In network matches it also subscribes to
        /// teammate and spectator changes and takes first snapshots of both. It returns early with
        /// m_NetworkManager still null when no PhotonServerHandler exists yet, and Update then
        /// calls it again on the next frame.
        /// </summary>
        public void Init()
        {
            images = transform.GetChild(0).gameObject;
            markerHandler = MarkerHandler.Instance;

            if (PhotonServerConnector.IsNetworkMatch)
            {
                m_NetworkManager = FindObjectOfType<PhotonServerHandler>();
                if (!m_NetworkManager)
                    return;

                m_NetworkManager.AddOnTeamMatesChangedAction(OnTeamMatesUpdated);

                m_NetworkManager.AddOnSpectatorChangedAction(OnStartedSpectating);
                
                m_TeamMates = m_NetworkManager.GetTeamMates(false, false);
                m_LocalPlayer = m_NetworkManager.LocalPlayer;
            }
        }

        private void OnStartedSpectating()
        {
            m_IsSpectating = m_NetworkManager.IsSpectating;
        }

        private void OnTeamMatesUpdated()
        {
            m_TeamMates = m_NetworkManager.GetTeamMates(false, false);
        }

    	/// <summary>
    	/// Turns the mouse position into a world point. Marker ball 0 is moved under the cursor to
    	/// read its map-local position, and ReDrawMarkers later puts it back in place. That
    	/// position is divided by the map scale, and map X/Y become world X/Z.
    	/// </summary>
    	public void AddMarker () {
    		Vector3 m = Input.mousePosition;


    		markerBalls [0].position = m;
    		// Zeroing local Z after the screen-space assignment keeps the conversion
    		// two-dimensional.
    		markerBalls[0].localPosition = new Vector3(markerBalls[0].localPosition.x, markerBalls[0].localPosition.y, 0);
    		Vector3 newPos = markerBalls [0].localPosition / (mapScale * mapRescale);
    		newPos = new Vector3(newPos.x, 0, newPos.y);

    		RaycastHit hit;
    		// A ray from 500 units up, reaching 1500 units, snaps the point to the ground; if
    		// nothing is hit, the height stays 0. For map-local (100, 40) with a combined scale of
    		// 0.2, the ray starts at world (500, 500, 200).
    		Physics.Raycast (new Ray (newPos + Vector3.up * 500, Vector3.down), out hit, 1500);
    		if(hit.transform)
    			newPos = hit.point;
    		markerHandler.AddMarker (newPos, Vector3.up);
        }

    	/// <summary>
    	/// Mirrors each MarkerHandler marker onto the ball with the same index, using the forward
    	/// world-to-map conversion; markerBalls must be at least as long as markerHandler.markers.
    	/// </summary>
    	public void ReDrawMarkers () {
    		for (int i = 0; i < markerHandler.markers.Length; i++) {
    			
    			if (markerHandler.markers [i].active) {

    				markerBalls [i].localPosition = new Vector3 (markerHandler.markers [i].position.x, markerHandler.markers [i].position.z, 0) * (mapScale * mapRescale);

    				markerBalls [i].GetComponentInChildren<Image> (true).color = markerHandler.markers [i].color;
    				markerBalls [i].gameObject.SetActive (true);
    			} else {
    				markerBalls [i].gameObject.SetActive (false);
    			}

    		}
    	}

    	/// <summary>
    	/// In network matches it waits for the handler and closes the map for good once the game
    	/// has ended. It then handles the open/close toggle and, only while the map is open,
    	/// refreshes the ring, marker input and player arrows.
    	/// </summary>
    	void Update () {
            if (PhotonServerConnector.IsNetworkMatch)
            {
                if (!m_NetworkManager)
                    Init();
                if (!m_NetworkManager)
                    return;
                if (m_NetworkManager.GameEnded)
                {
                    if (images.activeSelf)
                        images.SetActive(false);

                    return;
                }
            }
            Transform tCam = null;
            Transform transP = null;
    		Player p = Player.localPlayer;

    		if (p == null) {
    			return;
    		}

    		bool buildigMenu = false;

            // Spectators have no torso or camera of their own, so transP and tCam stay null and
            // the local arrow below is skipped; Escape also always closes an open map for them.
            if (m_IsSpectating)
                buildigMenu = false;
            else
            {
                buildigMenu = Player.usingInterface;
                transP = p.m_torso.transform;
                tCam = p.m_playerCamera.transform;
            }

    		// The map action toggles the map unless the escape menu or chat is up; Escape only
    		// closes an open map, and not while the player is using an interface.
    		if ((TABGInput.PlayerActions.Instance.OpenMap.WasPressed && MenuState.CurrentMenuState != MenuState.TABGMenuState.Escape && !TABGChat.inChat) || (images.activeSelf && Input.GetKeyDown(KeyCode.Escape) && !buildigMenu)) {
    			isMiniMap = !images.activeSelf;
    			images.SetActive (!images.activeSelf);
    			if (images.activeSelf){
    				InventoryUI.SetState (false);
    			}
    		}

    		if (!images.activeSelf) {
    			return;
    		}

    		if (TheRing.Instance) {
    			whiteTrans.localScale = Vector3.one * TheRing.Instance.currentWhiteSize * mapRescale;
    			blueTrans.localScale = Vector3.one * TheRing.Instance.currentBlueSize * mapRescale;

    			whiteTrans.localPosition = new Vector3 (TheRing.Instance.currentWhiteRingPosition.x, TheRing.Instance.currentWhiteRingPosition.z, 0) * (mapScale*mapRescale);

    			blueTrans.localPosition = new Vector3 (TheRing.Instance.currentBluePosition.x, TheRing.Instance.currentBluePosition.z, 0) * (mapScale*mapRescale);

    			// Ring ID 0 hides the white circle at once. Later rings fade its alpha towards 1,
    			// with a lerp factor of deltaTime times 5, and enable followScale.
    			if (TheRing.Instance.currentRingID == 0) {
    				whiteImage.color = new Color (whiteImage.color.r, whiteImage.color.g, whiteImage.color.b, 0);
    			} else {
    				whiteImage.color = Color.Lerp (whiteImage.color, new Color (whiteImage.color.r, whiteImage.color.g, whiteImage.color.b, 1), Time.deltaTime * 5);
    				followScale.enabled = true;
    			}
    		}


    		if (images.activeSelf) {
    			if (Input.GetKeyUp (KeyCode.Mouse1)) {
    				AddMarker ();
    			}

                if (!m_IsSpectating)
                {
                    int i = 0;
                    if (PhotonServerConnector.IsNetworkMatch)
                        i = m_LocalPlayer.PlayerTeamIndex;
                    playerBalls[i].localPosition = new Vector3(transP.position.x, transP.position.z, 0) * (mapScale * mapRescale);
                    // The arrow angle is the camera yaw negated plus 90; a yaw of 90 gives 0 and a
                    // yaw of 0 gives 90.
                    playerBalls[i].localRotation = Quaternion.Euler(new Vector3(0, 0, -tCam.rotation.eulerAngles.y + 90));

                    var c = Color.white;
                    if (PhotonServerConnector.IsNetworkMatch)
                        c = m_LocalPlayer.Colour;
                    playerBalls[i].GetComponentInChildren<Image>().color = c;

                    TextMeshProUGUI t = playerBalls[i].GetComponentInChildren<TextMeshProUGUI>();
                    if (t)
                    {
                        string s = "Player";
                        if (SteamManager.Initialized)
                            s = Steamworks.SteamFriends.GetPersonaName();
                        t.text = s;
                    }
                }
                
                if (PhotonServerConnector.IsNetworkMatch)
                {
                    // Teammates are drawn only after they have dropped. Others stay active but are
                    // moved to 99999 world units, far outside the map.
                    for (int i = 0; i < m_TeamMates.Length; i++)
                    {
                        if (m_TeamMates[i].HasDropped) {
                            playerBalls[m_TeamMates[i].PlayerTeamIndex].localPosition = new Vector3(m_TeamMates[i].PlayerPosition.x, m_TeamMates[i].PlayerPosition.z, 0) * (mapScale * mapRescale);
                            playerBalls[m_TeamMates[i].PlayerTeamIndex].localRotation = Quaternion.Euler(new Vector3(0, 0, -m_TeamMates[i].PlayerRotation.y + 90));
                            playerBalls[m_TeamMates[i].PlayerTeamIndex].GetComponentInChildren<Image>().color = m_TeamMates[i].Colour;

                            TextMeshProUGUI t = playerBalls[m_TeamMates[i].PlayerTeamIndex].GetComponentInChildren<TextMeshProUGUI>();
                            if (t)
                            {
                                t.color = m_TeamMates[i].Colour;
                                t.text = m_TeamMates[i].PlayerName;
                            }
                        }
                        else
                        {
                            playerBalls[m_TeamMates[i].PlayerTeamIndex].localPosition = new Vector3(99999, 99999, 0) * (mapScale * mapRescale);
                        }
                    }
                }
            }
    	}
    }
}
