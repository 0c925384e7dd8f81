/*
 * At start, plays the sibling LineEffect from this transform to the object held by the parent
 * PublicGameObject.
 */
using UnityEngine;

public class LineEffectPublicGameObject : MonoBehaviour
{
    void Start(){
        GetComponent<LineEffect>().Play(transform, GetComponentInParent<PublicGameObject>().publicGameObject.transform, 0f);
    }
}
