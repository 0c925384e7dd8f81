/*
 * Sinks a lava segment once ground is found below it. Update waits ten seconds, then raycasts 10
 * units down each frame until a hit latches hasHit. From then delay counts down, and once it is
 * negative the local y follows goDownCurve at the seconds elapsed since.
 */
using UnityEngine;

public class LavaSegment : MonoBehaviour
{
    public float delay;
    public bool rotate = true;
    public AnimationCurve goDownCurve;

    private bool hasHit = false;
    private float counter = 0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        counter += Time.deltaTime;
        if (counter < 10f)
            return;

        RaycastHit hit;
        Physics.Raycast(new Ray(transform.position, Vector3.down), out hit, 10f);
        if (hit.transform){
            hasHit = true;
        }

        if (!hasHit)
            return;
            
        delay -= Time.deltaTime;
        if (delay < 0f){
            transform.localPosition = new Vector3(transform.localPosition.x, goDownCurve.Evaluate(-delay), transform.localPosition.z);
            
            // Tilts about the axis perpendicular to up and to the segment's local position, at
            // about 0.3 degrees per second.
            if (rotate)
                transform.Rotate(Vector3.Cross(Vector3.up, transform.localPosition).normalized * Time.deltaTime * 0.3f, Space.World);
        }
            
    }
}
