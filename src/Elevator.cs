/*
 * Each Elevator is one floor's cabin under a parent that holds an ElevatorHandler. Calls and
 * button presses are passed up to that handler, which then calls GoToFloor on the departing cabin.
 * The departing cabin plays every CurveAnimation out and waits teleportDelay seconds. It then
 * moves each Player overlapping its box by the offset to the target cabin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class Elevator : MonoBehaviour
{
    BoxCollider box;
    
    public bool isOpen;
    private CurveAnimation[] anim;


    private void Awake()
    {
        box = GetComponentInChildren<BoxCollider>();
        anim = GetComponentsInChildren<CurveAnimation>();
    }

    public void ComeHere()
    {
        // This cabin's sibling index is used as its floor number, so it must match the cabin's
        // index in the handler's GetComponentsInChildren array.
        transform.GetComponentInParent<ElevatorHandler>().GoToFloor(transform.GetSiblingIndex());
    }

    private void Update()
    {
        
    }


    public void ButtonPress(int buttonID)
    {
        transform.GetComponentInParent<ElevatorHandler>().GoToFloor(buttonID);
    }

    internal void GoToFloor(int newFloor)
    {
        StartCoroutine(DoGoToFloor(newFloor));
    }

    public void OpenElevator()
    {
        for(int i = 0; i < anim.Length; i++)
        {
            anim[i].PlayIn();
        }
        isOpen = true;
    }

    public float teleportDelay = 1f;

    IEnumerator DoGoToFloor(int newFloor)
    {
        isOpen = false;
        for(int i = 0; i < anim.Length; i++)
        {
            anim[i].PlayOut();
        }
        yield return new WaitForSeconds(teleportDelay);
        DoTeleport(newFloor);
    }

    void DoTeleport(int newFloor)
    {
        // Offset from this cabin to the target cabin, found by indexing the parent's Elevator
        // array with newFloor. Players keep their position relative to the cabin.
        var dif = transform.parent.GetComponentsInChildren<Elevator>()[newFloor].transform.position - transform.position;

        // The half extents come from the collider transform's local scale, not from the collider's
        // size. No rotation is passed, so the box is axis-aligned.
        var cols = Physics.OverlapBox(box.transform.position, box.transform.localScale * 0.5f);
        
        List<Player> list = new List<Player>(); 
        foreach(var col in cols)
        {
            var player = col.GetComponentInParent<Player>();
            // Without this check, a player with several colliders inside the box would be moved
            // once per collider.
            if(player && !list.Contains(player))
            {
                list.Add(player);
            }
        }
        for (int q = 0; q < list.Count; q++)
        {
            list[q].MovePlayer(dif, true);
        }

    }
}
