/*
 * Shows a character's eyes. Blink shuts them and resets sinceDamage, and Update opens them again
 * after 0.2 seconds. When the parent PlayerDeath reports dead, every eye plays its death state and
 * the component disables itself. Without a PlayerDeath parent, Update does nothing.
 */
using UnityEngine;

public class Eyes : MonoBehaviour {
    EyeObjects[] eyeObjects;
    PlayerDeath death;

    // Use this for initialization
    void Start () {
        eyeObjects = GetComponentsInChildren<EyeObjects>(true);
        death = GetComponentInParent<PlayerDeath>();
    }

    float sinceDamage;
    bool openEyes;

    public void Update()
    {
        if (!death)
        {
            return;
        }
        sinceDamage += Time.deltaTime;

        if (sinceDamage > 0.2f && !openEyes)
        {
            OpenEyes();
        }
        if(death.dead)
        {
            Die();
        }
    }

    void CloseEyes()
    {
        if (eyeObjects == null)
        {
            return;
        }
        openEyes = false;
        for (int i = 0; i < eyeObjects.Length; i++)
        {
            eyeObjects[i].Blink(false);
        }
    }

    void OpenEyes()
    {
        if(eyeObjects == null)
        {
            return;
        }
        openEyes = true;
        for (int i = 0; i < eyeObjects.Length; i++)
        {
            eyeObjects[i].Blink(true);
        }
    }


    public void Blink()
    {
        if(eyeObjects == null)
        {
            return;
        }
        sinceDamage = 0;
        openEyes = false;
        CloseEyes();
        
    }

    public void Die()
    {
        if (eyeObjects == null)
        {
            return;
        }
        for (int i = 0; i < eyeObjects.Length; i++)
        {
            eyeObjects[i].Die();
        }
        // Disabling stops Update, so Die is reached from there only once.
        this.enabled = false;

    }
}
