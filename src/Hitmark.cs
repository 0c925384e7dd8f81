/*
 * Shows a brief on-screen hit marker for the local player's hits. Its size follows the damage, and
 * it can be labelled with the damage or the target's health. Start finds the owning Player, and
 * Update waits until that player is the local one. Init then subscribes PlayHitmark to the
 * Player2dSFX hitmark event. PlayHitmark takes the next marker from the headshot or normal pool
 * and runs DoHitmark on it, which keeps the marker at the hit point's screen position for a moment
 * and then hides it.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Hitmark : MonoBehaviour
{
    /// <summary>
    /// Markers reused in turn for ordinary hits; markObjectHS serves hits whose multiplier is above
    /// 1.2.
    /// </summary>
    public HitmarkInstance[] markObject;
    private int currentMarkID;
    public HitmarkInstance[] markObjectHS;
    private int currentMarkHSID;
    private Camera cam;
    private Player player;
    private bool inited;
    internal bool showDmgNumbers;
    internal bool showTargetHP;

    private void Init()
    {
        if (!inited)
        {
            this.cam = this.player.m_playerCamera.GetComponent<Camera>();
            this.transform.root.GetComponentInChildren<Player2dSFX>().hitmarkAction += new global::System.Action<Vector3, float, float, Damagable, float>(this.PlayHitmark);
            this.inited = true;
        }
    }

    private void Start()
    {
        this.player = this.transform.root.GetComponent<Player>();
    }

    private void Update()
    {
        // Polled each frame because Player.localPlayer may be set after Start; non-local players
        // never subscribe.
        if (Player.localPlayer && this.player == Player.localPlayer && !this.inited)
        {
            this.Init();
        }
    }

    public void PlayHitmark(Vector3 pos, float dmg, float multiplier, Damagable damagable, float healing)
    {
        // The damage passed on is already scaled, e.g. 20 at multiplier 2 becomes 40.
        dmg *= multiplier;
        if (multiplier > 1.2f)
        {
            // The index advances before use and wraps at the pool length, so with two or more
            // markers the first hit uses slot 1.
            this.currentMarkHSID++;
            if (this.currentMarkHSID >= this.markObjectHS.Length)
            {
                this.currentMarkHSID = 0;
            }
            // Stops the coroutine still animating this slot, so only one DoHitmark moves a marker
            // at a time.
            if (this.markObjectHS[this.currentMarkHSID].cor != null)
            {
                this.StopCoroutine(this.markObjectHS[this.currentMarkHSID].cor);
            }
            this.markObjectHS[this.currentMarkHSID].cor = base.StartCoroutine(this.DoHitmark(this.markObjectHS[this.currentMarkHSID].trans, "HitmarkAnim", pos, dmg, multiplier, damagable));
            return;
        }
        this.currentMarkID++;
        if (this.currentMarkID >= this.markObject.Length)
        {
            this.currentMarkID = 0;
        }
        if (this.markObject[this.currentMarkID].cor != null)
        {
            this.StopCoroutine(this.markObject[this.currentMarkID].cor);
        }
        this.markObject[this.currentMarkID].cor = base.StartCoroutine(this.DoHitmark(this.markObject[this.currentMarkID].trans, "HitmarkAnim", pos, dmg, multiplier, damagable));
    }

    private IEnumerator DoHitmark(RectTransform t, string anim, Vector3 pos, float dmg, float multiplier, Damagable dam)
    {
        t.GetComponent<Animator>().Play(anim, 0, 0f);
        // Scale is damage / 40 clamped to 0.7..3: 40 gives 1, 100 gives 2.5, 10 gives 0.7.
        t.transform.localScale = Vector3.one * Mathf.Clamp(dmg / 40f, 0.7f, 3f);
        float timeElapsed = 0f;
        if (showDmgNumbers || showTargetHP)
        {
            t.gameObject.SetActive(true);
        }
        if (showDmgNumbers || showTargetHP)
        {
            t.transform.GetChild(0).gameObject.SetActive(true);
            if (showDmgNumbers)
            {
                // Starting at -0.1 keeps a labelled marker visible for about 0.2 s instead of 0.1
                // s.
                timeElapsed = -0.1f;
                t.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = (dmg * PlayerDeath.globalDmgMultiplier).ToString("F0");
            }
            // When both options are on and the target's root has a PlayerDeath, the health text
            // overwrites the damage text.
            if (showTargetHP && (bool)dam)
            {
                PlayerDeath enemyHealth = dam.transform.root.GetComponent<PlayerDeath>();
                if ((bool)enemyHealth)
                {
                    t.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = (enemyHealth.health * enemyHealth.GetComponent<Player>().stats.Health()).ToString("F0") + "%";
                    timeElapsed = -0.1f;
                }
            }
        }
        else
        {
            t.transform.GetChild(0).gameObject.SetActive(false);
        }
        while (timeElapsed < 0.1f)
        {
            timeElapsed += Time.deltaTime;
            // Positive local z means the point is in front of the camera; the marker is hidden for
            // points behind it.
            if (cam.transform.InverseTransformPoint(pos).z > 0f)
            {
                t.position = this.cam.WorldToScreenPoint(pos);
                t.gameObject.SetActive(true);
            }
            else
            {
                t.position = this.cam.WorldToScreenPoint(pos);
                t.gameObject.SetActive(false);
            }
            yield return null;
        }
        t.gameObject.SetActive(false);
    }
}
