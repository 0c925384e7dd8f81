/*
 * Makes a holstered item follow its holder rigidly without staying parented to it. On the first
 * LateUpdate it finds a Rigidbody in its parents, records its pose relative to its parent,
 * detaches, and recomputes that rigidbody's centre of mass. Each later LateUpdate copies the
 * recorded pose back from the former parent. If no rigidbody is found, the object destroys itself.
 */
using UnityEngine;

public class HolsterWobble : MonoBehaviour
{
    float spring = 25;
    float damper = 30;
    float angularSpring = 10;
    float angularDamper = 5;
    float weaponSizeMultiplier;
    Vector3 myPos;

    Vector3 myTargetLocalPos;
    Vector3 vel;
    Vector3 forwardVel;
    Vector3 upVel;
    Vector3 currentForward;
    Vector3 currentUp;

    Vector3 targetLocalForward;
    Vector3 targetLocalUp;

    Rigidbody rig;
    Transform target;

    // Start is called before the first frame update
    void Start()
    {
        myPos = transform.position;
        float size = 0;

        MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < meshes.Length; i++)
        {
            size += meshes[i].bounds.size.magnitude;
        }

        Collider [] cols = GetComponentsInChildren<Collider>();

        foreach (Collider col in cols)
        {
            col.gameObject.layer = 28;
        }

        // Size is the sum of the bounds diagonals of the item's meshes, mapped from 1..7 onto a
        // 1..2 multiplier; for example, size 4 gives 1.5, which raises damper to 45 and
        // angularDamper to 7.5. Sizes outside the range are clamped.
        weaponSizeMultiplier = Mathf.InverseLerp(1, 7, size);
        weaponSizeMultiplier = Mathf.Lerp(1, 2, weaponSizeMultiplier);
        angularDamper *= weaponSizeMultiplier;
        damper *= weaponSizeMultiplier;
    }

    void LateUpdate()
    {
        if(!target)
        {
            rig = GetComponentInParent<Rigidbody>();
            if (rig)
            {
                myTargetLocalPos = transform.localPosition;
                targetLocalForward = transform.parent.InverseTransformDirection(transform.forward);
                targetLocalUp = transform.parent.InverseTransformDirection(transform.up);
                target = transform.parent;
                transform.SetParent(null);
                rig.ResetCenterOfMass();
            }
        }

        if (!target)
        {
            Destroy(gameObject);
            return;
        }

        transform.position = target.TransformPoint(myTargetLocalPos);
        transform.rotation = Quaternion.LookRotation(target.TransformDirection(targetLocalForward), target.TransformDirection(targetLocalUp));
    }
}
