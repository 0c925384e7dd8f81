/*
 * Component holding one int for other scripts to read; CurseHandler stores a blessing's slot on
 * its instance here.
 */
using UnityEngine;

public class PublicInt : MonoBehaviour
{
    public int publicInt;
}
