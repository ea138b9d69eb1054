/*
 * Keeps a physics object kinematic and asleep until something on the manager's PlayerLayer
 * collides with it, then hands it over to the physics simulation. After it has been triggered,
 * re-enabling the component puts it back at its spawn pose. Show and Hide only toggle the
 * renderer, so collisions still happen while the object is hidden.
 */
using UnityEngine;

public class UnfreezeOnCollision : MonoBehaviour
{
    Rigidbody SelfRigidbody;
    Renderer SelfRenderer;
    Collider SelfCollider;
    Vector3 SpawnPosition;
    Quaternion SpawnRotation;

    bool HasTriggered = false;

    void Awake()
    {
        SelfRigidbody = GetComponent<Rigidbody>();
        SelfRenderer = GetComponent<Renderer>();
        SelfCollider = GetComponent<Collider>();

        SpawnPosition = transform.position;
        SpawnRotation = transform.rotation;

        Hide();
        // The init call resets the object even though HasTriggered is false. It keeps the object
        // at its current pose and lowers the solver iteration counts instead.
        ResetObj(true);
    }

    public void ResetObj(bool InitCall = false)
    {
        if (HasTriggered || InitCall)
        {
            HasTriggered = false;
            SelfRigidbody.isKinematic = true;
            if (!InitCall)
            {
                transform.position = SpawnPosition;
                transform.rotation = SpawnRotation;
            } else
            {
                SelfRigidbody.solverIterations = 1;
                SelfRigidbody.solverVelocityIterations = 1;
            }
            SelfRigidbody.Sleep();
        }
    }

    void OnEnable()
    {
        // On the first enable after Awake, HasTriggered is still false, so this call does nothing.
        ResetObj(false);
    }

    void OnCollisionEnter(Collision Obj)
    {
        // Example: a collider on layer 8 gives bit 256. The object unfreezes only if PlayerLayer
        // contains that bit, and only once until it is reset.
        if (!HasTriggered && (((int)UnfreezeManager.Instance.PlayerLayer & (1 << Obj.collider.gameObject.layer)) != 0))
        {
            SelfRigidbody.isKinematic = false;
            SelfRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
            HasTriggered = true;
            VehicleManager.Instance.RestoreLastPlayerVelocities();
        }    
    }

    public void Hide()
    {
        SelfRenderer.enabled = false;
    }

    public void Show()
    {
        SelfRenderer.enabled = true;
    }
}
