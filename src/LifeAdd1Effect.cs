/// <summary>
/// Disappear destroys the whole game object this component is on.
/// </summary>
public class LifeAdd1Effect: UnityEngine.MonoBehaviour {
    void Start() {
    }

    void Update() {

    }

    public void Disappear() {
        UnityEngine.Object.Destroy(transform.gameObject);
    }
}
