/*
 * A coroutine scatters particle explosions around the local player's torso. Each try picks a
 * random horizontal direction in the camera's forward half and scales it to between m_minRndDist
 * and m_maxRndDist. It then casts down from m_castHeight above the torso and plays effect 7 on
 * whatever it hits.
 */
using System.Collections;
using UnityEngine;

public class VisualRedZone : MonoBehaviour
{
    public float m_nrOfExplosions = 10f;

    public float m_duration = 1f;

    public float m_castHeight = 100f;

    public float m_minRndDist = 3f;

    public float m_maxRndDist = 30f;

    public float m_rndTime = 0.5f;

    private Camera m_camera;

    private void Start()
    {
    }

    private IEnumerator SpawnExplosion()
    {
        Vector3 position = Player.localPlayer.GetComponentInChildren<Torso>().transform.position;
        Vector3 explPos = position;
        explPos += Vector3.up * m_castHeight;
        int spawnedExplos = 0;
        // Only hits are counted, so rays that miss make the loop run longer.
        while ((float)spawnedExplos < m_nrOfExplosions)
        {
            Vector3 randVecOnCircle = Random.insideUnitCircle.normalized;
            // Moves the 2D direction into the XZ plane and flips negative Z, so the direction
            // points forward before the camera rotates it.
            randVecOnCircle.z = randVecOnCircle.y;
            randVecOnCircle.y = 0f;
            if (randVecOnCircle.z < 0f)
            {
                randVecOnCircle.z *= -1f;
            }
            randVecOnCircle = m_camera.transform.TransformDirection(randVecOnCircle);
            randVecOnCircle.Normalize();
            Debug.Log("RandDir " + randVecOnCircle);
            int maskTerrain = LayerMask.NameToLayer("Terrain");
            randVecOnCircle *= Random.Range(m_minRndDist, m_maxRndDist);
            Ray ray = new Ray(explPos + randVecOnCircle, Vector3.down);
            Debug.Log("randdir " + randVecOnCircle);
            if (Physics.Raycast(ray, out var hitInfo, 1000f))
            {
                ParticlePlayer.PlayEffect(7, hitInfo.point, Vector3.up, null);
                spawnedExplos++;
            }
            // The random jitter is clamped to 0..1, so negative values become zero. With the
            // defaults each wait is 1 / 10 = 0.1 s plus 0 to 0.5 s, counted in real time.
            yield return new WaitForSecondsRealtime(m_duration / m_nrOfExplosions + Mathf.Clamp(Random.Range(0f - m_rndTime, m_rndTime), 0f, 1f));
        }
    }
}
