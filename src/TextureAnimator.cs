/*
 * Scrolls the renderer's main texture horizontally at Speed.x offset units per second and wraps
 * the offset back to zero once it passes one.
 */
using UnityEngine;

public class TextureAnimator : MonoBehaviour
{
    public Vector2 Speed;
    public int frameSkip;

    private int frameCounter;
    private Vector2 curPos = Vector2.zero;
    private Material _material;

    void Start() {
        GetComponent<Renderer>().sharedMaterial.mainTextureOffset = Vector2.zero;
        // Reading .material gives this renderer its own material copy, so the scroll does not
        // touch other renderers.
        _material = GetComponent<Renderer>().material;
    }

    void Update()
    {

        frameCounter++;
        if(frameSkip > 0) {
            // Skipped frames lose their deltaTime. Example: with frameSkip 3, only every third
            // frame moves, so scrolling runs at about one third of Speed.x.
            if(frameCounter < frameSkip) {
                return;
            } else {
                frameCounter = 0;
            }
        }
        
        curPos.x += Time.deltaTime * Speed.x;
        if(curPos.x > 1) {
            curPos.x = 0;
        }

        _material.mainTextureOffset = curPos;
    }

}
