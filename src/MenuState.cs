/*
 * Holds the current menu screen in one static field shared by all scripts; it starts at Main.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class MenuState : MonoBehaviour
{
	public static TABGMenuState CurrentMenuState = TABGMenuState.Main;
	
	public enum TABGMenuState
	{
		Main,
		Options,
		Invite,
		Escape
	}
}
