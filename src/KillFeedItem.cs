/*
 * Kill feed entry. AddItem fills a text panel and moves it out to this object's grandparent.
 * Update then springs the panel toward this object's position, and OnDestroy removes it, since it
 * is no longer destroyed with this object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KillFeedItem : MonoBehaviour
{
    public Image iconImage;

    public TextMeshProUGUI text1;
    public TextMeshProUGUI text2;
    public TextMeshProUGUI singleText;

    private float drag = 15f;

    private float spring = 10f;

    private int i;

    private Vector3 vel;

    public void AddItem(string string1, string string2, Sprite icon, Color color1, Color color2)
    {
        this.text1.transform.parent.gameObject.SetActive(true);
        this.text1.text = string1;
        this.text2.text = string2;
        this.iconImage.sprite = icon;
        this.text1.color = color1;
        this.text2.color = color2;
        // Random unit offsets of this object's position give each entry a slightly different
        // starting point.
        base.transform.position += UnityEngine.Random.onUnitSphere;
        this.text1.transform.parent.gameObject.SetActive(false);
        this.text1.transform.parent.gameObject.SetActive(true);
        base.transform.position += UnityEngine.Random.onUnitSphere;
        // Detaching lets the panel lag behind and settle independently of this object's motion.
        this.text1.transform.parent.SetParent(base.transform.parent.parent);
    }
    /// <summary>
    /// Only activates the single-text panel.
    /// </summary>
    public void AddItem(string string1, Color color)
    {
        this.singleText.transform.parent.gameObject.SetActive(true);
    }

    private void Update()
    {
        if (!this.text1 || !this.text1.transform.parent)
        {
            return;
        }
        // For the first two frames the panel snaps to this object, so the spring starts from
        // there.
        if (this.i < 2)
        {
            this.text1.transform.parent.position = base.transform.position;
        }
        this.i++;
        // Spring falls from 10 to 5 at 5 per second, so the pull softens over about one second.
        if (this.spring > 5f)
        {
            this.spring -= Time.deltaTime * 5f;
        }
        // The target velocity is offset times spring, e.g. a 10-unit gap at spring 10 gives 100;
        // drag sets how fast vel moves toward it.
        this.vel = FRILerp.Lerp(this.vel, (base.transform.position - this.text1.transform.parent.position) * this.spring, this.drag, true);
        this.text1.transform.parent.position += this.vel * Time.deltaTime;
    }

    private void OnDestroy()
    {
        if (!this.text1 || !this.text1.transform.parent)
        {
            return;
        }
        // Destroyed here because the detached panel would otherwise outlive its entry.
        global::UnityEngine.Object.DestroyImmediate(this.text1.transform.parent.gameObject);
    }
}
