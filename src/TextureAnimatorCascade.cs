/*
 * Scrolls the renderer's main texture vertically at Speed.x offset units per second, wrapping to
 * zero once the offset passes one.
 */
using UnityEngine;

public class TextureAnimatorCascade : MonoBehaviour
{
    public Vector2 Speed;
    public int frameSkip;

    private int frameCounter;
    private Vector2 curPos = Vector2.zero;
    private Material _material;

    void Start()
    {
        // Zeroing the shared material's offset affects every renderer that uses it. The
        // per-renderer copy is taken afterwards.
        GetComponent<Renderer>().sharedMaterial.mainTextureOffset = Vector2.zero;
        _material = GetComponent<Renderer>().material;
    }

    void Update()
    {
        
        frameCounter++;
        if(frameSkip > 0) {
            // With frameSkip at zero or below, the texture moves every frame. Otherwise it moves
            // once every frameSkip frames.
            if(frameCounter < frameSkip) {
                return;
            } else {
                frameCounter = 0;
            }
        }

        curPos.y += Time.deltaTime * Speed.x;
        if(curPos.y > 1) {
            curPos.y = 0;
        }
        
        _material.mainTextureOffset = curPos;
    }
}
