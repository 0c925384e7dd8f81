/*
 * Turns a UI object off at Start when the scene's GM_UI_Toggler lists one of its keys. In
 * DisableObject mode it hands the check to the toggler, which deactivates this object. In Custom
 * mode it fires turnOffEvent instead when any key is shared. Nothing happens if there is no
 * toggler.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class GM_UI_TogglerObject : MonoBehaviour
{
    public enum DisableType { DisableObject, Custom }
    public DisableType disableType;

    public UnityEvent turnOffEvent;

    public string[] keys;

	private void Start()
	{
		// Unity runs every Awake of a loaded scene before any Start, so a toggler in the same
		// scene is already registered by this point.
		if (GM_UI_Toggler.instance)
		{
            if(disableType == DisableType.Custom)
            {
                if (keys.Intersect(GM_UI_Toggler.instance.KeysToDisable).Any())
                {
                    turnOffEvent.Invoke();
                }
            }
            else
            {
                GM_UI_Toggler.instance.CheckMe(this);
            }
            
		}
	}
}
