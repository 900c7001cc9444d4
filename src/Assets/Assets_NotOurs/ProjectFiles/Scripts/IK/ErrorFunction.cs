/*
 * Delegate scoring a float-array solution's error against a target position.
 */
using UnityEngine;

namespace TalbeLio.IK
{
    public delegate float ErrorFunction(Vector3 target, float[] solution);
}
