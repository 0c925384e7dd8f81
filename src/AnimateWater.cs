/*
 * Scrolls this renderer's detail albedo texture and varies its detail normal scale by evaluating
 * looping curves over time.
 */
using UnityEngine;

public class AnimateWater : MonoBehaviour {
  Material mat;

  public AnimationCurve offsetCurve;
  public AnimationCurve scaleCurve;

  public float offsetTime = 5f;
  public float scaleTime = 5f;

  // Use this for initialization
  void Start() {
    mat = GetComponent<Renderer>().material;
  }

  // Update is called once per frame
  void Update() {
    // The Y offset runs 1.2 times faster with a 0.3 shift, so the two axes drift out of step.
    mat.SetTextureOffset("_DetailAlbedoMap", new Vector2(offsetCurve.Evaluate(Time.time / offsetTime % 1f), offsetCurve.Evaluate((Time.time * 1.2f + .3f) / offsetTime % 1f)));

    mat.SetFloat("_DetailNormalMapScale", scaleCurve.Evaluate(Time.time / scaleTime % 1f));
  }
}
