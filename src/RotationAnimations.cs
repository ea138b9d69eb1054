/*
 * Spins each listed transform about its local Z axis at 45 degrees per second, independent of
 * frame rate.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotationAnimations : MonoBehaviour
{
    public List<Transform> RotatingObjects = new List<Transform>();

    void Update()
    {
        Vector3 Rotation = new Vector3(0f, 0f, 45f * Time.deltaTime);
        foreach (Transform obj in RotatingObjects)
        {
            obj.Rotate(Rotation);
        }
    }
}
