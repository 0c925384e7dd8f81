/*
 * Switches on damage numbers or target health on the local player's Hitmark while the local player
 * holds the parent TABGWeapon, and switches them off on destroy. Start removes the component at
 * once when there is no weapon, the weapon is not held, or another player holds it.
 */
using UnityEngine;

public class Attatchment_Analyzer : MonoBehaviour
{
  public enum AnalyerType {
    Health,
    Damage
  }

  public AnalyerType analyerType;
  bool isUsed = false;

  // Start is called before the first frame update
  void Start()
  {
    TABGWeapon tabgW = GetComponentInParent<TABGWeapon>();
    if (tabgW) {
      HoldableObject holdable = tabgW.GetComponent<HoldableObject>();
      if (!holdable || !holdable.isHeld) {
        DisableSelf();
        return;
      } else {
        if (holdable && holdable.m_player != Player.localPlayer) {
          DisableSelf();
          return;
        }
      }
    } else {
      DisableSelf();
      return;
    }

    // isUsed gates OnDestroy, so a component that removed itself in Start leaves Hitmark flags
    // untouched.
    isUsed = true;

    if (Player.localPlayer) {
      if (analyerType == AnalyerType.Damage) {
        Player.localPlayer.GetComponentInChildren<Hitmark>().showDmgNumbers = true;
      }
      if (analyerType == AnalyerType.Health) {
        Player.localPlayer.GetComponentInChildren<Hitmark>().showTargetHP = true;
      }
    }
  }

  private void OnDestroy() {
    if (isUsed && Player.localPlayer) {
      if (analyerType == AnalyerType.Damage) {
        Player.localPlayer.GetComponentInChildren<Hitmark>().showDmgNumbers = false;
      }
      if (analyerType == AnalyerType.Health) {
        Player.localPlayer.GetComponentInChildren<Hitmark>().showTargetHP = false;
      }
    }
  }

  void DisableSelf() {
    Destroy(this);
  }
}
