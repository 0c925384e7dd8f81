/*
 * The bar that shows how far the local player's timed action has come: a heal, an altar summon, a
 * revive or a bomb defuse. Each frame it reads those actions' progress on the local player and
 * fills the bar while one of them moves. StopAllProgress empties the bar and shows a short message
 * ("Done!", "Canceled") for messageTime seconds; a value left behind by a stopped action does not
 * bring the bar back, because only a value that changes counts as progressing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public Image fill;

    public TextMeshProUGUI messageText;

    public float messageTime = 1f;

    [HideInInspector]
    public bool isProgressing;

    private float m_LastProgress;

    private float m_MessageTimer;

    private void Update()
    {
        float progress = ReadProgress();
        isProgressing = progress > 0f && progress != m_LastProgress;
        m_LastProgress = progress;
        if (isProgressing)
        {
            fill.fillAmount = progress;
        }
        if (m_MessageTimer > 0f)
        {
            m_MessageTimer -= Time.unscaledDeltaTime;
            if (m_MessageTimer <= 0f)
            {
                messageText.text = "";
            }
        }
    }

    /// <summary>
    /// The furthest of the local player's running actions, 0 to 1; a revive counts the target's
    /// health out of 100.
    /// </summary>
    private float ReadProgress()
    {
        Player player = Player.localPlayer;
        if (!player)
        {
            return 0f;
        }
        float progress = 0f;
        if (player.m_healing)
        {
            progress = Mathf.Max(progress, player.m_healing.progress);
        }
        if (player.m_altarSummon)
        {
            progress = Mathf.Max(progress, player.m_altarSummon.progress);
        }
        Resurection resurection = player.m_resurection;
        if (resurection && resurection.isRessing && resurection.ressTarget)
        {
            progress = Mathf.Max(progress, resurection.ressTarget.health / 100f);
        }
        DefuseBombBehaviour defuse = player.GetComponent<DefuseBombBehaviour>();
        if (defuse && defuse.isDefusing)
        {
            progress = Mathf.Max(progress, defuse.Progress);
        }
        return Mathf.Clamp01(progress);
    }

    public void StopAllProgress(string message)
    {
        isProgressing = false;
        fill.fillAmount = 0f;
        messageText.text = message;
        m_MessageTimer = messageTime;
    }
}
