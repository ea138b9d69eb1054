/*
 * Sets per-layer cull distances on the camera this component sits on, using a list of layer names
 * and distances. On any graphics tier other than Tier1, the distances are doubled.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LayerRenderLimitData
{
    public string LayerName;
    public float RenderDistance = 200f;
}

public class LimitRenderDistance : MonoBehaviour
{
    Camera SelfCamera;
    public List<LayerRenderLimitData> RenderLimitData = new List<LayerRenderLimitData>();


    void Awake()
    {
        SelfCamera = GetComponent<Camera>();
        if (SelfCamera != null)
        {
            // Unity expects one entry per layer (32). A zero leaves that layer at the camera's far
            // clip distance.
            var CullDistances = new float[32];
            // Example: a RenderDistance of 200 gives 200 on Tier1 and 400 on any other tier.
            float DistanceMultiplier = Graphics.activeTier == UnityEngine.Rendering.GraphicsTier.Tier1 ? 1 : 2;
            for (int i = 0; i < RenderLimitData.Count; i++)
            {
                // A name that is empty or not defined as a layer gives -1, and that entry is passed over.
                int Layer = LayerMask.NameToLayer(RenderLimitData[i].LayerName);
                // If a layer name appears twice, the later entry overwrites the earlier one.
                if (Layer >= 0)
                    CullDistances[Layer] = RenderLimitData[i].RenderDistance * DistanceMultiplier;
            }
            SelfCamera.layerCullDistances = CullDistances;
        } else
        {
            Debug.LogError("LimitRenderDistance was not attached to a camera!", gameObject);
        }
    }
}
