/*
 * Singleton whose application focus callback is empty.
 */
using UnityEngine;

public class CursorRefocuser : Singleton<CursorRefocuser>
{
    void OnApplicationFocus(bool hasFocus) {
    }
}
