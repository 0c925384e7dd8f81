/*
 * Runs DoGoToGround on every GoToGround component on this object and on its children.
 */
using UnityEngine;

public class GoToGroundAllChildren : MonoBehaviour
{
    private void Go()
    {
        GoToGround[] componentsInChildren = GetComponentsInChildren<GoToGround>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            componentsInChildren[i].DoGoToGround();
        }
    }
}
