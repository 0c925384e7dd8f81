/*
 * Drives a horizontal heading bar: each frame it reads the yaw of the local player's camera, or
 * the spectated player's camera when there is no local player, then slides angleObject and prints
 * the heading in degrees. It also enlarges whichever PhysicsScaler child sits nearest the heading
 * text. It places one label for each active Marker from the array passed in through SetMarkers.
 */
using Landfall.Network;
using TMPro;
using UnityEngine;

public class AngleBarHandler : MonoBehaviour {
  private static AngleBarHandler instance;

  private Transform angleTarget;
  public float angle;

  public Transform angleObject;

  public TextMeshProUGUI angleText;

  public PhysicsScaler[] scalers;
  public Transform[] markerObjects;

  public Marker[] markers;

  public static AngleBarHandler Instance {
    get {
      if (instance == null) {
        instance = FindObjectOfType<AngleBarHandler>();
      }

      return instance;
    }
  }

  private void Awake() {
    instance = this;
  }

  void Start() {
    scalers = GetComponentsInChildren<PhysicsScaler>();

    if (Player.localPlayer) {
      angleTarget = Player.localPlayer.m_playerCamera.transform;
    }
  }
  void Update() {
    if (Player.localPlayer) {
      angleTarget = Player.localPlayer.m_playerCamera.transform;
    } else if (Player.spectatingPlayer) {
      angleTarget = Player.spectatingPlayer.m_playerCamera.transform;
    }

    if (angleTarget == null) {
      return;
    }

    // Yaw is scaled to 0–1 and then inverted. For example, a yaw of 90° gives 0.75, so the bar
    // moves to x 600 and the text reads 90.
    angle = angleTarget.transform.eulerAngles.y / 360;
    angle = 1 - angle;
    angleObject.transform.localPosition = new Vector3(angle * 800, 0, 0);
    angleText.text = ((1 - angle) * 360).ToString("F0");

    // Squared distances are enough for this comparison. Every scaler is first set to 0.7, and then
    // only the nearest one is raised to 1.2.
    float closest_distance = 99999;
    PhysicsScaler closest_scaler = null;
    foreach (var scaler in scalers) {
      float distance = (scaler.transform.position - angleText.transform.position).sqrMagnitude;
      if (distance < closest_distance) {
        closest_scaler = scaler;
        closest_distance = distance;
      }

      scaler.targetScale = 0.7f;
    }

    closest_scaler.targetScale = 1.2f;

    SyncMarkers();
  }

  public void SetMarkers(Marker[] sentMarkers) {
    markers = sentMarkers;
  }

  Vector3 getRelativePlayerAngle(Marker marker) {
    return new Vector3(Quaternion.LookRotation(marker.position - angleTarget.position).eulerAngles.y / 360 * 800 + 300, 48, 0);
  }

  void SyncMarkers() {
    // markerObjects is indexed in step with markers, so it needs at least as many entries.
    for (int i = 0; i < markers.Length; i++) {
      if (markers[i].active) {
        markerObjects[i].gameObject.SetActive(true);

        markerObjects[i].GetComponent<TextMeshProUGUI>().text = markers[i].playerInitial;
        markerObjects[i].GetComponent<TextMeshProUGUI>().color = markers[i].color;

        markerObjects[i].transform.localPosition = getRelativePlayerAngle(markers[i]);
      } else {
        markerObjects[i].gameObject.SetActive(false);
      }
    }
  }
}
