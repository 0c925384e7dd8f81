using UnityEngine;

public class Strength : MonoBehaviour {
	public float strength = 1;
	public float lookStrenth = 1;
	PlayerDeath death;
	RagdollHandler ragdoll;
	// Use this for initialization
	void Start () {
		ragdoll = GetComponent<RagdollHandler>();
		death = GetComponent<PlayerDeath>();
		
	}
	
	// Update is called once per frame
	void Update () {
		strength = ragdoll.notRagdollMultiplier * death.muscleFunction *(Mathf.Lerp(transform.localScale.x, 1, 0.4f));
		lookStrenth = ragdoll.notRagdollMultiplier * death.muscleFunction;
	}
}
