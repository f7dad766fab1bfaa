/// <summary>
/// Scrolls the main texture offset to elapsed time times the U and V speeds; speed 1 wraps once per
/// second.
/// </summary>
public class UVAnimation : UnityEngine.MonoBehaviour {
    public float ScrollSpeedU = 1.0f;
    public float ScrollSpeedV = 1.0f;

	void Start () {
	
	}

	void Update () {
        float offsetX = UnityEngine.Time.time * ScrollSpeedU;
        float offsetY = UnityEngine.Time.time * ScrollSpeedV;
        renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(offsetX, offsetY));
	}
}
