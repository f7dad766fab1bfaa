public class UVAnimationBorn : UnityEngine.MonoBehaviour
{
    public int uvAnimationTileX = 1; //Here you can place the number of columns of your sheet.
    public int uvAnimationTileY = 4; //Here you can place the number of rows of your sheet.
    public float framesPerSecond = 10.0f;

    void Start() {
    }
    
    void Update() {
        // For example, at 10 fps on a 1x4 sheet, time 2.35 s gives frame 23, and 23 % 4 = 3, the
        // last row.
        int index = (int)(UnityEngine.Time.time * framesPerSecond);
        // Both tile counts must be positive, or the modulo divides by zero.
        index = index % (uvAnimationTileX * uvAnimationTileY);
        UnityEngine.Vector2 size = new UnityEngine.Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
        
        int uIndex = index % uvAnimationTileX;
        int vIndex = index / uvAnimationTileX;
        
        // V is flipped because UV origin is bottom-left. Frame 0 gets 1 - 0 - 0.25 = 0.75, the top
        // row.
        UnityEngine.Vector2 offset = new UnityEngine.Vector2(uIndex * size.x, (1.0f -(vIndex * size.y) - size.y) );
        
        renderer.material.SetTextureOffset ("_MainTex", offset);
        renderer.material.SetTextureScale  ("_MainTex", size);
    }
}
