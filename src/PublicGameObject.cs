/*
 * Component holding one GameObject reference for other scripts to read.
 */
using UnityEngine;

public class PublicGameObject : MonoBehaviour
{
    public GameObject publicGameObject;
}
