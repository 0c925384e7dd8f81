/*
 * Steps an index through valueTexts, wrapping past either end, and returns the text for an index
 * that is set directly.
 */
using UnityEngine;

public class ArrowButtons : MonoBehaviour
{
  public int value = -1;
  public string[] valueTexts;

  void Start() {
  }

  void Update() {
  }

  /// <summary>
  /// value must already lie within valueTexts because it is not wrapped here.
  /// </summary>
  public string SetValueAndRecieveNewText(int value) {
    this.value = value;
    return valueTexts[value];
  }

  public void GoLeft() {
    value--;
    loopValue();
  }

  public void GoRight() {
    value++;
    loopValue();
  }

  void loopValue() {
    if (value < 0) {
      value = (valueTexts.Length - 1);
    }
    if (value >= valueTexts.Length) {
      value = 0;
    }
  }
}
