/*
 * DisableLoadingScreen calls DoneLoading on the first active AssignAllStreamers in the scene; with
 * none found the call throws.
 */
using UnityEngine;

public class LoadingScreenDisabler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DisableLoadingScreen() {
        FindObjectOfType<AssignAllStreamers>().DoneLoading();
    }
}
