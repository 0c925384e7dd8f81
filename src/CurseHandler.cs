/*
 * Owns the curses and blessings attached to one player. ApplyCurse instantiates a curse prefab as
 * a child and initializes it. A curse goes onto an open-ended list, while a blessing goes into one
 * of three slots and replaces whatever was there. Slots are mirrored in the GloriaHandler, so
 * every path that empties a slot also removes its gloria, and removal always calls ReleaseCurse
 * before destroying the instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurseHandler : MonoBehaviour {

	[HideInInspector]
	public Curse[] currentBlessings = new Curse[3];

	[HideInInspector]
	public List<Curse> currentCurses = new List<Curse>();

	public Curse testCurse;

	CurseVisual visual;
	GloriaHandler gloriaHandler;

	private void Awake()
	{
		visual = transform.root.GetComponentInChildren<CurseVisual>();
		gloriaHandler = transform.root.GetComponentInChildren<GloriaHandler>();
	}

	void Start(){
		if (testCurse) {
			ApplyCurse(testCurse, true);
		}
	}

    public void ClearBlessing(int index)
	{
		if (currentBlessings[index] != null)
		{
			Curse curse = currentBlessings[index];
			curse.ReleaseCurse();
			UnityEngine.Object.Destroy(curse.gameObject);
			currentCurses.Remove(curse);
			currentBlessings[index] = null;
			gloriaHandler.RemoveGloria(index);
		}
	}

    /// <summary>
    /// Slot i goes to out parameter i+1, and empty slots give null.
    /// </summary>
    public void GetBlessings(out Curse c1, out Curse c2, out Curse c3)
	{
		c1 = null;
		c2 = null;
		c3 = null;
		for (int i = 0; i < currentBlessings.Length; i++)
		{
			if (!(currentBlessings[i] != null))
			{
				continue;
			}
			switch (i)
			{
			case 0:
				c1 = currentBlessings[i];
				break;
			case 1:
				c2 = currentBlessings[i];
				break;
			case 2:
				c3 = currentBlessings[i];
				break;
			}
		}
	}

    /// <summary>
    /// Uses the same slot mapping as GetBlessings, but also releases, destroys and unregisters each
    /// filled slot; returns how many were cleared, or 0 when all are empty.
    /// </summary>
    public int ClearBlessings(out Curse c1, out Curse c2, out Curse c3)
	{
		int num = 0;
		int num2 = currentBlessings.Length;
		c1 = null;
		c2 = null;
		c3 = null;
		for (int i = 0; i < num2; i++)
		{
			if (!(currentBlessings[i] != null))
			{
				continue;
			}
			switch (i)
			{
			case 0:
				c1 = currentBlessings[i];
				break;
			case 1:
				c2 = currentBlessings[i];
				break;
			case 2:
				c3 = currentBlessings[i];
				break;
			}
			currentBlessings[i].ReleaseCurse();
			UnityEngine.Object.Destroy(currentBlessings[i].gameObject);
			currentCurses.Remove(currentBlessings[i]);
			currentBlessings[i] = null;
			gloriaHandler.RemoveGloria(i);
			num++;
		}
		return num;
	}

	public void ApplyCurse(Curse curseObject, bool shouldPlayVisual, bool isCurse = true, int blessingIndex = 0)
	{
		GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(curseObject.gameObject, base.transform);
		// Records the target slot on the instance itself; curses get 0 by default.
		gameObject.AddComponent<PublicInt>().publicInt = blessingIndex;
		Curse component = gameObject.GetComponent<Curse>();
		component.CurseInit();
		if (shouldPlayVisual) {
			visual.PlayCurse(component, isCurse);
		}
		if(!isCurse) {
			gloriaHandler.AddGloria(curseObject, blessingIndex);
			// The previous occupant is released and destroyed, so a slot never holds two live
			// blessings; blessingIndex must be 0 to 2.
			Curse curse = currentBlessings[blessingIndex];
			if (curse != null) {
				curse.ReleaseCurse();
				UnityEngine.Object.Destroy(curse.gameObject);
			}
            currentBlessings[blessingIndex] = component;
		}
		else {
			currentCurses.Add(component);
		}
	}

	public void RemoveCurse(Curse curse, bool isCurse = true)
	{
		// Matches by name, not by instance, and removes only the first match, so duplicates go one
		// per call; blessings placed by ApplyCurse are not in this list.
		Curse curse2 = currentCurses.Find((Curse c) => c.curseName == curse.curseName);
		if (curse2 != null)
		{
			curse2.ReleaseCurse();
			Object.Destroy(curse2.gameObject);
			currentCurses.Remove(curse2);
		}
	}
}
