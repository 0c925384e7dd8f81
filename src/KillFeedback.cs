/*
 * Shows a kill message with animated letter spacing and fade, and plays two FMOD one-shots at the
 * listening camera. AddRekt sets both texts, plays the first sound at once, starts a coroutine for
 * the second and rewinds the shared timer t to 0. Update then drives both texts from the three
 * curves until t passes 10. A OneShotSFX on the same object is needed; Start fetches it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class KillFeedback : MonoBehaviour
{
    public TextMeshProUGUI youKilledText;
    public TextMeshProUGUI totalKillText;

    public AnimationCurve killTextCurve;
    public AnimationCurve totalKillsCurve;
    public AnimationCurve alphaCurve;

    public float speed = 1.5f;
    /// <summary>
    /// Animation time; above 10 Update does nothing. Starting at 10 makes the first Update apply
    /// the curve values at 10 once, then stop until AddRekt resets it.
    /// </summary>
    public float t = 10f;

    private bool isPlaying = false;

    /// <summary>
    /// Floor for the text alpha while a new message starts, so text still visible when another kill
    /// arrives doesn't drop below its current alpha; Update returns it to 0 once t passes 0.5.
    /// </summary>
    private float alphaLowCap = 0;

    [FMODUnity.EventRef]
    public string sound1;

    [FMODUnity.EventRef]
    public string sound2;
    private OneShotSFX sfx;

    private int currentKills = 0;

    // Start is called before the first frame update
	void Start()
    {
        sfx = GetComponent<OneShotSFX>();
    }

    // Update is called once per frame
	void Update()
    {
        if (t > 10f) return;

        youKilledText.characterSpacing = killTextCurve.Evaluate(t);
        totalKillText.characterSpacing = totalKillsCurve.Evaluate(t);

        youKilledText.color = new Color(1f, 1f, 1f, Mathf.Clamp(alphaCurve.Evaluate(t), alphaLowCap, 1f));
        totalKillText.color = new Color(1f, 1f, 1f, Mathf.Clamp(alphaCurve.Evaluate(t), alphaLowCap, 1f));

        t += Time.deltaTime * speed;

        if (t > 0.3f) isPlaying = false;
        if (t > 0.5f) alphaLowCap = 0;
    }

    public void AddRekt(string feedBackText, int newKills)
    {
        // -1 means a message without a kill count: the total line is blanked and the delayed sound
        // leaves it alone.
        if (newKills == -1) {
            youKilledText.text = feedBackText;
            totalKillText.text = "";
            // 0.3 / speed is the real time for t to reach 0.3, which is 0.2 seconds at the default
            // speed of 1.5.
            StartCoroutine(PlaySoundAfterDelay(sound2, 0.3f / speed, false));
        } else {
            currentKills = newKills;
            youKilledText.text = feedBackText;
            // Shows the previous total first; the coroutine swaps in the new total when the second
            // sound plays.
            totalKillText.text = "TOTAL KILLS " + (currentKills - 1);
            StartCoroutine(PlaySoundAfterDelay(sound2, 0.3f / speed, true));
        }

        alphaLowCap = totalKillText.color.a;

        // Sound goes to the local player's camera, else the spectated player's camera, else the
        // world origin.
        Vector3 soundDestination = Player.localPlayer ? Player.localPlayer.m_playerCamera.transform.position : Player.spectatingPlayer ?
            Player.spectatingPlayer.m_playerCamera.transform.position : Vector3.zero;
        
        sfx.Play(sound1, soundDestination);

        t = 0f;
    }

    private IEnumerator PlaySoundAfterDelay(string sound, float delay, bool showKills)
    {
        yield return new WaitForSeconds(delay);
        Vector3 soundDestination = Player.localPlayer ? Player.localPlayer.m_playerCamera.transform.position : Player.spectatingPlayer ?
            Player.spectatingPlayer.m_playerCamera.transform.position : Vector3.zero;
        sfx.Play(sound, soundDestination);
        if (showKills) {
            totalKillText.text = "TOTAL KILLS  " + currentKills;
        }
    }
}
