/*
 * Fix makes each child's scale uniform, using the mean of its absolute axis scales; for example
 * (1, -2, 3) becomes (2, 2, 2). It then moves the child so that its MeshRenderer bounds center
 * stays in place. Every child needs a MeshRenderer.
 */
using UnityEngine;

public class FixUniformity : MonoBehaviour
{
    void Fix()
    {
        //move pos offset
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            MeshRenderer r = transform.GetChild(i).GetComponent<MeshRenderer>();
            var dif = r.bounds.center;
            var avarage = (Mathf.Abs(transform.GetChild(i).localScale.x) + Mathf.Abs(transform.GetChild(i).localScale.y) + Mathf.Abs(transform.GetChild(i).localScale.z)) / 3f;

            transform.GetChild(i).localScale = Vector3.one * avarage;

            transform.GetChild(i).position += dif - transform.GetChild(i).GetComponent<MeshRenderer>().bounds.center;            
        }
    }

    
}
