/*
 * Makes the ocean's time sin(Time.time), so the waves rock back and forth rather than travel.
 */
using UnityEngine;
using THOcean;

namespace THOcean.Testing
{
public class TestOverrideOceanTimeFunction : MonoBehaviour
{
    private void Start()
    {
        OceanManager.Instance.OverrideTimeEvaluationFunction(() =>
        {
            return Mathf.Sin(Time.time);
        });
    }
}
}
