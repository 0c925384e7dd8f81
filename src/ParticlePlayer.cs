/*
 * Plays pooled effects by index from any code. Start copies the scene's effect list into a static
 * array, and OnDestroy clears it. PlayEffect moves the effect's root to the given position, turns
 * it to face the rotation vector, then plays or bursts its particles and triggers any explosion,
 * screen shake and sound.
 */
using UnityEngine;

[System.Serializable]
public class PooledEffect
{
    [Header("")]
    public string effectName = "";// Just for internal debugging.
    public bool active = true;
    public Transform rootObject;
    public ParticleSystem[] particles;
    public Explosion explosion;
    public AddScreenShake screenShake;
    public OneShotSFX sound;

    /// <summary>
    /// Zero means the particle systems play normally; otherwise each emits this many particles at
    /// once.
    /// </summary>
    public int emits;
}

public class ParticlePlayer : MonoBehaviour
{
    public PooledEffect[] effects;
    static PooledEffect[] internalEffects;

    // Use this for initialization
    void Start()
    {
        internalEffects = effects;
    }

    void OnDestroy()
    {
        internalEffects = null;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void PlayEffect(int index, Vector3 position, Vector3 rotation, NetworkOwner owner = null)
    {
        // Calls made before Start or after OnDestroy return without effect, and so do calls with
        // an empty list, a bad index or an inactive entry.
        if (internalEffects == null)
            return;
        if (internalEffects.Length == 0)
            return;
        if (index >= internalEffects.Length || index < 0)
        {
            Debug.Log("Effect index not in range");
            return;
        }
        if (!internalEffects[index].active)
            return;
        
        internalEffects[index].rootObject.transform.position = position;
        // rotation is a direction to face, not Euler angles.
        internalEffects[index].rootObject.transform.rotation = Quaternion.LookRotation(rotation);
        for (int i = 0; i < internalEffects[index].particles.Length; i++)
        {
            if (internalEffects[index].emits == 0)
                internalEffects[index].particles[i].Play();
            else
                internalEffects[index].particles[i].Emit(internalEffects[index].emits);
        }
        if (internalEffects[index].explosion)
            internalEffects[index].explosion.Explode(owner);
        if (internalEffects[index].screenShake)
            internalEffects[index].screenShake.DoShake();
        if (internalEffects[index].sound)
            internalEffects[index].sound.Play(position);
    }
}
