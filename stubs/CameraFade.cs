// Small working replacement of the community CameraFade script, which is not part of this project:
// StartFade(Color, float) fades a full-screen colour in over that many seconds, drawn with GUI.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    private Texture2D fadeTexture_ = new Texture2D(1, 1) { name = "CameraFade" };
    private Color fadeColor_;
    private float fadeSeconds_;
    private float fadeTime_;
    private bool fading_;

    public void StartFade(Color color, float seconds)
    {
        fadeColor_ = color;
        fadeSeconds_ = seconds;
        fadeTime_ = 0;
        fading_ = true;
    }

    void Update()
    {
        if (fading_ && fadeTime_ < fadeSeconds_)
        {
            fadeTime_ += Time.deltaTime;
        }
    }

    void OnGUI()
    {
        if (!fading_)
        {
            return;
        }
        float alpha = fadeSeconds_ > 0 ? System.Math.Min(1f, fadeTime_ / fadeSeconds_) : 1f;
        GUI.color = new Color(fadeColor_.r, fadeColor_.g, fadeColor_.b, alpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture_);
    }
}
