/*
 * Publishes itself as a static instance on Awake. It also toggles the renderers of a list of
 * UnfreezeOnCollision objects and holds the PlayerLayer mask those objects check.
 */
using UnityEngine;

public class UnfreezeManager : MonoBehaviour
{
    public static UnfreezeManager Instance;
    public UnfreezeOnCollision[] UnfreezeRigidbodies;
    public LayerMask PlayerLayer;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Run from the component's context menu to fill the array from active children, including this
    /// object itself.
    /// </summary>
    [ContextMenu("PopulateList")]
    public void PopulateList()
    {
        UnfreezeRigidbodies = GetComponentsInChildren<UnfreezeOnCollision>();
    }

    public void HideAllPhysicalObjects()
    {
        foreach(UnfreezeOnCollision obj in UnfreezeRigidbodies)
        {
            obj.Hide();
        }
    }

    public void ShowAllPhysicalObjects()
    {
        foreach(UnfreezeOnCollision obj in UnfreezeRigidbodies)
        {
            obj.Show();
        }
    }
}
