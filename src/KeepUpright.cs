/*
 * Overrides the object's world rotation with one fixed angle in every frame.
 */
using UnityEngine;

public class KeepUpright : MonoBehaviour
{
    Quaternion WantedRot;
    public Vector3 KeepRot = new Vector3(0f, 180f, 90f);


    void Awake()
    {
        // The angle is computed once here, so later changes to KeepRot have no effect.
        WantedRot = Quaternion.Euler(KeepRot);
    }

    void LateUpdate()
    {
        transform.rotation = WantedRot;
    }
}
