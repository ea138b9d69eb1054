using UnityEngine;

/// <summary>
/// Singleton that shows a short message on a label and hides it again after its time.
/// </summary>
public class IngameMessageManager : MonoBehaviour
{
    public static IngameMessageManager Instance;
    public UILabel MessageLabel;
    private float TimeLeft;
    private float FadeTime;

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
    }

    /// <summary>
    /// The message stays for Seconds of unscaled time, fading out over the last FadeSeconds.
    /// </summary>
    public void ShowMessage(string Text, float Seconds, float FadeSeconds)
    {
        MessageLabel.text = Text;
        MessageLabel.color = Color.white;
        MessageLabel.gameObject.SetActive(true);
        TimeLeft = Seconds;
        FadeTime = FadeSeconds;
    }

    private void Update()
    {
        if (MessageLabel.gameObject.activeSelf == false) { return; }
        // Unscaled time, so a message still goes away while the game is paused.
        TimeLeft -= Time.unscaledDeltaTime;
        Color LabelColor = MessageLabel.color;
        LabelColor.a = FadeTime > 0f ? Mathf.Clamp01(TimeLeft / FadeTime) : 1f;
        MessageLabel.color = LabelColor;
        if (TimeLeft <= 0f)
        {
            MessageLabel.gameObject.SetActive(false);
        }
    }
}
