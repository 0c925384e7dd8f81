/*
 * Runs a bandage mini-game on a canvas. H opens it, the hand follows the mouse, and clicking near
 * a bobo places a cross and heals the local player by 10. The bandage count equals the number of
 * bobos, so a session ends after that many clicks or on a right click. isHealing is public and
 * static, and only one session is tracked.
 */
using System.Collections.Generic;
using UnityEngine;

public class Minigame_Healing : MonoBehaviour
{
    List<GameObject> spawned = new List<GameObject>();

    public static bool isHealing;

    RectTransform playerHand;
    RectTransform boboHand;
    public Transform[] bobos;
    public GameObject cross;
    public GameObject heldCross;
    /// <summary>
    /// Seconds since the component started or since the last Done; H is ignored until this exceeds
    /// 0.3.
    /// </summary>
    float c;

    int bandages;

    private void Start()
    {
        playerHand = transform.Find("Canvas/Bandage/Hand").GetComponent<RectTransform>();
        boboHand = transform.Find("Canvas/Bandage/Arm").GetComponent<RectTransform>();

        // The canvas starts hidden. StartHealing shows it, and Done only plays the hands out
        // without hiding it.
        transform.GetChild(0).gameObject.SetActive(false);
    }

    private void Update()
    {
        c += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.H) && !isHealing && c > 0.3f)
        {
            StartHealing();
        }
        
        if (Input.GetKeyDown(KeyCode.Mouse1) && isHealing)
        {
            Done();
        }

        if (isHealing)
        {
            playerHand.position = Input.mousePosition;

            Transform closest = null;

            for (int i = 0; i < bobos.Length; i++)
            {
                // The first bobo within 40 units of the held cross is taken, and later bobos are
                // not checked.
                if (Vector3.Distance(bobos[i].position, heldCross.transform.position) < 40)
                {
                    closest = bobos[i].transform;
                    CurveAnimation ca = closest.GetComponent<CurveAnimation>();

                    if (!heldCross.GetComponent<CurveAnimation>().IsPlaying())
                    {
                        heldCross.GetComponent<CurveAnimation>().PlayBoop();
                    }

                    // A bobo with no CurveAnimation, or one that is already animating, still
                    // counts as closest; only its play-in is skipped.
                    if (!ca || ca.IsPlaying()) break;

                    ca.PlayIn();

                    break;
                }
            }

            // Clicks are counted rather than distinct bobos. With 3 bobos, three clicks on the
            // same one use up all bandages and end the session.
            if (closest && Input.GetKeyDown(KeyCode.Mouse0))
            {
                var go = Instantiate(cross);
                go.SetActive(true);
                go.transform.SetParent(closest.parent);
                go.transform.position = closest.transform.position;

                spawned.Add(go);

                heldCross.GetComponent<CurveAnimation>().PlayIn();

                bandages--;

                Player.localPlayer.m_playerDeath.Heal(10);
                GetComponentInChildren<ScaleShake>().AddForce(0.1f);

                if (bandages <= 0)
                {
                    Done();
                }
            }
        }
    }

    void StartHealing()
    {
        isHealing = true;
        transform.GetChild(0).gameObject.SetActive(true);

        // Crosses from the previous session stay visible until the next session starts, when they
        // are destroyed here.
        if (spawned != null)
        {
            for (int i = 0; i < spawned.Count; i++)
            {
                Destroy(spawned[i]);
            }
            
            spawned.Clear();
        }

        bandages = bobos.Length;
    }

    void Done()
    {
        isHealing = false;
        boboHand.GetComponent<CurveAnimation>().PlayOut();
        playerHand.GetComponentInChildren<CurveAnimation>().PlayOut();
        c = 0;
    }
}
