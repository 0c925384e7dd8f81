/*
 * Times how long it takes to destroy a set of Damagable targets and keeps the fastest time in
 * PlayerPrefs under "Best". Each target's out-of-life event calls KillTarget, and once the count
 * reaches the number of targets, Finish stops the timer and saves the time if it beats the stored
 * best.
 */
using UnityEngine;
using TMPro;

public class TimeTrail : MonoBehaviour
{
    public Transform populateArrayFromTransform;
    public Damagable[] targets;
    public TextMeshProUGUI text;
    public TextMeshProUGUI best;
    private int targetsKilled;
    private float counter;
    private bool done;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector value with the first TextMeshProUGUI on this object or its
        // children.
        text = GetComponentInChildren<TextMeshProUGUI>();

        if(populateArrayFromTransform)
        {
            targets = populateArrayFromTransform.GetComponentsInChildren<Damagable>();
        }

        foreach (Damagable target in targets)
            target.outOfLiveEvent.AddListener(KillTarget);
    }

    // Update is called once per frame
    void Update()
    {
        if (!done)
            counter += Time.deltaTime;

        if (Input.GetKey(KeyCode.P))
        {
            // Holding P sets the stored best to 999, so any finished run faster than that replaces
            // it.
            PlayerPrefs.SetFloat("Best",999);
        }

        // GetFloat returns 0 while no best has been stored yet.
        best.text = "BEST: "+PlayerPrefs.GetFloat("Best");

        // Shown with two decimals, e.g. 12.3456 displays as 12.35.
        text.text = counter.ToString("f2");
    }

    public void KillTarget()
    {        
        targetsKilled++;
        
        if (targetsKilled >= targets.Length)
        {
            Finish();
        }
    }

    void Finish()
    {
        done = true;

        if(!PlayerPrefs.HasKey("Best") || counter < PlayerPrefs.GetFloat("Best"))
        {
            PlayerPrefs.SetFloat("Best",counter);
        }
    }

    void Restart()
    {

    }
}
