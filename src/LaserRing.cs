/*
 * Shrinks laserRoot's x and z scale along shrinkCurve over time. It retiles both materials so the
 * texture's y repeat grows as the ring gets smaller.
 */
using UnityEngine;

public class LaserRing : MonoBehaviour
{
    public Transform laserRoot;
    public Material mat1;
    public Material mat2;
    public AnimationCurve shrinkCurve;
    private float counter = 0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        counter += Time.deltaTime;

        // Uses the x scale from the previous frame, clamped to 0.1–1000; at scale 100 the y tiling
        // is 300.
        Vector2 size = new Vector2(mat2.mainTextureScale.x, 30000f / Mathf.Clamp(laserRoot.transform.localScale.x, 0.1f, 1000f));

        mat1.mainTextureScale = size;
        mat2.mainTextureScale = size;

        laserRoot.transform.localScale = new Vector3(shrinkCurve.Evaluate(counter), laserRoot.transform.localScale.y, shrinkCurve.Evaluate(counter));
    }
}
