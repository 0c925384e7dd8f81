/*
 * Animates a projectile's trail once the projectile hits. Start links to the ProjectileHit reached
 * through UnparentAndFollow and sizes the trail width, duration and optional bullet model from the
 * hit's damage via curves, then dims or recolours the two fade gradients. After a hit, and once
 * minTime has run out, Update walks both gradients and the width curve over time seconds.
 */
using UnityEngine;
using UnityEngine.Events;

public class BulletTrail : MonoBehaviour
{
    TrailRenderer trailRenderer;
    public Gradient gradient;
    public Gradient gradient2;
    public int keyToRecolor = 1;
    public AnimationCurve curve;

    public float time = 2;
    public float minTime;
    bool go;
    private float startWidth;

    private float bulletSizeMultiplier;

    public bool mimicEndColorKey;
    public AnimationCurve damageToWidthCurve;
    public AnimationCurve damageToTimeCurve;
    public AnimationCurve damageToBulletSizeMultiplierCurve;

    public GameObject bullet;
    public UnityEvent hitEvent;

    float counter = 0;
    /// <summary>
    /// Read in Start, so it must be set before Start runs to dim the fade gradients and hide the
    /// bullet; TurnSlow also checks it.
    /// </summary>
    internal bool supressed;

    internal void AddColor(Color color)
    {
        // Replaces the colour of every key in both fade gradients while keeping their alpha keys,
        // and sets the renderer's current start and end colours.
        GradientColorKey[] keys = gradient.colorKeys;
        for (int i = 0; i < keys.Length; i++)
        {
            Color col = color;
            keys[i].color = col;
        }
        gradient.colorKeys = keys;

        GradientColorKey[] keys2 = gradient2.colorKeys;
        for (int i = 0; i < keys2.Length; i++)
        {
            Color col = color;
            keys2[i].color = col;
        }
        gradient2.colorKeys = keys2;

        trailRenderer.startColor = color;
        trailRenderer.endColor = color;
    }

    void Start()
    {
        trailRenderer = GetComponent<TrailRenderer>();
        // Without a ProjectileHit the damage curves are never read, so startWidth and
        // bulletSizeMultiplier stay 0.
        var hit = GetComponent<UnparentAndFollow>().target.GetComponentInParent<ProjectileHit>();

        if (hit)
        {
            hit.hitAction += Hit;
            bulletSizeMultiplier = damageToBulletSizeMultiplierCurve.Evaluate(hit.damage);
            startWidth = damageToWidthCurve.Evaluate(hit.damage);
            time = damageToTimeCurve.Evaluate(hit.damage);
        }

        trailRenderer.startWidth = startWidth;

        if (bullet)
        {
            bullet.transform.localScale = new Vector3(transform.localScale.x * bulletSizeMultiplier, transform.localScale.y * bulletSizeMultiplier, transform.localScale.z * bulletSizeMultiplier);
        }

        if (supressed)
        {
            // Suppressed trails keep 1% of each fade alpha, and the renderer colours get a
            // near-zero alpha.
            GradientAlphaKey[] alphaKeys = gradient.alphaKeys;
            for (int i = 0; i < alphaKeys.Length; i++)
            {
                alphaKeys[i].alpha *= 0.01f;
            }
            gradient.alphaKeys = alphaKeys;

            GradientAlphaKey[] alphaKeys2 = gradient2.alphaKeys;
            for (int i = 0; i < alphaKeys2.Length; i++)
            {
                alphaKeys2[i].alpha *= 0.01f;
            }
            gradient2.alphaKeys = alphaKeys2;

            trailRenderer.startColor = new Color(trailRenderer.startColor.r, trailRenderer.startColor.g, trailRenderer.startColor.b, 0.0039215689f);
            trailRenderer.endColor = new Color(trailRenderer.endColor.r, trailRenderer.endColor.g, trailRenderer.endColor.b, 0.0039215689f);
        }
        
        if (mimicEndColorKey)
        {
            GradientColorKey[] keys = gradient.colorKeys;
            for (int i = 0; i < keys.Length; i++)
            {

                // Copies the last colour key of the renderer's own gradient into every key of both
                // fade gradients, so the fade keeps the trail's end colour.
                keys[i].color = trailRenderer.colorGradient.colorKeys[trailRenderer.colorGradient.colorKeys.Length - 1].color;
            }
            gradient.colorKeys = keys;

            GradientColorKey[] keys2 = gradient2.colorKeys;
            for (int i = 0; i < keys2.Length; i++)
            {

                keys2[i].color = trailRenderer.colorGradient.colorKeys[trailRenderer.colorGradient.colorKeys.Length - 1].color;
            }
            gradient2.colorKeys = keys2;
        }

        if (supressed)
        {
            trailRenderer.time = 0.1f;
            if (bullet)
            {
                bullet.gameObject.SetActive(false);
            }
        }
    }

    internal void TurnSlow(Gradient gradient)
    {
        // Clears existing points before switching to a 1-second trail (0.1 when suppressed) and
        // the new gradient.
        trailRenderer.Clear();
        trailRenderer.time = 1;
        if (supressed)
        {
            trailRenderer.time = 0.1f;
        }
        SetColor(gradient);
    }

    private void OnEnable()
    {
        counter = 0;
    }


    public void Hit(RaycastHit hit)
    {
        go = true;
        hitEvent.Invoke();
    }

    void Update()
    {
        // minTime counts down from the first frame, not from the hit, so a hit after it expires
        // animates at once.
        minTime -= Time.deltaTime;

        if (minTime > 0)
        {
            return;
        }

        if (!go)
        {
            return;
        }

        // Progress runs from 0 to 1 over time seconds: with time 2, counter reaches 0.5 after one
        // second.
        counter += Time.deltaTime / time;

        trailRenderer.widthMultiplier = curve.Evaluate(counter) * startWidth;

        trailRenderer.startColor = gradient.Evaluate(counter);
        trailRenderer.endColor = gradient2.Evaluate(counter);
    }

    public void SetColor(Gradient trailColor)
    {
        // Fetches the renderer lazily so the call works even before Start has run.
        if (!trailRenderer)
        {
            trailRenderer = GetComponent<TrailRenderer>();
        }

        if (trailRenderer)
        {
            trailRenderer.colorGradient = trailColor;
        }
    }
}
