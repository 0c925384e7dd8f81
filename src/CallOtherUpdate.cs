/*
 * Drives each assigned FollowScale by calling its UpdateMe once per frame from this Update.
 */
using UnityEngine;

public class CallOtherUpdate : MonoBehaviour {
    public FollowScale[] follow;

    private void Update() {
        for (int i = 0; i < follow.Length; i++) {
            follow[i].UpdateMe();
        }
    }
}
