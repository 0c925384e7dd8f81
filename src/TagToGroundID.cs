/*
 * Maps a surface tag name to an integer ID from 0 to 6; any tag not listed, including null, falls
 * back to 0, the same as "Ground".
 */
using UnityEngine;

public class TagToGroundID : MonoBehaviour
{
    public static int GetGroundID(string groundTag)
    {
        int GroundID = 0;

        if (groundTag == "Ground")
            GroundID = 0;
        if (groundTag == "Stone")
            GroundID = 1;
        if (groundTag == "Wood")
            GroundID = 2;
        if (groundTag == "Metal")
            GroundID = 3;
        if (groundTag == "Meat")
            GroundID = 4;
        if (groundTag == "Water")
            GroundID = 5;
        if (groundTag == "Asphalt")
            GroundID = 6;

        return GroundID;
    }
}
