/*
 * Loads the last scene in the build settings additively, frame by frame in a coroutine, after Go
 * is called. When loading is done it resets the streaming system.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine;
using System;

public class LoadMainWorldSubScenesAsync : MonoBehaviour
{
    string m_AreaScene;
    string[] m_SubScenes;

    private void Awake()
    {
    }

    public void Go()
    {
        FetchScenes();
    }

    private void FetchScenes()
    {
        int scenecount = SceneManager.sceneCountInBuildSettings;
        Debug.Log("Fetching Scenes: " + scenecount);
        // The area is always the final build index. Scene order in the build settings decides what
        // loads.
        m_AreaScene = SceneUtility.GetScenePathByBuildIndex(scenecount - 1);
        LoadArea();
    }

    void LoadArea()
    {
        // This exception only stops the load before the coroutine starts.
        if (m_AreaScene == null) throw new Exception("Area Scene is not found, error!");

        Debug.Log("Loading Area..." + m_AreaScene);
        StartCoroutine(LoadScenesAsync(new string[] { m_AreaScene }));
    }

    void LoadSubScenes()
    {
        Debug.Log("Loading Subscenes...");
        StartCoroutine(LoadScenesAsync(m_SubScenes));
    }

    IEnumerator LoadScenesAsync(string[] scenePaths)
    {
        // Each realtime wait of zero resumes on a later frame, so loading starts two frames after
        // the call.
        yield return new WaitForSecondsRealtime(0f);
        yield return new WaitForSecondsRealtime(0f);

        int nrOfSubScenes = scenePaths.Length;
        // Scenes load one after another: each must finish before the next starts.
        for (int i = 0; i < nrOfSubScenes; i++)
        {
            AsyncOperation asyncOp = SceneManager.LoadSceneAsync(scenePaths[i], LoadSceneMode.Additive);
            while (!asyncOp.isDone)
            {
                Debug.Log("Loading Area Is not done: Progress: " + asyncOp.progress);
                yield return new WaitForSecondsRealtime(0f);
            }
        }

        // Runs even for an empty path list, as soon as the loop ends.
        SoltanixStreaming.instance.ResetStream();
    }

    private void OnDestroy()
    {
        
    }
}
