/*
 * Animates a health bar image toward a target fill and drives its colour and its downed and dead
 * visuals. GetNewHealthHandler supplies the PlayerDeath it reads: the spectated player during a
 * spectated network match, and the local player otherwise. That lookup is retried every frame
 * until it succeeds, and the main bar also re-runs it when the spectated player changes.
 * FixedUpdate turns the target into a damped spring velocity, which Update applies to fillAmount.
 * With specificHP set and no PlayerDeath, hpToDistplay supplies the target instead.
 */
using Landfall.Network;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HealthBarHandler : MonoBehaviour
{
    public TextMeshProUGUI healthText;
    private float targetPosition = 1;
    private float targetTimerPosition = 1;
    /// <summary>
    /// Only the main bar subscribes to spectator changes and draws the scaled background and the
    /// health text.
    /// </summary>
    [SerializeField] bool m_IsMainHealth;
    PlayerDeath death;
    public Image bar;
    public Image barBG;
    public Image downedIMG;
    public GameObject deadObj;
    private float barVelocity;
    [HideInInspector]
    public float hpToDistplay = 100;
    [HideInInspector]
    public float timerToDisplay = 100;
    [HideInInspector]
    public bool specificHP;
    [HideInInspector]
    public bool displayDowned;

    PhotonServerHandler m_NetworkManager;

    public Color redColor;
    public AnimationCurve colorCurve;
    public float colorVelocity;
    private Player player;
    // Start is called before the first frame update
    void Start()
    {
        if (PhotonServerConnector.IsNetworkMatch)
        {
            m_NetworkManager = PhotonServerHandler.instance;
            if (m_NetworkManager && m_IsMainHealth)
            {
                m_NetworkManager.AddOnSpectatorChangedAction(GetNewHealthHandler);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Without a health source, the else branch keeps searching for a player.
        if (death || specificHP)
        {
            if (death)
            {
                displayDowned = death.isDown;
                if (death.dead)
                {
                    if (deadObj && !deadObj.activeSelf)
                    {
                        deadObj.SetActive(true);
                    }
                }
                else
                {
                    if (deadObj && deadObj.activeSelf)
                    {
                        deadObj.SetActive(false);
                    }
                }
            }

            // This runs after the dead check, so by the end of the frame deadObj is active exactly
            // when displayDowned is true.
            if (displayDowned)
            {
                // Pins the colour offset between -1 and -0.7 while downed, pulling the lerp toward
                // red: a curve value of 0.9 plus -0.8 gives t = 0.1.
                colorVelocity = Mathf.Clamp(colorVelocity, -1, -0.7f);
                if (downedIMG && !downedIMG.enabled)
                {
                    downedIMG.enabled = true;
                }
                if (deadObj && !deadObj.activeSelf)
                {
                    deadObj.SetActive(true);
                }
            }
            else
            {
                if (downedIMG && downedIMG.enabled)
                {
                    downedIMG.enabled = false;
                }
                if (deadObj && deadObj.activeSelf)
                {
                    deadObj.SetActive(false);
                }
            }

            bar.color = Color.Lerp(redColor, Color.white, colorCurve.Evaluate(bar.fillAmount) + colorVelocity);
            // The velocity is scaled by 4 and by frame time, so -0.28 at 50 fps lowers the fill by
            // about 0.022 this frame.
            bar.fillAmount += barVelocity * 4 * Time.deltaTime;
            if (m_IsMainHealth)
            {
                // A healthAdd of 0.5 widens the background to 1.5; the clamp caps it at 4.
                barBG.transform.localScale = new Vector3(1 + Mathf.Clamp(player.stats.healthAdd, 0, 3), 1f, 1f);
                if (healthText != null)
                {
                    // Health 50 with a healthAdd of 0.5 and a healthMultiplier of 1 shows "75 /
                    // 150".
                    healthText.text = (death.health * (player.stats.healthAdd + player.stats.healthMultiplier)).ToString("F0") + " / " + (100 * (player.stats.healthAdd + player.stats.healthMultiplier)).ToString("F0");
                }
            }
            // Image clamps fillAmount to 0..1, so an overshoot lands exactly on 1; the bar then
            // bounces back with its velocity reversed and cut to 80%.
            if (bar.fillAmount == 1 && barVelocity > 0.1f)
            {
                barVelocity *= -0.8f;
            }
        }
        else
        {
            GetNewHealthHandler();
        }
    }

    private void GetNewHealthHandler()
    {
        death = null;
        // A spectated player takes priority over the local one; if neither exists, death stays
        // null and Update keeps calling this method.
        if (PhotonServerConnector.IsNetworkMatch && m_NetworkManager.IsSpectating && Player.spectatingPlayer)
        {
            death = Player.spectatingPlayer.transform.root.GetComponent<PlayerDeath>();
            player = death.GetComponent<Player>();
        }
        else
        {
            if (Player.localPlayer)
            {
                death = Player.localPlayer.transform.root.GetComponent<PlayerDeath>();
                player = death.GetComponent<Player>();
            }
        }
    }

    private void FixedUpdate()
    {
        float newTargetPosition = targetPosition;
        float newTargetTimerPosition = targetTimerPosition;
        if (death)
        {
            // Health is read as a percentage, so 75 health gives a target fill of 0.75.
            newTargetPosition = death.health / 100;
        }
        else
        {
            if (specificHP)
            {
                newTargetPosition = hpToDistplay / 100;
                newTargetTimerPosition = timerToDisplay / 100;
            }
        }
        // Only a drop flashes the bar red, by setting the colour offset to -1, which then decays
        // by a factor of 0.9 per step.
        if (newTargetPosition != targetPosition && newTargetPosition < targetPosition) { colorVelocity = -1; }
        targetPosition = newTargetPosition;
        targetTimerPosition = newTargetTimerPosition;
        // Damped spring: going from a fill of 1 toward a target of 0.5 with no velocity gives
        // -0.35, then -0.28 after damping.
        barVelocity += (targetPosition - bar.fillAmount) * 0.7f;
        barVelocity *= 0.8f;
        colorVelocity *= 0.9f;
    }


}
