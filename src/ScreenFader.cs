using UnityEngine;

/// <summary>
/// The full-screen fade that GameLogic finds by the tag "FaderObject".
/// </summary>
public class ScreenFader : MonoBehaviour
{
    /// <summary>
    /// Darkens the screen.
    /// </summary>
    public void FadeOut()
    {
        LeanTween.alpha(GetComponent<RectTransform>(), 1f, 0.5f);
    }

    /// <summary>
    /// Clears the screen.
    /// </summary>
    public void FadeIn()
    {
        LeanTween.alpha(GetComponent<RectTransform>(), 0f, 0.5f);
    }
}
