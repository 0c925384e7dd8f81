/*
 * Declares two delegate types that take no parameters and return void.
 */
using UnityEngine;
namespace Dreamteck.Splines
{
    public delegate void SplineReachHandler();
    public delegate void EmptySplineHandler();
}
