/*
 * Blink shows the disableOnDeath objects when the eye is open and the blinkObjects when it is
 * closed. Die shows the enableOnDeath objects and hides the other two sets. After Die, Blink
 * returns early, so the death state stays.
 */
using UnityEngine.Events;
using UnityEngine;

public class EyeObjects : MonoBehaviour
{
    public GameObject[] enableOnDeath;
    public GameObject[] disableOnDeath;
    public GameObject[] blinkObjects;

    private bool dead;

    public void Blink(bool open)
    {
        if (dead)
        {
            return;
        }
        for (int i = 0; i < disableOnDeath.Length; i++)
        {
            disableOnDeath[i].SetActive(open);
        }
        for (int i = 0; i < blinkObjects.Length; i++)
        {
            blinkObjects[i].SetActive(!open);
        }
    }
    public void Die()
    {
        dead = true;
        for(int i = 0; i < enableOnDeath.Length; i++)
        {
            enableOnDeath[i].SetActive(true);
        }
        for (int i = 0; i < disableOnDeath.Length; i++)
        {
            disableOnDeath[i].SetActive(false);
        }
        for (int i = 0; i < blinkObjects.Length; i++)
        {
            blinkObjects[i].SetActive(false);
        }
    }

}
