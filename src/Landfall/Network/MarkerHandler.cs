/*
 * Keeps one map marker per team slot and mirrors the markers into world objects, the map and the
 * angle bar. AddMarker and RemoveMarker change the local player's slot and pass the change on to
 * the PhotonServerHandler. AddNetworkMarker and RemoveNetworkMarker apply other players' changes
 * by team index without passing them on. Each change ends in SyncObjects, which pushes the array
 * to the marker objects, to MapHandler.ReDrawMarkers and to AngleBarHandler. Update sets each
 * active marker's look highlight from where the active camera points.
 */
using UnityEngine;
using TMPro;

namespace Landfall.Network
{
    [System.Serializable]
    public class Marker
    {
        public bool active = false;
        public Vector3 normal;
        public Vector3 position;
        public Transform markerObject;
        /// <summary>
        /// Reset only by AddMarker; Update keeps the highlight off until it reaches 0.5 seconds.
        /// </summary>
        public float sinceChange = 0;
        public MarkerVisuals markerVis;
        public string playerInitial = "AB";
        public Color color = Color.white;
    }

    public class MarkerHandler : MonoBehaviour
    {
        public Transform usedTransform;
        public Marker[] markers;
        CameraMovement camMove;


        /// <summary>
        /// Set in Awake; the last MarkerHandler to wake becomes the instance.
        /// </summary>
        public static MarkerHandler Instance;
        /// <summary>
        /// Recomputed on each local add or remove: the local player's team index in network
        /// matches, otherwise 0.
        /// </summary>
        private byte m_LocalPlayerIndex;

        /// <summary>
        /// Looked up only in network matches; the add and remove methods use null here to pick the
        /// offline path.
        /// </summary>
        PhotonServerHandler m_NetworkHandler;

        private void Awake()
        {
            Instance = this;

            if (PhotonServerConnector.IsNetworkMatch)
            {
                m_NetworkHandler = FindObjectOfType<PhotonServerHandler>();
            }
        }

        void Update()
        {
            // Re-resolves the camera when none is cached, its camera is disabled or the transform
            // is missing. The local player is preferred and the spectated player is the fallback;
            // with neither, no marker is updated this frame.
            if (camMove == null || !camMove.m_Camera.enabled || usedTransform == null)
            {
                if (Player.localPlayer) {
                    camMove = Player.localPlayer.m_playerCamera.GetComponentInParent<CameraMovement>();
                    usedTransform = Player.localPlayer.m_playerCamera.transform;
                } else if (Player.spectatingPlayer) {
                    camMove = Player.spectatingPlayer.m_playerCamera.GetComponentInParent<CameraMovement>();
                    usedTransform = Player.spectatingPlayer.m_playerCamera.transform;
                } else {
                    return;
                }
            }

            for (int i = 0; i < markers.Length; i++)
            {

                if (markers[i].active)
                {
                    float angle = Vector3.Angle((markers[i].markerObject.GetChild(0).position + Vector3.up) - usedTransform.position, usedTransform.forward);
                    // angleLerp is 1 up to 9 degrees off the view direction, falls linearly to 0
                    // at 10 degrees and stays 0 beyond; 9.5 degrees gives 0.5. The target point is
                    // one unit above the marker's child.
                    float angleLerp = Mathf.Clamp(10f - angle, 0, 1);

                    // && binds tighter than ||, so the highlight is off when a known camera is not
                    // aiming down sights, or for the first half second after placement.
                    if (camMove != null && !camMove.ADS || markers[i].sinceChange < 0.5f)
                    {
                        angleLerp = 0;
                    }


                    markers[i].sinceChange += Time.deltaTime;
                    markers[i].markerVis.lookAmount = angleLerp;
                }
            }
        }

        /// <summary>
        /// An active marker gets its object shown and its first child posed at the marker's
        /// position, facing along its normal. An inactive marker's object is hidden if it has one.
        /// The map is redrawn only when an InventoryUI exists, and its MapHandler is found even
        /// while inactive.
        /// </summary>
        public void SyncObjects()
        {
            for (int i = 0; i < markers.Length; i++)
            {
                if (markers[i].active)
                {
                    markers[i].markerObject.gameObject.SetActive(true);
                    markers[i].markerObject.GetChild(0).position = markers[i].position;
                    markers[i].markerObject.GetChild(0).rotation = Quaternion.LookRotation(markers[i].normal);
                }
                else if (markers[i].markerObject)
                {
                    markers[i].markerObject.gameObject.SetActive(false);
                }
            }

            if (InventoryUI.instance)
            {
                InventoryUI.instance.GetComponentInChildren<MapHandler>(true).ReDrawMarkers();
            }
            AngleBarHandler.Instance.SetMarkers(markers);
        }

        /// <summary>
        /// Overwrites the local player's slot, so placing a marker replaces that player's previous
        /// one.
        /// </summary>
        public void AddMarker(Vector3 position, Vector3 normal)
        {
            m_LocalPlayerIndex = m_NetworkHandler == null ? (byte)0 : m_NetworkHandler.LocalPlayer.PlayerTeamIndex;
            
            markers[m_LocalPlayerIndex].active = true;
            markers[m_LocalPlayerIndex].position = position;
            markers[m_LocalPlayerIndex].normal = normal;
            markers[m_LocalPlayerIndex].markerObject.gameObject.SetActive(true);
            markers[m_LocalPlayerIndex].markerObject.GetComponentInChildren<MarkerVisuals>().PlaceMarker();
            markers[m_LocalPlayerIndex].sinceChange = 0;
            // Offline the initial is fixed to Z; online it is the first character of the player
            // name, upper-cased.
            markers[m_LocalPlayerIndex].playerInitial = m_NetworkHandler == null ? "Z" : m_NetworkHandler.LocalPlayer.PlayerName[0].ToString().ToUpper();
            markers[m_LocalPlayerIndex].markerVis = markers[m_LocalPlayerIndex].markerObject.GetComponentInChildren<MarkerVisuals>();

            if (PhotonServerConnector.IsNetworkMatch)
            {
                markers[m_LocalPlayerIndex].markerObject.GetComponentInChildren<TextMeshPro>().color = m_NetworkHandler.LocalPlayer.Colour;
                markers[m_LocalPlayerIndex].color = m_NetworkHandler.LocalPlayer.Colour;
            } else
            {
                markers[m_LocalPlayerIndex].markerObject.GetComponentInChildren<TextMeshPro>().color = Color.white;
                markers[m_LocalPlayerIndex].color = Color.white;
            }

            string playerName = "Player";
            if (SteamManager.Initialized)
                playerName = Steamworks.SteamFriends.GetPersonaName();
            markers[m_LocalPlayerIndex].markerObject.GetComponentInChildren<TextMeshPro>().text = m_NetworkHandler == null ? playerName : m_NetworkHandler.LocalPlayer.PlayerName;

            // The local view syncs before the network call is made.
            SyncObjects();
            
            if (m_NetworkHandler != null)
            {
                m_NetworkHandler.ClientAddMarker(position, normal);
            }

            if (InventoryUI.instance)
            {
                InventoryUI.instance.GetComponentInChildren<MapHandler>(true).ReDrawMarkers();
            }
        }

        /// <summary>
        /// Clears the local slot and notifies the network handler when there is one; SyncObjects
        /// hides the object.
        /// </summary>
        public void RemoveMarker()
        {
            m_LocalPlayerIndex = m_NetworkHandler == null ? (byte)0 : m_NetworkHandler.LocalPlayer.PlayerTeamIndex;
            
            markers[m_LocalPlayerIndex].active = false;
            markers[m_LocalPlayerIndex].position = Vector3.zero;
            markers[m_LocalPlayerIndex].normal = Vector3.zero;
            SyncObjects();

            if (m_NetworkHandler != null)
            {
                m_NetworkHandler.ClientRemoveMarker();
            }
        }

        /// <summary>
        /// Writes another player's marker into the slot of their team index. It makes no
        /// ClientAddMarker call and leaves sinceChange as it was.
        /// </summary>
        public void AddNetworkMarker(TABGPlayerClient player, Vector3 pos, Vector3 normal)
        {
            byte i = player.PlayerTeamIndex;
            markers[i].active = true;
            markers[i].position = pos;
            markers[i].normal = normal;
            markers[i].markerObject.gameObject.SetActive(true);

            markers[i].markerObject.GetComponentInChildren<TextMeshPro>().color = player.Colour;
            markers[i].color = player.Colour;

            markers[i].markerObject.GetComponentInChildren<TextMeshPro>().text = player.PlayerName;

            markers[i].markerObject.GetComponentInChildren<MarkerVisuals>().PlaceMarker();
            markers[i].playerInitial = player.PlayerName[0].ToString().ToUpper();
            markers[i].markerVis = markers[i].markerObject.GetComponentInChildren<MarkerVisuals>();

            SyncObjects();
        }

        /// <summary>
        /// index must be a valid slot in markers.
        /// </summary>
        public void RemoveNetworkMarker(byte index)
        {
            markers[index].active = false;
            markers[index].position = Vector3.zero;
            markers[index].normal = Vector3.zero;
            SyncObjects();
        }
    }
}
