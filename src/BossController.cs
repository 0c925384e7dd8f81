/*
 * Spawns and runs a boss built from a player prefab. StartBoss creates an unfriendly dummy without
 * control, scales it, adds stat mods, recolours the eyes and body, attaches gear and an optional
 * health bar, then runs the child phases in order and hooks the death event. Update keeps the bar
 * above the head, faces it to the local camera and hides it on death. BossControllerAction is the
 * base that phases start and then wait on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BossController : MonoBehaviour
{
    public Player playerPrefab;
    public Gear[] gear; // this is for testing, but if we want to differentiate the bosses (no reason to have the same look, right?), yknow
    public Material eyeMat;
    public Material bodyMat;
    public CharacterStatMods stats;
    public float scaleMultiplier = 1f;
    
    [HideInInspector]
    public Player bossUnit;

    private CharacterGearHandler gearHandler;
    public HealthBar healthBar;

    public UnityEvent deathEvent;

    private BossControllerActionPhase[] phases;

    public void StartBoss(Vector3 pos, Vector3 spawnDir)
    {
        bossUnit = Instantiate(playerPrefab, pos, Quaternion.LookRotation(spawnDir)).GetComponent<Player>();
        bossUnit.GetComponent<HasControl>().hasControl = false;
        bossUnit.GetComponent<HasControl>().hasVisualControl = false;
        bossUnit.GetComponent<HasControl>().isDummy = true;
        bossUnit.Initialize(false);
        bossUnit.GetComponent<Player>().isFriendly = false;
        bossUnit.gameObject.SetActive(false);

        bossUnit.transform.localScale *= scaleMultiplier;
        
        bossUnit.gameObject.SetActive(true);


        // MODDING THE BOSS
        bossUnit.stats += stats;


        // GIVING THE BOSS ITS COLORS YEAAHH
        MeshRenderer[] eyes = bossUnit.GetComponentInChildren<Eyes>().GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer eye in eyes)
        {
            eye.sharedMaterial = eyeMat;
        }

        bossUnit.transform.Find("Body/Model/TabsUnit").GetComponent<SkinnedMeshRenderer>().sharedMaterial = bodyMat;

        gearHandler = bossUnit.GetComponent<CharacterGearHandler>();
        // GIVING THE BOSS ITS GEAR
        for (int i = 0; i < gear.Length; i++)
        {
            gearHandler.AttachGear(gear[i]);
        }

        // ADDING A HEALTH-BAR
        if(healthBar != null)
        {
            // The prefab reference is replaced by the spawned instance, so Update moves and hides
            // the instance.
            healthBar = Instantiate(healthBar);
            healthBar.data = bossUnit.m_playerDeath;
            // Example: healthMultiplier 10 gives scale 0.5; any value under 6 clamps to 0.3.
            healthBar.transform.localScale *= Mathf.Clamp(stats.healthMultiplier / 20, 0.3f, 100);
        }
        
        StartCoroutine(DoBossSequence());
        

        bossUnit.m_playerDeath.DieAction += DieEvent;
    }

    private void DieEvent()
    {
        deathEvent.Invoke();
    }

    IEnumerator DoBossSequence()
    {
        // Phases are taken in hierarchy order, and each phase's DoActions is yielded before the
        // next one begins.
        phases = GetComponentsInChildren<BossControllerActionPhase>(); 
        for(int i = 0; i < phases.Length; i++)
        {
            yield return phases[i].DoActions();
        }
        SequenceOver();
        yield break;
    }

    void SequenceOver()
    {

    }

    void Update()
    {
        if (bossUnit == null)
        {
            return;
        }

        if (!bossUnit.m_playerDeath)
        {
            return;
        }

        if (!Player.localPlayer)
        {
            return;
        }
        if (bossUnit.m_playerDeath.dead)
        {

            if (healthBar)
            {
                healthBar.gameObject.SetActive(false);
            }
            return;
        }
        if (healthBar)
        {
            // The height above the head grows with the bar's scale: scale 0.5 puts it 1.5 units
            // up.
            healthBar.transform.position = bossUnit.m_head.transform.position + Vector3.up * 3 * healthBar.transform.localScale.x;
            // Forward points from the camera toward the bar.
            healthBar.transform.rotation = Quaternion.LookRotation(-((Player.localPlayer.m_playerCamera.transform.position - healthBar.transform.position)));
        }

    }
    
}

public abstract class BossControllerAction : MonoBehaviour
{
    /// <summary>
    /// Phases poll this every frame and move on once it is false; an action that never clears it
    /// holds its phase on that action.
    /// </summary>
    public bool isActive;

    public abstract void StartAction();

    public abstract void EndAction();
}
