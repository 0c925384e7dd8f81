/*
 * Holds per-attachment modifiers and settings. The multipliers default to 1, while
 * healingMultiplier defaults to 0, alongside flags, an effect object, a bullet material and a
 * trail gradient.
 */
using UnityEngine;

public class AttachmentStats : MonoBehaviour
{
  public float recoilMultiplier = 1f;
  public float damageMultiplier = 1f;
  public float spreadMultiplier = 1f;
  public float bulletSpeedMultiplier = 1f;
  public float bulletSizeMultiplier = 1f;
  public float fireRateMultiplier = 1f;

  public float healingMultiplier = 0f;

  public bool suppressor = false;

  public bool alien = false;

  public GameObject addedEffect;

  public Material bulletMaterial;

  public bool setColor;
  public Gradient trailGradient;
}
