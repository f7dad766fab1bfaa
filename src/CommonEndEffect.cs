/// <summary>
/// End destroys the game object this component is attached to.
/// </summary>
public class CommonEndEffect: UnityEngine.MonoBehaviour {
    void Start() {

    }

    void Update() {

    }

    void End() {
        UnityEngine.Object.Destroy(transform.gameObject);
    }
}
