/*
 * One of the three glorias (halos) GloriaHandler shows for the blessings in a player's slots.
 * Init, run as a coroutine, switches the gloria's root on, gives its renderers the blessing's rarity
 * colour and grows it from nothing to its full size over growTime seconds; GloriaHandler switches
 * the root off when the slot is emptied.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BlessingVisualizerInstance
{
    public GameObject root;

    public Renderer[] renderers = new Renderer[0];

    public float growTime = 0.5f;

    private bool m_HasFullScale;

    private Vector3 m_FullScale;

    public IEnumerator Init(Curse blessing)
    {
        if (!m_HasFullScale)
        {
            m_FullScale = root.transform.localScale;
            m_HasFullScale = true;
        }
        root.SetActive(true);
        Color color = Curse.GetColor(blessing);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.color = color;
        }
        for (float t = 0f; t < growTime; t += Time.deltaTime)
        {
            root.transform.localScale = m_FullScale * (t / growTime);
            yield return null;
        }
        root.transform.localScale = m_FullScale;
    }
}
