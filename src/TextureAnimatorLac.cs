/*
 * Sways the main texture offset back and forth on each axis. Each axis follows the cosine of its
 * own phase, which advances by Speed per second, and the result is scaled by Amplitude.
 */
using UnityEngine;

public class TextureAnimatorLac : MonoBehaviour
{
    public Vector2 Speed;
    public Vector2 Amplitude;
    public int frameSkip;

    private int frameCounter;
    private Vector2 curPos = Vector2.zero;
    private Vector2 curCount = Vector2.zero;
    private Material _material;

    void Start()
    {
        GetComponent<Renderer>().sharedMaterial.mainTextureOffset = Vector2.zero;
        _material = GetComponent<Renderer>().material;
    }

    void Update()
    {
        
        frameCounter++;
        if(frameSkip > 0) {
            if(frameCounter < frameSkip) {
                return;
            } else {
                frameCounter = 0;
            }
        }
        
        curCount.x += Time.deltaTime * Speed.x;
        // Each phase returns to zero after a full turn of 2π, which keeps the float from growing
        // without bound.
        if(curCount.x > Mathf.PI * 2) {
            curCount.x = 0;
        }
        curCount.y += Time.deltaTime * Speed.y;
        if(curCount.y > Mathf.PI * 2) {
            curCount.y = 0;
        }

        // Example: with Amplitude.x at 0.1, the offset swings between -0.1 and 0.1, starting at
        // 0.1 when the phase is zero.
        curPos.x = Mathf.Cos(curCount.x)*Amplitude.x;
        curPos.y = Mathf.Cos(curCount.y)*Amplitude.y;
        _material.mainTextureOffset = curPos;
    }
}
