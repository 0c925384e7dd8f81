/*
 * When its prop settles, this spawns smaller props from the same layer around it, and gives each
 * of them a root of 0.4.
 */
using UnityEngine;

namespace PhysicsDressingSystem
{
    public class PDSOCluster : PDSO
    {
        public int spawns = 1;

        private PDSOBJ pdsobj;
        // Start is called before the first frame update
        void Start()
        {
            pdsobj = GetComponent<PDSOBJ>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public override void Stop()
        {
            // Integer Random.Range excludes the upper bound, so spawns of 3 gives 1 or 2 props.
            float s = Random.Range(1, spawns);

            for (int i = 0; i < s; i++)
            {
                // recursiveSpawn skips layer effects, so children never cluster again; they appear
                // twice the parent's x scale above it.
                GameObject obj = PhysicsDressingSystem.Instance.SpawnObjects(transform.position + Vector3.up * transform.localScale.x*2f + Random.insideUnitSphere * transform.localScale.x, Random.rotation, Vector3.zero, pdsobj.layer, true);

                obj.AddComponent<PDSORoot>().rootHeight = 0.4f;

                // This replaces the random scale from SpawnObjects with 0.4 to 0.7 of the parent's
                // x scale.
                obj.transform.localScale = Vector3.one*Random.Range(0.4f,0.7f)*transform.localScale.x;
            }
        }
    }
}
