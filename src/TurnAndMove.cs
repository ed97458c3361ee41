/*
 * Spins the attached object each frame at a fixed rate per axis.
 */
using System;
using UnityEngine;

[Serializable]
public partial class TurnAndMove : MonoBehaviour
{
    public float angleX, angleY, angleZ;

    public TurnAndMove() { angleX = 45f; angleY = 45f; angleZ = 45f; }
    /// <summary>
    /// Scaling by deltaTime makes the angles degrees per second.
    /// </summary>
    public void Update() => transform.Rotate(new Vector3(angleX, angleY, angleZ) * Time.deltaTime);
}
