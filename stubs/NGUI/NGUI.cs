// Stand-in for the NGUI toolkit's few types that the scripts use: UIRoot, UIWidget, UILabel and
// UITweener. Nothing is drawn.
using UnityEngine;

public class UIRoot : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>
/// While enabled, factor moves from 0 to 1 over duration seconds, then stops.
/// </summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float tweenFactor;

    public void PlayForward()
    {
        enabled = true;
    }

    public void ResetToBeginning()
    {
        tweenFactor = 0f;
    }

    private void Update()
    {
        tweenFactor = Mathf.Clamp01(tweenFactor + Time.deltaTime / duration);
    }
}
