/*
 * Draws a screen-space name tag over each teammate from a fixed pool of UI Images under the
 * PlayerBall child. Init gathers and hides that pool and, in a network match, subscribes to the
 * server handler's teammate-change callback so m_TeamMates stays current. LateUpdate then places
 * the tags each frame, after other updates have moved the players. Each RenderNames call hides
 * every tag first and turns back on only the tags whose teammate is alive, has dropped and is in
 * front of the camera. As a result, a skipped slot stays hidden that frame. Tag slot i is always
 * paired with teammate i.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using TMPro;
using ExitGames.Client.Photon;

namespace Landfall.Network
{
	public class TeamMateNames : MonoBehaviour
	{
        /// <summary>
        /// Tag pool. A slot's index matches a teammate's index in the array given to RenderNames.
        /// </summary>
        UnityEngine.UI.Image[] img;
        /// <summary>
        /// Last world position used for each tag slot. It has the same length as img and is the
        /// starting point for the easing in RenderNames.
        /// </summary>
        Vector3[] playerPositions;
        /// <summary>
        /// When this array is not empty, LateUpdate also draws placeholder tags at these
        /// transforms.
        /// </summary>
        public Transform[] debugTeammates;
        Camera cam;

        private static TeamMateNames instance;
        public static TeamMateNames Instance
        {
            get
            {
                // This falls back to a scene search when Awake has not yet assigned the instance.
                if (instance == null)
                {
                    instance = FindObjectOfType<TeamMateNames>();
                }
                return instance;
            }
        }

        private PhotonServerHandler m_NetworkManager;
        private TABGPlayerClient[] m_TeamMates;

        private void Awake()
        {
            instance = this;
        }

        // Start is called before the first frame update
        void Start()
        {
            Init();
        }

        public void Init()
        {
            // The true argument includes inactive Images. DisableNames deactivates them, so a
            // second Init call would otherwise find none.
            img = GetComponentInChildren<PlayerBall>().GetComponentsInChildren<UnityEngine.UI.Image>(true);

            playerPositions = new Vector3[img.Length];
            DisableNames();
            if(PhotonServerConnector.IsNetworkMatch)
            {
                m_NetworkManager = FindObjectOfType<PhotonServerHandler>();
                if (!m_NetworkManager)
                {
                    // With no handler, m_TeamMates stays null and LateUpdate never draws real
                    // teammates.
                    return;
                }
                m_NetworkManager.AddOnTeamMatesChangedAction(OnTeamMatesUpdated);
                m_TeamMates = m_NetworkManager.GetTeamMates(false, false);
            }
            // RenderNames fetches the camera again whenever this one is null or inactive.
            cam = Player.localPlayer.m_playerCamera.GetComponent<Camera>();
        }

        void OnTeamMatesUpdated()
        {
            // The whole list is fetched again, not patched, so slot indices follow the handler's
            // current order.
            m_TeamMates = m_NetworkManager.GetTeamMates(false, false);
        }

        void LateUpdate()
        {
            if (debugTeammates.Length != 0)
            {
                RenderNames(debugTeammates);
            }

            if (m_TeamMates == null)
            {
                return;
            }

            // Render name above TeamMate
            if (PhotonServerConnector.IsNetworkMatch && m_TeamMates.Length != 0)
            {
                RenderNames(m_TeamMates);
            }
        }

        public void RenderNames(TABGPlayerClient[] teamMates)
        {
            if (img == null)
            {
                return;
            }
            if (img.Length == 0)
            {
                return;
            }

            DisableNames();

            for (int i = 0; i < teamMates.Length; i++)
            {
                // Without a network body, the position eases toward the reported PlayerPosition.
                // At deltaTime 0.02 the factor is 0.01, so each frame closes 1% of the gap.
                var pos = Vector3.Lerp(playerPositions[i], teamMates[i].PlayerPosition, Time.deltaTime * 0.5f);

                // When a network body exists, the eased value is replaced by the head position
                // plus 0.3 units up, so the tag sits just above the head.
                if (teamMates[i].NetworkPlayerHandler)
				{
                    pos = teamMates[i].NetworkPlayerHandler.m_Head.position + (Vector3.up * 0.3f);
                }    

                var playerName = teamMates[i].PlayerName;

                if (img[i] == null)
                {
                    continue;
                }

                // Dead and not-yet-dropped teammates keep their tags hidden.
                if (teamMates[i].IsDead)
                {
                    (img[i]).gameObject.SetActive(false);
                    continue;
                }

                if (!teamMates[i].HasDropped)
                {
                    (img[i]).gameObject.SetActive(false);
                    continue;
                }

                ScaleSizePerCharacter(img[i], playerName.Length);

                // The camera is recovered from the local player first, then from the spectated
                // player. If neither exists, return ends the whole loop, so any later tags stay
                // hidden this frame.
                if (cam == null || !cam.gameObject.activeInHierarchy)
                {
                    if(Player.localPlayer != null)
                    {
                        cam = Player.localPlayer.m_playerCamera.GetComponent<Camera>();
                    }
                    else if(Player.spectatingPlayer != null)
                    {
                        cam = Player.spectatingPlayer.m_playerCamera.GetComponent<Camera>();

                    }
                    else
                    {
                        // Return if we haven't found any camera
                        return;
                    }
                }
                playerPositions[i] = pos;

                (img[i]).transform.position = cam.WorldToScreenPoint(playerPositions[i]);

                // WorldToScreenPoint also gives coordinates for points behind the camera. Only a
                // positive camera-space z, tested 1.3 units above the tag point, lets the tag
                // show.
                var addY = cam.transform.InverseTransformPoint(pos + Vector3.up * 1.3f);

                var isVisibleInCam = addY.z > 0;
                if (isVisibleInCam)
                {
                    if (!(img[i]).gameObject.activeInHierarchy)
                    {
                        (img[i]).gameObject.SetActive(true);
                    }

                    (img[i]).GetComponentInChildren<TextMeshProUGUI>().text = playerName;
                }
            }
        }

        /// <summary>
        /// Debug variant. It places tags directly at each transform with a fixed label, with no
        /// easing and no death or drop checks, and tests visibility at the point itself.
        /// </summary>
        public void RenderNames(Transform[] teamMates)
		{
            DisableNames();

            for (int i = 0; i < teamMates.Length; i++)
            {
                var pos = teamMates[i].position;
                var playerName = "DEBUG NAME";


                if (img[i] != null)
                {
                    ScaleSizePerCharacter(img[i], playerName.Length);
                    if (cam == null)
                    {
                        // Here the only fallback is the local player's camera.
                        cam = Player.localPlayer.m_playerCamera.GetComponent<Camera>();
                    }
                    playerPositions[i] = pos;

                    (img[i]).transform.position = cam.WorldToScreenPoint(playerPositions[i]);


                    if (cam.transform.InverseTransformPoint(pos).z > 0)
                    {
                        // Make sure name is visible first
                        if (!(img[i]).gameObject.activeInHierarchy)
                        {
                            (img[i]).gameObject.SetActive(true);
                        }

                        (img[i]).GetComponentInChildren<TextMeshProUGUI>().text = playerName;
                    }
                }
            }
        }

        /// <summary>
        /// Width is 5 plus 6.25 per character and height is fixed at 12. For example, an
        /// 8-character name gives 55 by 12.
        /// </summary>
        void ScaleSizePerCharacter(UnityEngine.UI.Image img, int characters)
        {
            (img).rectTransform.sizeDelta = new Vector2(5 + (characters * 6.25f), 12);
        }

        /// <summary>
        /// This reads img, so Init must have run first. Only active tags are touched.
        /// </summary>
        private void DisableNames()
        {
            // disable all
            for (int i = 0; i < img.Length; i++)
            {
                if ((img[i]).gameObject.activeInHierarchy == true)
                {
                    (img[i]).gameObject.SetActive(false);
                }
            }
        }

    }
}
