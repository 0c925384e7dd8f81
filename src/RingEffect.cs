/*
 * Builds four sets of ring pillars with different angular spacing and drives them by ring number.
 * SetRing enables a set and later disables the set two stages back. CloseGates stops a set and
 * schedules the killing of players outside. For ring 4 it also places the lava and restarts that
 * set after 40 seconds. GetClosestWallSegment searches the active pillars of all sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RingEffect : MonoBehaviour
{
    /// <summary>
    /// Every pillar from all four sets, searched by GetClosestWallSegment.
    /// </summary>
    List<RingPillar> pillar = new List<RingPillar>();
    List<RingPillar> ring1 = new List<RingPillar>();
    List<RingPillar> ring2 = new List<RingPillar>();
    List<RingPillar> ring3 = new List<RingPillar>();
    List<RingPillar> ring4 = new List<RingPillar>();
    public GameObject pillarBase;
    public GameObject lava;
    List<RingPillar> allRings = new List<RingPillar>();
    // Start is called before the first frame update
    void Awake()
    {
        RingPillar parent;
        // Steps 1 to 39 at 9 degrees each. With the angle-0 pillars added after the loop, ring1
        // gets 40 pillars every 9 degrees, ring2 20 every 18, ring3 10 every 36 and ring4 5 every
        // 72.
        for (int i = 1; i < 40; i++)
        {

            GameObject t = Instantiate(pillarBase, transform.position, Quaternion.Euler(0, i * 9, 0));
            t.name = "RING PILLAR 1";
            t.transform.parent = transform;
            t.transform.localScale = Vector3.one;
            RingPillar p = t.GetComponent<RingPillar>();
            pillar.Add(p);
            // SetFree must run before the pillar updates, since it detaches the moving part and
            // caches the cube they move.
            p.SetFree();
            ring1.Add(p);
            p.pillar.gameObject.name = "RING PILLAR 1";
            if (i % 2 == 0)
            {
                
                GameObject g = SpawnPillar(i);
                RingPillar pil = g.GetComponent<RingPillar>();
                pillar.Add(pil);
                pil.SetFree();

                ring2.Add(pil);
            }

            if (i % 4 == 0)
            {
                GameObject g = SpawnPillar(i);
                RingPillar pil = g.GetComponent<RingPillar>();
                pillar.Add(pil);
                pil.SetFree();

                ring3.Add(pil);
            }

            if (i % 8 == 0)
            {
                GameObject g = SpawnPillar(i);
                RingPillar pil = g.GetComponent<RingPillar>();
                pillar.Add(pil);
                pil.SetFree();

                ring4.Add(pil);
            }
        }


        // Angle-0 pillars are spawned for rings 2 to 4. Ring1's angle-0 pillar is pillarBase
        // itself, which is also the template for every clone.
        parent = SpawnPillar(0).GetComponent<RingPillar>();
        pillar.Add(parent);
        parent.SetFree();
        ring2.Add(parent);
        parent = SpawnPillar(0).GetComponent<RingPillar>();
        pillar.Add(parent);
        parent.SetFree();
        ring3.Add(parent);
        parent = SpawnPillar(0).GetComponent<RingPillar>();
        pillar.Add(parent);
        parent.SetFree();
        ring4.Add(parent);
        parent = pillarBase.GetComponent<RingPillar>();
        pillar.Add(parent);
        parent.SetFree();
        ring1.Add(parent);
        // Ring 1 is enabled from the start.
        SetRing(1);

    }

    /// <summary>
    /// angle is a step count and the yaw is angle times 9 degrees. The clone's GroundMover is
    /// lifted 5000 units, unlike the ring1 pillars made in Awake's loop.
    /// </summary>
    GameObject SpawnPillar(int angle)
    {
        GameObject track = Instantiate(pillarBase, transform.position, Quaternion.Euler(0, angle * 9, 0));
        track.transform.parent = transform;
        track.transform.localScale = Vector3.one;
        track.GetComponentInChildren<GroundMover>(true).transform.position += Vector3.up * 5000;
        return track;
    }
    // Update is called once per frame
    void Update()
    {
        if (Player.localPlayer == null)
        {
            return;
        }
    }

    public void CloseGates(int ringID)
    {
        // Every call starts its own 50 second timer before KillPlayersOutside runs.
        StartCoroutine(KillPlayersAfterDelay());
        if (ringID == 1)
        {
            for (int i = 0; i < ring1.Count; i++)
            {
                ring1[i].Stop();
            }
        }

        if (ringID == 2)
        {
            for (int i = 0; i < ring2.Count; i++)
            {
                ring2[i].Stop();
            }
        }

        if (ringID == 3)
        {
            for (int i = 0; i < ring3.Count; i++)
            {
                ring3[i].Stop();
            }
        }

        if (ringID == 4)
        {
            // The lava is centred on the current white ring's XZ position and keeps its own
            // height.
            lava.transform.position = new Vector3(TheRing.Instance.currentWhiteRingPosition.x, lava.transform.position.y, TheRing.Instance.currentWhiteRingPosition.z);
            lava.gameObject.SetActive(true);
            StartCoroutine(StartMovingInwards());
            for (int i = 0; i < ring4.Count; i++)
            {
                ring4[i].Stop();
            }
        }
    }

    IEnumerator StartMovingInwards()
    {
        // Runs after ring4's Stop calls, so their 25 second shutdown in RingPillar has finished
        // before GoAgain re-enables them; GoAgain also makes later Stop calls on these pillars do
        // nothing.
        yield return new WaitForSeconds(40);
        for (int i = 0; i < ring4.Count; i++)
        {
            ring4[i].GoAgain();
        }
    }

    IEnumerator KillPlayersAfterDelay()
    {
        yield return new WaitForSeconds(50);
        TheRing.Instance.KillPlayersOutside();
    }

    public void SetRing(int id)
    {
        if (id == 1)
        {
            for (int i = 0; i < ring1.Count; i++)
            {
                ring1[i].Enable();

            }
        }

        if (id == 2)
        {
            for (int i = 0; i < ring2.Count; i++)
            {
                ring2[i].Enable();

            }
        }

        if (id == 3)
        {
            // Rings 3 and 4 retire the set two stages back after 10 seconds, so once the delay
            // passes only the two newest sets are active.
            StartCoroutine(DisableAfterDelay(ring1));
            for (int i = 0; i < ring3.Count; i++)
            {
                ring3[i].Enable();

            }
        }

        if (id == 4)
        {
            StartCoroutine(DisableAfterDelay(ring2));
            for (int i = 0; i < ring4.Count; i++)
            {
                ring4[i].Enable();

            }
        }

    }

    /// <summary>
    /// Disable only clears isActive, which stops the pillar's movement updates; it does not hide
    /// the pillar.
    /// </summary>
    IEnumerator DisableAfterDelay(List<RingPillar> ringList)
    {
        yield return new WaitForSeconds(10);
        for (int i = 0; i < ringList.Count; i++)
        {
            ringList[i].Disable();

        }
    }


    /// <summary>
    /// Considers active pillars of every set and returns the moving pillar transform, or null when
    /// none are active.
    /// </summary>
    public Transform GetClosestWallSegment(Transform player)
    {
        Transform closest = null;
        float dist = 99999;
        for (int i = 0; i < pillar.Count; i++)
        {
            if (pillar[i].isActive)
            {
                if (closest == null)
                {
                    closest = pillar[i].pillar;
                    dist = Vector3.Distance(player.transform.position, pillar[i].pillar.position);
                }
                else
                {
                    float d = Vector3.Distance(player.transform.position, pillar[i].pillar.position);
                    if (d < dist)
                    {
                        closest = pillar[i].pillar;
                        dist = d;
                    }
                }
            }
        }
        return closest;
    }


}
