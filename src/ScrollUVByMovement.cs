/*
 * Scrolls the main texture's vertical offset by the distance moved each frame, 0.03 per unit, in
 * whatever direction the object moves.
 */
using UnityEngine;

public class ScrollUVByMovement : MonoBehaviour
{
    Vector3 currentMovementDelta;
    Vector3 lastPos;
    Material dirtMat;
    // Start is called before the first frame update
    void Start()
    {
        // Renderer.material gives this object its own material instance, so other objects sharing
        // the material don't scroll.
        dirtMat = GetComponent<Renderer>().material;
        lastPos = transform.position;
    }

    private void OnDestroy()
    {
        if (dirtMat != null)
            Destroy(dirtMat);
    }

    private void LateUpdate()
    {
        currentMovementDelta = transform.position - lastPos;
        lastPos = transform.position;

        dirtMat.SetTextureOffset("_MainTex", 
            new Vector2(0, dirtMat.GetTextureOffset("_MainTex").y 
            + currentMovementDelta.magnitude * 0.03f));
    }
}
